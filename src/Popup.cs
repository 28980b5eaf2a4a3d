/*
 * Base for popups that can pause the game. When the inspector flag is set, showing pauses time and
 * switches to the audio pause snapshot, and hiding undoes both. Escape closes the popup only while
 * it is the current one.
 */
using UnityEngine;
using UnityEngine.Audio;
using Lorrorio.GMF.Flow;

public abstract class Popup : BaseUI {
    #region Inspector variables
    [SerializeField]
    private bool _pause;
    #endregion

    #region Class variables
    /// <summary>
    /// Snapshot that was active before this popup paused; it is restored on hide.
    /// </summary>
    private AudioMixerSnapshot _prevSnapshot;
    #endregion

    #region Overriden functions
    protected override void OnWillShow()
    {
        if (_pause)
        {
            TimeManager.Instance.Pause();
            _prevSnapshot = AudioManager.Instance.Snapshot;
            AudioManager.Instance.Snapshot = AudioManager.Instance.PauseSnapshot;
        }
    }
    protected override void OnHidden()
    {
        if (_pause)
        {
            TimeManager.Instance.UnPause();
            AudioManager.Instance.Snapshot = _prevSnapshot;
            _prevSnapshot = null;
        }
    }
    #endregion

    #region System overrides
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && FlowManager.Instance.IsCurrentPopup(this))
        {
            FlowManager.Instance.HidePopup();
        }
    }
    #endregion
}
