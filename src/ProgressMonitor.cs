/*
 * Keeps score, laps and the score multiplier for a game, pushing every change to the HUD and
 * animator through the property setters. Setup loads the starting values. After that, GameEvents
 * change them: matches add points, laps and multiplier, launcher laps add or remove laps, and
 * keep-playing grants extra laps. _updateLaps gates lap changes; it is off at game start unless
 * the game is resumed, and the first launch turns it on. The multiplier timer counts down only
 * between launches, and in endless mode laps never change after Setup.
 */
using Lorrorio.Core;
using System;
using UnityEngine;

[RequireComponent(typeof(Game), typeof(Animator))]
public class ProgressMonitor : MonoBehaviour {
    [SerializeField]
    private GameHud _hud;
    [SerializeField]
    private PointsVFX _pointsVFXPrefab;
    [SerializeField]
    private LapsVFX _lapsVFX;
    [SerializeField]
    private Grid _grid;
    [SerializeField]
    private int _hapticFeedbackMaxLaps;

    private Game _game;
    private int _score;
    private int _laps;
    private int _multiplier;
    private float _multiplierTimer;
    private Animator _animator;
    private bool _endless;
    private bool _updateLaps;
    private bool _updateMultiplierTimer;
    
    /// <summary>
    /// Animator parameter IDs, hashed once per instance.
    /// </summary>
    private int _launcherLapMinusParam = Animator.StringToHash("LauncherLapMinus");
    private int _launcherLapPlusParam = Animator.StringToHash("LauncherLapPlus");
    private int _lapsParam = Animator.StringToHash("Laps");
    private int _multiplierParam = Animator.StringToHash("Multiplier");

    public int Score {
        get { return _score; }
        private set {
            _score = value;
            _hud.SetScore(_score);
        }
    }

    public int Laps {
        get { return _laps; }
        private set {
            int oldLaps = _laps;
            _laps = value;
            // The HUD never shows negative laps, while the animator and game receive the raw
            // value.
            _hud.SetLaps(Mathf.Max(_laps, 0));
            if(_laps > oldLaps) {
                _animator.SetTrigger(_launcherLapPlusParam);
                // The VFX shows the gain; for example, going from 2 to 5 laps shows 3.
                _lapsVFX.Setup(_laps - oldLaps);
            } else if(_laps < oldLaps) {
                _animator.SetTrigger(_launcherLapMinusParam);
            }

            _animator.SetInteger(_lapsParam, _laps);
            // Passes false once laps go below zero.
            _game.UpdateGameInProgress(_laps >= 0);
        }
    }

    public int Multiplier {
        get { return _multiplier; }
        private set {
            _multiplier = value;
            _hud.SetMultiplier(_multiplier);
            _animator.SetInteger(_multiplierParam, _multiplier);
        }
    }

    public float MultiplierTimer {
        get { return _multiplierTimer; }
        private set {
            _multiplierTimer = value;
            // The bar shows the remaining fraction of MultiplierTime, clamped to the 0 to 1 range.
            _hud.SetMultiplierProgress(Mathf.Clamp01(_multiplierTimer / LiveBalancingManager.Instance.Data.MultiplierTime));
        }
    }

    private void Awake() {
        _game = GetComponent<Game>();
        _animator = GetComponent<Animator>();
    }

    public void Setup(GameConfig gc) {
        _endless = gc.Endless;
        _hud.SetEndless(_endless);
        Score = gc.Score;
        // Writes the field directly, skipping the setter's triggers, VFX and game update on load;
        // the HUD and the animator's lap count are set as the setter sets them.
        _laps = gc.Laps;
        _hud.SetLaps(Mathf.Max(_laps, 0));
        _animator.SetInteger(_lapsParam, _laps);
        // The multiplier is at least 1 even when the saved value is 0.
        Multiplier = Mathf.Max(gc.Multiplier, 1);
        MultiplierTimer = gc.MultiplierTimer;
    }

