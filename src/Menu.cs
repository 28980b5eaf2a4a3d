/*
 * Base for menu screens, which sets the shared audio manager's snapshot to its menu snapshot
 * whenever a menu is about to show.
 */
using Lorrorio.Core;

using UnityEngine;
using UnityEngine.UI;

public abstract class Menu : BaseUI {
	protected Menu() { }

	protected override void OnWillShow() {
		SingletonBehaviour<AudioManager>.Instance.Snapshot = SingletonBehaviour<AudioManager>.Instance.MenuSnapshot;
	}
}
