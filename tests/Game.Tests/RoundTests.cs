/*
 * Boots the game through Program as the player does, drives scn_game's rounds with the player's
 * text commands (click, wait, tap, key, pause, resume, quit), and checks what `show` prints, the
 * board, the profile data and the engine log. Until steps frames until a condition holds, and
 * TapAt uses it to wait for the launcher's angle before tapping. Board reads each slot as a ball
 * data index. Resume writes a round in progress into the profile, quits, and boots again on the
 * same data folder so that the game picks the round up. Several tests restart the same way to
 * check what was saved.
 */
using System;
using System.Linq;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>scn_game's rounds: the game on its board with the HUD, the results and the popups, driven by the player's commands.</summary>
public class RoundTests : EngineTest
{
    /// <summary>
    /// Read through Instance on each access and never cached, so after an engine reset it follows
    /// whatever instance is current then.
    /// </summary>
    private static FlowManager Flow { get { return FlowManager.Instance; } }

    /// <summary>
    /// Like Flow, this goes back to Profile.Instance each time, so a test that resets and boots
    /// again reads the new profile, not the old one.
    /// </summary>
    private static ProfileData Data { get { return Profile.Instance.Data; } }

    /// <summary>Runs frames until done holds (at most two minutes of game).</summary>
    private static void Until(Func<bool> done)
    {
        // done is checked before every step, so a condition that already holds costs no frame, and
        // i counts the frames stepped so far.
        for (int i = 0; !done(); ++i)
        {
            // 30 * 120 = 3600 steps, which the summary counts as two minutes at 30 steps a second;
            // past that the test fails with a message instead of looping for ever.
            Assert.True(i < 30 * 120, "timed out");
            EngineHost.Step(Program.FrameTime);
        }
    }

    /// <summary>Taps the screen's centre once the launcher has circled past angle (degrees clockwise from the top, where it starts).</summary>
    private static void TapAt(float angle)
    {
        // The launcher is looked up once, before the wait, so it must already be on the board when
        // TapAt is called.
        Launcher launcher = UnityEngine.Object.FindObjectOfType<Launcher>();
        // The comparison is strict, so TapAt(0f) waits until the launcher has moved past its
        // starting angle at the top before tapping, not just until it is there.
        Until(() => launcher.Angle > angle);
        Run("tap");
    }

    /// <summary>The ball data index in each slot, -1 where it is empty.</summary>
    private static int[] Board()
    {
        // Slots are read in the grid's own order; a slot whose Ball tests false maps to -1, and
        // any other slot maps to its ball's index in the live balancing data, the same index that
        // GameInProgress stores.
        return UnityEngine.Object.FindObjectOfType<Grid>().Slots.Select(s => s.Ball ? LiveBalancingManager.Instance.Data.GetBallDataIdx(s.Ball.Data) : -1).ToArray();
    }

    /// <summary>Whether `show` prints that line: "menu NAME" or "popup NAME".</summary>
    private static bool Shows(string screen)
    {
        // The trailing newline makes the match end at the end of a line, so a name is not matched
        // by a longer name that starts with it.
        return Show.Describe().Contains(screen + "\n");
    }

    /// <summary>A round in progress on that board (a ball data index a slot), as a quit left it: the next start resumes it.</summary>
    private void Resume(int[] board, int current, int laps, int games)
    {
        // The boot comes first so that the profile exists to be written into.
        BootToMenu();
        Data.GameCount = games;
        GameInProgress gip = Data.GameInProgress;
        gip.Valid = true;
        gip.Laps = laps;
        gip.Multiplier = 1;
        gip.CurrentBallDataIdx = current;
        // The board is appended to the list the freshly booted profile holds, one index per slot,
        // with -1 for an empty slot.
        gip.GridBallDataIdx.AddRange(board);
        // The quit leaves the game as a player quitting does; the round written above is what the
        // next boot has to find.
        Program.Run("quit");
        // The reset reuses DataFolder, so the saved files stay and only the engine starts over.
        EngineHost.Reset(DataFolder);
        // This second boot should go straight to GameHud with the resumed round.
        BootToMenu();
    }

