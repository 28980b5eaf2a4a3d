namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Marks the channels of an in or out transition (From/To).
    /// </summary>
    public interface ITransitionTag
    {
    }
}
