using System.Collections.Generic;
using UnityEngine;
using Lorrorio.Core.Generic;

namespace Lorrorio.ContentManager.Storage {
	/// <summary>
	/// Reads the bytes of a TextAsset under Resources.
	/// </summary>
	public class ResourceBinaryDataReader : IDataReader<byte[]> {

		public IEnumerator<TaskEnumeratorStatus<byte[]>> Read(string path, DataReadOptions dataReadOptions) {
			return ResourceUnityObjectReader<TextAsset>.Load(path, asset => asset.bytes);
		}
	}
}
