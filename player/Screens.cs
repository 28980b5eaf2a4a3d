// scn_game's screens, built in code as the scene holds them: FlowManager with the menus and popups on one canvas,
// the camera and the debug console. Placeholder art; each button calls its screen's method as the scene's persistent
// listener does, and is named after that method.
using System;
using Lorrorio.GMF.Flow;
using Opencoding.Console;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scn_game's UI objects. Screen fields are passed to Set as name strings, so renaming a
/// field in a screen class means changing its string here too.
/// </summary>
public static class Screens
{
    /// <summary>The FTUE pages of LiveBalancingData.json name help pages 0 and 1.</summary>
    public const int HelpPages = 2;

    /// <summary>
    /// These go to MenuMain's easter-egg click count and click time fields; ConsoleTouchTime goes
    /// to the console opener.
    /// </summary>
    public const int EasterEggClickCount = 5;
    public const float EasterEggClickTime = 3f;
    public const float ConsoleTouchTime = 2f;

    /// <summary>
    /// Four colors shared by the HUD multiplier bar and the XP indicator's bars. The XP change bar
    /// uses lightened copies.
    /// </summary>
    private static readonly Color[] _levelColors = { new Color(0.2f, 0.6f, 1f), new Color(0.2f, 0.8f, 0.4f), new Color(1f, 0.8f, 0.2f), new Color(1f, 0.4f, 0.2f) };

    /// <summary>
    /// One settings button per entry, created in this order. Each name also gives the PopupSettings
    /// field the button is stored in.
    /// </summary>
    private static readonly SystemLanguage[] _languages =
    {
        SystemLanguage.English, SystemLanguage.French, SystemLanguage.Italian, SystemLanguage.German, SystemLanguage.Spanish, SystemLanguage.Russian,
        SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional, SystemLanguage.Turkish, SystemLanguage.Portuguese, SystemLanguage.Korean, SystemLanguage.Japanese
    };

