// Stand-in for the Unity engine's PlayerPrefs, kept in a file in the host's data folder (no Unity code).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Values are read only by Load, and each SetInt or SetString rewrites the whole file at once,
    /// where Unity loads by itself and writes to disk only on Save or at quit.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> s_values = new Dictionary<string, JsonElement>();

        private static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "playerprefs.json"); } }

        internal static void Load()
        {
            s_values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(s_values)); }

        private static void Set(string key, object value)
        {
            s_values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return s_values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return s_values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }
}
