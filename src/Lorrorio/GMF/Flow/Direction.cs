namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// The side a Direction translation comes from or goes to.
    /// </summary>
    public enum Direction
    {
        Top,
        Bottom,
        Left,
        Right,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
