// Stand-in for the Unity engine's UI LayoutGroup and HorizontalOrVerticalLayoutGroup (no Unity code; written for
// this project's callers). It lays out as the engine's does with its default settings (the children's sizes
// controlled and expanded) for children that ask no size of their own: the active children share the group's
// rect along the axis, after the padding and the spacing between them, one after another from the left or top,
// and fill it across. The passes run at the end of a frame when the group has just been enabled, or its rect's
// size or its active children have changed, as the engine rebuilds a layout marked dirty.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
        private Vector2 m_LaidOutSize;
        private bool m_Dirty;

        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        protected List<RectTransform> rectChildren { get { return m_RectChildren; } }

        /// <summary>Collects the active children, which the passes lay out.</summary>
        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            for (int i = 0; i < transform.childCount; ++i)
            {
                if (transform.GetChild(i) is RectTransform child && child.gameObject.activeInHierarchy)
                {
                    m_RectChildren.Add(child);
                }
            }
        }

        public abstract void CalculateLayoutInputVertical();

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        protected override void OnEnable()
        {
            m_Dirty = true;
        }

        private void LateUpdate()
        {
            if (!m_Dirty && rectTransform.rect.size == m_LaidOutSize && !ChildrenChanged())
            {
                return;
            }
            CalculateLayoutInputHorizontal();
            SetLayoutHorizontal();
            CalculateLayoutInputVertical();
            SetLayoutVertical();
            m_Dirty = false;
            m_LaidOutSize = rectTransform.rect.size;
        }

        private bool ChildrenChanged()
        {
            int n = 0;
            for (int i = 0; i < transform.childCount; ++i)
            {
                if (transform.GetChild(i) is RectTransform child && child.gameObject.activeInHierarchy)
                {
                    if (n >= m_RectChildren.Count || m_RectChildren[n] != child)
                    {
                        return true;
                    }
                    n++;
                }
            }
            return n != m_RectChildren.Count;
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;

        /// <summary>Per axis, the room that is not the children's: the padding, and the spacing along the layout.</summary>
        private readonly float[] m_Reserved = new float[2];

        protected void CalcAlongAxis(int axis, bool isVertical)
        {
            bool along = isVertical == (axis == 1);
            float gaps = along ? m_Spacing * Mathf.Max(0, rectChildren.Count - 1) : 0f;
            m_Reserved[axis] = (axis == 0 ? m_Padding.horizontal : m_Padding.vertical) + gaps;
        }

        /// <summary>Sizes and places each child on the axis, anchored at the group's top left as the engine does.</summary>
        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            bool along = isVertical == (axis == 1);
            float room = rectTransform.rect.size[axis] - m_Reserved[axis];
            float size = along && rectChildren.Count > 0 ? room / rectChildren.Count : room;
            float pos = axis == 0 ? m_Padding.left : m_Padding.top;
            foreach (RectTransform child in rectChildren)
            {
                child.anchorMin = Vector2.up;
                child.anchorMax = Vector2.up;
                Vector2 sizeDelta = child.sizeDelta;
                sizeDelta[axis] = size;
                child.sizeDelta = sizeDelta;
                Vector2 anchored = child.anchoredPosition;
                anchored[axis] = axis == 0 ? pos + size * child.pivot.x : -pos - size * (1f - child.pivot.y);
                child.anchoredPosition = anchored;
                if (along)
                {
                    pos += size + m_Spacing;
                }
            }
        }
    }
}
