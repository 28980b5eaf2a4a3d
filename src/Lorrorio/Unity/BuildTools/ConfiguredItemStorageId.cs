namespace Lorrorio.Unity.BuildTools {
	/// <summary>
	/// Where a configured item's assets are stored: persistent data (writable), streaming assets
	/// and resources (read-only).
	/// </summary>
	public enum ConfiguredItemStorageId {
		persistent,
		streaming,
		resource
	}
}
