/*
 * Generic prompt popup. Setup fills a localized title and an optional message and rebinds the
 * close button. It swaps in optional pooled content and hands button data to a fixed set of button
 * slots in order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Lorrorio.GMF.Flow;
using Lorrorio.Core;

public class PopupPrompt : Popup {
    #region Inspector variables
    [SerializeField]
    private FlowLocalizedText _title;
    [SerializeField]
    private FlowLocalizedText _msg;
    [SerializeField]
    private RectTransform _content;
    [SerializeField]
    private Button _closeBtn;
    [SerializeField]
    private PromptButton[] _promptButtons;
    #endregion

    #region Public functions
    /// <summary>
    /// Overload without extra content; the content area is emptied and hidden.
    /// </summary>
    public void Setup(string titleKey, string msgKey, Action close, params PromptButton.PromptButtonData[] buttons)
    {
        Setup(titleKey, msgKey, close, null, buttons);
    }

    public void Setup(string titleKey, string msgKey, Action close, RectTransform content, params PromptButton.PromptButtonData[] buttons)
    {
        _title.SetTextKey(titleKey);
        _msg.SetTextKey(msgKey);
        _msg.gameObject.SetActive(!String.IsNullOrEmpty(msgKey));

        // The same prompt instance is reused by many callers, so old close actions are dropped
        // before the new one is bound.
        _closeBtn.onClick.RemoveAllListeners();
        _closeBtn.onClick.AddListener(() => close());

        // Returns every child left from the previous prompt to the pool; walking from the last
        // child keeps the lower indices unchanged if freeing detaches a child.
        for (int i = _content.childCount - 1; i >= 0; i--)
        {
            GamePool.Instance.Free(_content.GetChild(i).gameObject);
        }
        _content.gameObject.SetActive(content != null);
        if(content != null)
        {
            var go = GamePool.Instance.Get(content.gameObject, 4);
            // Passing false keeps the instance's local layout instead of its world position.
            go.GetComponent<RectTransform>().SetParent(_content, false);
        }

        // Slot i shows data entry i; leftover slots are hidden, surplus data is ignored and null
        // slots are skipped. With three slots and two entries, slots 0 and 1 are set up and slot 2
        // is hidden.
        for (int i = 0; i < _promptButtons.Length; i++)
        {
            var b = _promptButtons[i];
            if(b != null)
            {
                var active = (i < buttons.Length);
                b.gameObject.SetActive(active);
                if(active) b.Setup(buttons[i]);
            }
        }
    }
    #endregion
}
