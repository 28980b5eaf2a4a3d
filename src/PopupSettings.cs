/*
 * Settings popup that toggles sound and music the same way the pause popup does and switches the
 * game language through twelve buttons. It also offers restore purchases, a support mail and
 * external pages. Language buttons are bound once in OnAwake; every show and every switch recolors
 * them so only the current language appears white.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.GMF.Flow;
using Lorrorio.Core;

public class PopupSettings : Popup {

    [SerializeField]
    private GameObject _sfxOn;
    [SerializeField]
    private GameObject _sfxOff;
    [SerializeField]
    private GameObject _musicOn;
    [SerializeField]
    private GameObject _musicOff;
    /// <summary>
    /// Tint for every language button except the current one.
    /// </summary>
    [SerializeField]
    private Color _languageOffColor;

    [SerializeField]
    private Button _english;
    [SerializeField]
    private Button _french;
    [SerializeField]
    private Button _italian;
    [SerializeField]
    private Button _german;
    [SerializeField]
    private Button _spanish;
    [SerializeField]
    private Button _russian;
    [SerializeField]
    private Button _chineseSimplified;
    [SerializeField]
    private Button _chineseTraditional;
    [SerializeField]
    private Button _turkish;
    [SerializeField]
    private Button _portuguese;
    [SerializeField]
    private Button _korean;
    [SerializeField]
    private Button _japanese;

    /// <summary>
    /// Restore-purchases entry, shown only on iPhone.
    /// </summary>
    [SerializeField]
    private GameObject _restoreGO;

    /// <summary>
    /// Each button gets one runtime listener passing its own language; RemoveAllListeners first
    /// drops any runtime listener already attached.
    /// </summary>
    protected override void OnAwake()
    {
        _english.onClick.RemoveAllListeners();
        _french.onClick.RemoveAllListeners();
        _italian.onClick.RemoveAllListeners();
        _german.onClick.RemoveAllListeners();
        _spanish.onClick.RemoveAllListeners();
        _russian.onClick.RemoveAllListeners();
        _chineseSimplified.onClick.RemoveAllListeners();
        _chineseTraditional.onClick.RemoveAllListeners();
        _turkish.onClick.RemoveAllListeners();
        _portuguese.onClick.RemoveAllListeners();
        _korean.onClick.RemoveAllListeners();
        _japanese.onClick.RemoveAllListeners();

        _english.onClick.AddListener(() => SwitchLanguage(SystemLanguage.English));
        _french.onClick.AddListener(() => SwitchLanguage(SystemLanguage.French));
        _italian.onClick.AddListener(() => SwitchLanguage(SystemLanguage.Italian));
        _german.onClick.AddListener(() => SwitchLanguage(SystemLanguage.German));
        _spanish.onClick.AddListener(() => SwitchLanguage(SystemLanguage.Spanish));
        _russian.onClick.AddListener(() => SwitchLanguage(SystemLanguage.Russian));
        _chineseSimplified.onClick.AddListener(() => SwitchLanguage(SystemLanguage.ChineseSimplified));
        _chineseTraditional.onClick.AddListener(() => SwitchLanguage(SystemLanguage.ChineseTraditional));
        _turkish.onClick.AddListener(() => SwitchLanguage(SystemLanguage.Turkish));
        _portuguese.onClick.AddListener(() => SwitchLanguage(SystemLanguage.Portuguese));
        _korean.onClick.AddListener(() => SwitchLanguage(SystemLanguage.Korean));
        _japanese.onClick.AddListener(() => SwitchLanguage(SystemLanguage.Japanese));

        _restoreGO.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
        
        base.OnAwake();
    }

    /// <summary>
    /// Refreshes the toggles and language tints from stored settings each time the popup opens.
    /// </summary>
    protected override void OnWillShow()
    {
        _sfxOn.SetActive(LocalSettings.UseSFX);
        _sfxOff.SetActive(!LocalSettings.UseSFX);
        _musicOn.SetActive(LocalSettings.UseMusic);
        _musicOff.SetActive(!LocalSettings.UseMusic);

        SetLanguageVisuals();
    }

    /// <summary>
    /// Colors the current language's button white and the rest in _languageOffColor; a stored
    /// language with no button leaves every button dimmed.
    /// </summary>
    private void SetLanguageVisuals()
    {
        _english.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.English ? Color.white : _languageOffColor;
        _french.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.French ? Color.white : _languageOffColor;
        _italian.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Italian ? Color.white : _languageOffColor;
        _german.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.German ? Color.white : _languageOffColor;
        _spanish.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Spanish ? Color.white : _languageOffColor;
        _russian.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Russian ? Color.white : _languageOffColor;
        _chineseSimplified.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.ChineseSimplified ? Color.white : _languageOffColor;
        _chineseTraditional.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.ChineseTraditional ? Color.white : _languageOffColor;
        _turkish.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Turkish ? Color.white : _languageOffColor;
        _portuguese.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Portuguese ? Color.white : _languageOffColor;
        _korean.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Korean? Color.white : _languageOffColor;
        _japanese.GetComponent<Image>().color = LocalSettings.Language == SystemLanguage.Japanese ? Color.white : _languageOffColor;

    }

    /// <summary>
    /// Flips the stored setting, mutes or unmutes the player to match, and swaps the icons.
    /// </summary>
    public void ToggleSFX()
    {
        LocalSettings.UseSFX = !LocalSettings.UseSFX;
        SFXPlayer.Instance.SetMute(!LocalSettings.UseSFX);
        _sfxOn.SetActive(LocalSettings.UseSFX);
        _sfxOff.SetActive(!LocalSettings.UseSFX);
    }

    public void ToggleMusic()
    {
        LocalSettings.UseMusic = !LocalSettings.UseMusic;
        MusicPlayer.Instance.SetMute(!LocalSettings.UseMusic);
        _musicOn.SetActive(LocalSettings.UseMusic);
        _musicOff.SetActive(!LocalSettings.UseMusic);
    }

    /// <summary>
    /// Stores the choice, derives a default language code and from it a country code, and installs
    /// the resulting culture so localized text follows. It then retints the buttons.
    /// </summary>
    private void SwitchLanguage(SystemLanguage language)
    {
        LocalSettings.Language = language;
        var lc = LocUtils.GetDefaultLanguageCode(language);
        var cc = LocUtils.GetDefaultCountryCode(lc);
        Lorrorio.Localization.Localization.Culture = new Lorrorio.Localization.Culture.CultureDefinition(lc, cc);
        SetLanguageVisuals();
    }

    public void RestorePurchases()
    {
        IAPManager.Instance.RestorePurchases();
    }

    /// <summary>
    /// Builds a mailto link whose subject is the product name and version joined by a dash, each
    /// part escaped for use in a URI.
    /// </summary>
    public void Support()
    {
        var addr = EscapeURL("support@samplestudio.example");
        var title = EscapeURL(string.Format("{0}-{1}", Application.productName, Application.version));

        Application.OpenURL("mailto:" + addr + "?subject=" + title);
    }

    /// <summary>
    /// Percent-encodes characters a URI cannot hold, such as spaces in the product name.
    /// </summary>
    private string EscapeURL(string s)
    {
        return Uri.EscapeUriString(s);
    }

    /// <summary>
    /// Opens a fixed external page in the system browser.
    /// </summary>
    public void ShowTermsOfService()
    {
        Application.OpenURL("http://samplestudio.example/en/terms-of-service.html");
    }

    public void ShowPrivacyPolicy()
    {
        Application.OpenURL("http://samplestudio.example/en/privacy-policy.html");
    }

    public void ShowWebsite()
    {
        Application.OpenURL("http://samplestudio.example/");
    }
}
