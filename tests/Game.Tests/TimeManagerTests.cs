/*
 * Checks TimeManager's time scale, repeated pauses, and the OnTimeScale event it raises on each
 * real change.
 */
using UnityEngine;
using Xunit;

public class TimeManagerTests : EngineTest
{
    [Fact]
    public void PauseAndUnPauseRestoreTheLastScale_SetTimeScaleScalesThePhysicsStep()
    {
        int raised = 0;
        System.Action onTimeScale = () => raised++;
        SystemEvents.OnTimeScale += onTimeScale;
        try
        {
            BootGame();
            TimeManager time = TimeManager.Instance;
            float step = Time.fixedDeltaTime;

            time.SetTimeScale(0.5f);
            Assert.Equal(0.5f, Time.timeScale);
            // Half speed halves the physics step measured before it, checked to five decimals.
            Assert.Equal(step * 0.5f, Time.fixedDeltaTime, 5);
            Assert.Equal(1, raised);

            time.Pause();
            // The second Pause and the second UnPause raise nothing, and unpausing restores 0.5,
            // not 1.
            time.Pause();
            Assert.True(time.IsPaused);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(2, raised);

            time.UnPause();
            time.UnPause();
            Assert.Equal(0.5f, Time.timeScale);
            Assert.Equal(3, raised);
        }
        finally
        {
            // The event is static, so the handler is removed even when an assertion fails.
            SystemEvents.OnTimeScale -= onTimeScale;
        }
    }
}