    [Fact]
    public void TheFirstRoundPlaysTheFtueBoardToTheResultsAndTheProfileKeepsIt()
    {
        BootToMenu();
        // The first round opens with the help popup, which has to be closed before play.
        Assert.Contains("popup PopupHelp", Run("click Play", "wait 1"));
        string shown = Run("click Close", "wait 2");
        Assert.Contains("text Laps: 5\n  text Score: 0\n  text Multiplier: X1\n  text Caption: 2\n", shown);
        // The first five slots of the first round's board: two balls of index 0, two of index 1,
        // then an empty slot.
        Assert.Equal(new[] { 0, 0, 1, 1, -1 }, Board().Take(5));
        Assert.Same(AudioManager.Instance.GameSnapshot, AudioManager.Instance.Snapshot);
        Assert.True(MusicPlayer.Instance.GetComponent<AudioSource>().isPlaying);

        // The 2 lands on the border over the 2s and merges with them; the 4 falls to the centre and merges with the 4s.
        TapAt(0f);
        shown = Run("wait 3");
        Assert.Contains("text Score: 12", shown);
        Assert.Contains("text Multiplier: X2", shown);
        // The combo's lap, and one given back as the rewind crossed the start.
        Assert.Contains("text Laps: 7", shown);
        // After the merges the board has 19 slots, and only slot 0 still holds a ball, of index 2.
        Assert.Equal(new[] { 2 }.Concat(Enumerable.Repeat(-1, 18)), Board());
        Assert.Contains("[Social] achievement ACHIEVEMENT_ID_FIRST_COMBO", EngineHost.Log);
        Launcher launcher = UnityEngine.Object.FindObjectOfType<Launcher>();
        Assert.Contains("text Caption: " + launcher.NextBall.Caption, shown);
        // The HUD's next-ball image takes the colour of the ball queued in the launcher.
        Assert.Equal(launcher.NextBall.Color, GameObject.Find("NextBall").transform.Find("Ball").GetComponent<Image>().color);
        Assert.InRange(GameObject.Find("MultiplierBar").GetComponent<Image>().fillAmount, 0.3f, 1f);
        // The laps effect shows the localized text for one extra lap.
        Assert.Equal("txt_lapsplus".Localize(1), GameObject.Find("LapsVFX").transform.Find("Text").GetComponent<TextMesh>().text);

        // The round ends when its laps run out, which brings up the results.
        Until(() => Shows("menu MenuResults"));
        shown = Run("wait 2");
        Assert.Contains("text Score: 12", shown);
        // On a first round the single score of 12 is at once the lifetime, average and today's
        // record, so every tag shows as new or up.
        Assert.Contains("text HighScore: 12\n  text HighScoreTag: new\n  text AverageScore: 12\n  text AverageScoreUpTag: up\n  text TodayHighScore: 12\n  text TodayHighScoreTag: new", shown);
        // The score goes to the leaderboard with a context of 5.
        Assert.Contains("[Social] score 12 (context 5) on LEADERBOARD_ID_HIGH_SCORE", EngineHost.Log);
        Assert.Same(AudioManager.Instance.MenuSnapshot, AudioManager.Instance.Snapshot);
        // The points and merge effects played and went back to the pool.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<AutoVFX>());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PointsVFX>());
        // Names of the objects now held under the pool, where the played effects should have
        // returned.
        string[] pooled = GamePool.Instance.transform.Cast<Transform>().Select(t => t.name).ToArray();
        Assert.Contains("PointsVFX", pooled);
        Assert.Contains("MergeVFX", pooled);
        Assert.Contains("ComboVFX", pooled);

        // Saved at the round's end: a new start reads the games, XP and records back.
        EngineHost.Reset(DataFolder);
        BootToMenu();
        // One game and 2 XP are counted, the records are 12, and no round is left in progress
        // because this one ended.
        Assert.Equal((1, 2, 12, 12, 12, false), (Data.GameCount, Data.XP, Data.LifetimeHighScore, Data.TodayHighScore, Data.ScoreSum, Data.GameInProgress.Valid));
        Assert.StartsWith("menu MenuMain", Show.Describe());
    }

