// Stand-in for the Unity engine's graphics tier, quality settings and Handheld (no Unity code; written for this
// project's callers). The tier is a setting (Tier3 unless the host says other); nothing is drawn and a
// vibration is logged.
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum GraphicsTier
    {
        Tier1 = 0,
        Tier2 = 1,
        Tier3 = 2
    }
}

namespace UnityEngine
{
    public static class Graphics
    {
        static Graphics()
        {
            EngineHost.ResetHooks += () => activeTier = GraphicsTier.Tier3;
        }

        public static GraphicsTier activeTier { get; set; } = GraphicsTier.Tier3;
    }

    public static class QualitySettings
    {
        static QualitySettings()
        {
            EngineHost.ResetHooks += () => vSyncCount = 1;
        }

        public static int vSyncCount { get; set; } = 1;
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("[Handheld] Vibrate"); }
    }
}
