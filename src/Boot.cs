/*
 * Runs startup as a coroutine. It loads localization and sets the culture from the saved or system
 * language, then starts the ad, social, Facebook and recording services one frame apart. Next it
 * waits for the social, purchase and balancing services to be ready, with each wait bounded by a
 * timeout. After that it sets up local notifications, gives a new profile its starting wallet,
 * counts the session and swaps the boot scene for the game scene.
 */
using System.Collections;
using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.Localization.Culture;
using UnityEngine;

public class Boot : MonoBehaviour
{
    [SerializeField] private TextAsset _localizationFile;
	[SerializeField] private float _timeout;

    private void Awake()
    {
        Device.Configure();
		// Only one touch is tracked at a time.
		Input.multiTouchEnabled = false;

        StartCoroutine(BootCR());
    }

    private IEnumerator BootCR()
    {
        if (_localizationFile != null)
        {
            Localization.Load(_localizationFile.bytes, "default");
        }

        LanguageCode languageCode = LocUtils.GetDefaultLanguageCode(LocalSettings.Language);
        CountryCode languageCountry = LocUtils.GetDefaultCountryCode(languageCode);
        Localization.Culture = new CultureDefinition(languageCode, languageCountry);

        yield return null;

        AdsManager.Instance.Init("IOS_APP_KEY_PLACEHOLDER", "ANDROID_APP_KEY_PLACEHOLDER");

        yield return null;

        SocialManager.Instance.Init();

        yield return null;

        FacebookManager.Instance.Init();

        yield return null;
        RecordingFacade.Init();

        Duration timeout = new Duration(_timeout, true);
        // Leaves once both services report ready or once _timeout has elapsed, so boot goes on
        // even if one of them never comes up.
        while (!timeout.IsDone() && (!SocialManager.Instance.IsAvailable || !IAPManager.Instance.IsInitialized))
        {
            yield return null;
        }

        // A fresh Duration gives the balancing wait its own full _timeout rather than what the
        // first wait left over.
        timeout = new Duration(_timeout, true);
		while (!timeout.IsDone() && (!LiveBalancingManager.Instance.IsInitialized || LiveBalancingManager.Instance.IsUpdating))
        {
            yield return null;
        }

        yield return null;
        LocalNotificationsManager.Instance.Init();

        yield return null;

        // Starting currency is added only for a new profile, one wallet entry per configured
        // value.
        if (Profile.Instance.IsNew)
		{
			CurrencyAmount[] walletStartValues = LiveBalancingManager.Instance.Data.WalletStartValues;
			if (walletStartValues != null)
			{
				for (int i = 0; i < walletStartValues.Length; ++i)
				{
					Profile.Instance.Data.Wallet.Add(walletStartValues[i]);
				}
			}
		}

        Profile.Instance.Data.SessionCount++;

        // SceneLoader runs one operation at a time, so the boot scene finishes unloading before
        // the game scene starts loading additively.
        SceneLoader.Instance.Unload("scn_boot", null);
        SceneLoader.Instance.Load("scn_game", true, null);
    }
}
