/*
 * Plays a particle system on enable and polls it every half second; once no particles are alive it
 * stops, clears and rewinds it and frees its object to the game pool.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class AutoVFX : MonoBehaviour {

	private ParticleSystem _vfx;

	private void Awake() {
		_vfx = GetComponent<ParticleSystem>();
	}

	private void OnEnable() {
		_vfx.Play(true);
		StartCoroutine(CheckCR());
	}

	private IEnumerator CheckCR() {
		while(true) {
			yield return new WaitForSeconds(0.5f);
			if(!_vfx.IsAlive(true)) {
				_vfx.Stop(true);
				_vfx.Clear(true);
				_vfx.time = 0f;
				Lorrorio.Core.SingletonBehaviour<GamePool>.Instance.Free(gameObject);
				yield break;
			}
		}
	}
}
