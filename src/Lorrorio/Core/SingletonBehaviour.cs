using UnityEngine;

namespace Lorrorio.Core {
	/// <summary>
	/// One live instance per type T, reached through Instance. The first to wake registers itself
	/// and gets OnSingletonAwake; a later one destroys itself. Instance is cleared when the
	/// registered one is destroyed, after OnSingletonDestroy.
	/// </summary>
	public abstract class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T> {

		private static T _instance;

		public static T Instance {
			get { return _instance; }
		}

		public static bool Exists {
			get { return _instance != null; }
		}

		protected virtual void Awake() {
			if(_instance != null && _instance != this) {
				Destroy(this);
				return;
			}
			_instance = (T)this;
			OnSingletonAwake();
		}

		protected virtual void OnDestroy() {
			if(_instance == this) {
				OnSingletonDestroy();
				_instance = null;
			}
		}

		protected virtual void OnSingletonAwake() {
		}

		protected virtual void OnSingletonDestroy() {
		}
	}
}
