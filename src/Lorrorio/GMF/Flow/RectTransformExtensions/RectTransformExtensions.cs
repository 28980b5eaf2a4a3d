using UnityEngine;

namespace Lorrorio.GMF.Flow.RectTransformExtensions
{
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Stretches the rect over its parent: anchors at the corners and no offsets.
        /// </summary>
        public static void FillParent(this RectTransform rt)
        {
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
        }

        public static float GetWidth(this RectTransform rt)
        {
            return rt.rect.width;
        }

        public static float GetHeight(this RectTransform rt)
        {
            return rt.rect.height;
        }

        public static Vector2 GetSize(this RectTransform rt)
        {
            return rt.rect.size;
        }

        /// <summary>
        /// The setters change the actual size and keep the anchors; the pivot stays in place.
        /// </summary>
        public static void SetWidth(this RectTransform rt, float width)
        {
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        }

        public static void SetHeight(this RectTransform rt, float height)
        {
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }

        public static void SetSize(this RectTransform rt, Vector2 size)
        {
            rt.SetWidth(size.x);
            rt.SetHeight(size.y);
        }

        public static void SetDefaultScale(this RectTransform rt)
        {
            rt.localScale = Vector3.one;
        }

        /// <summary>
        /// Places the rect so that its top-left corner is at pos, in the parent's space.
        /// </summary>
        public static void SetLeftTopPosition(this RectTransform rt, Vector2 pos)
        {
            Rect r = rt.rect;
            rt.localPosition = new Vector3(pos.x + rt.pivot.x * r.width, pos.y - (1f - rt.pivot.y) * r.height, rt.localPosition.z);
        }
    }
}
