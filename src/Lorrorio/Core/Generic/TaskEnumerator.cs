using System;
using System.Collections;

namespace Lorrorio.Core.Generic
{
    /// <summary>
    /// Runs a task one step per MoveNext; Current is the status the last step reported.
    /// </summary>
    public class TaskEnumerator : IEnumerator, IDisposable
    {
        private readonly IEnumerator _task;

        public TaskEnumerator(IEnumerator task)
        {
            _task = task;
        }

        public virtual object Current { get { return _task.Current; } }

        public virtual bool MoveNext()
        {
            return _task.MoveNext();
        }

        public void Reset()
        {
            _task.Reset();
        }

        public void Dispose()
        {
            (_task as IDisposable)?.Dispose();
        }
    }
}
