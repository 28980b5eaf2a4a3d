using UnityEngine;

namespace Lorrorio.Core {
	/// <summary>
	/// A SingletonBehaviour whose object survives scene loads and unloads.
	/// </summary>
	public abstract class IndestructibleSingletonBehaviour<T> : SingletonBehaviour<T> where T : SingletonBehaviour<T> {

		protected override void Awake() {
			base.Awake();
			if(Instance == this) {
				DontDestroyOnLoad(gameObject);
			}
		}
	}
}
