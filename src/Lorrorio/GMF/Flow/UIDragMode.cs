namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// What a container does when a drag ends: snap to the closest item, or glide on its velocity.
    /// </summary>
    public enum UIDragMode
    {
        SnapToClosest,
        Velocity
    }
}
