using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Scale channel of a StateOut: the element goes to the configured scale (added to the current one
    /// in the additive space).
    /// </summary>
    [Serializable]
    public class ToScale : SpaceChannel<ScaleData>
    {
    }
}
