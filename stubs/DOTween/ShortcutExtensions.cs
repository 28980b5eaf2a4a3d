// Stand-in for DOTween (DG.Tweening): the shortcuts of this small own tween engine (no DOTween code) on the
// engine stand-in's Transform, RectTransform, CanvasGroup and UI Graphic. Each tween has the component as
// its target (for DOKill, and it is killed once the component is destroyed).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(new Vector3Math(), () => target.position, x => target.position = x, endValue, duration).SetTarget(target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(new Vector3Math(), () => target.localPosition, x => target.localPosition = x, endValue, duration).SetTarget(target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(new Vector3Math(), () => target.localScale, x => target.localScale = x, endValue, duration).SetTarget(target);
        }

        /// <summary>Rotates the world rotation to (or, with the AxisAdd modes, by) the Euler angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new RotationTweener(() => target.rotation, x => target.rotation = x, endValue, duration, mode).SetTarget(target);
        }

        /// <summary>Rotates the local rotation to (or, with the AxisAdd modes, by) the Euler angles.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new RotationTweener(() => target.localRotation, x => target.localRotation = x, endValue, duration, mode).SetTarget(target);
        }

        /// <summary>Moves the local position by an amount, adding only its own change each frame, so that
        /// other tweens on the same transform add up with it.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 done = Vector3.zero;
            return new TweenerCore<Vector3>(new Vector3Math(), () => done, x =>
            {
                target.localPosition += x - done;
                done = x;
            }, byValue, duration).SetTarget(target);
        }

        /// <summary>Scales by an amount added to the local scale, blending as DOBlendableLocalMoveBy.</summary>
        public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 done = Vector3.zero;
            return new TweenerCore<Vector3>(new Vector3Math(), () => done, x =>
            {
                target.localScale += x - done;
                done = x;
            }, byValue, duration).SetTarget(target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(new Vector2Math(), () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration).SetTarget(target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new TweenerCore<float>(new FloatMath(), () => target.alpha, x => target.alpha = x, endValue, duration).SetTarget(target);
        }

        /// <summary>Tweens the whole colour, alpha included.</summary>
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new TweenerCore<Color>(new ColorMath(), () => target.color, x => target.color = x, endValue, duration).SetTarget(target);
        }

        /// <summary>Tweens the colour's alpha only.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new TweenerCore<float>(new FloatMath(), () => target.color.a, x =>
            {
                Color c = target.color;
                c.a = x;
                target.color = c;
            }, endValue, duration).SetTarget(target);
        }

        /// <summary>Kills the top-level tweens whose target or id is this component; with complete they are
        /// first sent to their end. Returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
