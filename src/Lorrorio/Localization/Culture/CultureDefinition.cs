using System.Globalization;

namespace Lorrorio.Localization.Culture
{
    /// <summary>
    /// A language and a country: the language picks the texts of the table, and both together pick
    /// the .NET culture that formats their arguments (zh_Hans with CN is "zh-Hans-CN").
    /// </summary>
    public class CultureDefinition
    {
        public CultureDefinition(LanguageCode language, CountryCode country)
        {
            Language = language;
            Country = country;
            CultureInfo = CultureInfo.GetCultureInfo(language.ToString().Replace('_', '-') + "-" + country);
        }

        public LanguageCode Language { get; private set; }

        public CountryCode Country { get; private set; }

        public CultureInfo CultureInfo { get; private set; }
    }
}
