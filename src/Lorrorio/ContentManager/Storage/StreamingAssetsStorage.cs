using UnityEngine;
using Lorrorio.ContentManager.Logging;

namespace Lorrorio.ContentManager.Storage {
	/// <summary>
	/// Read-only storage over the streaming assets that ship with the build.
	/// </summary>
	public class StreamingAssetsStorage : FileStorage {

		private static Logger _logger = new Logger("ContentManager.StreamingAssetsStorage", LogLevel.Warn);

		public static void SetLogLevel(LogLevel aLevel) {
			_logger.Level = aLevel;
		}

		public StreamingAssetsStorage() : base(_logger) {
		}

		protected override string RootPath { get { return Application.streamingAssetsPath; } }
	}
}