    [Fact]
    public void ABallThatFillsTheBorderEndsTheRound()
    {
        // Every slot but the top of the border holds a ball, with no three equal together; the launcher holds a 4096.
        Resume(Enumerable.Range(0, 19).Select(i => i == 7 ? -1 : i % 12).ToArray(), 11, 5, 2);
        // With two games already played the resumed round skips the help popup and opens straight
        // on the HUD.
        Assert.StartsWith("menu GameHud", Show.Describe());
        TapAt(0f);
        Until(() => Shows("menu MenuResults"));
        GameInProgress gip = Data.GameInProgress;
        // The launched ball, index 11, now fills slot 7 and ends the round; the laps stay at 5 and
        // the saved round is no longer valid.
        Assert.Equal((false, 5, 11), (gip.Valid, gip.Laps, gip.GridBallDataIdx[7]));
        // The ended round counts as a game: 2 becomes 3.
        Assert.Equal(3, Data.GameCount);
    }

    [Fact]
    public void LaterRoundsOfASessionOpenWithTheStartAdsOfTheBalancingData()
    {
        BootToMenu();
        Data.GameCount = 2;
        // Each skip pauses the running round and quits it, which brings back the main menu for the
        // next Play.
        string[] skip = { "click GoToPause", "wait 1", "click QuitGame", "wait 2" };
        // The session's first round opens on the HUD with no offer.
        Assert.Contains("menu GameHud\n", Run("click Play", "wait 1"));
        // The second round offers extra laps, free the first time.
        Assert.Contains("text Message: Start this game with 3 extra laps?", Run(skip.Concat(new[] { "click Play", "wait 1" }).ToArray()));
        // Taking the offer gives the 5 starting laps plus 3, so 8.
        Assert.Contains("text Laps: 8", Run("click PromptButton2", "wait 1"));
        // The third round opens with no popup at all.
        Assert.EndsWith("popup -\n", Run(skip.Concat(new[] { "click Play", "wait 1" }).ToArray()));

        // The fourth plays its ad first, with time and sound held until it calls back once.
        Run(skip.Concat(new[] { "click Play" }).ToArray());
        Assert.Contains("[IronSource] showing rewarded video, placement rewarded_gamestart_forced", EngineHost.Log);
        // While the ad shows, both the game's time and the audio listener are held.
        Assert.True(TimeManager.Instance.IsPaused && AudioListener.pause);
        Assert.Contains("menu GameHud\n", Run("wait 3"));
        Assert.False(TimeManager.Instance.IsPaused || AudioListener.pause);
        // All four starts are counted, the one behind the ad included.
        Assert.Equal(4, EngineHost.Log.Count(l => l.StartsWith("[Analytics] gamestart")));

        // The sixth offers them again, now after an ad.
        Run(skip.Concat(new[] { "click Play", "wait 1" }).Concat(skip).ToArray());
        // This time the offer's button is captioned with an image, since taking it means watching
        // an ad.
        Assert.Contains("text CaptionWithImage: Yes", Run("click Play", "wait 1"));
        // Taking it again gives the 5 laps plus 3.
        Assert.Contains("text Laps: 8", Run("click PromptButton2", "wait 3"));
        Assert.Contains("[IronSource] showing rewarded video, placement rewarded_gamestart", EngineHost.Log);
    }

