namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Anything that can ask UIManager to block input until it releases the blocker.
    /// </summary>
    public interface IBlockerRequestor
    {
    }
}
