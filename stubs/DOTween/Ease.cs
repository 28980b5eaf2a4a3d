// Stand-in for DOTween (DG.Tweening): the eases of this small own tween engine (no DOTween code). The enum
// keeps DOTween's names and order (serialized values are its indices); the curves are the usual easing
// equations. Tweeners default to OutQuad, sequences to Linear.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    internal static class EaseCurves
    {
        private const float HalfPi = (float)(Math.PI / 2);
        private const float TwoPi = (float)(Math.PI * 2);

        /// <summary>Eased progress at time of duration. Back: overshoot. Elastic: amplitude, period (0: 0.3 of
        /// the duration). Flash: number of flashes, power.</summary>
        internal static float Evaluate(Ease ease, float time, float duration, float overshoot, float period)
        {
            if (duration <= 0f)
            {
                return 1f;
            }
            float t = Math.Clamp(time / duration, 0f, 1f);
            switch (ease)
            {
                case Ease.Linear:
                // INTERNAL_Custom gives plain linear progress in this stub, whereas DOTween
                // applies the tween's custom ease function or animation curve.
                case Ease.INTERNAL_Custom:
                    return t;
                case Ease.INTERNAL_Zero:
                    return 1f;
                case Ease.InSine: return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f)
                    {
                        return t;
                    }
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? 0.5f * InCirc(2 * t) : 0.5f + 0.5f * (1f - InCirc(2 - 2 * t));
                case Ease.InElastic: return Elastic(true, t, duration, overshoot, period);
                case Ease.OutElastic: return Elastic(false, t, duration, overshoot, period);
                case Ease.InOutElastic:
                    return t < 0.5f ? 0.5f * Elastic(true, 2 * t, duration, overshoot, period * 1.5f)
                        : 0.5f + 0.5f * Elastic(false, 2 * t - 1, duration, overshoot, period * 1.5f);
                case Ease.InBack: return t * t * ((overshoot + 1) * t - overshoot);
                case Ease.OutBack: return 1f - InBack(1f - t, overshoot);
                case Ease.InOutBack:
                    {
                        float s = overshoot * 1.525f;
                        return t < 0.5f ? 0.5f * InBack(2 * t, s) : 1f - 0.5f * InBack(2 - 2 * t, s);
                    }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2 * t)) : 0.5f + 0.5f * OutBounce(2 * t - 1);
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash:
                    return Flash(ease, t, overshoot, period);
                default:
                    return Out(t, 2);
            }
        }

        private static float In(float t, int power) { return (float)Math.Pow(t, power); }

        private static float Out(float t, int power) { return 1f - (float)Math.Pow(1f - t, power); }

        private static float InOut(float t, int power) { return t < 0.5f ? 0.5f * In(2 * t, power) : 1f - 0.5f * In(2 - 2 * t, power); }

        private static float InCirc(float t) { return 1f - (float)Math.Sqrt(1 - t * t); }

        private static float InBack(float t, float s) { return t * t * ((s + 1) * t - s); }

        private static float Elastic(bool easeIn, float t, float duration, float amplitude, float period)
        {
            if (t <= 0f || t >= 1f)
            {
                return t <= 0f ? 0f : 1f;
            }
            float p = (period == 0f ? duration * 0.3f : period) / duration;
            float a = amplitude < 1f ? 1f : amplitude;
            float s = amplitude < 1f ? p / 4f : p / TwoPi * (float)Math.Asin(1f / a);
            return easeIn ? -(a * (float)Math.Pow(2, 10 * (t - 1)) * (float)Math.Sin((t - 1 - s) * TwoPi / p))
                : a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / p) + 1f;
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        /// <summary>Goes to the end value and back, once per flash (an even count ends where it started); each
        /// leg is shaped by the In/Out/InOut kind. The power (-1 to 1) shrinks (above 0) or grows (below 0) the
        /// swings around the final value as time goes on.</summary>
        private static float Flash(Ease ease, float t, float flashes, float power)
        {
            int n = Math.Max(1, (int)Math.Round(flashes));
            int leg = Math.Min(n - 1, (int)(t * n));
            float s = t * n - leg;
            float shaped = ease == Ease.InFlash ? In(s, 2) : ease == Ease.OutFlash ? Out(s, 2) : ease == Ease.InOutFlash ? InOut(s, 2) : s;
            float wave = leg % 2 == 0 ? shaped : 1f - shaped;
            float end = n % 2 == 1 ? 1f : 0f;
            return end + (wave - end) * (1f - Math.Clamp(power, -1f, 1f) * t);
        }
    }
}
