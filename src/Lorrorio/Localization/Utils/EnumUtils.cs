using System;

namespace Lorrorio.Localization.Utils
{
    public static class EnumUtils
    {
        /// <summary>
        /// Parses an enum value by name (or number). False, with result at its default, when the
        /// value names no member of T.
        /// </summary>
        public static bool TryParse<T>(string value, bool ignoreCase, out T result) where T : struct
        {
            if (Enum.TryParse(value, ignoreCase, out result) && Enum.IsDefined(typeof(T), result))
            {
                return true;
            }
            result = default(T);
            return false;
        }
    }
}
