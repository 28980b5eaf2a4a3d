/*
 * Write side of a storage backend, keyed like reads by ConfiguredItem and asset id: it checks
 * assets against a hash, computes digests, and saves, commits or deletes them.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Core.Generic;
using Lorrorio.Unity.BuildTools;

namespace Lorrorio.ContentManager.Storage
{
    // Facade/Composite pattern.
    // Each different storage method will implement this interface.
    // This is intended to be the basis of a write through cache.
    public interface IWritableStorage : IStorage
    {
        bool IsAssetValid( ConfiguredItem configuredItem, string assetId, string aHash );

        /// <summary>
        /// The digest comes back as the string result carried by the yielded statuses.
        /// </summary>
        IEnumerator<TaskEnumeratorStatus<string>> DigestAsset( ConfiguredItem configuredItem, string assetId );
        
        /// <summary>
        /// Temporary assets have their own existence check, size lookup and save method, kept apart
        /// from the regular ones.
        /// </summary>
        bool DoesTemporaryAssetExist(ConfiguredItem configuredItem, string assetId);

        long FindTemporaryAssetSize(ConfiguredItem configuredItem, string assetId);

        /// <summary>
        /// needsBackup defaults to false here and on SaveTemporaryAsset and CommitAsset.
        /// </summary>
        IEnumerator<ITaskEnumeratorStatus> SaveAsset<T>( ConfiguredItem configuredItem, string assetId, T data, bool needsBackup = false );

        IEnumerator<ITaskEnumeratorStatus> SaveTemporaryAsset<T>(ConfiguredItem configuredItem, string assetId, T data, bool needsBackup = false);

        /// <summary>
        /// CommitAsset takes no data argument, unlike both save methods.
        /// </summary>
        IEnumerator<ITaskEnumeratorStatus> CommitAsset(ConfiguredItem configuredItem, string assetId, bool needsBackup = false);

        IEnumerator<ITaskEnumeratorStatus> DeleteAsset( ConfiguredItem configuredItem, string assetId );
    }
}
