/*
 * An empty ScriptableObject subclass that adds no members of its own.
 */
using UnityEngine;

namespace Lorrorio.Core {
	public class CoreTempScriptableObject : ScriptableObject {

	}
}
