/*
 * Reader contract that yields TaskEnumeratorStatus<T> values for a path, so callers step through
 * it.
 */
using System.Collections.Generic;
using Lorrorio.Core.Generic;

namespace Lorrorio.ContentManager.Storage
{
    public interface IDataReader<T>
    {
        IEnumerator<TaskEnumeratorStatus<T>> Read (string path, DataReadOptions dataReadOptions);
    }
}
