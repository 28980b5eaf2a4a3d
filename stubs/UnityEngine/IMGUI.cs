// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUISkin; no Unity code; written for this
// project's callers). Nothing is drawn and nothing is clicked: a button answers false, a text field keeps its text,
// a label is kept in EngineHost.Labels for the frame's OnGUI pass.
namespace UnityEngine
{
    public sealed class GUISkin : ScriptableObject
    {
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; }

        public static bool Button(Rect position, string text) { return false; }
    }

    public static class GUILayout
    {
        public static bool Button(string text) { return false; }

        public static void Label(string text) { EngineHost.Labels.Add(text); }

        public static string TextField(string text) { return text; }

        public static void Space(float pixels) { }

        public static void BeginHorizontal() { }

        public static void EndHorizontal() { }
    }
}