    [Fact]
    public void KeepPlayingIsOfferedOnceARoundFreeThenAfterAnAdAndATimeoutDeclines()
    {
        // Laps run out at the first lap; the border holds six balls.
        Resume(Enumerable.Range(0, 19).Select(i => i >= 7 && i % 2 == 1 ? 5 : -1).ToArray(), 0, 0, 5);
        // The board holds balls of index 5 in the six odd slots from 7 to 17; with no laps left
        // the round asks to keep playing.
        Until(() => Shows("popup PopupTimedPrompt"));
        string shown = Show.Describe();
        Assert.Contains("text Title: Keep playing?", shown);
        Assert.Contains("text Caption: Yes", shown);
        // Accepting the free offer clears the board and gives 2 more laps.
        Assert.Contains("text Laps: 2", Run("click PromptButton2", "wait 2"));
        Assert.All(Board(), b => Assert.Equal(-1, b));
        bool promptedAgain = false;
        // The or-assignment keeps any frame on which the prompt showed, so even one brief
        // reappearance before the results makes the assertion below fail.
        Until(() => (promptedAgain |= Shows("popup PopupTimedPrompt")) || Shows("menu MenuResults"));
        Assert.False(promptedAgain);
        // Only the one accepted offer is counted.
        Assert.Equal(1, Data.KeepPlayingCount);

        // The next round skips the session's second start ad; its keep playing needs an ad, which fails here.
        Data.LifetimeHighScore = 0;
        // The restart skips the session's second start ad, so no popup shows.
        Assert.Contains("popup -", Run("wait 1", "click Restart", "wait 3"));
        TapAt(0f);
        Until(() => Shows("popup PopupTimedPrompt"));
        Assert.Contains("text CaptionWithImage: Yes", Show.Describe());
        IronSource.Agent.showRewardedVideo("another");
        // When the ad cannot be shown the prompt's title becomes the localized ads error.
        Assert.Contains("text Title: " + "txt_ads_error".Localize(), Run("click PromptButton2", "wait 1"));
        // Declining with the first button goes on to the results.
        Assert.Contains("menu MenuResults", Run("click PromptButton1", "wait 2"));

        Data.LifetimeHighScore = 0;
        Run("click GoToMain", "wait 1", "click Play", "wait 3");
        TapAt(0f);
        Until(() => Shows("popup PopupTimedPrompt"));
        // Left alone, the prompt's timer declines.
        Until(() => Shows("menu MenuResults"));
        // The declined and timed-out offers leave the count at 1.
        Assert.Equal(1, Data.KeepPlayingCount);
    }

    [Fact]
    public void ResultsCountUpLevelUpDoubleTheXPOnceAndOfferHelpSharingAndRestart()
    {
        BootToMenu();
        // One XP short of level 5, where endless unlocks.
        Data.XP = 499;
        // Data.XP = 499 plus the round's 2 XP passes 500, which is level 5.
        Run("click Play", "wait 1", "click Close", "wait 1");
        TapAt(0f);
        Until(() => Shows("menu MenuResults"));
        string shown = Run("wait 3");
        Assert.Contains("text Score: 12", shown);
        // The level 5 title gives the new level's laps, 9.
        Assert.Contains("text LevelTitle: Level 5 - 9 laps", shown);
        Assert.Contains(SFXPlayer.Instance.GetComponents<AudioSource>(), s => s.clip && s.clip.name == "sfx_levelup");
        Assert.True(Data.UnlockedEndless);

        shown = Run("click DoubleXP", "wait 2");
        // Doubling adds the round's 2 XP once more: 501 becomes 503.
        Assert.Equal(503, Data.XP);
        Assert.Contains("text DoubleXPTag: x2", shown);
        // Once used, the double XP button no longer shows.
        Assert.DoesNotContain("button DoubleXP\n", shown);

        Assert.Contains("text Title: Levels", Run("click GoToXPHelp", "wait 1"));
        Assert.True(GameObject.Find("XPHelpContent"));
        // Closes the XP help, then presses each sharing and social button in turn; the log lines
        // below check each one.
        Run("click PromptButton1", "wait 1", "click ShowLeaderboards", "click ShowRecording", "click ShowFB", "click ShowTwitter");
        Assert.Contains("[Social] leaderboards shown", EngineHost.Log);
        Assert.Contains(EngineHost.Log, l => l.StartsWith("[Recording] sharing the last recording"));
        Assert.Contains("[Application] OpenURL https://www.facebook.com/SampleStudio/", EngineHost.Log);
        Assert.Contains("[Application] OpenURL https://twitter.com/SampleStudio", EngineHost.Log);

        // After the doubled XP the restart skips the session's second start ad, and starts with the new level's laps.
        shown = Run("click Restart", "wait 1");
        // The new level starts the round with 9 laps, and the help popup opens first.
        Assert.Contains("text Laps: 9", shown);
        Assert.Contains("popup PopupHelp", shown);
    }

