using System;

namespace Lorrorio.ContentManager {
	/// <summary>
	/// An asset bundle's load state, progress (0 to 1) and sizes, as ContentManager lists it.
	/// Error tells why a bundle in Failure failed.
	/// </summary>
	[Serializable]
	public class AssetBundleInfo {
		public string Id;
		public BundleLoadState BundleLoadState;
		public float Progress;
		public long CurrentSizeInBytes;
		public long MaxSizeInBytes;
		[NonSerialized]
		public Error Error;
	}
}
