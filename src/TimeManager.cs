/*
 * Controls game speed through Time.timeScale, scales the physics step with it, and raises
 * SystemEvents.OnTimeScale on each change. Pause sets the scale to zero, and UnPause restores the
 * last scale set, which starts as the value read on awake.
 */
using Lorrorio.Core;
using UnityEngine;

public class TimeManager : IndestructibleSingletonBehaviour<TimeManager>
{
    private float _fixedDeltaTime;
    private float _timeScale;

    public bool IsPaused { get { return Time.timeScale == 0.0f; } }

    protected override void OnSingletonAwake()
    {
        _fixedDeltaTime = Time.fixedDeltaTime;
        _timeScale = Time.timeScale;
	}

    public void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
        // The physics step scales from the base step taken on awake; for example, 0.02 s at scale
        // 0.5 gives 0.01 s.
        Time.fixedDeltaTime = _fixedDeltaTime * scale;
        _timeScale = scale;

        SystemEvents.TriggerOnTimeScale();
    }

    public void Pause()
    {
        if (!IsPaused)
        {
            // Only timeScale is zeroed; fixedDeltaTime and _timeScale stay, so UnPause can bring
            // back the last SetTimeScale value.
            Time.timeScale = 0.0f;
            SystemEvents.TriggerOnTimeScale();
        }
    }

    public void UnPause()
    {
        if (IsPaused)
        {
            // A call while not paused does nothing and raises no event.
            Time.timeScale = _timeScale;
            SystemEvents.TriggerOnTimeScale();
        }
    }
}
