/*
 * Timing settings for a dispatcher: its scheduler, frames or seconds to wait, and a reset.
 */
namespace Lorrorio.GMF.Flow
{
    public interface IGlobalEventDispatcher
    {
        SchedulerType Scheduler { get; set; }

        int FramesToWait { get; set; }

        float SecondsToWait { get; set; }

        void Reset();
    }
}
