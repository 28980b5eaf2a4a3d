/*
 * Runs one game session as the PlayCR coroutine, which Setup starts. Event handlers only set flags
 * or fire animator triggers. Each frame the coroutine polls _gameSkip, _gridFull and the progress
 * monitor's Laps to decide when play ends, and may first offer a keep-playing prompt whose outcome
 * returns through OnKeepPlayingAd. UpdateGameInProgress copies live state into the profile's
 * GameInProgress record, marked valid while play can continue. At the end it updates profile
 * stats, leaderboards and XP unless skipped, then switches menus and cleans up.
 */
using System.Collections;
using System.Collections.Generic;

using Lorrorio.Core;

using DG.Tweening;

using UnityEngine;
using UnityEngine.Analytics;

[RequireComponent(typeof(ProgressMonitor), typeof(Animator))]
public class Game : MonoBehaviour
{
	[SerializeField]
	private Grid _grid;

	[SerializeField]
	private Launcher _launcher;

	[SerializeField]
	private Ball _ballPrefab;

	[SerializeField]
	private float _launcherSetupDelay;

	[SerializeField]
	private SFXData _gameOverSFX;

	[SerializeField]
	private Sprite _keepPlayingPopupBtnSprite;


	private ProgressMonitor _progressMonitor;

	private Animator _animator;
	/// <summary>
	/// Hashed once per instance so each SetTrigger call avoids a string lookup.
	/// </summary>
	private int _gameStartParam = Animator.StringToHash("GameStart");
	private int _gameOverParam = Animator.StringToHash("GameOver");
	private int _launcherStartParam = Animator.StringToHash("LauncherStart");
	private int _launcherOverParam = Animator.StringToHash("LauncherOver");
	private int _slotsMatchParam = Animator.StringToHash("SlotsMatch");

	private GameConfig _gc;
	private GameResults _gr;
	/// <summary>
	/// Incremented once at the end of every PlayCR, skipped games included; nothing here resets it.
	/// </summary>
	public int SessionGameCount { get; private set; }

	/// <summary>
	/// Set by the game-skip event and never cleared until the next PlayCR starts; it ends the main
	/// loop and suppresses results, the keep-playing offer and the game-over sound.
	/// </summary>
	private bool _gameSkip;
	/// <summary>
	/// Recomputed on each launcher-over event and cleared after a successful keep-playing.
	/// </summary>
	private bool _gridFull;
	/// <summary>
	/// Released by the prompt's close action or by OnKeepPlayingAd; PlayCR waits on it while the
	/// prompt is up.
	/// </summary>
	private bool _resolvedKeepPlaying;


	private void Awake()
	{
		_progressMonitor = GetComponent<ProgressMonitor>();
		_animator = GetComponent<Animator>();
	}

	private void OnEnable()
	{
		GameEvents.OnGameSkip += OnGameSkip;
		GameEvents.OnLauncherReady += OnLauncherReady;
		GameEvents.OnLauncherStart += OnLauncherStart;
		GameEvents.OnLauncherOver += OnLauncherOver;
		GameEvents.OnSlotsMatch += OnSlotsMatch;
	}

	private void OnDisable()
	{
		GameEvents.OnGameSkip -= OnGameSkip;
		GameEvents.OnLauncherReady -= OnLauncherReady;
		GameEvents.OnLauncherStart -= OnLauncherStart;
		GameEvents.OnLauncherOver -= OnLauncherOver;
		GameEvents.OnSlotsMatch -= OnSlotsMatch;
	}

	private void OnGameSkip()
	{
		_gameSkip = true;
	}

	private void OnLauncherReady()
	{
		// Same test as the main loop, so a ready event arriving after the end condition cannot
		// mark the saved record valid again.
		if (!_gameSkip && !_gridFull && _progressMonitor.Laps >= 0)
		{
			UpdateGameInProgress(true);
		}
	}

	private void OnLauncherStart()
	{
		_animator.SetTrigger(_launcherStartParam);
	}

