/*
 * Prompt with a countdown bar. Setup stores the duration and close action, and OnShown starts
 * WaitCR, which drains the bar from full to empty and calls the close action when time runs out.
 * CancelTimer, also called when the popup starts hiding, stops the countdown without calling it.
 */
using System;
using System.Collections;
using UnityEngine;
using Lorrorio.GMF.Flow;

public class PopupTimedPrompt : Popup {
    #region Inspector variables
    [SerializeField]
    private FlowLocalizedText _title;
    [SerializeField]
    private ProgressBar _bar;
    [SerializeField]
    private PromptButton[] _promptButtons;
    #endregion

    #region Class variables
    private float _time;
    private Action _close;
    /// <summary>
    /// True only while WaitCR is counting; clearing it ends the countdown and suppresses the
    /// timeout action.
    /// </summary>
    private bool _waiting;
    #endregion

    #region Public functions
    public void Setup(string titleKey, float time, Action close, params PromptButton.PromptButtonData[] buttons)
    {
        _time = time;
        _close = close;
        _waiting = false;

        _title.SetTextKey(titleKey);
        // The bar starts empty here and becomes full once the countdown begins.
        _bar.SetValue01(0);

        for (int i = 0; i < _promptButtons.Length; i++)
        {
            var b = _promptButtons[i];
            if (b != null)
            {
                var active = (i < buttons.Length);
                b.gameObject.SetActive(active);
                if (active) b.Setup(buttons[i]);
            }
        }
    }

    public void CancelTimer()
    {
        _waiting = false;
    }

    protected override void OnShown()
    {
        StartCoroutine(WaitCR());
    }
    #endregion

    #region Main Routines
    private IEnumerator WaitCR()
    {
        _waiting = true;
        var delay = new Duration(_time, true);
        while (_waiting && !delay.IsDone())
        {
            // Eases the bar from 1 down to 0 along a Hermite curve.
            _bar.SetValue01(Mathfx.Hermite(1, 0, delay.GetProgress01()));
            yield return null;
        }

        // Only a countdown that ran out uncancelled triggers the close action.
        if (_waiting && _close != null)
            _close();

        _waiting = false;
    }
    #endregion

    #region Overriden functions
    /// <summary>
    /// Hiding for any reason, such as a button press, stops the timer so the close action does not
    /// fire later.
    /// </summary>
    protected override void OnWillHide()
    {
        CancelTimer();
    }
    #endregion
}
