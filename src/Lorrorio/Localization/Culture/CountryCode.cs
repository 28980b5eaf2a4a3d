namespace Lorrorio.Localization.Culture
{
    /// <summary>
    /// Countries as ISO 3166 codes; with a language they pick how numbers are written.
    /// </summary>
    public enum CountryCode
    {
        US, FR, IT, DE, ES, RU, CN, TW, TR, BR, KR, JP
    }
}