	private void OnLauncherOver()
	{
		// Only checked when a launch finishes; the main loop sees the new value on its next frame.
		_gridFull = _grid.IsBorderFull();
		_animator.SetTrigger(_launcherOverParam);
	}

	private void OnSlotsMatch(Slot source, List<Slot> slots, int combo)
	{
		_animator.SetTrigger(_slotsMatchParam);
	}

	public void UpdateGameInProgress(bool valid)
	{
		// Writes into the profile's existing record in place: mode flags from the config, score
		// and lap state from the progress monitor, launcher balls and grid contents as ball-data
		// indices.
		var gip = SingletonBehaviour<Profile>.Instance.Data.GameInProgress;
		var blData = SingletonBehaviour<LiveBalancingManager>.Instance.Data;

		gip.Valid = valid;

		gip.Endless = _gc.Endless;
		gip.UsedKeepPlaying = _gc.UsedKeepPlaying;

		gip.Score = _progressMonitor.Score;
		gip.Laps = _progressMonitor.Laps;
		gip.Multiplier = _progressMonitor.Multiplier;
		gip.MultiplierTimer = _progressMonitor.MultiplierTimer;

		gip.CurrentBallDataIdx = blData.GetBallDataIdx(_launcher.CurrentBall);
		gip.NextBallDataIdx = blData.GetBallDataIdx(_launcher.NextBall);

		_grid.FillGridBallDataIdx(gip.GridBallDataIdx);
	}

	public void Setup(GameConfig gc)
	{
		// A game is running while _gr is non-null, so repeated calls are ignored until PlayCR
		// clears it at the end.
		if (_gr == null)
		{
			_gc = gc;
			_gr = new GameResults();

			StartCoroutine(PlayCR());
		}
	}

