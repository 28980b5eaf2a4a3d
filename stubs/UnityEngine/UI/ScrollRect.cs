// Stand-in for the Unity engine's UI ScrollRect (no Unity code; written for this project's callers). It moves its
// content within the viewport, clamped at the ends: to a normalized position (0 is the left or bottom end, 1 the
// right or top), after the pointer while dragged (on the enabled axes only), and on with the velocity a drag
// leaves, which decays each frame. As the engine's, the content is taken to be a child of the viewport.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private const float DecelerationRate = 0.135f;

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;

        private Vector2 m_Velocity;
        private bool m_Dragging;
        private Vector2 m_PointerStart;
        private Vector2 m_ContentStart;
        private Vector2 m_PrevPosition;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }

        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive())
            {
                return;
            }
            m_PointerStart = viewRect.InverseTransformPoint(eventData.position);
            m_ContentStart = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        /// <summary>The content keeps the offset it had from the pointer when the drag began.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive())
            {
                return;
            }
            Vector2 pointer = viewRect.InverseTransformPoint(eventData.position);
            MoveContent(m_ContentStart + pointer - m_PointerStart);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }

        /// <summary>While dragged, the velocity follows the content's movement; after, the content moves on with it.</summary>
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            float deltaTime = Time.unscaledDeltaTime;
            if (m_Dragging && deltaTime > 0f)
            {
                Vector2 moved = (m_Content.anchoredPosition - m_PrevPosition) / deltaTime;
                m_Velocity = Vector2.Lerp(m_Velocity, moved, deltaTime * 10f);
            }
            else if (!m_Dragging && m_Velocity != Vector2.zero)
            {
                m_Velocity *= Mathf.Pow(DecelerationRate, deltaTime);
                if (m_Velocity.magnitude < 1f)
                {
                    m_Velocity = Vector2.zero;
                }
                MoveContent(m_Content.anchoredPosition + m_Velocity * deltaTime);
            }
            m_PrevPosition = m_Content.anchoredPosition;
        }

        /// <summary>Puts the content there on the enabled axes, then clamps it back inside the viewport.</summary>
        private void MoveContent(Vector2 position)
        {
            Vector2 current = m_Content.anchoredPosition;
            m_Content.anchoredPosition = new Vector2(m_Horizontal ? position.x : current.x, m_Vertical ? position.y : current.y);
            if (m_Horizontal)
            {
                SetNormalizedPosition(GetNormalizedPosition(0), 0);
            }
            if (m_Vertical)
            {
                SetNormalizedPosition(GetNormalizedPosition(1), 1);
            }
        }

        /// <summary>The content's rect in the viewport's space.</summary>
        private Rect ContentBounds()
        {
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 a = viewRect.InverseTransformPoint(corners[0]);
            Vector2 b = viewRect.InverseTransformPoint(corners[2]);
            return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        }

        private float GetNormalizedPosition(int axis)
        {
            Rect view = viewRect.rect;
            Rect bounds = ContentBounds();
            float hidden = bounds.size[axis] - view.size[axis];
            if (hidden <= 0f)
            {
                return view.min[axis] > bounds.min[axis] ? 1f : 0f;
            }
            return (view.min[axis] - bounds.min[axis]) / hidden;
        }

        /// <summary>Moves the content to the position, clamped to 0..1; a move stops the content's run on that axis.</summary>
        private void SetNormalizedPosition(float value, int axis)
        {
            Rect view = viewRect.rect;
            Rect bounds = ContentBounds();
            float hidden = Mathf.Max(0f, bounds.size[axis] - view.size[axis]);
            float move = view.min[axis] - Mathf.Clamp01(value) * hidden - bounds.min[axis];
            if (Mathf.Abs(move) > 0.01f)
            {
                Vector2 position = m_Content.anchoredPosition;
                position[axis] += move;
                m_Content.anchoredPosition = position;
                m_Velocity[axis] = 0f;
            }
        }
    }
}
