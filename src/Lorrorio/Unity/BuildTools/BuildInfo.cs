namespace Lorrorio.Unity.BuildTools {
	/// <summary>
	/// How the build stored each configured item. No build step compresses content here, so
	/// packages and asset bundles are stored as they are.
	/// </summary>
	public static class BuildInfo {
		public static AssetBundleCompressionType ConfiguredItemBuildAssetBundleCompressionType(ConfiguredItem configuredItem) {
			return AssetBundleCompressionType.None;
		}

		public static ConfiguredItemPackageCompressionType ConfiguredItemBuildPackageCompressionType(ConfiguredItem configuredItem) {
			return ConfiguredItemPackageCompressionType.None;
		}
	}
}
