// Stand-in for the Unity engine's UI Image (no Unity code; written for this project's callers). It keeps its
// sprite and fill settings; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial90,
            Radial180,
            Radial360
        }

        public enum OriginHorizontal
        {
            Left,
            Right
        }

        public enum OriginVertical
        {
            Bottom,
            Top
        }

        public enum Origin90
        {
            BottomLeft,
            TopLeft,
            TopRight,
            BottomRight
        }

        public enum Origin180
        {
            Bottom,
            Left,
            Top,
            Right
        }

        public enum Origin360
        {
            Bottom,
            Right,
            Top,
            Left
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        /// <summary>Sizes the rect to the sprite's own size; with no sprite nothing changes.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite != null)
            {
                rectTransform.sizeDelta = m_Sprite.rect.size;
            }
        }

        /// <summary>Changing the method puts the origin back to 0, as the engine does.</summary>
        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set
            {
                if (m_FillMethod != value)
                {
                    m_FillMethod = value;
                    m_FillOrigin = 0;
                }
            }
        }

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }

        public int fillOrigin { get { return m_FillOrigin; } set { m_FillOrigin = value; } }
    }
}
