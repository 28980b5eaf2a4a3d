namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Marks the channels of a loop.
    /// </summary>
    public interface ILoopTag
    {
    }
}
