using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Alpha channel of a StateOut or DropdownOut: the CanvasGroup fades to Value.
    /// </summary>
    [Serializable]
    public class ToAlpha : ValueChannel<float>, IFadeTag, ITransitionTag
    {
    }
}
