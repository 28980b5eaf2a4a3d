using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Alpha channel of a StateIn or DropdownIn: the CanvasGroup starts at Value and fades back to its
    /// own alpha.
    /// </summary>
    [Serializable]
    public class FromAlpha : ValueChannel<float>, IFadeTag, ITransitionTag
    {
    }
}
