namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Direction moves by one rect size toward or away from a side; the others go to a fixed local or
    /// world point or to a target's position. Direction is 0 and so the default value.
    /// </summary>
    public enum TranslationType
    {
        Direction,
        LocalPosition,
        WorldPosition,
        Target
    }
}
