/*
 * Singleton that pools GameObjects by prefab name: Get lazily creates a ManagedPool whose factory
 * makes inactive copies under the pool, then detaches and activates one; Free deactivates and
 * re-parents it, destroying it when no pool matches or the pool rejects it.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using UnityEngine;
using Lorrorio.RenmeFen;

public class GamePool : SingletonBehaviour<GamePool> {

	private Dictionary<string, ManagedPool<GameObject>> _pools;

	private Transform _transform;

	protected override void OnSingletonAwake() {
		_pools = new Dictionary<string, ManagedPool<GameObject>>();
		_transform = transform;
		// Pooled objects sit at local zero under this transform, so they stay at the out-of-world
		// position.
		_transform.position = Constants.OutOfWorldVector;
	}

	public GameObject Get(GameObject go, int poolSize = Constants.DefaultPoolSize) {
		if(go != null) {
			if(!_pools.ContainsKey(go.name)) {
				ManagedPool<GameObject> pool = new ManagedPool<GameObject>(poolSize, () => {
					GameObject newGO = Instantiate(go);
					// The copy keeps the prefab's name so that Free can find its pool by name.
					newGO.name = go.name;
					Transform t = newGO.transform;
					t.SetParent(_transform, false);
					t.localPosition = Vector3.zero;
					newGO.SetActive(false);
					return newGO;
				});
				_pools.Add(go.name, pool);
			}
			GameObject retGO = _pools[go.name].Get();
			retGO.transform.SetParent(null, false);
			retGO.SetActive(true);
			return retGO;
		} else {
			return null;
		}
	}

	public void Free(GameObject go) {
		bool freeSucces = false;
		ManagedPool<GameObject> pool;
		if(go != null && _pools.TryGetValue(go.name, out pool)) {
			freeSucces = pool.Free(go);
			go.SetActive(false);
			Transform t = go.transform;
			t.SetParent(_transform, false);
			t.localPosition = Vector3.zero;
		}
		if(!freeSucces) {
			Destroy(go);
		}
	}
}
