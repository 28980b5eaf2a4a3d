using System.Collections.Generic;
using UnityEngine;
using Lorrorio.Core.Generic;

namespace Lorrorio.ContentManager.Storage {
	/// <summary>
	/// Reads the text of a TextAsset under Resources.
	/// </summary>
	public class ResourceTextDataReader : IDataReader<string> {

		public IEnumerator<TaskEnumeratorStatus<string>> Read(string path, DataReadOptions dataReadOptions) {
			return ResourceUnityObjectReader<TextAsset>.Load(path, asset => asset.text);
		}
	}
}
