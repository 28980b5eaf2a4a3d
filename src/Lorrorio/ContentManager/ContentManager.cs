using System.Collections.Generic;
using Lorrorio.Core;
using UnityEngine;

namespace Lorrorio.ContentManager {
	/// <summary>
	/// The scene's content manager, reached through Instance. It lists the asset bundles that the
	/// scene's data gives it.
	/// </summary>
	public class ContentManager : SingletonBehaviour<ContentManager> {
		[SerializeField]
		private List<AssetBundleInfo> _assetBundleInfoList;

		public IEnumerable<AssetBundleInfo> FindAssetBundleInfoList() {
			return _assetBundleInfoList;
		}
	}
}
