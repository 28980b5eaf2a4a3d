/*
 * Drives the end-of-game results screen. Setup fills the score, high-score, average and daily-best
 * labels from the profile and picks at most one follow-up popup. OnShown then starts ResultsCR,
 * which counts the score and XP up once this menu is the current one. The _animating flag is
 * shared by every ResultsCR run and by OnHidden: a new run waits while it is set, and clearing it
 * ends a running animation at its final values. A successful rewarded video through DoubleXP adds
 * the game's XP to the profile a second time and replays the XP count-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Lorrorio.GMF.Flow;
using Lorrorio.Core;

public class MenuResults : Menu {
    #region Init fields
    [SerializeField]
    private Game _game;
    [SerializeField]
    private Text _score;
    [SerializeField]
    private UIXPIndicator _uiXPIndicator;
    [SerializeField]
    private float _xpAnimDelay;
    [SerializeField]
    private float _pointAnimTime;
    [SerializeField]
    private SFXData _xpSFX;
    [SerializeField]
    private Text _highScore;
    [SerializeField]
    private GameObject _highScoreTag;
    [SerializeField]
    private Text _averageScore;
    [SerializeField]
    private GameObject _averageScoreUpTag;
    [SerializeField]
    private GameObject _averageScoreDownTag;
    [SerializeField]
    private Text _todayHighScore;
    [SerializeField]
    private GameObject _todayHighScoreTag;
    [SerializeField]
    private Button _doubleXP;
    [SerializeField]
    private Text _doubleXPValue;
    [SerializeField]
    private GameObject _doubleXPTag;
    [SerializeField]
    private float _doubleXPAnimTime;
    [SerializeField]
    private Sprite _doubleXPPopupBtnSprite;
    [SerializeField]
    private Button _showRecordingBtn;
    [SerializeField]
    private RectTransform _xpHelpPopupRectPrefab;
    [SerializeField]
    private RectTransform _doubleXPPopupRectPrefab;
    #endregion
    #region Class variables
    private GameConfig _gc;
    private GameResults _gr;
    /// <summary>
    /// True while a ResultsCR run owns the counters; later runs wait for it to clear, and OnHidden
    /// clears it to cut a running one short.
    /// </summary>
    private bool _animating;
    #endregion
    #region Public functions
    /// <summary>
    /// Must run before the menu is shown, because OnShown and the callbacks read _gc and _gr.
    /// Resetting _animating here lets the next ResultsCR start even if an earlier run was
    /// interrupted.
    /// </summary>
    public void Setup(GameConfig gc, GameResults gr)
    {
        _gc = gc;
        _gr = gr;
        _animating = false;

        _score.text = "0";
        // Starts the indicator at the XP held before this game; ResultsCR later carries it up to
        // the current profile XP.
        _uiXPIndicator.Setup(Profile.Instance.Data.XP - _gr.XP);

        // Extract
        var pd = Profile.Instance.Data;
        var ld = LiveBalancingManager.Instance.Data;
        // Endless and normal modes keep separate records, so each label reads the set for the mode
        // just played.
        _highScore.text = gc.Endless ? pd.EndlessLifetimeHighScore.ToString() : pd.LifetimeHighScore.ToString();
        _highScoreTag.SetActive(_gr.NewHighScore);
        _averageScore.text = pd.GetAverageScore(gc.Endless).ToString();
        // Neither tag is shown when the average did not change.
        _averageScoreUpTag.SetActive(_gr.AverageScoreDelta > 0);
        _averageScoreDownTag.SetActive(_gr.AverageScoreDelta < 0);
        _todayHighScore.text = gc.Endless ? pd.EndlessTodayHighScore.ToString() : pd.TodayHighScore.ToString();
        _todayHighScoreTag.SetActive(_gr.NewTodayHighScore);
        _showRecordingBtn.interactable = LocalSettings.UseRecording && RecordingFacade.IsAvailable();

        // double xp
        _doubleXP.gameObject.SetActive(ld.XPData.GetLevel(pd.XP) < ld.XPData.GetMaxLevel());
        // The value label is shown with the button, so it follows the max-level check above.
        _doubleXPValue.gameObject.SetActive(_doubleXP.gameObject.activeSelf);
        // The bonus shown equals this game's XP, because DoubleXP adds that same amount once more.
        _doubleXPValue.text = _gr.XP.ToString();
        // The doubled tag appears only after a successful video.
        _doubleXPTag.SetActive(false);

        // xp popup
        if (pd.TotalGameCount == ld.FtueXPHelpPopupGameCount)
        {
            // Only one follow-up can fire per results screen: the XP help at exactly the
            // configured game count, the double-XP prompt a fixed offset later, otherwise the rate
            // request. With a help count of 3 and an offset of 2, the help shows after game 3 and
            // the double-XP prompt after game 5.
            GoToXPHelp();
        }
        else if (pd.TotalGameCount == ld.FtueXPHelpPopupGameCount + ld.FtueDoubleXPPopupGameCountOffset)
        {
            // Prompt DoubleXP
            var prompt = FlowManager.Instance.PopupPrompt;
            // Both buttons close the popup; only the yes button then starts the rewarded video.
            var cancelData = new PromptButton.PromptButtonData()
            {
                Caption = "txt_cancel",
                OnClick = FlowManager.Instance.HidePopup
            };
            var DoubleXPData = new PromptButton.PromptButtonData()
            {
                Caption = "txt_yes",
                Sprite = _doubleXPPopupBtnSprite,
                ShowHighlight = true,
                OnClick = () =>
                {
                    FlowManager.Instance.HidePopup();
                    DoubleXP();
                }
            };
            // The close button behaves like cancel.
            prompt.Setup("txt_prompt_doublexp_title", "txt_prompt_doublexp_msg", FlowManager.Instance.HidePopup, _doubleXPPopupRectPrefab, cancelData, DoubleXPData);
            FlowManager.Instance.ShowPopup(prompt);
        }
        else if (!pd.RatedGame && pd.TotalGameCount >= ld.RateMinGames && pd.TotalGameCount - pd.LastRateGameCount >= ld.RateGameInterval)
        {
            // Rate game
            var highScore = gc.Endless ? pd.EndlessLifetimeHighScore : pd.LifetimeHighScore;

            // Asks for a rating only when this game scored close to the mode's best: with a score
            // of 80, a best of 100 and a minimum ratio of 0.7, the ratio 0.8 passes. The float
            // cast keeps the division from truncating to 0.
            if (((float)_gr.Score / highScore) >= ld.RateMinHighScoreRatio)
            {
                // Recorded only when the request is actually shown, so the interval counts from
                // the last real request.
                pd.LastRateGameCount = pd.TotalGameCount;
                RateGameFacade.ShowRateGame("txt_prompt_rate_title", "txt_prompt_rate_msg", "txt_rate_ok", "txt_rate_later", "txt_rate_never");
            }
        }
    }
    #endregion
    #region Overridden functions
    protected override void OnShown()
    {
        // The score counts up from the config's starting score at _pointAnimTime seconds per
        // point; 0.02 s per point over 150 points gives 3 s.
        StartCoroutine(ResultsCR(
            startPoints: _gc.Score,
            endPoints: _gr.Score,
            startXP: Profile.Instance.Data.XP - _gr.XP,
            endXP: Profile.Instance.Data.XP,
            time: _pointAnimTime * (_gr.Score - _gc.Score)));
    }
    /// <summary>
    /// A running ResultsCR sees the cleared flag on its next step, leaves its loop and writes the
    /// final score and XP itself.
    /// </summary>
    protected override void OnHidden()
    {
        // Killing the coroutine might trigger an internal AudioSource error "AudioSource is already being destroyed!" when destroying the ResultRoutine audioSource,
        // so let's use the switch
        _xpSFX.Stop();
        _animating = false;
    }
    #endregion
    #region Main Routines
    /// <summary>
    /// Waits until no other run holds _animating and this menu is current, then eases score and XP
    /// along a Hermite curve over time seconds, flooring each frame's value. The final values are
    /// written after the loop, so the labels end exact even when the loop is cut short.
    /// </summary>
    private IEnumerator ResultsCR(int startPoints, int endPoints, int startXP, int endXP, float time)
    {
        while (_animating || !FlowManager.Instance.IsCurrentMenu(this)) yield return null;

        // The flag is claimed before the delay, so a run started meanwhile, such as the double-XP
        // replay, keeps waiting.
        _animating = true;
        yield return new WaitForSeconds(_xpAnimDelay);

        _xpSFX.Play();
        var duration = new Duration(time);

        while (_animating && !duration.IsDone())
        {
            // animation will be paused if a popup is visible
            while (!FlowManager.Instance.IsCurrentMenu(this)) yield return null;

            // The same progress value drives both counters, so they finish together.
            var t = duration.GetProgress01();
            var pts = Mathf.FloorToInt(Mathfx.Hermite(startPoints, endPoints, t));
            _score.text = pts.ToString();
            _uiXPIndicator.SetXP(Mathf.FloorToInt(Mathfx.Hermite(startXP, endXP, t)));

            yield return null;
        }

        // Reached on completion or when _animating was cleared; either way the counters snap to
        // their targets.
        _xpSFX.Stop();
        _score.text = endPoints.ToString();
        _uiXPIndicator.SetXP(endXP);
        _animating = false;
    }
    #endregion
    #region Callbacks
    public void ShowFB()
    {
        Application.OpenURL("https://www.facebook.com/SampleStudio/");
    }

    public void ShowTwitter()
    {
        Application.OpenURL("https://twitter.com/SampleStudio");
    }

    /// <summary>
    /// Logs the share with mode, score, duration and keep-playing use, opens the recording, then
    /// disables the button so it stays off until the next Setup.
    /// </summary>
    public void ShowRecording()
    {
        Analytics.CustomEvent("share", new Dictionary<string, object>
            {
                { "game_mode", _gc.Endless ? "endless" : "normal" },
                { "game_score", _gr.Score },
                { "game_duration", _gr.Duration },
                { "game_usedkeepplaying", _gc.UsedKeepPlaying },
            }
        );

        RecordingFacade.Show();
        _showRecordingBtn.interactable = false;
    }

    /// <summary>
    /// Also called by Setup on the configured game count; its single button just hides the popup.
    /// </summary>
    public void GoToXPHelp()
    {
        var prompt = FlowManager.Instance.PopupPrompt;
        var gotItData = new PromptButton.PromptButtonData()
        {
            Caption = "txt_gotit",
            OnClick = () => FlowManager.Instance.HidePopup()
        };
        prompt.Setup("txt_prompt_xplevel_title", "txt_prompt_xplevel_msg", FlowManager.Instance.HidePopup, _xpHelpPopupRectPrefab, gotItData);
        FlowManager.Instance.ShowPopup(prompt);
    }

    /// <summary>
    /// The blocker stays up until the ad callback hides it, so the menu takes no input during the
    /// video.
    /// </summary>
    public void DoubleXP()
    {
        FlowManager.Instance.ShowBlocker();
        AdsManager.Instance.ShowRewardedVideo("rewarded_doublexp", OnDoubleXPAd);
    }

    /// <summary>
    /// On success the game's XP is added to the profile again, the offer is swapped for the doubled
    /// tag, and a new ResultsCR replays only the XP, since its start and end score are equal. On
    /// failure an error prompt is shown and the offer stays visible.
    /// </summary>
    private void OnDoubleXPAd(bool success)
    {
        FlowManager.Instance.HideBlocker();

        if(success)
        {
            var pd = Profile.Instance.Data;
            Analytics.CustomEvent("doublexp", new Dictionary<string, object>
            {
                { "game_mode", _gc.Endless ? "endless" : "normal" },
                { "game_score", _gr.Score },
                { "game_duration", _gr.Duration },
                { "game_usedkeepplaying", _gc.UsedKeepPlaying },
                { "player_highscore", _gc.Endless ? pd.EndlessLifetimeHighScore : pd.LifetimeHighScore },
                { "player_level", LiveBalancingManager.Instance.Data.XPData.GetLevel(pd.XP) },
            }
            );
            // Sets the main menu's flag to skip its ad before the next game.
            FlowManager.Instance.MenuMain.SkipGameStartAd = true;
            _doubleXP.gameObject.SetActive(false);
            _doubleXPTag.SetActive(true);

            var startXP = pd.XP;
            pd.XP += _gr.XP;
            
            // This run waits on _animating for any count-up still running, then replays the XP.
            StartCoroutine(ResultsCR(_gr.Score, _gr.Score, startXP, pd.XP, _doubleXPAnimTime));
        }
        else
        {
            var prompt = FlowManager.Instance.PopupPrompt;
            var okBtn = new PromptButton.PromptButtonData()
            {
                Caption = "txt_ok",
                OnClick = () => FlowManager.Instance.HidePopup()
            };
            prompt.Setup("txt_ads_error", "txt_ads_error_msg", FlowManager.Instance.HidePopup, okBtn);
            FlowManager.Instance.ShowPopup(prompt);
        }
    }

    public void GoToMain()
    {
        FlowManager.Instance.SwitchMenu(FlowManager.Instance.MenuMain);
    }

    public void ShowLeaderboards()
    {
        SocialManager.Instance.ShowLeaderboards();
    }

    /// <summary>
    /// Starts a new game in the same mode as the one just finished.
    /// </summary>
    public void Restart()
    {
        FlowManager.Instance.MenuMain.Play(_gc.Endless);
    }
    #endregion
}