    /// <summary>The camera, the debug console, and FlowManager with every screen it names; the main menu is shown at start.</summary>
    public static FlowManager Build(IAPData unlockEndless)
    {
        // The camera and console objects are created here but not returned; only FlowManager goes
        // back to the caller.
        new GameObject("GameCamera", typeof(Camera), typeof(GameCamera));
        // The console opener watches the top-left corner with a touch time of 2 seconds.
        new GameObject("DebugConsole", typeof(DebugConsole)).AddComponent<TouchConsoleProOpener>()
            .Set("_corners", TouchConsoleProOpener.Corners.TopLeft)
            .Set("_touchTime", ConsoleTouchTime);

        // Every screen becomes a child of this canvas.
        Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster)).transform;
        // FlowManager exists before the chain below because PopupSettings and PopupHelp bind their
        // Close buttons to flow.HidePopup.
        FlowManager flow = new GameObject("FlowManager").AddComponent<FlowManager>();
        // The Set arguments run left to right, so screens join the canvas in this order, HUD first
        // and help popup last. Unity UI draws later siblings on top, so popups cover the menus and
        // the HUD.
        return flow
            .Set("_gameHud", GameHud(canvas))
            .Set("_menuMain", MenuMain(canvas, unlockEndless))
            .Set("_menuStore", NewScreen<MenuStore>(canvas, false))
            .Set("_menuResults", MenuResults(canvas))
            .Set("_popupSettings", PopupSettings(canvas, flow))
            .Set("_popupPause", PopupPause(canvas))
            .Set("_popupPrompt", PopupPrompt(canvas))
            .Set("_popupTimedPrompt", PopupTimedPrompt(canvas))
            .Set("_popupHelp", PopupHelp(canvas, flow));
    }

    private static GameHud GameHud(Transform canvas)
    {
        GameHud hud = NewScreen<GameHud>(canvas, false);
        Transform t = hud.transform;
        // The Action cast turns the method group into a delegate that Button stores as a
        // persistent listener.
        Button(t, "GoToPause", (Action)hud.GoToPause);
        Button(t, "GoToHelp", (Action)hud.GoToHelp);
        // Made before the chain so its Image can also be stored as the bar image.
        ProgressBar bar = Bar(t, "MultiplierBar");
        return hud.Set("_laps", Label(t, "Laps"))
            .Set("_endlessTag", Label(t, "EndlessTag", "endless").gameObject)
            .Set("_score", Label(t, "Score"))
            .Set("_multipler", Label(t, "Multiplier"))
            .Set("_nextBall", UIBall(t))
            .Set("_multiplierProgressBar", bar)
            .Set("_multiplierBarImg", bar.GetComponent<Image>())
            .Set("_multiplierBarImgColors", _levelColors);
    }

    private static MenuMain MenuMain(Transform canvas, IAPData unlockEndless)
    {
        // The only screen shown at start, and so the only one with _callbacksOnRegister set.
        MenuMain menu = NewScreen<MenuMain>(canvas, true);
        Transform t = menu.transform;
        // Both play buttons call Play: this one with true, and the plain Play button with false.
        Transform endless = Button(t, "PlayEndless", (Action<bool>)menu.Play, true).transform;
        Transform recording = Button(t, "ToggleRecording", (Action)menu.ToggleRecording).transform;
        Button(t, "Play", (Action<bool>)menu.Play, false);
        Button(t, "GoToSettings", (Action)menu.GoToSettings);
        Button(t, "ShowLeaderboards", (Action)menu.ShowLeaderboards);
        Button(t, "ShowMoreGames", (Action)menu.ShowMoreGames);
        Button(t, "ShowFB", (Action)menu.ShowFB);
        Button(t, "ShowTwitter", (Action)menu.ShowTwitter);
        // Labels made from the endless and recording buttons sit under those buttons. The
        // ClickLogo and GoToEasterEggPrompt buttons are created inside this chain and stored as
        // fields.
        return menu.Set("_uiXPIndicator", XPIndicator(t))
            .Set("_recordingOn", Label(recording, "RecordingOn", "on").gameObject)
            .Set("_recordingOff", Label(recording, "RecordingOff", "off").gameObject)
            .Set("_endlessUnlocked", Label(endless, "EndlessUnlocked", "unlocked").gameObject)
            .Set("_endlessLocked", Label(endless, "EndlessLocked", "locked").gameObject)
            .Set("_unlockEndlessIAPData", unlockEndless)
            .Set("_purchaseSFX", SceneData.Sfx("sfx_purchase", false))
            .Set("_easterEggClickCount", EasterEggClickCount)
            .Set("_easterEggClickTime", EasterEggClickTime)
            .Set("_easterEggSFX", SceneData.Sfx("sfx_easteregg", false))
            .Set("_easterEggBtn", Button(t, "ClickLogo", (Action)menu.ClickLogo))
            .Set("_easterEggTag", Button(t, "GoToEasterEggPrompt", (Action)menu.GoToEasterEggPrompt).gameObject)
            .Set("_easterEggPopupBtnSprite", SceneData.Sprite("btn_facebook"))
            .Set("_adPopupBtnSprite", SceneData.Sprite("btn_ad"));
    }

    private static MenuResults MenuResults(Transform canvas)
    {
        MenuResults menu = NewScreen<MenuResults>(canvas, false);
        Transform t = menu.transform;
        // Kept so its value label can sit under it and the button itself can be stored as
        // _doubleXP.
        Button doubleXP = Button(t, "DoubleXP", (Action)menu.DoubleXP);
        Button(t, "Restart", (Action)menu.Restart);
        Button(t, "GoToMain", (Action)menu.GoToMain);
        Button(t, "GoToXPHelp", (Action)menu.GoToXPHelp);
        Button(t, "ShowLeaderboards", (Action)menu.ShowLeaderboards);
        Button(t, "ShowFB", (Action)menu.ShowFB);
        Button(t, "ShowTwitter", (Action)menu.ShowTwitter);
        // Besides the score labels, the chain stores the ShowRecording button and two popup
        // content prefabs, XPHelpContent and DoubleXPContent.
        return menu.Set("_score", Label(t, "Score"))
            .Set("_uiXPIndicator", XPIndicator(t))
            .Set("_xpAnimDelay", 0.5f)
            .Set("_pointAnimTime", 0.005f)
            .Set("_xpSFX", SceneData.Sfx("sfx_xp", false, true))
            .Set("_highScore", Label(t, "HighScore"))
            .Set("_highScoreTag", Label(t, "HighScoreTag", "new").gameObject)
            .Set("_averageScore", Label(t, "AverageScore"))
            .Set("_averageScoreUpTag", Label(t, "AverageScoreUpTag", "up").gameObject)
            .Set("_averageScoreDownTag", Label(t, "AverageScoreDownTag", "down").gameObject)
            .Set("_todayHighScore", Label(t, "TodayHighScore"))
            .Set("_todayHighScoreTag", Label(t, "TodayHighScoreTag", "new").gameObject)
            .Set("_doubleXP", doubleXP)
            .Set("_doubleXPValue", Label(doubleXP.transform, "DoubleXPValue"))
            .Set("_doubleXPTag", Label(t, "DoubleXPTag", "x2").gameObject)
            .Set("_doubleXPAnimTime", 1f)
            .Set("_doubleXPPopupBtnSprite", SceneData.Sprite("btn_ad"))
            .Set("_showRecordingBtn", Button(t, "ShowRecording", (Action)menu.ShowRecording))
            .Set("_xpHelpPopupRectPrefab", Prefabs.PopupContent("XPHelpContent"))
            .Set("_doubleXPPopupRectPrefab", Prefabs.PopupContent("DoubleXPContent"));
    }

    private static PopupSettings PopupSettings(Transform canvas, FlowManager flow)
    {
        // Without _pause: PopupSettings sets up its own show and never pauses.
        PopupSettings popup = NewScreen<PopupSettings>(canvas, false);
        Transform t = popup.transform;
        // Each toggle button carries its on and off labels as children, the same layout PopupPause
        // uses.
        Transform sfx = Button(t, "ToggleSFX", (Action)popup.ToggleSFX).transform;
        Transform music = Button(t, "ToggleMusic", (Action)popup.ToggleMusic).transform;
        popup.Set("_sfxOn", Label(sfx, "SFXOn", "on").gameObject)
            .Set("_sfxOff", Label(sfx, "SFXOff", "off").gameObject)
            .Set("_musicOn", Label(music, "MusicOn", "on").gameObject)
            .Set("_musicOff", Label(music, "MusicOff", "off").gameObject)
            .Set("_languageOffColor", new Color(0.5f, 0.5f, 0.5f))
            .Set("_restoreGO", Button(t, "RestorePurchases", (Action)popup.RestorePurchases).gameObject);
        // Example: SystemLanguage.ChineseSimplified gives a button named ChineseSimplified, stored
        // in the field _chineseSimplified.
        foreach (SystemLanguage language in _languages)
        {
            string name = language.ToString();
            // These buttons get no listener, since click is null.
            popup.Set("_" + char.ToLowerInvariant(name[0]) + name.Substring(1), Button(t, name, null));
        }
        Button(t, "Support", (Action)popup.Support);
        Button(t, "ShowTermsOfService", (Action)popup.ShowTermsOfService);
        Button(t, "ShowPrivacyPolicy", (Action)popup.ShowPrivacyPolicy);
        Button(t, "ShowWebsite", (Action)popup.ShowWebsite);
        // Close hides the popup through FlowManager, not through a PopupSettings method.
        Button(t, "Close", (Action)flow.HidePopup);
        return popup;
    }

    private static PopupPause PopupPause(Transform canvas)
    {
        // The pause, prompt, timed prompt and help popups are marked with _pause true; the
        // settings popup is not.
        PopupPause popup = NewScreen<PopupPause>(canvas, false).Set("_pause", true);
        Transform t = popup.transform;
        Transform sfx = Button(t, "ToggleSFX", (Action)popup.ToggleSFX).transform;
        Transform music = Button(t, "ToggleMusic", (Action)popup.ToggleMusic).transform;
        Button(t, "ResumeGame", (Action)popup.ResumeGame);
        Button(t, "QuitGame", (Action)popup.QuitGame);
        return popup.Set("_sfxOn", Label(sfx, "SFXOn", "on").gameObject)
            .Set("_sfxOff", Label(sfx, "SFXOff", "off").gameObject)
            .Set("_musicOn", Label(music, "MusicOn", "on").gameObject)
            .Set("_musicOff", Label(music, "MusicOff", "off").gameObject);
    }

    private static PopupPrompt PopupPrompt(Transform canvas)
    {
        PopupPrompt popup = NewScreen<PopupPrompt>(canvas, false).Set("_pause", true);
        Transform t = popup.transform;
        // The prompt gets a title, a message, a content area filling it, a Close button with no
        // listener, and three prompt buttons.
        return popup.Set("_title", Localized(t, "Title"))
            .Set("_msg", Localized(t, "Message"))
            .Set("_content", Ui(t, "Content"))
            .Set("_closeBtn", Button(t, "Close", null))
            .Set("_promptButtons", PromptButtons(t));
    }

    private static PopupTimedPrompt PopupTimedPrompt(Transform canvas)
    {
        PopupTimedPrompt popup = NewScreen<PopupTimedPrompt>(canvas, false).Set("_pause", true);
        Transform t = popup.transform;
        // Like the prompt, but with a timer bar and no message, content area or Close button.
        return popup.Set("_title", Localized(t, "Title"))
            .Set("_bar", Bar(t, "TimerBar"))
            .Set("_promptButtons", PromptButtons(t));
    }

    /// <summary>A tab view of the help pages: a toggle a page over a horizontal scroll of pages.</summary>
    private static PopupHelp PopupHelp(Transform canvas, FlowManager flow)
    {
        PopupHelp popup = NewScreen<PopupHelp>(canvas, false).Set("_pause", true);
        // The tabs (900x100) plus the scroll (900x1000) fill the 900x1200 root. Each page matches
        // the viewport, so one page fills the view.
        RectTransform root = Ui(popup.transform, "TabView", new Vector2(900f, 1200f));
        RectTransform tabs = Ui(root, "Tabs", new Vector2(900f, 100f), typeof(ToggleGroup));
        ScrollRect scroll = Ui(root, "Scroll", new Vector2(900f, 1000f), typeof(ScrollRect)).GetComponent<ScrollRect>();
        RectTransform viewport = Ui(scroll.transform, "Viewport", new Vector2(900f, 1000f));
        RectTransform content = Ui(viewport, "Content", new Vector2(900f, 1000f), typeof(TabViewContentLayout));
        // Counts from 1, so with HelpPages = 2 it makes Tab1, Tab2, Page1 and Page2.
        for (int i = 1; i <= HelpPages; ++i)
        {
            Ui(tabs, "Tab" + i, new Vector2(100f, 100f), typeof(Toggle), typeof(Tab));
            Ui(content, "Page" + i, new Vector2(900f, 1000f), typeof(Image));
        }
        // The viewport and content are built as children before the ScrollRect is pointed at them.
        scroll.viewport = viewport;
        scroll.content = content;
        TabView view = root.gameObject.AddComponent<TabView>().Set("_tabsSection", tabs).Set("_scroll", scroll);
        // The layout and the view refer to each other, so this back-reference can only be set once
        // the view exists.
        content.GetComponent<TabViewContentLayout>().TabView = view;
        Button(popup.transform, "Close", (Action)flow.HidePopup);
        return popup.Set("_tabView", view);
    }

    /// <summary>A full-screen state of the canvas with its state reference from the flow configuration, hidden (and
    /// inactive) unless shown at start.</summary>
    private static T NewScreen<T>(Transform canvas, bool shown) where T : BaseUI
    {
        // The screen fills the canvas, since Ui gets no size, and its object is named after its
        // type.
        T screen = Ui(canvas, typeof(T).Name).gameObject.AddComponent<T>();
        // The state reference is found by the type's name; Array.Find gives null when no
        // configured reference has that name.
        UIStateReference reference = Array.Find(FlowEngine.GetConfiguration().StateReferences, r => r.Name == typeof(T).Name);
        // Shown screens start shown and get _callbacksOnRegister; the rest hide at once. All
        // screens are disabled when hidden.
        screen.GetComponent<UIState>()
            .Set("_stateReference", reference)
            .Set("_onStart", shown ? UIState.ActionOnStart.Show : UIState.ActionOnStart.HideImmediate)
            .Set("_callbacksOnRegister", shown)
            .Set("_disableOnHide", true);
        return screen;
    }

    private static PromptButton[] PromptButtons(Transform parent)
    {
        // Every prompt has exactly three buttons, PromptButton1 to PromptButton3.
        PromptButton[] buttons = new PromptButton[3];
        for (int i = 0; i < buttons.Length; ++i)
        {
            // No listener is added. The PromptButton component on the same object holds both
            // captions, an image and a highlight.
            Transform t = Button(parent, "PromptButton" + (i + 1), null).transform;
            buttons[i] = t.gameObject.AddComponent<PromptButton>()
                .Set("_withImageText", Localized(t, "CaptionWithImage"))
                .Set("_noImageText", Localized(t, "Caption"))
                .Set("_image", Ui(t, "Image", typeof(Image)).GetComponent<Image>())
                .Set("_highlight", Ui(t, "Highlight", typeof(Image)).gameObject);
        }
        return buttons;
    }

    private static UIXPIndicator XPIndicator(Transform parent)
    {
        // Fills its parent, with a child particle system for the level-up effect.
        Transform t = Ui(parent, "XPIndicator");
        ParticleSystem levelUp = Ui(t, "LevelUpVFX").gameObject.AddComponent<ParticleSystem>();
        // The change bar colors lie halfway to white: the first level color (0.2, 0.6, 1) becomes
        // (0.6, 0.8, 1).
        return t.gameObject.AddComponent<UIXPIndicator>()
            .Set("_title", Localized(t, "LevelTitle"))
            .Set("_nextLevelLaps", Label(t, "NextLevelLaps"))
            .Set("_baseProgressBar", Bar(t, "BaseBar"))
            .Set("_changeProgressBar", Bar(t, "ChangeBar"))
            .Set("_baseProgressBarLevelColors", _levelColors)
            .Set("_changeProgressBarLevelColors", Array.ConvertAll(_levelColors, c => Color.Lerp(c, Color.white, 0.5f)))
            .Set("_levelUpSFX", SceneData.Sfx("sfx_levelup", false))
            .Set("_levelUpVFX", levelUp);
    }

    private static UIBall UIBall(Transform parent)
    {
        // A 150x150 ball with an Animation holding the show and change clips, each
        // Prefabs.ClipLength long.
        Transform t = Ui(parent, "NextBall", new Vector2(150f, 150f), typeof(Animation));
        t.GetComponent<Animation>().AddClips(Prefabs.ClipLength, "Anim_UIBall_Show", "Anim_UIBall_Change");
        return t.gameObject.AddComponent<UIBall>()
            .Set("_img", Ui(t, "Ball", typeof(Image)).GetComponent<Image>())
            .Set("_overlay", Ui(t, "Overlay", typeof(Image)).GetComponent<Image>())
            .Set("_glow", Ui(t, "Glow", typeof(Image)).GetComponent<Image>())
            .Set("_captionText", Label(t, "Caption"));
    }

    private static ProgressBar Bar(Transform parent, string name)
    {
        // The bar fills its parent and carries an Image for the ProgressBar.
        return Ui(parent, name, typeof(Image)).gameObject.AddComponent<ProgressBar>();
    }

    /// <summary>A button with a placeholder image and the click sound; a click calls the method with the arguments, as a
    /// persistent listener.</summary>
    private static Button Button(Transform parent, string name, Delegate click, params object[] arguments)
    {
        // Every button is 200x100, centered in its parent.
        Button button = Ui(parent, name, new Vector2(200f, 100f), typeof(Image), typeof(Button)).GetComponent<Button>();
        // Each button gets the click sound through a UISFXMonitor.
        button.gameObject.AddComponent<UISFXMonitor>().Set("_clickSFX", SceneData.Sfx("sfx_click", false));
        if (click != null)
        {
            // With no extra arguments, params passes an empty array.
            button.onClick.AddPersistentListener(click, arguments);
        }
        return button;
    }

    private static Text Label(Transform parent, string name, string text = "")
    {
        // The label fills its parent.
        Text label = Ui(parent, name, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A text whose key the code sets.</summary>
    private static FlowLocalizedText Localized(Transform parent, string name)
    {
        // Text and FlowLocalizedText sit on one object, and the localized component is returned.
        return Ui(parent, name, typeof(Text), typeof(FlowLocalizedText)).GetComponent<FlowLocalizedText>();
    }

    private static RectTransform Ui(Transform parent, string name, params Type[] components)
    {
        // A zero size means the object fills its parent.
        return Ui(parent, name, Vector2.zero, components);
    }

    /// <summary>A UI object under parent, filling it when size is zero.</summary>
    private static RectTransform Ui(Transform parent, string name, Vector2 size, params Type[] components)
    {
        // Created with a RectTransform, so the cast from transform always holds.
        RectTransform rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        // worldPositionStays is false, so the new object keeps its local values instead of being
        // offset for the parent.
        rt.SetParent(parent, false);
        if (size == Vector2.zero)
        {
            // Anchors from 0 to 1 with a sizeDelta of 0 make the rect match the parent's exactly.
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
        }
        // With a non-zero size, the default centered anchors stay, so Vector2(200, 100) gives a
        // fixed 200x100 rect.
        rt.sizeDelta = size;
        foreach (Type type in components)
        {
            // Components are added in the given order, so Toggle comes before Tab and Image before
            // Button.
            rt.gameObject.AddComponent(type);
        }
        return rt;
    }
}
