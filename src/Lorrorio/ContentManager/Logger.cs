using Lorrorio.ContentManager.Logging;

namespace Lorrorio.ContentManager {
	/// <summary>
	/// A named log for the content code: a message at or above Level goes to the engine's log,
	/// prefixed with the name.
	/// </summary>
	public class Logger {
		private readonly string _name;

		public Logger(string name, LogLevel level) {
			_name = name;
			Level = level;
		}

		public LogLevel Level { get; set; }

		public void Debug(string format, params object[] args) {
			if (Level <= LogLevel.Debug) {
				UnityEngine.Debug.Log(Format(format, args));
			}
		}

		public void Error(string format, params object[] args) {
			if (Level <= LogLevel.Error) {
				UnityEngine.Debug.LogError(Format(format, args));
			}
		}

		/// <summary>
		/// A message without arguments is taken as it is, so braces in it are kept.
		/// </summary>
		string Format(string format, object[] args) {
			return "[" + _name + "] " + (args.Length == 0 ? format : string.Format(format, args));
		}
	}
}
