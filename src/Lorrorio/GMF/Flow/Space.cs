namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// The space a transition or loop works in. Additive offsets by the element's own rect and adds to
    /// the current values; Local uses the parent rect and absolute local values; World uses the root
    /// canvas size times its scale and world rotations (scale falls back to Local). Additive is 0 and so
    /// the default value.
    /// </summary>
    public enum Space
    {
        Additive,
        Local,
        World
    }
}
