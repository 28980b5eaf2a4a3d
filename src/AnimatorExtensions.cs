/*
 * Detects whether an Animator layer is transitioning or playing a non-looping state short of its
 * end, and yields frames until neither holds.
 */
using System.Collections;
using UnityEngine;

public static class AnimatorExtensions {

	public static bool IsAnimating(this Animator a, int layer = 0) {
		return a != null && (a.IsInTransition(layer) || (!a.GetCurrentAnimatorStateInfo(layer).loop && a.GetCurrentAnimatorStateInfo(layer).normalizedTime < 1f));
	}

	public static IEnumerator WaitForAnimsCR(this Animator a, int layer = 0) {
		yield return null;
		while(a != null && a.IsAnimating(layer)) {
			yield return null;
		}
	}
}
