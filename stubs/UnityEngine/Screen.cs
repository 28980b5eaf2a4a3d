// Stand-in for the Unity engine's Screen: 1080x1920 unless the host says other (no Unity code).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; }

        public static int height { get; private set; }

        public static float dpi { get { return 420f; } }

        public static bool fullScreen { get; set; } = true;

        public static int sleepTimeout { get; set; }

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }

        internal static void Reset() { SetResolution(1080, 1920, true); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
