// Stand-in for the Unity engine's Screen: 1080x1920 unless the host says other (no Unity code).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; }

        public static int height { get; private set; }

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }

        internal static void Reset() { SetResolution(1080, 1920, true); }
    }
}
