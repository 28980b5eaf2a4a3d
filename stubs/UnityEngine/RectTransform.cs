// Stand-in for the Unity engine's RectTransform (no Unity code; written for this project's callers).
// The pivot's place is kept as anchoredPosition, so a child follows its parent's rect. A root canvas is
// the screen's size, placed so that world units are screen pixels.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Stores anchors, pivot, size delta and anchored position, and computes rect, local position,
    /// offsets and corners from them on every read, walking up through the parents' rects each
    /// time, so nothing is cached between frames.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchoredPosition;
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }

        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }

        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        /// <summary>The root canvas is driven by the screen.</summary>
        private bool IsScreenRoot
        {
            // Any root with a Canvas counts here, whatever its renderMode, whereas in Unity a
            // World Space canvas keeps its own size instead of following the screen.
            get { return !(m_parent is RectTransform) && GetComponent<Canvas>() != null; }
        }

        private Rect ParentRect
        {
            get { return m_parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); }
        }

        public Rect rect
        {
            get
            {
                Vector2 size;
                if (IsScreenRoot)
                {
                    // Canvas.scaleFactor is not applied here; in Unity a root canvas's rect is the
                    // screen size divided by it.
                    size = new Vector2(Screen.width, Screen.height);
                }
                else
                {
                    Rect pr = ParentRect;
                    size = Vector2.Scale(pr.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                }
                return new Rect(-Vector2.Scale(m_Pivot, size), size);
            }
        }

        private Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 anchor = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
                return pr.min + Vector2.Scale(pr.size, anchor);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            if (IsScreenRoot)
            {
                Vector2 screen = new Vector2(Screen.width, Screen.height);
                Vector2 p = Vector2.Scale(screen, m_Pivot);
                return new Vector3(p.x, p.y, 0f);
            }
            Vector2 xy = AnchorReference + m_AnchoredPosition;
            return new Vector3(xy.x, xy.y, m_localPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            if (IsScreenRoot)
            {
                return;
            }
            m_AnchoredPosition = (Vector2)value - AnchorReference;
            m_localPosition.z = value.z;
        }

        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 delta = value - offsetMin;
                m_SizeDelta -= delta;
                m_AnchoredPosition += Vector2.Scale(delta, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 delta = value - offsetMax;
                m_SizeDelta += delta;
                m_AnchoredPosition += Vector2.Scale(delta, m_Pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 s = m_SizeDelta;
            s[i] = size - ParentRect.size[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            m_SizeDelta = s;
        }

        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0f);
            corners[1] = new Vector3(r.xMin, r.yMax, 0f);
            corners[2] = new Vector3(r.xMax, r.yMax, 0f);
            corners[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; ++i)
            {
                corners[i] = TransformPoint(corners[i]);
            }
        }
    }
}
