using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Position channel of a StateIn: the element is put at the configured offset or point when the
    /// tween is built and moves back to where it stood.
    /// </summary>
    [Serializable]
    public class FromPosition : SpaceChannel<PositionData>
    {
    }
}
