// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUISkin; no Unity code; written for this
// project's callers). OnGUI runs once a frame; nothing is drawn. A button answers true in the frame after the host
// clicked its text (StandInGUI.Click), false otherwise; a text field keeps its text; a label is kept in
// EngineHost.Labels for the frame's OnGUI pass.
namespace UnityEngine
{
    public sealed class GUISkin : ScriptableObject
    {
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; }

        public static bool Button(Rect position, string text) { return StandInGUI.Clicked(text); }
    }

    public static class GUILayout
    {
        public static bool Button(string text) { return StandInGUI.Clicked(text); }

        public static void Label(string text) { EngineHost.Labels.Add(text); }

        public static string TextField(string text) { return text; }

        public static void Space(float pixels) { }

        public static void BeginHorizontal() { }

        public static void EndHorizontal() { }
    }

    /// <summary>The host's side: a click on the immediate-mode button that shows this text.</summary>
    public static class StandInGUI
    {
        private static string s_text;
        private static int s_frame = -1;

        /// <summary>The button with this text answers true in the next frame's OnGUI.</summary>
        public static void Click(string text)
        {
            s_text = text;
            s_frame = Time.frameCount + 1;
        }

        internal static bool Clicked(string text) { return text == s_text && Time.frameCount == s_frame; }
    }
}
