using UnityEngine;

public static class Mathfx {

	/// <summary>
	/// Interpolates from start to end, eased in and out.
	/// </summary>
	public static float Hermite(float start, float end, float t) {
		return Mathf.Lerp(start, end, t * t * (3.0f - 2.0f * t));
	}
}