	private IEnumerator PlayCR()
	{
		var pData = SingletonBehaviour<Profile>.Instance.Data;
		var data = SingletonBehaviour<LiveBalancingManager>.Instance.Data;

		var timestamp = Time.time;

		_progressMonitor.Setup(_gc);
		_grid.Setup(_gc, _ballPrefab);
		_launcher.Setup(_ballPrefab, !_gc.Endless);

		_gameSkip = false;
		_gridFull = false;

		// The first snapshot is valid before any UI appears, so the record matches the freshly
		// set-up board.
		UpdateGameInProgress(true);

		yield return null;

		// switch to game UI and wait for transition to finish
		SingletonBehaviour<FlowManager>.Instance.SwitchMenu(SingletonBehaviour<FlowManager>.Instance.GameHud);
		while (SingletonBehaviour<FlowManager>.Instance.IsInTransition)
		{
			yield return null;
		}

		// show ftue help popup
		var pd = data.GetFtuePageData(pData.TotalGameCount);
		if (pd != null)
		{
			var popup = SingletonBehaviour<FlowManager>.Instance.PopupHelp;
			popup.Setup(pd.Page);
			SingletonBehaviour<FlowManager>.Instance.ShowPopup(popup);
			// Waits until the help popup is closed and hidden, so the snapshot it restores comes before the game's.
			while (!SingletonBehaviour<FlowManager>.Instance.IsCurrentPopup(null) || SingletonBehaviour<FlowManager>.Instance.IsInTransition)
			{
				yield return null;
			}
		}

		// start game
		SingletonBehaviour<AudioManager>.Instance.Snapshot = SingletonBehaviour<AudioManager>.Instance.GameSnapshot;

		Analytics.CustomEvent(
			"gamestart",
			new Dictionary<string, object>()
			{
				{ "game_mode", _gc.Endless ? "endless" : "normal" },

				{ "player_xp", pData.XP },
				{ "player_highscore", _gc.Endless ? pData.EndlessLifetimeHighScore : pData.LifetimeHighScore }, // NOTE: careful,the highscore differs in view depending on gamemode
				{ "player_playtime", pData.PlayTime },
				{ "player_games", _gc.Endless ? pData.EndlessGameCount : pData.GameCount }
			}
		);

		RecordingFacade.StartRecording();

		// intro scene
		_animator.SetTrigger(_gameStartParam);

		// needed for animator.isanimating to work correctly
		yield return null;

		while (_animator.IsAnimating())
		{
			yield return null;
		}

		// Listeners hear about the start only after the intro animation has fully finished.
		GameEvents.TriggerOnGameStart(_gc);

		// game
		_grid.Fill();
		yield return new WaitForSeconds(_launcherSetupDelay);

		_launcher.Activate();

		// game loop
		while (!_gameSkip && !_gridFull && _progressMonitor.Laps >= 0)
		{
			// One frame per pass; after any prompt, the game-over sound plays only if the end
			// condition still holds.
			yield return null;

			// game skip checked here so it can prevent the score from counting
			if (!_gameSkip && (_gridFull || _progressMonitor.Laps < 0) && !_gc.UsedKeepPlaying && pData.TotalGameCount >= data.AdsData.KeepPlayingMinGames && _progressMonitor.Score >= Mathf.RoundToInt(data.AdsData.KeepPlayingHighScoreRatio * (_gc.Endless ? pData.EndlessLifetimeHighScore : pData.LifetimeHighScore)))
			{
				// Offered when play just ended, keep-playing is unused, enough total games were
				// played, and score is at least RoundToInt(ratio × this mode's lifetime high
				// score); e.g. ratio 0.8 and high score 1000 need 800. The record is invalid while
				// prompting.
				UpdateGameInProgress(false);

				// E.g. with FreeKeepPlayingGames 2, counts 0 and 1 are free and the third use
				// needs a rewarded video; free use shows no sprite on the Yes button.
				bool free = pData.KeepPlayingCount < data.AdsData.FreeKeepPlayingGames;

				var prompt = SingletonBehaviour<FlowManager>.Instance.PopupTimedPrompt;

				// The blocker shown here is hidden in OnKeepPlayingAd, which the free path calls
				// directly with success.
				var yes = new PromptButton.PromptButtonData()
				{
					Caption = "txt_yes",
					Sprite = free ? null : _keepPlayingPopupBtnSprite,
					ShowHighlight = true,
					OnClick = () =>
					{
						prompt.CancelTimer();

						SingletonBehaviour<FlowManager>.Instance.ShowBlocker();

						if (free)
						{
							OnKeepPlayingAd(true);
						}
						else
						{
							SingletonBehaviour<AdsManager>.Instance.ShowRewardedVideo("rewarded_keepplaying", OnKeepPlayingAd);
						}
					}
				};

				// Serves both as the prompt's own close callback and as the No button, so both
				// stop the timer and release the wait.
				var close = new System.Action(() =>
				{
					prompt.CancelTimer();

					SingletonBehaviour<FlowManager>.Instance.HidePopup();

					_resolvedKeepPlaying = true;
				});

				var no = new PromptButton.PromptButtonData()
				{
					Caption = "txt_no",
					OnClick = close
				};

				prompt.Setup("txt_keepplaying", data.AdsData.KeepPlayingTime, close, no, yes);
				SingletonBehaviour<FlowManager>.Instance.ShowPopup(prompt);

				// Waits for the outcome, for the game HUD to be the current menu again, and for
				// any grid animation started by ConsumeBorderBalls to finish.
				_resolvedKeepPlaying = false;
				while (!_resolvedKeepPlaying || !SingletonBehaviour<FlowManager>.Instance.IsCurrentMenu(SingletonBehaviour<FlowManager>.Instance.GameHud) || _grid.Animating)
				{
					yield return null;
				}
			}

			// game skip checked here so sfx doesn't play on resume
			if (!_gameSkip && (_gridFull || _progressMonitor.Laps < 0))
			{
				// sfx
				_gameOverSFX.Play();
			}
		}

		// From here the session is over, so the saved record is marked invalid.
		UpdateGameInProgress(false);

		SessionGameCount++;

		// common cleanup
		var gameTime = Mathf.RoundToInt(Time.time - timestamp);

		// Play time gets rounded seconds even for skipped games; e.g. 93.6 seconds adds 94.
		pData.PlayTime += gameTime;

		// validate final results
		if (!_gameSkip)
		{
			// Results, stats, leaderboards and XP are updated only when the game was not skipped.
			_gr.Score = _progressMonitor.Score;

			// On a new calendar day both modes' today high scores reset before this game is
			// compared.
			if (System.DateTime.Now.Date != pData.TodayTimeStamp.Date)
			{
				pData.TodayTimeStamp = System.DateTime.Now;

				pData.TodayHighScore = 0;
				pData.EndlessTodayHighScore = 0;
			}

			_gr.Duration = gameTime;

			if (_gc.Endless)
			{
				// Strict comparison done before the Max update; e.g. high 1200, score 1500 gives
				// true and stores 1500, while equaling 1200 gives false.
				_gr.NewHighScore = _progressMonitor.Score > pData.EndlessLifetimeHighScore;
				pData.EndlessLifetimeHighScore = Mathf.Max(pData.EndlessLifetimeHighScore, _progressMonitor.Score);
				_gr.NewTodayHighScore = _progressMonitor.Score > pData.EndlessTodayHighScore;
				pData.EndlessTodayHighScore = Mathf.Max(pData.EndlessTodayHighScore, _progressMonitor.Score);

				// The delta is the mode's average after adding this game minus the average before.
				var asPrev = pData.GetAverageScore(true);

				pData.EndlessGameCount++;
				pData.EndlessScoreSum += _progressMonitor.Score;

				_gr.AverageScoreDelta = pData.GetAverageScore(true) - asPrev;
			}
			else
			{
				_gr.NewHighScore = _progressMonitor.Score > pData.LifetimeHighScore;
				pData.LifetimeHighScore = Mathf.Max(pData.LifetimeHighScore, _progressMonitor.Score);
				_gr.NewTodayHighScore = _progressMonitor.Score > pData.TodayHighScore;
				pData.TodayHighScore = Mathf.Max(pData.TodayHighScore, _progressMonitor.Score);

				var asPrev = pData.GetAverageScore(false);

				pData.GameCount++;
				pData.ScoreSum += _progressMonitor.Score;

				_gr.AverageScoreDelta = pData.GetAverageScore(false) - asPrev;
			}

			if (_progressMonitor.Score >= 5000)
			{
				SingletonBehaviour<SocialManager>.Instance.CompleteAchievement("laps.5K_points", "ACHIEVEMENT_ID_5K_POINTS");
			}

			if (_gc.Endless)
			{
				SingletonBehaviour<SocialManager>.Instance.SubmitScore("laps.endless", "LEADERBOARD_ID_ENDLESS", _progressMonitor.Score);
			}
			else
			{
				// Normal mode also passes the configured lap count with the score.
				SingletonBehaviour<SocialManager>.Instance.SubmitScore("laps.high_score", "LEADERBOARD_ID_HIGH_SCORE", _progressMonitor.Score, (ulong)_gc.Laps);
			}

			// Rounded up; e.g. 0.1 XP per point and score 1234 gives 124.
			int xp = Mathf.CeilToInt(data.XPData.XPPerPoint * _progressMonitor.Score);
			_gr.XP = xp;
			pData.XP += xp;

			// Unlocking is checked after this game's XP is added and only while still locked.
			if (!pData.UnlockedEndless && data.IsEndlessUnlocked(pData.XP))
			{
				pData.UnlockEndless(false);
			}
		}

		// could restart game here, but it would needlessly complicate the rest of the game code
		GameEvents.TriggerOnGameOver(_gr);

		// analytics
		Analytics.CustomEvent(
			"gameover",
			new Dictionary<string, object>()
			{
				{ "game_mode", _gc.Endless ? "endless" : "normal" },

				{ "game_highnumber", data.GetBallData(_launcher.HighestBallDataIdx).Caption },
				{ "game_score", _progressMonitor.Score },
				{ "game_duration", gameTime },
				{ "game_recording", RecordingFacade.IsAvailable() && LocalSettings.UseRecording },
				{ "game_skip", _gameSkip },

				{ "player_highscore", _gc.Endless ? pData.EndlessLifetimeHighScore : pData.LifetimeHighScore }, // NOTE: careful,the highscore differs in view depending on gamemode
				{ "player_playtime", pData.PlayTime }
			}
		);

		// The game-over animation starts after the game-over event and analytics are sent.
		_animator.SetTrigger(_gameOverParam);

		// needed for animator.isanimating to work correctly
		yield return null;

		while (_animator.IsAnimating())
		{
			yield return null;
		}

		// For a skipped game _gr.Score stays at its default 0, since it is only written when not
		// skipped.
		RecordingFacade.StopRecording(
			new Dictionary<string, object>()
			{
				{ "content", "txt_everyplay_content".Localize(_gr.Score) }
			}
		);

		// A skipped game returns to the main menu; otherwise the results menu is set up with this
		// game's config and results first.
		if (_gameSkip)
		{
			// return to main menu
			SingletonBehaviour<FlowManager>.Instance.SwitchMenu(SingletonBehaviour<FlowManager>.Instance.MenuMain);
		}
		else
		{
			// switch to results UI
			SingletonBehaviour<FlowManager>.Instance.MenuResults.Setup(_gc, _gr);
			SingletonBehaviour<FlowManager>.Instance.SwitchMenu(SingletonBehaviour<FlowManager>.Instance.MenuResults);
		}

		// there may be issues without this check
		_gr = null;

		// Cleanup runs after the menu switch; the cleared _gr above lets Setup accept the next
		// game.
		_launcher.Cleanup();
		_grid.Cleanup();

		// save to device each game
		SingletonBehaviour<Profile>.Instance.SaveLocal();

		// clean ressources (instantiated prefabs, resources.load)
		Resources.UnloadUnusedAssets();
	}

