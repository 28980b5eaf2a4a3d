/*
 * Loads assets from Unity Resources by picking a data reader keyed on the requested type, and
 * builds the path by stripping the asset id's extension. LoadAsset relays the reader's progress
 * step by step. It then ends with the reader's final status, or with a single error status when no
 * reader matches the type. Existence and size queries are not supported and throw
 * NotSupportedException.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using Lorrorio.Core;
using Lorrorio.Core.Generic;
using Lorrorio.Unity.BuildTools;
using Lorrorio.ContentManager.Logging;

namespace Lorrorio.ContentManager.Storage {
	public class ResourcesStorage : IStorage, IReadableStorage {

		private static Logger _logger = new Logger("ContentManager.ResourcesStorage", LogLevel.Warn);
		
		/// <summary>
		/// Sets the log level.
		/// </summary>
		/// <param name="aLevel">A level.</param>
		public static void SetLogLevel(LogLevel aLevel) {
			_logger.Level = aLevel;
		}
		
		/// <summary>
		/// The values are IDataReader&lt;T&gt; with different T, so they are stored as object and
		/// cast back in LoadAsset using typeof(T) as the key.
		/// </summary>
		Dictionary<Type, object> _readers = null;
		public ResourcesStorage() {
			_readers = new Dictionary<Type, object>();
			
			// Only byte[], string and Texture2D can be loaded; any other T gives a
			// DataReaderImplementationNotFound error.
			_readers.Add(typeof(byte[]), new ResourceBinaryDataReader());
			_readers.Add(typeof(string), new ResourceTextDataReader());
			_readers.Add(typeof(Texture2D), new ResourceUnityObjectReader<Texture2D>());
		}
			
		public IEnumerator<TaskEnumeratorStatus<T>> LoadAsset<T>(ConfiguredItem aConfiguredItem, string aAssetId, DataReadOptions aLoadOptions) {
			
			TaskEnumeratorStatus<T> status = TaskEnumeratorStatus<T>.CreateActive();

			string path = GetPath(aConfiguredItem, aAssetId);
			if(_readers.ContainsKey(typeof(T))) {
				// The as-cast depends on each key being paired with a reader for that same type.
				IDataReader<T> reader = _readers[typeof(T)] as IDataReader<T>;
				using(TaskEnumerator<T> request = reader.Read(path, aLoadOptions).ToTaskEnumerator()) {
					while(request.MoveNext()) {
						yield return status.SetProgress(request.Progress);
					}
					status = request.Current as TaskEnumeratorStatus<T>;
				}
			}
			else {
				status = TaskEnumeratorStatus<T>.CreateError(new Error(string.Format("No reader specified for the given type [{0}]", typeof(T).ToString()), ErrorCode.DataReaderImplementationNotFound));
			}
			
			yield return status; // yield return here allows the wrapping method to processing iterator
		}
		
		public bool DoesAssetExist(ConfiguredItem aConfiguredItem, string aAssetId) {
			throw new System.NotSupportedException();
		}
		
		public long FindAssetSize(ConfiguredItem aConfiguredItem, string aAssetId) {
			throw new System.NotSupportedException();
		}
			
		/// <summary>
		/// Only the extension is dropped, so "ui/icon.png" becomes "ui/icon". The configured item is
		/// not used.
		/// </summary>
		string GetPath(ConfiguredItem aConfiguredItem, string aAssetId) {
			// remove file extension since resources will not load those
			return Path.ChangeExtension(aAssetId, null);
		}
	}
}
