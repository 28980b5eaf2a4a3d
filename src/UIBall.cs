/*
 * Shows a ball's color, overlay, glow and caption from data, keeping everything transparent after
 * enable until the first Setup.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animation))]
public class UIBall : MonoBehaviour {

	[SerializeField]
	private Image _img;
	[SerializeField]
	private Image _overlay;
	[SerializeField]
	private Image _glow;
	[SerializeField]
	private Text _captionText;

	private Animation _animation;
	private BallData _data;

	private const string _showAnimName = "Anim_UIBall_Show";
	private const string _changeAnimName = "Anim_UIBall_Change";

	private void Awake() {
		_animation = GetComponent<Animation>();
	}

	private void OnEnable() {
		_img.color = Color.clear;
		_overlay.color = Color.clear;
		_glow.color = Color.clear;
		_captionText.color = Color.clear;
		_data = null;
	}

	public void Setup(BallData data) {
		_img.color = data.Color;
		// The overlay color is set even when the overlay is disabled.
		_overlay.enabled = data.UseOverlay;
		_overlay.color = data.OverlayColor;
		_glow.color = data.Color;
		_captionText.text = data.Caption;
		_captionText.color = data.FontColor;
		_captionText.fontSize = data.FontSize;
		// The first Setup after enable plays the show animation and later ones play the change
		// animation, because OnEnable clears _data.
		_animation.Play(_data == null ? _showAnimName : _changeAnimName);
		_data = data;
	}
}
