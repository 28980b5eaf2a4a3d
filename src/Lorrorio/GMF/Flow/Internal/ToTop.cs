using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Position channel of a DropdownOut: the dropdown slides up by one parent height, in local space.
    /// </summary>
    [Serializable]
    public class ToTop : Channel
    {
    }
}
