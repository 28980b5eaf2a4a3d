/*
 * Drives the launcher, a start point that orbits the grid's center. Each tap either drops the
 * current ball into the free slot the grid finds for the start position, or swaps the current and
 * next balls when none is found. PlayCR is the main loop started by Activate. After each landing
 * it runs MergingCR, which resolves matches, upgrades the source ball, pulls balls down from high
 * neighbors into emptied slots and rewinds the launcher, repeating for every slot that received a
 * ball. Angle accumulates degrees, and crossing a multiple of 360 raises OnLauncherLap. OnGameOver
 * clears _canLaunch, which every coroutine loop checks so it can stop early.
 */
using Lorrorio.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Launcher : MonoBehaviour {
    [SerializeField]
    private GameHud _hud;
    [SerializeField]
    private Grid _grid;
    [SerializeField]
    private Transform _start;
    [SerializeField]
    private TrailRenderer _rewindTrail;
    [SerializeField]
    private GameObject _lapMarker;
    [SerializeField]
    private Transform _aiming;
    [SerializeField]
    private SFXData _launchSFX;
    [SerializeField]
    private SFXData _switchSFX;
    [SerializeField]
    private SFXData _rewindSFX;
    [SerializeField]
    private SFXData[] _comboSFXs;

    private SimTouch _touch;
    private Ball _ballPrefab;
    /// <summary>
    /// Starting world position, restored by Cleanup after orbiting.
    /// </summary>
    private Vector3 _startInitPos;
    private Ball _current;
    private bool _canLaunch;
    /// <summary>
    /// Reused match buffer; cleared before each flood-fill in MergingCR.
    /// </summary>
    private List<Slot> _matches;
    /// <summary>
    /// Weight list handed to GetNextBallData on every draw.
    /// </summary>
    private List<WeightedValue<BallData>> _bdWeights;

    public BallData CurrentBall { get; private set; }
    public BallData NextBall { get; private set; }
    /// <summary>
    /// Highest ball data index produced by a merge. PlayCR resets it to zero, and it is passed to
    /// every next-ball draw.
    /// </summary>
    public int HighestBallDataIdx { get; private set; }
    /// <summary>
    /// Total degrees rotated since PlayCR started. Rewinds subtract from it, so it can go negative.
    /// </summary>
    public float Angle { get; private set; }

    private void Awake() {
        _rewindTrail.enabled = false;
        _startInitPos = _start.position;
        _matches = new List<Slot>();
        _bdWeights = new List<WeightedValue<BallData>>();
    }

    /// <summary>
    /// Must run before Activate, because SpawnBall clones this prefab.
    /// </summary>
    public void Setup(Ball ballPrefab, bool lapMarkerActive) {
        _ballPrefab = ballPrefab;
        _lapMarker.SetActive(lapMarkerActive);
    }

    public void Activate() {
        // Stopping first keeps a single PlayCR loop running when the launcher is reactivated.
        StopAllCoroutines();
        StartCoroutine(PlayCR());
    }

    private void OnEnable() {
        GameEvents.OnGameStart += OnGameStart;
        GameEvents.OnGameOver += OnGameOver;
    }

    private void OnDisable() {
        GameEvents.OnGameStart -= OnGameStart;
        GameEvents.OnGameOver -= OnGameOver;
    }

    private void OnGameStart(GameConfig gc) {
        LiveBalancingData lbd = LiveBalancingManager.Instance.Data;
        // Balls supplied by the config take priority. Otherwise they are drawn from live
        // balancing, and the second draw receives the current ball as its previous one.
        CurrentBall = gc.CurrentBallData ?? lbd.GetNextBallData(_bdWeights, null, HighestBallDataIdx);
        NextBall = gc.NextBallData ?? lbd.GetNextBallData(_bdWeights, CurrentBall, HighestBallDataIdx);
        _hud.SetNextBall(NextBall);
    }

    private void OnGameOver(GameResults gr) {
        _canLaunch = false;
    }

    private void SpawnBall() {
        // Only one ball waits at the start point; spawning is skipped while one is still there or
        // when no ball data is set.
        if(_current == null && CurrentBall != null) {
            _current = Ball.Create(_ballPrefab, CurrentBall);
            _current.transform.SetParent(_start, false);
            _current.transform.localPosition = Vector3.zero;
            _current.Spawn(true);
            GameEvents.TriggerOnLauncherReady();
        }
    }

    private void RotateStart(float delta) {
        // Example: going from 350 to 370 degrees takes floor from 0 to 1, so a lap is raised with
        // true. Rewinding from 10 to -5 takes it from 0 to -1, so a lap is raised with false
        // because delta is negative.
        int oldLap = Mathf.FloorToInt(Angle / 360.0f);
        _start.RotateAround(_grid.transform.position, Vector3.back, delta);
        // RotateAround also turns the transform; resetting rotation keeps the ball upright.
        _start.rotation = Quaternion.identity;
        // Points the aiming indicator outward from the grid center through the start point.
        _aiming.up = _aiming.position - _grid.transform.position;
        Angle += delta;
        int newLap = Mathf.FloorToInt(Angle / 360.0f);
        if(oldLap != newLap) {
            GameEvents.TriggerOnLauncherLap(delta >= 0.0f);
        }
    }

    private IEnumerator PlayCR() {
        SpawnBall();
        LiveBalancingData lbd = LiveBalancingManager.Instance.Data;
        List<Slot> sources = new List<Slot>();
        HighestBallDataIdx = 0;
        Angle = 0.0f;
        _canLaunch = true;
        while(_canLaunch) {
            // Rotation and input both pause while no ball is waiting or the grid is animating.
            while(!_canLaunch || _current == null || _grid.Animating) {
                yield return null;
            }

            // Abs keeps normal rotation positive whatever sign the speed is configured with.
            RotateStart(Mathf.Abs(lbd.LauncherSpeed) * Time.deltaTime);
            TouchUtils.UpdateSimTouch(ref _touch);
            // Only touches that have just begun count, and only at or below 75% of screen height.
            // They also count only while the game HUD is the current menu.
            bool inputTest = _touch.Phase == TouchPhase.Began && _touch.Position.y <= Screen.height * 0.75f;
            if(inputTest && !_grid.Animating && FlowManager.Instance.IsCurrentMenu(FlowManager.Instance.GameHud)) {
                GameEvents.TriggerOnLauncherStart();
                Slot slot = _grid.FindFreeSlot(_start.position);
                if(slot != null) {
                    // The slot owns the ball before the move finishes. Reparenting with world
                    // position kept leaves the ball in place until MoveToLocalZero carries it to
                    // the slot center.
                    slot.Assign(_current);
                    _current.transform.SetParent(slot.transform, true);
                    _current.MoveToLocalZero(lbd.BallLaunchSpeed, true);
                    _launchSFX.Play();
                    while(_canLaunch && _current.Animating) {
                        yield return null;
                    }

                    // Clearing _current allows SpawnBall to create the next ball.
                    _current = null;
                    sources.Clear();
                    sources.Add(slot);
                    // The landing slot seeds the merge queue, and waiting on MergingCR blocks
                    // input until merges and rewinds are done.
                    yield return StartCoroutine(MergingCR(sources));
                    GameEvents.TriggerOnLauncherOver();
                    // After game over, the ball queue does not advance and no new ball is spawned.
                    if(_canLaunch) {
                        CurrentBall = NextBall;
                        NextBall = lbd.GetNextBallData(_bdWeights, NextBall, HighestBallDataIdx);
                        SpawnBall();
                        _hud.SetNextBall(NextBall);
                    }
                } else {
                    // When no free slot is found, the current and next balls swap places instead
                    // of launching.
                    BallData temp = CurrentBall;
                    CurrentBall = NextBall;
                    NextBall = temp;
                    _current.Switch(CurrentBall);
                    _hud.SetNextBall(NextBall);
                    _switchSFX.Play();
                    while(_canLaunch && _current.Animating) {
                        yield return null;
                    }

                    GameEvents.TriggerOnLauncherOver();
                }
            }

            yield return null;
        }
    }

    private IEnumerator MergingCR(List<Slot> sources) {
        LiveBalancingData lbd = LiveBalancingManager.Instance.Data;
        _rewindTrail.Clear();
        _rewindTrail.enabled = true;
        int combo = 0;
        // sources works as a queue. A source is removed only once it no longer matches, so a
        // merged source is rechecked with its new value.
        while(_canLaunch && sources.Count > 0) {
            Slot source = sources[0];
            _matches.Clear();
            // Flood-fills the connected slots whose balls match the source's ball, including the
            // source itself.
            source.FillMatches(_matches, source.Ball);
            // Whether a merge happens depends only on the group size.
            if(lbd.IsMatch(_matches.Count)) {
                combo++;
                // ProgressMonitor scores from this event while the source still holds its
                // pre-merge ball.
                GameEvents.TriggerOnSlotsMatch(source, _matches, combo);
                if(_matches.Count >= 5) {
                    SocialManager.Instance.CompleteAchievement("laps.merge_5", "ACHIEVEMENT_ID_MERGE_5");
                }

                if(combo > 1) {
                    SocialManager.Instance.CompleteAchievement("laps.firstcombo", "ACHIEVEMENT_ID_FIRST_COMBO");
                }

                if(_comboSFXs.Length > 0) {
                    // Combo n plays sound n-1, clamped to the last one; for example, combo 5 with
                    // three sounds plays the third.
                    _comboSFXs[Mathf.Clamp(combo - 1, 0, _comboSFXs.Length - 1)].Play();
                }

                // The source keeps its ball. Every other matched slot is emptied, and its ball
                // slides into the source and is freed on arrival.
                _matches.Remove(source);
                List<Ball> balls = new List<Ball>();
                for (int i = 0; i < _matches.Count; ++i) {
                    Slot m = _matches[i];
                    Ball b = m.Ball;
                    m.Assign(null);
                    balls.Add(b);
                    b.transform.SetParent(source.transform, true);
                    b.MoveToLocalZero(lbd.BallMoveSpeed, false);
                }

                yield return StartCoroutine(WaitForBallsMoveCR(balls));
                for (int i = 0; i < balls.Count; ++i) {
                    balls[i].Free();
                }

                // Upgrades the source ball to the next data index. Example: index 2 merges into
                // index 3, which raises HighestBallDataIdx to at least 3.
                int sourceBdIdx = lbd.GetBallDataIdx(source.Ball.Data);
                int nextBdIdx = sourceBdIdx + 1;
                BallData nextBd = lbd.GetBallData(nextBdIdx, false);
                HighestBallDataIdx = Mathf.Max(HighestBallDataIdx, nextBdIdx);
                source.Ball.Merge(nextBd, combo);
                if(nextBd.Points == 256) {
                    SocialManager.Instance.CompleteAchievement("laps.tile_256", "ACHIEVEMENT_ID_TILE_256");
                }

                while(_canLaunch && source.Ball.Animating) {
                    yield return null;
                }

                balls.Clear();
                // Copied because the list grows as emptied high neighbors become new targets. Each
                // emptied slot pulls down the highest-points ball among its high neighbors,
                // emptying that neighbor in turn. The chain continues until a slot has no occupied
                // high neighbor.
                List<Slot> cascadeTargets = new List<Slot>(_matches);
                while(cascadeTargets.Count > 0) {
                    Slot s = cascadeTargets[0];
                    Slot high = s.GetHighCascadingNeighbor();
                    if(high != null) {
                        Ball b = high.Ball;
                        high.Assign(null);
                        s.Assign(b);
                        // Contains keeps a ball listed once. Movement starts only after all
                        // reassignments, toward whichever slot holds the ball last.
                        if(!balls.Contains(b)) {
                            balls.Add(b);
                        }

                        b.transform.SetParent(s.transform, true);
                        // Each slot that received a ball is queued as a new merge source.
                        sources.Add(s);
                        cascadeTargets.Add(high);
                    }

                    cascadeTargets.RemoveAt(0);
                }

                for (int i = 0; i < balls.Count; ++i) {
                    balls[i].MoveToLocalZero(lbd.BallMoveSpeed, false);
                }

                yield return StartCoroutine(WaitForBallsMoveCR(balls));
                // After each merge the launcher rotates back by the configured angle, which can
                // cross a lap boundary and raise a lap event.
                float targetRewind = Mathf.Abs(lbd.LauncherRewindAngle);
                _rewindSFX.Play();
                while(_canLaunch && targetRewind > 0.0f) {
                    float delta = Mathf.Abs(lbd.LauncherRewindSpeed) * Time.deltaTime;
                    targetRewind -= delta;
                    // Clamps the last step so the total rewind equals the target exactly; for
                    // example, with 3 degrees left and a 5-degree step, it rotates only 3.
                    if(targetRewind < 0.0f) {
                        delta += targetRewind;
                        targetRewind = 0.0f;
                    }

                    RotateStart(-delta);
                    yield return null;
                }
            } else {
                sources.RemoveAt(0);
            }
        }

        // The trail is disabled on every exit from the loop, including after game over.
        _rewindTrail.enabled = false;
    }

    /// <summary>
    /// While _canLaunch is true, it yields at least one frame and keeps yielding until no listed
    /// ball is animating.
    /// </summary>
    private IEnumerator WaitForBallsMoveCR(List<Ball> balls) {
        bool animating = true;
        while(_canLaunch && animating) {
            animating = false;
            for (int j = 0; j < balls.Count && !animating; ++j) {
                animating = balls[j].Animating;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Frees the waiting ball and restores the start and aiming transforms. Angle and ball data are
    /// left for PlayCR and OnGameStart to reset.
    /// </summary>
    public void Cleanup() {
        if(_current != null) {
            _current.Free();
            _current = null;
        }

        _start.position = _startInitPos;
        _start.rotation = Quaternion.identity;
        _aiming.rotation = Quaternion.identity;
    }
}
