using UnityEngine;

/// <summary>
/// A timer that starts when made. Scaled time by default; unscaled runs on real time, so it keeps
/// counting while the game is paused. A length of zero is done at once.
/// </summary>
public class Duration {

	private readonly float _seconds;
	private readonly bool _unscaled;
	private readonly float _start;

	public Duration(float seconds, bool unscaled = false) {
		_seconds = seconds;
		_unscaled = unscaled;
		_start = Now;
	}

	private float Now {
		get { return _unscaled ? Time.realtimeSinceStartup : Time.time; }
	}

	public bool IsDone() {
		return Now - _start >= _seconds;
	}

	public float GetProgress01() {
		return _seconds > 0f ? Mathf.Clamp01((Now - _start) / _seconds) : 1f;
	}
}
