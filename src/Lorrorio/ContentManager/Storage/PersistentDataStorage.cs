/*
 * Stores content assets as files under the app's persistent data folder, with two-step saves.
 * SaveTemporaryAsset writes the new data beside the asset, and CommitAsset then moves it over the
 * old file, so an unfinished save never replaces the asset. IsAssetValid and DigestAsset both hash
 * the file's full contents to compare it with an expected hash. Every operation runs
 * synchronously, and each enumerator yields a single status.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Lorrorio.Core.Generic;
using Lorrorio.Unity.BuildTools;
using Lorrorio.ContentManager.Logging;

namespace Lorrorio.ContentManager.Storage {
	/// <summary>
	/// Readable and writable storage over the persistent data folder. byte[] and string (UTF-8)
	/// assets are saved. A temporary asset lies beside its asset, with ".tmp" added, until it is
	/// committed. The digest is the asset's MD5 hash in lowercase hex. needsBackup has no meaning
	/// on this machine's file system.
	/// </summary>
	public class PersistentDataStorage : FileStorage, IWritableStorage {

		/// <summary>
		/// One logger is shared by every instance, so SetLogLevel changes logging for all of them.
		/// </summary>
		private static Logger _logger = new Logger("ContentManager.PersistentDataStorage", LogLevel.Warn);

		public static void SetLogLevel(LogLevel aLevel) {
			_logger.Level = aLevel;
		}

		public PersistentDataStorage() : base(_logger) {
		}

		protected override string RootPath { get { return Application.persistentDataPath; } }

		public bool IsAssetValid(ConfiguredItem aConfiguredItem, string aAssetId, string aHash) {
			string path = GetPath(aConfiguredItem, aAssetId);
			// A missing file is invalid without any hashing. The hash comparison ignores case, so
			// an uppercase expected hash still matches.
			return File.Exists(path) && string.Equals(Digest(path), aHash, StringComparison.OrdinalIgnoreCase);
		}

		public IEnumerator<TaskEnumeratorStatus<string>> DigestAsset(ConfiguredItem aConfiguredItem, string aAssetId) {
			string path = GetPath(aConfiguredItem, aAssetId);
			// Yields exactly one status: the digest on success, or a not-found error.
			yield return File.Exists(path) ? TaskEnumeratorStatus<string>.CreateSuccess(Digest(path)) : TaskEnumeratorStatus<string>.CreateError(NotFound(path));
		}

		public bool DoesTemporaryAssetExist(ConfiguredItem aConfiguredItem, string aAssetId) {
			return File.Exists(GetTemporaryPath(aConfiguredItem, aAssetId));
		}

		public long FindTemporaryAssetSize(ConfiguredItem aConfiguredItem, string aAssetId) {
			return FindSize(GetTemporaryPath(aConfiguredItem, aAssetId));
		}

		public IEnumerator<ITaskEnumeratorStatus> SaveAsset<T>(ConfiguredItem aConfiguredItem, string aAssetId, T aData, bool aNeedsBackup = false) {
			yield return Write(GetPath(aConfiguredItem, aAssetId), aData);
		}

		public IEnumerator<ITaskEnumeratorStatus> SaveTemporaryAsset<T>(ConfiguredItem aConfiguredItem, string aAssetId, T aData, bool aNeedsBackup = false) {
			yield return Write(GetTemporaryPath(aConfiguredItem, aAssetId), aData);
		}

		/// <summary>
		/// The temporary asset replaces the asset.
		/// </summary>
		public IEnumerator<ITaskEnumeratorStatus> CommitAsset(ConfiguredItem aConfiguredItem, string aAssetId, bool aNeedsBackup = false) {
			string temporaryPath = GetTemporaryPath(aConfiguredItem, aAssetId);
			// A missing temporary asset yields an error and ends the task without touching the
			// asset.
			if(!File.Exists(temporaryPath)) {
				yield return TaskEnumeratorStatus.CreateError(NotFound(temporaryPath));
				yield break;
			}
			_logger.Debug("Committing path=[{0}]", temporaryPath);
			// Overwrite is true, so an existing asset is replaced, and the temporary file no
			// longer exists afterwards.
			File.Move(temporaryPath, GetPath(aConfiguredItem, aAssetId), true);
			yield return TaskEnumeratorStatus.CreateSuccess();
		}

		/// <summary>
		/// Deleting a missing asset succeeds.
		/// </summary>
		public IEnumerator<ITaskEnumeratorStatus> DeleteAsset(ConfiguredItem aConfiguredItem, string aAssetId) {
			File.Delete(GetPath(aConfiguredItem, aAssetId));
			yield return TaskEnumeratorStatus.CreateSuccess();
		}

		string GetTemporaryPath(ConfiguredItem aConfiguredItem, string aAssetId) {
			// Example: an asset path ending in "level1.json" gives "level1.json.tmp".
			return GetPath(aConfiguredItem, aAssetId) + ".tmp";
		}

		static ITaskEnumeratorStatus Write<T>(string path, T data) {
			// This checks T, not the runtime type, so a string passed as object is refused with
			// DataWriterImplementationNotFound.
			if(typeof(T) != typeof(byte[]) && typeof(T) != typeof(string)) {
				return TaskEnumeratorStatus.CreateError(new Error(string.Format("No writer specified for the given type [{0}]", typeof(T)), ErrorCode.DataWriterImplementationNotFound));
			}
			_logger.Debug("Saving path=[{0}]", path);
			// Creates any missing folders on the path and does nothing when they already exist.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			if(data is string text) {
				File.WriteAllText(path, text);
			}
			else {
				File.WriteAllBytes(path, data as byte[]);
			}
			return TaskEnumeratorStatus.CreateSuccess();
		}

		static string Digest(string path) {
			// Reads the whole file into memory. The result is always 32 lowercase hex characters,
			// the form that IsAssetValid compares.
			return Convert.ToHexString(MD5.HashData(File.ReadAllBytes(path))).ToLowerInvariant();
		}
	}
}
