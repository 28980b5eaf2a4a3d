/*
 * Boots scn_game to its main menu and drives it with Run's player commands. It then checks the
 * screen text that Show.Describe prints, the host's log of opened links and service calls, and the
 * saved settings and profile. Tests that change the platform or graphics tier do so before
 * booting, since the menu reads them while it is built. Popups are checked through the
 * description's popup line, where a dash means none is open.
 */
using System.Linq;
using Lorrorio.GMF.Flow;
using Opencoding.Console;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>scn_game's menus and popups, driven by the player's commands.</summary>
public class ScreensTests : EngineTest
{
    /// <summary>The popup line that `show` prints.</summary>
    private static string ShownPopup()
    {
        // Describe prints one line per element; the first line starting with popup names the open
        // popup, or shows a dash.
        return Show.Describe().Split('\n').First(line => line.StartsWith("popup")).Trim();
    }

    [Fact]
    public void BootShowsTheMainMenuWithTheXPIndicatorAndTheLockedEndless()
    {
        BootToMenu();
        string shown = Show.Describe();

        // Boot leaves level 1 shown, recording on and Endless locked, and the logo button shows
        // until the easter egg is set.
        Assert.StartsWith("menu MenuMain", shown);
        Assert.Contains("text LevelTitle: Level 1 - 5 laps", shown);
        Assert.Contains("text NextLevelLaps: +1", shown);
        Assert.Contains("text RecordingOn: on", shown);
        Assert.Contains("text EndlessLocked: locked", shown);
        Assert.Contains("button ClickLogo", shown);
        Assert.DoesNotContain("GoToEasterEggPrompt", shown);
        // Carriage returns are dropped so the closing popup line matches under either line ending.
        Assert.EndsWith("popup -\n", shown.Replace("\r", ""));
    }

