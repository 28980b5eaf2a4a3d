/*
 * Static getters that expose a bundle id and version held in private static fields.
 */
namespace Lorrorio.Core {
	public class BundleUtility {
		private static string _bundleId;
		private static string _bundleVersion;

		public static string BundleId {
			get {
				if(_bundleId == null) {
				}
				return _bundleId;
			}
		}
	
		public static string BundleVersion {
			get {
				if(_bundleVersion == null) {
				}
				return _bundleVersion;
			}
		}
	}
}
