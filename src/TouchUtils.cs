using UnityEngine;

public static class TouchUtils {

	/// <summary>
	/// Copies touch number index, or the mouse when there is no touch, into touch. Began is seen
	/// only on the frame of the press. With no contact the phase is Canceled and the position is
	/// NaN, so it lies inside no screen area.
	/// </summary>
	public static void UpdateSimTouch(ref SimTouch touch, int index = 0) {
		if(Input.touchCount > index) {
			Touch t = Input.GetTouch(index);
			touch.Phase = t.phase;
			touch.Position = t.position;
		} else if(Input.GetMouseButtonDown(0)) {
			touch.Phase = TouchPhase.Began;
			touch.Position = Input.mousePosition;
		} else if(Input.GetMouseButton(0)) {
			touch.Phase = TouchPhase.Moved;
			touch.Position = Input.mousePosition;
		} else if(Input.GetMouseButtonUp(0)) {
			touch.Phase = TouchPhase.Ended;
			touch.Position = Input.mousePosition;
		} else {
			touch.Phase = TouchPhase.Canceled;
			touch.Position = new Vector2(float.NaN, float.NaN);
		}
	}
}
