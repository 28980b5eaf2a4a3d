namespace Lorrorio.Localization.Culture
{
    /// <summary>
    /// The languages of the localization table, as ISO 639 codes; Chinese is split by script, so each
    /// value is one column of the table.
    /// </summary>
    public enum LanguageCode
    {
        en, fr, it, de, es, ru, zh_Hans, zh_Hant, tr, pt, ko, ja
    }
}
