/*
 * Routes storage operations by storage id to one of three backends built in the constructor. The
 * persistent storage is both readable and writable, while the streaming and resource storages are
 * only readable. Synchronous queries log an error and return false or 0 when the id has no
 * matching backend. Enumerator methods pass the backend's progress through their own active
 * status, then yield the backend's final status, or a single error status if no backend matches.
 * LoadJson adds LitJson parsing on top of LoadAsset<string>.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using Lorrorio.ContentManager;
using Lorrorio.ContentManager.Logging;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Core;
using Lorrorio.Core.Generic;
using Lorrorio.Core.Extensions;

namespace Lorrorio.ContentManager.Storage {
	public class StorageController {

		public const string kFileProtocol = "file://";

		private static Logger _logger = new Logger("ContentManager.StorageController", LogLevel.Warn);
		/// <summary>
		/// Sets this class's logger and, unless setChildrenLogLevels is false, the static loggers
		/// of all three storage classes, so one call sets the level for every backend.
		/// </summary>
		public static void SetLogLevel(LogLevel level, bool setChildrenLogLevels = true) {
			_logger.Level = level;
			if (setChildrenLogLevels) {
				PersistentDataStorage.SetLogLevel(level);
				StreamingAssetsStorage.SetLogLevel(level);
				ResourcesStorage.SetLogLevel(level);
			}
		}

		/// <summary>
		/// Maps storage ids to backends. One PersistentDataStorage instance sits in both tables, so
		/// reads and writes for the persistent id go to the same object.
		/// </summary>
		Dictionary<ConfiguredItemStorageId, IWritableStorage> _writableStorages = null;
		Dictionary<ConfiguredItemStorageId, IReadableStorage> _readableStorages = null;

		public StorageController() {
			PersistentDataStorage persistentStorage = new PersistentDataStorage();
			StreamingAssetsStorage streamingStorage = new StreamingAssetsStorage();
			ResourcesStorage resourcesStorage = new ResourcesStorage();
			
			_writableStorages = new Dictionary<ConfiguredItemStorageId, IWritableStorage>();
			_writableStorages.Add(ConfiguredItemStorageId.persistent, persistentStorage);

			_readableStorages = new Dictionary<ConfiguredItemStorageId, IReadableStorage>();
			_readableStorages.Add(ConfiguredItemStorageId.persistent, persistentStorage);
			_readableStorages.Add(ConfiguredItemStorageId.streaming, streamingStorage);
			_readableStorages.Add(ConfiguredItemStorageId.resource, resourcesStorage);
		}

		/// <summary>
		/// The two TryGetStorage overloads differ only in the out parameter's type, so the declared
		/// type of the caller's variable picks the writable or readable table. A miss logs an error
		/// and returns false.
		/// </summary>
		bool TryGetStorage(ConfiguredItemStorageId storageId, out IWritableStorage storage) {
			if (_writableStorages.TryGetValue(storageId, out storage))
				return true;

			_logger.Error("aStorageId=[{0}] has no implementation or is not writable", storageId);
			return false;
		}

		bool TryGetStorage(ConfiguredItemStorageId storageId, out IReadableStorage storage) {
			if (_readableStorages.TryGetValue(storageId, out storage))
				return true;

			_logger.Error("aStorageId=[{0}] has no implementation or is not readable", storageId);
			return false;
		}

		/// <summary>
		/// Validity is checked through the writable table, so only the persistent id can return
		/// true; other ids log an error and return false.
		/// </summary>
		public bool IsAssetValid(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId, string hash) {
			bool result = false;
			IWritableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				result = storage.IsAssetValid(configuredItem, assetId, hash);
			}
			return result;
		}

		/// <summary>
		/// Resolved through the readable table; for the resource id, ResourcesStorage throws
		/// NotSupportedException, which reaches the caller.
		/// </summary>
		public bool DoesAssetExists(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId) {
			bool result = false;
			IReadableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				result = storage.DoesAssetExist(configuredItem, assetId);
			}
			return result;
		}
		
		/// <summary>
		/// Temporary assets are only looked up in writable backends, so ids other than persistent
		/// log an error and return false.
		/// </summary>
		public bool DoesTemporaryAssetExist(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId) {
			bool result = false;
			IWritableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				result = storage.DoesTemporaryAssetExist(configuredItem, assetId);
			}
			return result;
		}
		
		/// <summary>
		/// Returns 0 when the id has no readable backend; the resource backend throws
		/// NotSupportedException instead of returning a size.
		/// </summary>
		public long FindAssetSize(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId) {
			long result = 0;
			IReadableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				result = storage.FindAssetSize(configuredItem, assetId);
			}
			return result;
		}
		
		public long FindTemporaryAssetSize(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId) {
			long result = 0;
			IWritableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				result = storage.FindTemporaryAssetSize(configuredItem, assetId);
			}
			return result;
		}
		
		/// <summary>
		/// Run the enumerator to its end: the last yielded status carries success or error, while
		/// earlier ones only report progress.
		/// </summary>
		public IEnumerator<ITaskEnumeratorStatus> SaveAsset<T>(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId, T data) {
			ITaskEnumeratorStatus status = TaskEnumeratorStatus.CreateActive();
			IWritableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				using(IEnumerator<ITaskEnumeratorStatus> saveAsset = storage.SaveAsset(configuredItem, assetId, data)) {
					while(saveAsset.MoveNext()) {
						// Each backend step is reported as progress on this method's own active
						// status, so callers see progress rather than the backend's intermediate
						// statuses.
						yield return status.SetProgress(saveAsset.Current.Progress);
					}
					// Once the backend enumerator finishes, its last Current becomes the result
					// that the final yield returns.
					status = saveAsset.Current;
				}
			}
			else {
				string errorMessage = string.Format("Unable to save aAssetId=[{0}], aStorageId=[{1}] has no implementation or is not writable", assetId, storageId);
				_logger.Error(errorMessage);
				status = TaskEnumeratorStatus.CreateError(new Error(errorMessage, ErrorCode.StorageNotWritable));
			}

			yield return status; // yield return here allows the wrapping method to processing iterator
		}
		
		/// <summary>
		/// Same flow as SaveAsset, but through the backend's SaveTemporaryAsset; an unwritable id
		/// yields a StorageNotWritable error whose message names the temporary save.
		/// </summary>
		public IEnumerator<ITaskEnumeratorStatus> SaveTemporaryAsset<T>(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId, T data) {
			ITaskEnumeratorStatus status = TaskEnumeratorStatus.CreateActive();
			IWritableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				using(IEnumerator<ITaskEnumeratorStatus> saveAsset = storage.SaveTemporaryAsset(configuredItem, assetId, data)) {
					while(saveAsset.MoveNext()) {
						yield return status.SetProgress(saveAsset.Current.Progress);
					}
					status = saveAsset.Current;
				}
			}
			else {
				string errorMessage = string.Format("Unable to save temporary aAssetId=[{0}], aStorageId=[{1}] has no implementation or is not writable", assetId, storageId);
				_logger.Error(errorMessage);
				status = TaskEnumeratorStatus.CreateError(new Error(errorMessage, ErrorCode.StorageNotWritable));
			}

			yield return status; // yield return here allows the wrapping method to processing iterator
		}
		
		/// <summary>
		/// Same wrapping as SaveAsset, around the backend's CommitAsset, for writable ids only.
		/// </summary>
		public IEnumerator<ITaskEnumeratorStatus> CommitAsset(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId) {
			ITaskEnumeratorStatus status = TaskEnumeratorStatus.CreateActive();
			IWritableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				using(IEnumerator<ITaskEnumeratorStatus> commitAsset = storage.CommitAsset(configuredItem, assetId)) {
					while(commitAsset.MoveNext()) {
						yield return status.SetProgress(commitAsset.Current.Progress);
					}
					status = commitAsset.Current;
				}
			}
			else {
				string errorMessage = string.Format("Unable to commit aAssetId=[{0}], aStorageId=[{1}] has no implementation or is not writable", assetId, storageId);
				_logger.Error(errorMessage);
				status = TaskEnumeratorStatus.CreateError(new Error(errorMessage, ErrorCode.StorageNotWritable));
			}

			yield return status; // yield return here allows the wrapping method to processing iterator
		}
		
		/// <summary>
		/// Same wrapping around the backend's DeleteAsset, so deletion works only where a writable
		/// backend exists.
		/// </summary>
		public IEnumerator<ITaskEnumeratorStatus> DeleteAsset(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId) {
			ITaskEnumeratorStatus status = TaskEnumeratorStatus.CreateActive();
			IWritableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				using(IEnumerator<ITaskEnumeratorStatus> deleteAsset = storage.DeleteAsset(configuredItem, assetId)) {
					while(deleteAsset.MoveNext()) {
						yield return status.SetProgress(deleteAsset.Current.Progress);
					}
					status = deleteAsset.Current;
				}
			}
			else {
				string errorMessage = string.Format("Unable to delete aAssetId=[{0}], aStorageId=[{1}] has no implementation or is not writable", assetId, storageId);
				_logger.Error(errorMessage);
				status = TaskEnumeratorStatus.CreateError(new Error(errorMessage, ErrorCode.StorageNotWritable));
			}

			yield return status; // yield return here allows the wrapping method to processing iterator
		}

		/// <summary>
		/// Works like the other writable operations but is typed: the final status carries the
		/// string produced by the backend's DigestAsset.
		/// </summary>
		public IEnumerator<TaskEnumeratorStatus<string>> DigestAsset(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId) {
			TaskEnumeratorStatus<string> status = TaskEnumeratorStatus<string>.CreateActive();
			IWritableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				using(IEnumerator<TaskEnumeratorStatus<string>> digestAsset = storage.DigestAsset(configuredItem, assetId)) {
					while(digestAsset.MoveNext()) {
						yield return status.SetProgress(digestAsset.Current.Progress);
					}
					status = digestAsset.Current;
				}
			}
			else {
				string errorMessage = string.Format("Unable to digest aAssetId=[{0}], aStorageId=[{1}] has no implementation or is not writable", assetId, storageId);
				_logger.Error(errorMessage);
				status = TaskEnumeratorStatus<string>.CreateError(new Error(errorMessage, ErrorCode.StorageNotWritable));
			}
			
			yield return status; // yield return here allows the wrapping method to processing iterator
		}

		/// <summary>
		/// Loads the asset as text through LoadAsset&lt;string&gt; with the default hash, then maps
		/// the text to T with LitJson. For example, text {"a":1} loaded as a type with an int field
		/// a yields that object inside a success status.
		/// </summary>
		public IEnumerator<TaskEnumeratorStatus<T>> LoadJson<T>(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId) {

			TaskEnumeratorStatus<T> status = TaskEnumeratorStatus<T>.CreateActive();
			using(TaskEnumerator<string> request = LoadAsset<string>(storageId, configuredItem, assetId).ToTaskEnumerator()) {
				while(request.MoveNext()) {
					yield return status.SetProgress(request.Progress);
				}

				if(request.HasSucceeded) {
					try {
						// A mapping exception does not leave the enumerator; its message becomes
						// an UnhandledException error status.
						T data = JsonMapper.ToObject<T>(request.Data);
						status = TaskEnumeratorStatus<T>.CreateSuccess(data);
					}
					catch(Exception e) {
						status = TaskEnumeratorStatus<T>.CreateError(new Error(e.Message, ErrorCode.UnhandledException));
					}
				}
				else {
					// A load failure passes its original error through unchanged.
					status = TaskEnumeratorStatus<T>.CreateError(request.Error);
				}
			}

			yield return status; // yield return here allows the wrapping method to processing iterator
		}

		/// <summary>
		/// Uses AssetHash.Default when the caller has no hash to check against.
		/// </summary>
		public IEnumerator<TaskEnumeratorStatus<T>> LoadAsset<T>(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId) {
			return LoadAsset<T>(storageId, configuredItem, assetId, AssetHash.Default);
		}

		public IEnumerator<TaskEnumeratorStatus<T>> LoadAsset<T>(ConfiguredItemStorageId storageId, ConfiguredItem configuredItem, string assetId, AssetHash assetHash) {

			TaskEnumeratorStatus<T> status = TaskEnumeratorStatus<T>.CreateActive();
			IReadableStorage storage;
			if(TryGetStorage(storageId, out storage)) {
				_logger.Debug("Checking for storageId=[{0}] configuredItem=[{1}] assetId=[{2}]", storageId, configuredItem, assetId);
				// Read options are built on each call from the given hash and the asset bundle and
				// package compression types that BuildInfo reports for this configured item.
				DataReadOptions options = new DataReadOptions() {
					AssetHash = assetHash,
					AssetBundleCompressionType = BuildInfo.ConfiguredItemBuildAssetBundleCompressionType(configuredItem),
					PackageCompressionType = BuildInfo.ConfiguredItemBuildPackageCompressionType(configuredItem)
				};
				using(TaskEnumerator<T> request = storage.LoadAsset<T>(configuredItem, assetId, options).ToTaskEnumerator()) {
					while(request.MoveNext()) {
						yield return status.SetProgress(request.Progress);
					}
					// The backend's last Current is taken as the typed result; the as-cast gives
					// null if it is not a TaskEnumeratorStatus<T>.
					status = request.Current as TaskEnumeratorStatus<T>;
				}
			}
			else {
				string errorMessage = string.Format("Unable to load aAssetId=[{0}], aStorageId=[{1}] has no implementation or is not readable", assetId, storageId);
				_logger.Error(errorMessage);
				status = TaskEnumeratorStatus<T>.CreateError(new Error(errorMessage, ErrorCode.StorageNotReadable));
			}
			
			yield return status; // yield return here allows the wrapping method to processing iterator
		}
	}
}
