/*
 * Predicates on DOTween Ease values that report which extra ease parameters a curve takes;
 * TweenExtensions.SetEase uses them to pick an overload.
 */
using DG.Tweening;

namespace Lorrorio.GMF.Flow.EnumExtensions
{
    public static class EaseExtensions
    {
        public static bool UsesOvershoot(this Ease ease)
        {
            return ease == Ease.InBack || ease == Ease.OutBack || ease == Ease.InOutBack;
        }

        public static bool UsesAmplitude(this Ease ease)
        {
            return ease == Ease.InElastic || ease == Ease.OutElastic || ease == Ease.InOutElastic;
        }

        /// <summary>
        /// Matches the same Elastic set as UsesAmplitude, so amplitude and period always go
        /// together.
        /// </summary>
        public static bool UsesPeriod(this Ease ease)
        {
            return ease == Ease.InElastic || ease == Ease.OutElastic || ease == Ease.InOutElastic;
        }

        public static bool UsesNumberOfFlash(this Ease ease)
        {
            return ease == Ease.Flash || ease == Ease.InFlash || ease == Ease.OutFlash || ease == Ease.InOutFlash;
        }

        /// <summary>
        /// Matches the same Flash set as UsesNumberOfFlash.
        /// </summary>
        public static bool UsesPower(this Ease ease)
        {
            return ease == Ease.Flash || ease == Ease.InFlash || ease == Ease.OutFlash || ease == Ease.InOutFlash;
        }
    }
}