    [Fact]
    public void EndlessRoundsHaveNoLapLimitAndTheirFreeTriesWaitThenTakeAnAd()
    {
        BootToMenu();
        // PromptButton3 starts an endless try, and the help popup is closed before play.
        string shown = Run("click PlayEndless", "wait 1", "click PromptButton3", "wait 1", "click Close", "wait 1");
        Assert.Contains("text EndlessTag: endless", shown);
        Assert.DoesNotContain("text Laps", shown);
        Assert.False(GameObject.Find("LapMarker"));
        TapAt(0f);
        Run("wait 60");
        // After a minute of play the laps stand at 99 and the round is still on the HUD.
        Assert.Equal(99, Data.GameInProgress.Laps);
        Assert.True(Shows("menu GameHud"));

        shown = Run("click GoToPause", "wait 1", "click QuitGame", "wait 2", "click PlayEndless", "wait 1");
        // Right after a free try the button is disabled with a wait message.
        Assert.Contains("button PromptButton3 (disabled)\n  text Caption: Come back in 15 min", shown);

        // Past the free tries, a try takes an ad.
        Data.AdEndlessGameCount = 3;
        // Three ad tries and a free-try time stamp an hour old put the player past the free tries.
        Data.FreeEndlessGameTimeStamp = DateTime.Now.AddHours(-1);
        Run("click PromptButton1", "wait 1");
        Assert.Contains("text CaptionWithImage: Watch video", Run("click PlayEndless", "wait 1"));
        Assert.Contains("text EndlessTag: endless", Run("click PromptButton3", "wait 3"));
        Assert.Contains("[IronSource] showing rewarded video, placement rewarded_endless", EngineHost.Log);
        // The ad try adds one to the count: 3 becomes 4.
        Assert.Equal(4, Data.AdEndlessGameCount);
    }

    [Fact]
    public void PauseStopsTheRoundFromTheHudEscapeOrTheSystemAndQuitSkipsIt()
    {
        BootToMenu();
        Data.GameCount = 2;
        Run("click Play", "wait 3");
        string shown = Run("click GoToPause", "wait 1");
        Assert.Contains("popup PopupPause", shown);
        // Pausing stops game time completely.
        Assert.Equal(0f, Time.timeScale);
        Assert.Same(AudioManager.Instance.PauseSnapshot, AudioManager.Instance.Snapshot);
        shown = Run("click ToggleSFX", "click ToggleMusic");
        Assert.Contains("text SFXOff: off", shown);
        Assert.Contains("text MusicOff: off", shown);
        // Music switched off mutes the music player's source.
        Assert.True(MusicPlayer.Instance.GetComponent<AudioSource>().mute);
        Assert.Contains("popup -", Run("click ResumeGame", "wait 1"));
        // Resuming brings back normal time and the game's audio snapshot.
        Assert.Equal(1f, Time.timeScale);
        Assert.Same(AudioManager.Instance.GameSnapshot, AudioManager.Instance.Snapshot);

        Assert.Contains("popup PopupPause", Run("key Escape", "wait 1"));
        Assert.Contains("popup -", Run("click ResumeGame", "wait 1"));
        // A system pause followed by a resume leaves the pause popup open rather than resuming the
        // round.
        Assert.Contains("popup PopupPause", Run("pause", "resume", "wait 1"));
        Assert.StartsWith("menu MenuMain", Run("click QuitGame", "wait 2"));
        Assert.Contains(EngineHost.Log, l => l.StartsWith("[Analytics] gameover") && l.Contains("game_skip=True"));
        // A skipped round is not counted as a game and is not kept for resuming.
        Assert.Equal((2, false), (Data.GameCount, Data.GameInProgress.Valid));
    }

    [Fact]
    public void TheHelpPopupOfARoundMovesBetweenItsPagesByTabAndSwipe()
    {
        BootToMenu();
        Data.GameCount = 2;
        Assert.Contains("popup PopupHelp", Run("click Play", "wait 3", "click GoToHelp", "wait 1"));
        TabView tabs = Flow.PopupHelp.GetComponentInChildren<TabView>();
        Assert.Equal(0, tabs.CurrentIndex);
        Run("click Tab2", "wait 1");
        Assert.Equal(1, tabs.CurrentIndex);

        // A swipe to the right goes back a page.
        PointerEventData drag = new PointerEventData(EventSystem.current) { position = new Vector2(300f, 900f), delta = new Vector2(60f, 0f) };
        ExecuteEvents.Execute(tabs.Scroll.gameObject, drag, ExecuteEvents.beginDragHandler);
        for (int i = 1; i <= 10; ++i)
        {
            drag.position += drag.delta;
            ExecuteEvents.Execute(tabs.Scroll.gameObject, drag, ExecuteEvents.dragHandler);
            // A frame passes between drag steps so the scroll view follows each move.
            Frames(1);
        }
        ExecuteEvents.Execute(tabs.Scroll.gameObject, drag, ExecuteEvents.endDragHandler);
        Run("wait 1");
        Assert.Equal(0, tabs.CurrentIndex);
        Assert.True(GameObject.Find("Tab1").GetComponent<Tab>().Selected);
        Run("click Tab2", "wait 1");
        // The second and last tab puts the scroll at its right end, normalized position 1.
        Assert.Equal(1f, tabs.Scroll.horizontalNormalizedPosition);

        Assert.Contains("popup -", Run("click Close", "wait 1"));
        Assert.True(Shows("menu GameHud"));
    }

