namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Marks the alpha channels, which fade the CanvasGroup of the target.
    /// </summary>
    public interface IFadeTag
    {
    }
}
