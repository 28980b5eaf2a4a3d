/*
 * Covers the localization table and the settings that choose its culture. This includes formatting
 * with arguments, live labels being rewritten when the culture changes, how the chosen language is
 * stored and read, and the mapping from language to culture. A scan also checks that every key
 * used in the game's source has an entry in each language offered in settings. The constructor
 * reloads the table for each test, and UseLanguage turns a SystemLanguage into a culture the same
 * way for every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Lorrorio.Localization;
using Lorrorio.Localization.Culture;
using UnityEngine;
using Xunit;

/// <summary>A localized text as a label would hold it.</summary>
public class LabelText : LocalizedTextBase
{
    public string Shown;

    /// <summary>
    /// LocalizedTextBase reads and writes its text through this property, so Shown is what a label
    /// would display.
    /// </summary>
    protected override string Text
    {
        get { return Shown; }
        set { Shown = value; }
    }
}

public class LocalizationTests : EngineTest
{
    /// <summary>
    /// The twelve languages the settings offer; the mapping test and the key coverage test run over
    /// these.
    /// </summary>
    private static readonly SystemLanguage[] _settingsLanguages =
    {
        SystemLanguage.English, SystemLanguage.French, SystemLanguage.Italian, SystemLanguage.German,
        SystemLanguage.Spanish, SystemLanguage.Russian, SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional,
        SystemLanguage.Turkish, SystemLanguage.Portuguese, SystemLanguage.Korean, SystemLanguage.Japanese
    };

    public LocalizationTests()
    {
        Localization.Load(Resources.Load<TextAsset>("Localization").bytes, "default");
    }

    /// <summary>The culture of a language as Boot and the settings popup set it.</summary>
    private static void UseLanguage(SystemLanguage language)
    {
        LanguageCode code = LocUtils.GetDefaultLanguageCode(language);
        // The country is the default one for the language code; for example, English gives US.
        Localization.Culture = new CultureDefinition(code, LocUtils.GetDefaultCountryCode(code));
    }

    [Fact]
    public void LocalizeFormatsItsArgumentsInTheCurrentCulture()
    {
        UseLanguage(SystemLanguage.English);
        // The number is formatted in the current culture: a comma groups thousands in English and
        // a dot groups them in German.
        Assert.Equal("I scored 12,345 points!", "txt_everyplay_content".Localize(12345));
        UseLanguage(SystemLanguage.German);
        Assert.Equal("Ich habe 12.345 Punkte erzielt!", "txt_everyplay_content".Localize(12345));
        // Without arguments the text stands as it is; a key the table lacks shows as itself.
        Assert.Equal("RUNDEN +{0}", "txt_lapsplus".Localize());
        Assert.Equal("txt_missing", "txt_missing".Localize(3));
    }

    [Fact]
    public void SwitchingTheLanguageRelocalizesTheLiveTexts()
    {
        // The language comes from the settings, as it does at boot.
        UseLanguage(LocalSettings.Language);
        LabelText title = new GameObject("Title").AddComponent<LabelText>();
        title.SetTextKey("txt_leveltitle");
        // The format arguments are kept with the key, so the title is rewritten later in another
        // language with 3 and 7 again.
        title.FormatText(3, 7);
        Assert.Equal("Level 3 - 7 laps", title.Shown);

        // A label written with its key takes it as key when it wakes; an inactive one is written at once.
        GameObject hidden = new GameObject("Hidden");
        hidden.SetActive(false);
        LabelText yes = hidden.AddComponent<LabelText>();
        yes.Shown = "txt_yes";
        LabelText no = hidden.AddComponent<LabelText>();
        no.SetTextKey("txt_no");
        Assert.Equal("No", no.Shown);
        // Activation wakes yes, which reads its current text "txt_yes" as its key.
        hidden.SetActive(true);
        Assert.Equal("Yes", yes.Shown);

        LocalSettings.Language = SystemLanguage.Japanese;
        // Setting the culture alone rewrites every live label, including the formatted title.
        UseLanguage(LocalSettings.Language);
        Assert.Equal("レベル3 - 7周", title.Shown);
        Assert.Equal("はい", yes.Shown);
        Assert.Equal("いいえ", no.Shown);
    }

    [Fact]
    public void SettingsDefaultAndKeepTheLanguageByName()
    {
        Assert.True(LocalSettings.UseSFX && LocalSettings.UseMusic && LocalSettings.UseVibration && LocalSettings.UseRecording);
        // On iPhone, UseRecording reads false by default while the other settings stay true.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.False(LocalSettings.UseRecording);
        // A stored 5 still reads as on, so the value is not compared with 1 alone.
        PlayerPrefs.SetInt("use_sfx", 5);
        Assert.True(LocalSettings.UseSFX);

        // With no locale stored, the language follows the system language.
        Application.systemLanguage = SystemLanguage.German;
        Assert.Equal(SystemLanguage.German, LocalSettings.Language);
        LocalSettings.Language = SystemLanguage.French;
        // The language is stored under "locale" by its enum name.
        Assert.Equal("French", PlayerPrefs.GetString("locale"));
        // Reading parses the name regardless of case, and an unknown name falls back to the system
        // language.
        PlayerPrefs.SetString("locale", "kOrEaN");
        Assert.Equal(SystemLanguage.Korean, LocalSettings.Language);
        PlayerPrefs.SetString("locale", "Klingon");
        Assert.Equal(SystemLanguage.German, LocalSettings.Language);
    }

    [Fact]
    public void EachSettingsLanguageHasItsOwnCultureAndOthersAreEnglish()
    {
        // Twelve languages give twelve distinct codes, so no two settings languages share a code.
        Assert.Equal(12, _settingsLanguages.Select(LocUtils.GetDefaultLanguageCode).Distinct().Count());
        Assert.Equal(CountryCode.CN, LocUtils.GetDefaultCountryCode(LocUtils.GetDefaultLanguageCode(SystemLanguage.ChineseSimplified)));
        Assert.Equal(CountryCode.TW, LocUtils.GetDefaultCountryCode(LocUtils.GetDefaultLanguageCode(SystemLanguage.ChineseTraditional)));
        // A language outside the settings list, such as Dutch, maps to English.
        Assert.Equal(LanguageCode.en, LocUtils.GetDefaultLanguageCode(SystemLanguage.Dutch));
        Assert.Equal(CountryCode.US, LocUtils.GetDefaultCountryCode(LanguageCode.en));
    }

    [Fact]
    public void TableHoldsEveryKeyOfTheCodeInEachSettingsLanguage()
    {
        string root = AppContext.BaseDirectory;
        // Walks up from the test binaries until it reaches a folder that holds src/Game.csproj.
        while (!File.Exists(Path.Combine(root, "src", "Game.csproj")))
        {
            root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
        }
        // Every quoted literal of the form txt_ followed by lowercase letters, digits or
        // underscores, in any source file, is taken as a key. Keys built at run time are not found
        // this way.
        string[] keys = Directory.GetFiles(Path.Combine(root, "src"), "*.cs", SearchOption.AllDirectories)
            .SelectMany(file => Regex.Matches(File.ReadAllText(file), "\"(txt_[a-z0-9_]+)\"").Select(m => m.Groups[1].Value))
            .Distinct().ToArray();
        // Guards the scan itself: a key known to be used must be found.
        Assert.Contains("txt_leveltitle", keys);
        foreach (SystemLanguage language in _settingsLanguages)
        {
            UseLanguage(language);
            // A missing key localizes to itself, so a result equal to the key means the table
            // lacks it in that language.
            Assert.All(keys, key => Assert.NotEqual(key, key.Localize()));
        }
    }
}
