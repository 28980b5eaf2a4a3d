using System;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Alpha channel of a StateLoop: fades the CanvasGroup between From and To, looping.
    /// </summary>
    [Serializable]
    public class LoopAlpha : LoopChannel<float>
    {
    }
}
