using System.Collections.Generic;
using System.IO;
using Lorrorio.Core.Generic;
using Lorrorio.Unity.BuildTools;

namespace Lorrorio.ContentManager.Storage {
	/// <summary>
	/// Readable storage over a folder of this machine. A configured item's assets lie in a folder
	/// of their own under RootPath, named by the item's Id. Assets load as byte[] or string
	/// (UTF-8); a missing asset ends the load with an error status.
	/// </summary>
	public abstract class FileStorage : IStorage, IReadableStorage {

		readonly Logger _logger;

		protected FileStorage(Logger logger) {
			_logger = logger;
		}

		protected abstract string RootPath { get; }

		public IEnumerator<TaskEnumeratorStatus<T>> LoadAsset<T>(ConfiguredItem aConfiguredItem, string aAssetId, DataReadOptions aLoadOptions) {
			string path = GetPath(aConfiguredItem, aAssetId);
			_logger.Debug("Loading path=[{0}]", path);
			if(typeof(T) != typeof(byte[]) && typeof(T) != typeof(string)) {
				yield return TaskEnumeratorStatus<T>.CreateError(new Error(string.Format("No reader specified for the given type [{0}]", typeof(T)), ErrorCode.DataReaderImplementationNotFound));
			}
			else if(!File.Exists(path)) {
				yield return TaskEnumeratorStatus<T>.CreateError(NotFound(path));
			}
			else {
				object data = typeof(T) == typeof(string) ? (object)File.ReadAllText(path) : File.ReadAllBytes(path);
				yield return TaskEnumeratorStatus<T>.CreateSuccess((T)data);
			}
		}

		public bool DoesAssetExist(ConfiguredItem aConfiguredItem, string aAssetId) {
			return File.Exists(GetPath(aConfiguredItem, aAssetId));
		}

		/// <summary>
		/// 0 for a missing asset.
		/// </summary>
		public long FindAssetSize(ConfiguredItem aConfiguredItem, string aAssetId) {
			return FindSize(GetPath(aConfiguredItem, aAssetId));
		}

		protected string GetPath(ConfiguredItem aConfiguredItem, string aAssetId) {
			return Path.Combine(RootPath, aConfiguredItem.Id, aAssetId);
		}

		protected static long FindSize(string path) {
			return File.Exists(path) ? new FileInfo(path).Length : 0;
		}

		protected static Error NotFound(string path) {
			return new Error(string.Format("No asset at path=[{0}]", path), ErrorCode.Other);
		}
	}
}
