/*
 * Writer contract that stores typed data at a path and returns no status.
 */
namespace Lorrorio.ContentManager.Storage
{
    public interface IDataWriter<T>
    {
        void Write (string path, T data);
    }
}
