/*
 * Runs a given action once the current frame ends, through a coroutine started by name on the
 * singleton.
 */
using UnityEngine;
using System.Collections;

namespace Lorrorio.Core {
	public class CoroutineHelper : SingletonBehaviour<CoroutineHelper> {

		public void ExecuteActionNextFrame(System.Action action) {
			StartCoroutine("DoActionNextFrame", action);
		}

		IEnumerator DoActionNextFrame(System.Action action) {
			yield return new WaitForEndOfFrame();
			action();
		}
	}
}
