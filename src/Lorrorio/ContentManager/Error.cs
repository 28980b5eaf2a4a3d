namespace Lorrorio.ContentManager {
	/// <summary>
	/// Why a content task failed: a message and its code.
	/// </summary>
	public class Error {
		public Error(string message, ErrorCode code) {
			Message = message;
			Code = code;
		}

		public string Message { get; private set; }

		public ErrorCode Code { get; private set; }

		public override string ToString() {
			return string.Format("[{0}] {1}", Code, Message);
		}
	}
}
