/*
 * Drives an Image as a progress bar, either through its fill amount or by scaling its transform on
 * one axis, and either sets a 0–1 value at once or eases toward it in a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ProgressBar : MonoBehaviour {

	public enum Type {
		filled,
		scaleH,
		scaleV
	}

	[SerializeField]
	private Type _type;

	private Image _image;

	public bool Animating { get; private set; }

	private void Awake() {
		_image = GetComponent<Image>();
	}

	public void SetColor(Color color) {
		_image.color = color;
	}

	public void SetValue01(float value01, bool animate, float time = 0f) {
		float safeValue = Mathf.Clamp01(value01);
		if(animate) {
			StartCoroutine(SetValueCR(safeValue, time));
		} else {
			SetValue01(safeValue);
		}
	}

	private IEnumerator SetValueCR(float value01, float time) {
		// A queued animation waits while another runs, so only one eases at a time, and each
		// starts from the value current when it begins.
		while(Animating) {
			yield return null;
		}
		Animating = true;
		float from = _type == Type.filled ? _image.fillAmount : _type == Type.scaleH ? transform.localScale.x : transform.localScale.y;
		float to = value01;
		// Duration scales with distance: with time 2, going from 0.2 to 0.7 gives 2 × 0.5 = 1.
		Duration delay = new Duration(time * Mathf.Abs(from - to), false);
		while(Animating && !delay.IsDone()) {
			SetValue01(Mathfx.Hermite(from, to, delay.GetProgress01()));
			yield return null;
		}
		if(Animating) {
			SetValue01(to);
		}
		Animating = false;
	}

	/// <summary>
	/// This overload does not clamp; only the three-argument overload does. The scale modes reset
	/// the other two axes to 1.
	/// </summary>
	public void SetValue01(float value01) {
		switch(_type) {
			case Type.filled: {
				_image.fillAmount = value01;
				break;
			}
			case Type.scaleH: {
				transform.localScale = new Vector3(value01, 1f, 1f);
				break;
			}
			case Type.scaleV: {
				transform.localScale = new Vector3(1f, value01, 1f);
				break;
			}
		}
	}
}
