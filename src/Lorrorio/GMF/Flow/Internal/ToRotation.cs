using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Rotation channel of a StateOut: the element turns to the configured Euler angles (added to the
    /// current ones in the additive space).
    /// </summary>
    [Serializable]
    public class ToRotation : SpaceChannel<RotationData>
    {
    }
}
