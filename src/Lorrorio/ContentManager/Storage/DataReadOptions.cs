/*
 * Settings handed to a data reader: the expected asset hash, plus package and bundle compression
 * types.
 */
using Lorrorio.Unity.BuildTools;

namespace Lorrorio.ContentManager.Storage
{
    public struct DataReadOptions
    {
        public Lorrorio.ContentManager.AssetHash AssetHash;
        public ConfiguredItemPackageCompressionType PackageCompressionType;
        public AssetBundleCompressionType AssetBundleCompressionType;
    }
}
