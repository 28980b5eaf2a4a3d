/*
 * Configures a prompt button from a data object: the caption goes to one of two localized texts
 * depending on whether a sprite is given, the image and highlight are toggled, and clicks call the
 * data's action.
 */
using Lorrorio.GMF.Flow;
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PromptButton : MonoBehaviour {

	[SerializeField]
	private FlowLocalizedText _withImageText;
	[SerializeField]
	private FlowLocalizedText _noImageText;
	[SerializeField]
	private Image _image;
	[SerializeField]
	private GameObject _highlight;

	private Button _button;

	private void Awake() {
		_button = GetComponent<Button>();
		_button.onClick.RemoveAllListeners();
	}

	public void Setup(PromptButtonData data) {
		_withImageText.SetTextKey(data.Caption);
		_withImageText.gameObject.SetActive(data.Sprite != null);
		_noImageText.SetTextKey(data.Caption);
		_noImageText.gameObject.SetActive(data.Sprite == null);
		_highlight.SetActive(data.ShowHighlight);
		_image.gameObject.SetActive(data.Sprite != null);
		_image.sprite = data.Sprite;
		_image.SetNativeSize();
		_button.interactable = data.Interactable;
		// Listeners are replaced on every Setup, so a reused button invokes only the latest data's
		// action.
		_button.onClick.RemoveAllListeners();
		_button.onClick.AddListener(() => {
			data.OnClick.Invoke();
		});
	}

	public class PromptButtonData {
		public string Caption;
		public Sprite Sprite;
		public Action OnClick;
		public bool ShowHighlight;
		/// <summary>
		/// Defaults to true, so buttons are clickable unless this is set otherwise.
		/// </summary>
		public bool Interactable = true;
	}
}
