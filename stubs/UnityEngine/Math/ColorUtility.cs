// Stand-in for the Unity engine's ColorUtility (no Unity code; written for this project's callers).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        private static readonly Dictionary<string, uint> s_Named = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
        {
            { "red", 0xFF0000 },
            { "cyan", 0x00FFFF },
            { "blue", 0x0000FF },
            { "darkblue", 0x0000A0 },
            { "lightblue", 0xADD8E6 },
            { "purple", 0x800080 },
            { "yellow", 0xFFFF00 },
            { "lime", 0x00FF00 },
            { "fuchsia", 0xFF00FF },
            { "white", 0xFFFFFF },
            { "silver", 0xC0C0C0 },
            { "grey", 0x808080 },
            { "black", 0x000000 },
            { "orange", 0xFFA500 },
            { "brown", 0xA52A2A },
            { "maroon", 0x800000 },
            { "green", 0x008000 },
            { "olive", 0x808000 },
            { "navy", 0x000080 },
            { "teal", 0x008080 },
            { "aqua", 0x00FFFF },
            { "magenta", 0xFF00FF },
        };

        public static string ToHtmlStringRGB(Color color)
        {
            Color32 c = color;
            return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 c = color;
            return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
        }

        // Accepts "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name; alpha defaults to opaque.
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }
            if (htmlString[0] != '#')
            {
                if (!s_Named.TryGetValue(htmlString, out uint rgb))
                {
                    return false;
                }
                color = new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
                return true;
            }

            string hex = htmlString.Substring(1);
            if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v))
            {
                return false;
            }
            switch (hex.Length)
            {
                case 3:
                    color = new Color32(Digit(v >> 8), Digit(v >> 4), Digit(v), 255);
                    return true;
                case 4:
                    color = new Color32(Digit(v >> 12), Digit(v >> 8), Digit(v >> 4), Digit(v));
                    return true;
                case 6:
                    color = new Color32((byte)(v >> 16), (byte)(v >> 8), (byte)v, 255);
                    return true;
                case 8:
                    color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
                    return true;
                default:
                    return false;
            }
        }

        // One hex digit doubled, as in "#F80" meaning "#FF8800".
        private static byte Digit(uint v) => (byte)((v & 0xF) * 17);
    }
}
