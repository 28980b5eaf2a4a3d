// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout; no Unity code; written for this project's
// callers). Nothing is drawn and nothing is clicked: a button answers false, a text field keeps its text.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }

    public static class GUILayout
    {
        public static bool Button(string text) { return false; }

        public static void Label(string text) { }

        public static string TextField(string text) { return text; }

        public static void Space(float pixels) { }

        public static void BeginHorizontal() { }

        public static void EndHorizontal() { }
    }
}
