/*
 * Contract for recording pairs of asset bundle ids, listing the ids paired with a given bundle,
 * and testing whether one pair exists.
 */
using System.Collections.Generic;

namespace Lorrorio.ContentManager.AssetBundles
{
    public interface IAssetBundleDependencyController
    {
        void AddDependentAssetBundleId( string assetBundleId, string dependentAssetBundleId );

        IEnumerable<string> FindDependentAssetBundleIdList( string assetBundleId );

        bool HasDependency( string assetBundle, string dependentAssetBundleId );
    }
}
