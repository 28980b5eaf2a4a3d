namespace Lorrorio.ContentManager.Storage {
	/// <summary>
	/// Marks a storage; IReadableStorage and IWritableStorage say what it does.
	/// </summary>
	public interface IStorage {
	}
}
