/*
 * Stores player preferences in PlayerPrefs. The sound effect, music, recording and vibration
 * toggles are kept as ints where 0 means off, and the chosen language is kept as an enum name.
 * Every getter reads PlayerPrefs on each access, so it sees the latest value set.
 */
using Lorrorio.Localization.Utils;
using UnityEngine;

public static class LocalSettings
{
    private static readonly string _useSFXKey = "use_sfx";
    private static readonly string _useMusicKey = "use_music";
    private static readonly string _useRecordingKey = "use_recording";
    private static readonly string _useVibrationKey = "use_vibration";
    private static readonly string _languageKey = "locale";

	public static bool UseSFX
	{
		get { return PlayerPrefs.GetInt(_useSFXKey, 1) != 0; }
		set { PlayerPrefs.SetInt(_useSFXKey, value ? 1 : 0); }
	}

	public static bool UseMusic
	{
		get { return PlayerPrefs.GetInt(_useMusicKey, 1) != 0; }
		set { PlayerPrefs.SetInt(_useMusicKey, value ? 1 : 0); }
	}

	public static bool UseRecording
	{
		// Recording defaults to on only on Android; the other toggles default to on everywhere.
		get { return PlayerPrefs.GetInt(_useRecordingKey, (Application.platform == RuntimePlatform.Android) ? 1 : 0) != 0; }
		set { PlayerPrefs.SetInt(_useRecordingKey, value ? 1 : 0); }
	}

	public static bool UseVibration
	{
		get { return PlayerPrefs.GetInt(_useVibrationKey, 1) != 0; }
		set { PlayerPrefs.SetInt(_useVibrationKey, value ? 1 : 0); }
	}

	public static SystemLanguage Language
	{
		get
		{
			SystemLanguage language = Application.systemLanguage;
			// With no saved value, the system language's own name is parsed. A saved string that
			// fails case-insensitive parsing falls back to the system language.
			if (EnumUtils.TryParse<SystemLanguage>(PlayerPrefs.GetString(_languageKey, language.ToString()), true, out language))
			{
				return language;
			}
			return Application.systemLanguage;
		}
		set { PlayerPrefs.SetString(_languageKey, value.ToString()); }
	}
}
