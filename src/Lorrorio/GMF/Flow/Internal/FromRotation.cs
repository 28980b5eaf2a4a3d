using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Rotation channel of a StateIn: the element starts at the configured Euler angles (added to the
    /// current ones in the additive space) and turns back to its own.
    /// </summary>
    [Serializable]
    public class FromRotation : SpaceChannel<RotationData>
    {
    }
}