    [Fact]
    public void SettingsToggleSoundSwitchLanguageOpenLinksAndClose()
    {
        BootToMenu();
        // Run returns the description after its commands; the one-second wait lets the popup open
        // before it is read.
        Assert.Contains("popup PopupSettings", Run("click GoToSettings", "wait 1"));
        // Restore is absent on the default platform; the iPhone test below shows it.
        Assert.DoesNotContain("RestorePurchases", Show.Describe());
        // The button's own click sound, on the menus' mixer group.
        AudioSource click = SFXPlayer.Instance.GetComponents<AudioSource>().Single(s => s.clip);
        Assert.Equal(("sfx_click", "Menu"), (click.clip.name, click.outputAudioMixerGroup.name));

        string shown = Run("click ToggleSFX", "click ToggleMusic", "click French");
        Assert.False(LocalSettings.UseSFX);
        Assert.False(LocalSettings.UseMusic);
        Assert.Contains("text SFXOff: off", shown);
        Assert.Contains("text MusicOff: off", shown);
        Assert.True(MusicPlayer.Instance.GetComponent<AudioSource>().mute);
        Assert.All(SFXPlayer.Instance.GetComponents<AudioSource>(), s => Assert.True(s.mute));
        // Switching language rewrites the menu text under the popup, tints the chosen button white
        // and leaves the other half grey.
        Assert.Equal(SystemLanguage.French, LocalSettings.Language);
        Assert.Contains("text LevelTitle: Niveau 1 - 5 tours", shown);
        Assert.Equal(Color.white, GameObject.Find("French").GetComponent<Image>().color);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), GameObject.Find("English").GetComponent<Image>().color);

        Run("click Support", "click ShowTermsOfService", "click ShowPrivacyPolicy", "click ShowWebsite");
        // Substring(22) drops the 22-character OpenURL log prefix; the links are expected in click
        // order.
        Assert.Equal(new[] { "mailto:support@samplestudio.example?subject=Game-1.0", "http://samplestudio.example/en/terms-of-service.html",
            "http://samplestudio.example/en/privacy-policy.html", "http://samplestudio.example/" },
            EngineHost.Log.Where(l => l.StartsWith("[Application] OpenURL ")).Select(l => l.Substring(22)));

        // Escape closes the popup and does not reach the menu under it.
        Assert.Contains("popup -", Run("key Escape", "wait 1"));
        Assert.False(EngineHost.QuitRequested);
        Assert.Contains("popup -", Run("click GoToSettings", "wait 1", "click Close", "wait 1"));
    }

    [Fact]
    public void RestorePurchasesIsOfferedOnIPhoneAndAsksTheStore()
    {
        // The platform is set before boot so the settings popup is built with the restore button.
        Application.platform = RuntimePlatform.IPhonePlayer;
        BootToMenu();
        Assert.Contains("button RestorePurchases", Run("click GoToSettings", "wait 1"));
        Run("click RestorePurchases");
        Assert.Contains("[Store] restore transactions: nothing to restore", EngineHost.Log);
    }

    [Fact]
    public void LogoClicksWithinTheTimeSetTheEasterEggThatLeadsToFacebookAndStays()
    {
        BootToMenu();
        // Four quick clicks, then one too late: the count starts again from that one.
        Run("click ClickLogo", "click ClickLogo", "click ClickLogo", "click ClickLogo", "wait 3.5", "click ClickLogo");
        Assert.False(Profile.Instance.Data.EasterEggFlag);
        // The late click counted as the first, so these four make five within the time and set the
        // flag.
        string shown = Run("click ClickLogo", "click ClickLogo", "click ClickLogo", "click ClickLogo", "wait 0.5");
        Assert.True(Profile.Instance.Data.EasterEggFlag);
        Assert.Contains("button GoToEasterEggPrompt", shown);
        // Once the flag is set, the prompt button takes the logo button's place.
        Assert.DoesNotContain("ClickLogo", shown);

        Assert.Contains("text CaptionWithImage: Go to Facebook", Run("click GoToEasterEggPrompt", "wait 1"));
        // The second prompt button opens the page and closes the popup.
        Run("click PromptButton2", "wait 1");
        Assert.Contains("[Application] OpenURL https://facebook.example/studio/", EngineHost.Log);
        Assert.Equal("popup -", ShownPopup());

        // Quitting, resetting the host on the same data folder and booting again shows the flag
        // was saved with the profile.
        Program.Run("quit");
        EngineHost.Reset(DataFolder);
        BootToMenu();
        Assert.Contains("button GoToEasterEggPrompt", Show.Describe());
    }

    [Fact]
    public void MainMenuLinksRecordingLeaderboardsAndEscapeQuits()
    {
        BootToMenu();
        string shown = Run("click ShowFB", "click ShowTwitter", "click ShowMoreGames", "click ShowLeaderboards", "click ToggleRecording");
        Assert.Equal(new[] { "https://facebook.example/studio/", "https://twitter.example/studio", "https://store.example/apps/dev?id=0000000000000000000" },
            EngineHost.Log.Where(l => l.StartsWith("[Application] OpenURL ")).Select(l => l.Substring(22)));
        Assert.Contains("[Social] leaderboards shown", EngineHost.Log);
        // Recording was on at boot, so one toggle turns it off.
        Assert.False(LocalSettings.UseRecording);
        Assert.Contains("text RecordingOff: off", shown);

        // Escape with no popup open makes Run return false and asks the host to quit.
        Assert.False(Program.Run("key Escape"));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void LockedEndlessPromptsWithThePriceAndTheStoreAnswersUnpaid()
    {
        BootToMenu();
        string shown = Run("click PlayEndless", "wait 1");
        Assert.Contains("popup PopupPrompt", shown);
        // While Endless is locked, the prompt offers the price and a free choice; the first button
        // dismisses it.
        Assert.Contains("text Caption: $0.99", shown);
        Assert.Contains("text Caption: Play free", shown);
        Run("click PromptButton1", "wait 1");
        Assert.Equal("popup -", ShownPopup());

        Run("click PlayEndless", "wait 1", "click PromptButton2", "wait 1");
        // An unpaid answer leaves Endless locked, removes the input blocker and returns to the
        // bare main menu.
        Assert.Contains("[Store] purchase of " + Scenes.UnlockEndlessProduct + " answered unpaid", EngineHost.Log);
        Assert.Null(GameObject.Find("[Blocker]"));
        Assert.False(Profile.Instance.Data.UnlockedEndless);
        Assert.StartsWith("menu MenuMain", Show.Describe());
        Assert.Equal("popup -", ShownPopup());
    }

    [Fact]
    public void AHoldInTheConsoleCornerForItsTimeOpensTheConsole()
    {
        BootToMenu();
        // With no corner named, no touch opens it.
        TouchConsoleProOpener opener = Object.FindObjectOfType<TouchConsoleProOpener>().Set("_corners", TouchConsoleProOpener.Corners.None);
        EngineHost.Run(Screens.ConsoleTouchTime + 0.1f);
        Assert.False(DebugConsole.IsVisible);
        opener.Set("_corners", TouchConsoleProOpener.Corners.TopLeft);
        // A one-second hold in the corner leaves the console closed; one just past
        // ConsoleTouchTime opens it.
        Run("tap 50 1850 1");
        Assert.False(DebugConsole.IsVisible);
        // The invariant culture keeps a decimal point in the command under any current culture.
        Run("tap 50 1850 " + (Screens.ConsoleTouchTime + 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.True(DebugConsole.IsVisible);
    }

    [Fact]
    public void ALowGraphicsTierTurnsTheCameraPostEffectsOff()
    {
        UnityEngine.Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier1;
        BootToMenu();
        // The low tier also lowers the screen width to 540 at boot.
        Assert.Equal(540, Screen.width);
        Assert.False(GameObject.Find("GameCamera").GetComponent<PostProcessingBehaviour>().enabled);
    }

    [Fact]
    public void APausingPopupStopsTimeAndTakesThePauseSnapshotWhileOpen()
    {
        BootToMenu();
        // Opening the pause popup directly stops time and switches the audio snapshot; resuming
        // restores both.
        FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupPause);
        EngineHost.Run(1f);
        Assert.True(TimeManager.Instance.IsPaused);
        Assert.Same(AudioManager.Instance.PauseSnapshot, AudioManager.Instance.Snapshot);
        Run("click ResumeGame", "wait 1");
        Assert.False(TimeManager.Instance.IsPaused);
        Assert.Same(AudioManager.Instance.MenuSnapshot, AudioManager.Instance.Snapshot);
    }

    [Fact]
    public void TheHelpPopupOpensOnThePageSetWhileItWasHidden()
    {
        BootToMenu();
        // Setup picks the page before the popup is shown. Index 1 is the second page, Tab2, with
        // the scroll at its far end.
        FlowManager.Instance.PopupHelp.Setup(1);
        FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupHelp);
        EngineHost.Run(1f);
        TabView tabs = FlowManager.Instance.PopupHelp.GetComponentInChildren<TabView>();
        Assert.Equal(1, tabs.CurrentIndex);
        Assert.Equal(1f, tabs.Scroll.horizontalNormalizedPosition);
        Assert.True(GameObject.Find("Tab2").GetComponent<Tab>().Selected);

        Run("click Close", "wait 1");
        // Setup(0) before the next show moves the same tab view back to the start and to Tab1.
        FlowManager.Instance.PopupHelp.Setup(0);
        FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupHelp);
        EngineHost.Run(1f);
        Assert.Equal(0f, tabs.Scroll.horizontalNormalizedPosition);
        Assert.True(GameObject.Find("Tab1").GetComponent<Tab>().Selected);
    }
}