    private void OnEnable() {
        GameEvents.OnGameStart += OnGameStart;
        GameEvents.OnGameOver += OnGameOver;
        GameEvents.OnKeepPlaying += OnKeepPlaying;
        GameEvents.OnLauncherStart += OnLauncherStart;
        GameEvents.OnLauncherOver += OnLauncherOver;
        GameEvents.OnLauncherLap += OnLauncherLap;
        GameEvents.OnSlotsMatch += OnSlotsMatch;
    }

    private void OnDisable() {
        GameEvents.OnGameStart -= OnGameStart;
        GameEvents.OnGameOver -= OnGameOver;
        GameEvents.OnKeepPlaying -= OnKeepPlaying;
        GameEvents.OnLauncherStart -= OnLauncherStart;
        GameEvents.OnLauncherOver -= OnLauncherOver;
        GameEvents.OnLauncherLap -= OnLauncherLap;
        GameEvents.OnSlotsMatch -= OnSlotsMatch;
    }

    private void OnGameStart(GameConfig gc) {
        // A resumed game counts laps and runs the timer immediately. A new game waits for the
        // first launch, and its timer waits for that launch to finish.
        _updateLaps = gc.Resumed;
        _updateMultiplierTimer = gc.Resumed;
    }

    private void OnGameOver(GameResults gr) {
        _updateLaps = false;
        _updateMultiplierTimer = false;
    }

    private void OnKeepPlaying() {
        if(!_endless && _updateLaps) {
            Laps += LiveBalancingManager.Instance.Data.AdsData.KeepPlayingExtraLaps;
        }
    }

    private void OnLauncherStart() {
        _updateLaps = true;
        // The timer pauses while a ball is in flight and merging.
        _updateMultiplierTimer = false;
    }

    private void OnLauncherOver() {
        _updateMultiplierTimer = true;
    }

    private void Update() {
        // Example with MultiplierTime 4: multiplier 3 counts down 4 seconds, drops to 2 and
        // refills to 4. After 4 more seconds it drops to 1 and the timer is zeroed, which stops
        // the countdown.
        if(_updateMultiplierTimer && Multiplier > 1 && !_grid.Animating) {
            MultiplierTimer -= Time.deltaTime;
            if(MultiplierTimer <= 0.0f) {
                Multiplier--;
                Multiplier = Mathf.Max(Multiplier, 1);
                MultiplierTimer = Multiplier > 1 ? LiveBalancingManager.Instance.Data.MultiplierTime : 0.0f;
            }
        }
    }

    private void OnLauncherLap(bool clockwise) {
        if(!_endless && _updateLaps) {
            // A true flag (forward rotation in Launcher) costs a lap, and a rewind back across a
            // boundary returns one.
            Laps += clockwise ? -1 : 1;
            // Haptic pulse only after a loss that leaves laps at or below the configured
            // threshold.
            if(clockwise && Laps <= _hapticFeedbackMaxLaps) {
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
            }
        }
    }

    private void OnSlotsMatch(Slot source, System.Collections.Generic.List<Slot> slots, int combo) {
        LiveBalancingData lbd = LiveBalancingManager.Instance.Data;
        if(slots != null && source != null && lbd.IsMatch(slots.Count)) {
            Ball sourceBall = source.Ball;
            if(sourceBall != null) {
                MatchData matchData = lbd.GetMatchData(slots.Count);
                // Points exclude the source slot and use the pre-merge ball. Example: 4 matched
                // slots of 8-point balls at multiplier 2 score 2 * 3 * 8 = 48.
                int points = Multiplier * ((slots.Count - 1) * sourceBall.Data.Points);
                Score += points;

                PointsVFX.Create(_pointsVFXPrefab, points, source.transform.position);

                if(matchData.IncreaseMultiplier) {
                    Multiplier++;
                }

                if(!_endless) {
                    Laps += matchData.LapsAdded;
                }

                // A chained match adds combo laps and one more multiplier step on top of the match
                // rules.
                if(combo > 1) {
                    if(!_endless) {
                        Laps += lbd.ComboExtraLaps;
                    }

                    Multiplier++;
                }

                // The timer refills only when the rule asks for it and a multiplier above 1 is
                // active.
                if(Multiplier > 1 && matchData.ResetMultiplier) {
                    MultiplierTimer = lbd.MultiplierTime;
                }
            }
        }
    }
}
