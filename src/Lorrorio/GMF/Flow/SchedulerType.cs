namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// How often a global event dispatcher updates: every frame, every X frames, every X seconds
    /// of game time or every X seconds of real time.
    /// </summary>
    public enum SchedulerType
    {
        Frame,
        XFrames,
        XSeconds,
        XSecondsRealTime
    }
}
