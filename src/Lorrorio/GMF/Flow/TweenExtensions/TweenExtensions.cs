/*
 * Applies EaseData and TimeScaleData to DOTween tweens. SetEase picks the SetEase overload that
 * matches the ease family, checking Back, then Elastic, then Flash; other eases take no extra
 * parameters.
 */
using DG.Tweening;
using Lorrorio.GMF.Flow.EnumExtensions;
using Lorrorio.GMF.Flow.Internal;

namespace Lorrorio.GMF.Flow.TweenExtensions
{
    public static class TweenExtensions
    {
        public static Tween SetEase(this Tween tween, EaseData t)
        {
            if (t.EaseFunc.UsesOvershoot())
            {
                tween.SetEase(t.EaseFunc, t.Overshoot);
            }
            else if (t.EaseFunc.UsesAmplitude())
            {
                tween.SetEase(t.EaseFunc, t.Amplitude, t.Period);
            }
            else if (t.EaseFunc.UsesPower())
            {
                // For Flash eases, NumberOfFlashes and Power fill the two numeric slots of this
                // overload.
                tween.SetEase(t.EaseFunc, t.NumberOfFlashes, t.Power);
            }
            else
            {
                tween.SetEase(t.EaseFunc);
            }

            return tween;
        }

        public static Tween SetTimeScale(this Tween tween, TimeScaleData timeScaleData)
        {
            // The update type and unscaled-time flag come from the data, then the per-tween
            // timeScale multiplies playback speed.
            tween.SetUpdate(timeScaleData.Update, timeScaleData.UnscaledTime);
            tween.timeScale = timeScaleData.TimeScale;
            return tween;
        }
    }
}
