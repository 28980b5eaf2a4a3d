using System;

namespace Lorrorio.Unity.BuildTools {
	/// <summary>
	/// A piece of content configured for the build. Each storage keeps the item's assets in a
	/// folder named by its Id.
	/// </summary>
	[Serializable]
	public class ConfiguredItem {
		public string Id;

		public override string ToString() {
			return Id;
		}
	}
}
