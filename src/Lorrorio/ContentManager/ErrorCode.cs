/*
 * Byte-sized error codes, grouped as generic exceptions, storage access, missing reader or writer
 * implementations, and WWW; Other is the default 0.
 */
namespace Lorrorio.ContentManager
{
    public enum ErrorCode : byte
    {
        Other = 0,
        UnhandledException = 1,
        NullReferenceException = 2,

        StorageImplementationNotFound = 3,
        StorageNotWritable = 4,
        StorageNotReadable = 5,
        StorageFull = 6,
        DataReaderImplementationNotFound = 7,
        DataWriterImplementationNotFound = 8,

        // Common WWW Error
        WWW = 9
    }
}
