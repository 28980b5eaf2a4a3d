using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Position channel of a DropdownIn: the dropdown slides down from one parent height above, in
    /// local space.
    /// </summary>
    [Serializable]
    public class FromTop : Channel
    {
    }
}
