// Stand-in for the Unity engine's UI Text (no Unity code; written for this project's callers): it keeps its
// string; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
