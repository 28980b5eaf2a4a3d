namespace Lorrorio.ContentManager {
	/// <summary>
	/// The hash that a loaded asset is expected to have. Default expects none.
	/// </summary>
	public struct AssetHash {
		public static readonly AssetHash Default = new AssetHash();
	}
}
