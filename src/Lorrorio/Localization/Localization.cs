using System.Collections.Generic;
using System.Text;
using LitJson;
using Lorrorio.Localization.Culture;

namespace Lorrorio.Localization
{
    /// <summary>
    /// The loaded localization tables and the current culture. A table is JSON: each key maps the
    /// LanguageCode names to its text, e.g. { "txt_yes": { "en": "Yes", "fr": "Oui", ... } }.
    /// </summary>
    public static class Localization
    {
        private static readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> _tables = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        private static CultureDefinition _culture = new CultureDefinition(LanguageCode.en, CountryCode.US);

        /// <summary>
        /// Setting it re-localizes every awake LocalizedTextBase at once.
        /// </summary>
        public static CultureDefinition Culture
        {
            get { return _culture; }
            set
            {
                _culture = value;
                LocalizedTextBase.RefreshAll();
            }
        }

        /// <summary>
        /// Parses a table of UTF-8 JSON; loading a table name again replaces that table.
        /// </summary>
        public static void Load(byte[] data, string tableName)
        {
            _tables[tableName] = JsonMapper.ToObject<Dictionary<string, Dictionary<string, string>>>(Encoding.UTF8.GetString(data));
        }

        /// <summary>
        /// The key's text in the current language, from the first table that has it; the key itself
        /// when none has.
        /// </summary>
        internal static string GetText(string key)
        {
            string language = _culture.Language.ToString();
            foreach (Dictionary<string, Dictionary<string, string>> table in _tables.Values)
            {
                Dictionary<string, string> texts;
                string text;
                if (table.TryGetValue(key, out texts) && texts.TryGetValue(language, out text))
                {
                    return text;
                }
            }
            return key;
        }
    }
}