	private void OnKeepPlayingAd(bool success)
	{
		// Matches the ShowBlocker done by the Yes button, on success or failure.
		SingletonBehaviour<FlowManager>.Instance.HideBlocker();

		if (success)
		{
			var pData = SingletonBehaviour<Profile>.Instance.Data;

			Analytics.CustomEvent(
				"keepplaying",
				new Dictionary<string, object>()
				{
					{ "game_mode", _gc.Endless ? "endless" : "normal" },

					{ "game_score", _progressMonitor.Score },
					{ "player_highscore", _gc.Endless ? pData.EndlessLifetimeHighScore : pData.LifetimeHighScore }, // NOTE: careful,the highscore differs in view depending on gamemode
					{ "player_level", SingletonBehaviour<LiveBalancingManager>.Instance.Data.XPData.GetLevel(pData.XP) }
				}
			);

			pData.KeepPlayingCount++;

			// Makes the offer condition fail for the rest of this game, and the snapshot records
			// it.
			_gc.UsedKeepPlaying = true;

			// Clearing the border sets the grid's Animating flag, which PlayCR's wait observes;
			// clearing _gridFull lets the main loop continue.
			_grid.ConsumeBorderBalls();
			_gridFull = false;

			GameEvents.TriggerOnKeepPlaying();

			SingletonBehaviour<FlowManager>.Instance.MenuMain.SkipGameStartAd = true;

			SingletonBehaviour<FlowManager>.Instance.HidePopup();

			_resolvedKeepPlaying = true;

			// Play resumes, so the saved record is valid again.
			UpdateGameInProgress(true);
		}
		else
		{
			// On failure an error popup appears; closing it releases the wait without changing any
			// end flag, so the game then ends.
			var popup = SingletonBehaviour<FlowManager>.Instance.PopupPrompt;

			var close = new System.Action(() =>
			{
				SingletonBehaviour<FlowManager>.Instance.HidePopup();
				_resolvedKeepPlaying = true;
			});

			var ok = new PromptButton.PromptButtonData()
			{
				Caption = "txt_ok",
				OnClick = close
			};

			popup.Setup("txt_ads_error", "txt_ads_error_msg", close, ok);
			SingletonBehaviour<FlowManager>.Instance.ShowPopup(popup);
		}
	}
}
