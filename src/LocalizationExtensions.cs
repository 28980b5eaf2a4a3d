using Lorrorio.Localization;

public static class LocalizationExtensions
{
	/// <summary>
	/// The key's text in the current culture (the key itself when the table lacks it), with the
	/// arguments formatted in that culture. With no arguments the text is returned as it stands.
	/// </summary>
	public static string Localize(this string key, params object[] args)
	{
		string text = Localization.GetText(key);
		return args.Length > 0 ? string.Format(Localization.Culture.CultureInfo, text, args) : text;
	}
}