    [Fact]
    public void ARoundLeftByQuittingResumesAtOnceAndItsEndCanAskForARating()
    {
        BootToMenu();
        Run("click Play", "wait 1", "click Close", "wait 1");
        TapAt(0f);
        Run("wait 3");
        Launcher launcher = UnityEngine.Object.FindObjectOfType<Launcher>();
        LiveBalancingData balls = LiveBalancingManager.Instance.Data;
        (int current, int next) = (balls.GetBallDataIdx(launcher.CurrentBall), balls.GetBallDataIdx(launcher.NextBall));
        int[] board = Board();
        // The quit leaves the round in progress for the next boot to resume.
        Program.Run("quit");

        EngineHost.Reset(DataFolder);
        BootToMenu();
        Assert.StartsWith("menu GameHud", Show.Describe());
        Assert.Equal(board, Board());
        // The first round's help shows again, then the round goes on where it was left.
        string shown = Run("click Close", "wait 2");
        // The resumed HUD shows the same laps, score and multiplier as when the round was left.
        Assert.Contains("text Laps: 7\n  text Score: 12\n  text Multiplier: X2\n", shown);
        launcher = UnityEngine.Object.FindObjectOfType<Launcher>();
        balls = LiveBalancingManager.Instance.Data;
        Assert.Equal((current, next), (balls.GetBallDataIdx(launcher.CurrentBall), balls.GetBallDataIdx(launcher.NextBall)));
        Assert.Contains("text Caption: " + launcher.NextBall.Caption + "\n", shown);

        // With games enough, the end offers keep playing (declined) and then the rating.
        Data.GameCount = 15;
        Until(() => Shows("popup PopupTimedPrompt"));
        // PromptButton1 declines to keep playing.
        Run("click PromptButton1");
        Until(() => Shows("menu MenuResults"));
        shown = Run("wait 1");
        Assert.Contains("text Title: " + "txt_prompt_rate_title".Localize(), shown);
        // PromptButton3 on the rating prompt marks the game as rated.
        Run("click PromptButton3", "wait 1");
        Assert.True(Data.RatedGame);
    }

    [Fact]
    public void APaidEndlessPurchaseUnlocksItInTheMenu()
    {
        BootToMenu();
        StandInStore.SucceedNextPurchase();
        string shown = Run("click PlayEndless", "wait 1", "click PromptButton2", "wait 1");
        Assert.Contains("text EndlessUnlocked: unlocked", shown);
        Assert.Contains(SFXPlayer.Instance.GetComponents<AudioSource>(), s => s.clip && s.clip.name == "sfx_purchase");
        // Once bought, PlayEndless opens an endless round straight away.
        Assert.Contains("text EndlessTag: endless", Run("click PlayEndless", "wait 1"));
    }

    [Fact]
    public void TheEasterEggGivesEveryRoundItsExtraLapsAcrossRestarts()
    {
        BootToMenu();
        // Five clicks on the logo turn on the easter egg.
        Run("click ClickLogo", "click ClickLogo", "click ClickLogo", "click ClickLogo", "click ClickLogo");
        string[] round = { "click Play", "wait 1", "click Close", "wait 1" };
        // With the easter egg the round starts with 7 laps instead of 5.
        Assert.Contains("text Laps: 7", Run(round));
        Run("click GoToPause", "wait 1", "click QuitGame", "wait 2");
        Program.Run("quit");
        EngineHost.Reset(DataFolder);
        BootToMenu();
        // The extra laps are still there after a quit, an engine reset and a new boot.
        Assert.Contains("text Laps: 7", Run(round));
    }
}
