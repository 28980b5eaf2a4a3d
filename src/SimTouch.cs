using UnityEngine;

/// <summary>
/// One touch, from the touch screen or the mouse.
/// </summary>
public struct SimTouch {
	public TouchPhase Phase;
	public Vector2 Position;
}
