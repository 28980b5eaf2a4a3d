using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Position channel of a StateOut: the element moves from where it stands to the configured offset
    /// or point.
    /// </summary>
    [Serializable]
    public class ToPosition : SpaceChannel<PositionData>
    {
    }
}
