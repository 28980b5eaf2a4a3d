/*
 * Pause popup with sound and music toggles and resume or quit actions; pausing itself is left to
 * the base Popup.
 */
using UnityEngine;
using Lorrorio.GMF.Flow;
using Lorrorio.Core;

public class PopupPause : Popup
{
    [SerializeField]
    private GameObject _sfxOn;
    [SerializeField]
    private GameObject _sfxOff;
    [SerializeField]
    private GameObject _musicOn;
    [SerializeField]
    private GameObject _musicOff;

    /// <summary>
    /// The icons are resynced on every show, since the same settings can also change in the
    /// settings popup.
    /// </summary>
    protected override void OnWillShow()
    {
        _sfxOn.SetActive(LocalSettings.UseSFX);
        _sfxOff.SetActive(!LocalSettings.UseSFX);
        _musicOn.SetActive(LocalSettings.UseMusic);
        _musicOff.SetActive(!LocalSettings.UseMusic);

        base.OnWillShow();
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
    /// Raises the skip event first, then closes the popup, which unpauses through the base class
    /// when pausing is enabled.
    /// </summary>
    public void QuitGame()
    {
        GameEvents.TriggerOnGameSkip();
        FlowManager.Instance.HidePopup();
    }

    public void ResumeGame()
    {
        FlowManager.Instance.HidePopup();
    }
}
