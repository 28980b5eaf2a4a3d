using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Scale channel of a StateIn: the element starts at the configured scale (added to the current one
    /// in the additive space) and returns to its own.
    /// </summary>
    [Serializable]
    public class FromScale : SpaceChannel<ScaleData>
    {
    }
}
