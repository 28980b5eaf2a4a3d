namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Whether a container shows one item at a time or all the items that fit.
    /// </summary>
    public enum UIContainerDisplayMode
    {
        DisplayOne,
        DisplayAll
    }
}
