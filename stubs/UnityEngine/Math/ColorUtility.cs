// Stand-in for the Unity engine's ColorUtility (no Unity code; written for this project's callers).
using System;

namespace UnityEngine
{
    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            return Hex(color.r) + Hex(color.g) + Hex(color.b);
        }

        private static string Hex(float channel) => ((byte)Math.Round(Mathf.Clamp01(channel) * 255f)).ToString("X2");
    }
}
