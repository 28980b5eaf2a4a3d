namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// TopToBottom is 0 and BottomToTop is 1, by declaration order.
    /// </summary>
    public enum VerticalDirection
    {
        TopToBottom,
        BottomToTop,
    }
}
