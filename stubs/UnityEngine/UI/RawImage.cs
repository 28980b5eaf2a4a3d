// Stand-in for the Unity engine's UI RawImage (no Unity code; written for this project's callers). Nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }
}
