/*
 * Plays the assigned click sound, if there is one, when this UI element receives a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UISFXMonitor : MonoBehaviour, IPointerClickHandler {

	[SerializeField]
	private SFXData _clickSFX;

	public void OnPointerClick(PointerEventData eventData) {
		if(_clickSFX != null) {
			_clickSFX.Play(1f);
		}
	}
}
