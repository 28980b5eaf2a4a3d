/*
 * Read side of a storage backend, where every call is keyed by a ConfiguredItem plus an asset id.
 */
using System.Collections.Generic;
using Lorrorio.Core.Generic;
using Lorrorio.Unity.BuildTools;

namespace Lorrorio.ContentManager.Storage
{
    // Facade/Composite pattern.
    // Each different storage method will implement this interface.
    public interface IReadableStorage : IStorage
    {
        /// <summary>
        /// Loading yields statuses carrying a T result instead of returning the asset at once.
        /// </summary>
        IEnumerator<TaskEnumeratorStatus<T>> LoadAsset<T>(ConfiguredItem configuredItem, string assetId, DataReadOptions loadOptions);

        /// <summary>
        /// Existence and size checks return at once, without stepping an enumerator.
        /// </summary>
        bool DoesAssetExist(ConfiguredItem configuredItem, string assetId);

        long FindAssetSize(ConfiguredItem configuredItem, string assetId);
    }
}
