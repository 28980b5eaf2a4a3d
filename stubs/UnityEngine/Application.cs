// Stand-in for the Unity engine's Application: the platform is a setting (Android by default), the
// persistent and cache paths lie under the host's data folder, the streaming assets folder (read-only) beside
// the game assembly, OpenURL and Quit are logged (no Unity code).
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Settable here so the host can pick a platform, whereas Unity's Application.platform and
        /// systemLanguage are read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>
        /// These four are fixed here, whereas Unity reads them from the running player and its
        /// build settings.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static int targetFrameRate { get; set; } = -1;

        public static string productName { get { return "Game"; } }

        public static string version { get { return "1.0"; } }

        public static string identifier { get { return "com.studio.game"; } }

        public static string bundleIdentifier { get { return identifier; } }

        public static string persistentDataPath { get { return Folder("persistent"); } }

        public static string temporaryCachePath { get { return Folder("cache"); } }

        public static string streamingAssetsPath { get { return Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets"); } }

        private static string Folder(string name)
        {
            string path = Path.Combine(EngineHost.DataFolder ?? Path.GetTempPath(), name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }

        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            // This only sets a flag for the host, whereas Unity's Quit closes the player.
            EngineHost.QuitRequested = true;
        }

        internal static void Reset()
        {
            targetFrameRate = -1;
            platform = RuntimePlatform.Android;
            systemLanguage = SystemLanguage.English;
        }
    }
}
