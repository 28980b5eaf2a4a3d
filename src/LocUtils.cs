/*
 * Picks a localization language code from a device language and a default country from a language
 * code. The two methods chain: Portuguese gives pt and then BR, while an unlisted language such as
 * Dutch falls back to en and then US.
 */
using Lorrorio.Localization.Culture;
using UnityEngine;

/// <summary>
/// Maps the 12 languages offered in the settings to the table's language codes and their default
/// countries; any other language is English.
/// </summary>
public static class LocUtils
{
	/// <summary>
	/// The source is a Unity SystemLanguage. The result is a LanguageCode, which
	/// GetDefaultCountryCode takes.
	/// </summary>
	public static LanguageCode GetDefaultLanguageCode(SystemLanguage language)
	{
		switch (language)
		{
			case SystemLanguage.French: return LanguageCode.fr;
			case SystemLanguage.Italian: return LanguageCode.it;
			case SystemLanguage.German: return LanguageCode.de;
			case SystemLanguage.Spanish: return LanguageCode.es;
			case SystemLanguage.Russian: return LanguageCode.ru;
			case SystemLanguage.ChineseSimplified: return LanguageCode.zh_Hans;
			case SystemLanguage.ChineseTraditional: return LanguageCode.zh_Hant;
			case SystemLanguage.Turkish: return LanguageCode.tr;
			case SystemLanguage.Portuguese: return LanguageCode.pt;
			case SystemLanguage.Korean: return LanguageCode.ko;
			case SystemLanguage.Japanese: return LanguageCode.ja;
			default: return LanguageCode.en;
		}
	}

	public static CountryCode GetDefaultCountryCode(LanguageCode language)
	{
		switch (language)
		{
			case LanguageCode.fr: return CountryCode.FR;
			case LanguageCode.it: return CountryCode.IT;
			case LanguageCode.de: return CountryCode.DE;
			case LanguageCode.es: return CountryCode.ES;
			case LanguageCode.ru: return CountryCode.RU;
			case LanguageCode.zh_Hans: return CountryCode.CN;
			// Simplified Chinese maps to CN and Traditional Chinese to TW.
			case LanguageCode.zh_Hant: return CountryCode.TW;
			case LanguageCode.tr: return CountryCode.TR;
			// Portuguese defaults to Brazil, not Portugal.
			case LanguageCode.pt: return CountryCode.BR;
			case LanguageCode.ko: return CountryCode.KR;
			case LanguageCode.ja: return CountryCode.JP;
			default: return CountryCode.US;
		}
	}
}
