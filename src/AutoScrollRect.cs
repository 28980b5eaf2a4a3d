/*
 * Sweeps a ScrollRect vertically from one end to the other over a set duration, after a realtime
 * start delay, restarting each pass from the same end and snapping back to the start when
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(ScrollRect))]
public class AutoScrollRect : MonoBehaviour {

	[SerializeField]
	private bool _scrollUp;
	[SerializeField]
	[Range(0f, 100f)]
	private float _timeForFullScroll;
	[SerializeField]
	private float _startDelay;

	private ScrollRect _scrollRect;

	private void Awake() {
		_scrollRect = GetComponent<ScrollRect>();
	}

	private void OnEnable() {
		StartCoroutine(ScrollCR());
	}

	private void OnDisable() {
		_scrollRect.verticalNormalizedPosition = (_scrollUp ? 0f : 1f);
	}

	private IEnumerator ScrollCR() {
		yield return new WaitForSecondsRealtime(_startDelay);
		while(gameObject.activeInHierarchy) {
			Duration duration = new Duration(_timeForFullScroll, true);
			// With _scrollUp false each pass lerps from 1 (top) to 0 (bottom), then jumps back to
			// 1.
			float from = (_scrollUp ? 0f : 1f);
			float to = (_scrollUp ? 1f : 0f);
			_scrollRect.verticalNormalizedPosition = from;
			while(!duration.IsDone()) {
				_scrollRect.verticalNormalizedPosition = Mathf.Lerp(from, to, duration.GetProgress01());
				yield return null;
			}
			_scrollRect.verticalNormalizedPosition = to;
		}
	}
}
