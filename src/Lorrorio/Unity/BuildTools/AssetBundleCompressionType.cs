/*
 * An enum of compression settings whose only value is None.
 */
namespace Lorrorio.Unity.BuildTools {
	public enum AssetBundleCompressionType {
		None
	}
}
