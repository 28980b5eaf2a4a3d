using System;
using System.Collections.Generic;
using UnityEngine;
using Lorrorio.Core.Generic;

namespace Lorrorio.ContentManager.Storage {
	/// <summary>
	/// Reads a T at a path under Resources.
	/// </summary>
	public class ResourceUnityObjectReader<T> : IDataReader<T> where T : UnityEngine.Object {

		public IEnumerator<TaskEnumeratorStatus<T>> Read(string path, DataReadOptions dataReadOptions) {
			return Load(path, asset => asset);
		}

		/// <summary>
		/// Loads the T at path through Resources, reporting the load's progress, and ends with the
		/// data that convert makes of it, or with an error when Resources has none.
		/// </summary>
		internal static IEnumerator<TaskEnumeratorStatus<TData>> Load<TData>(string path, Func<T, TData> convert) {
			TaskEnumeratorStatus<TData> status = TaskEnumeratorStatus<TData>.CreateActive();
			ResourceRequest request = Resources.LoadAsync<T>(path);
			while(!request.isDone) {
				yield return status.SetProgress(request.progress);
			}
			T asset = request.asset as T;
			if(asset == null) {
				yield return TaskEnumeratorStatus<TData>.CreateError(new Error(string.Format("No resource of type [{0}] at path=[{1}]", typeof(T), path), ErrorCode.Other));
			}
			else {
				yield return TaskEnumeratorStatus<TData>.CreateSuccess(convert(asset));
			}
		}
	}
}
