namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// A channel that works in one of the spaces (additive, local, world).
    /// </summary>
    public interface ISpace
    {
        Space Space { get; }
    }
}
