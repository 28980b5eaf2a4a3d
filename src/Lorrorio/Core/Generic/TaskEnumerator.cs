using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.ContentManager;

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

    /// <summary>
    /// Runs a task of statuses carrying T. Current is the last status reported, and it stays once the
    /// task has ended; Progress, HasSucceeded, Data and Error read it.
    /// </summary>
    public class TaskEnumerator<T> : TaskEnumerator
    {
        private TaskEnumeratorStatus<T> _status;

        public TaskEnumerator(IEnumerator<TaskEnumeratorStatus<T>> task) : base(task)
        {
        }

        public override object Current { get { return _status; } }

        public float Progress { get { return _status == null ? 0f : _status.Progress; } }

        public bool HasSucceeded { get { return _status != null && _status.State == TaskEnumeratorState.Success; } }

        public T Data { get { return _status == null ? default(T) : _status.Data; } }

        public Error Error { get { return _status == null ? null : _status.Error; } }

        public override bool MoveNext()
        {
            if (!base.MoveNext())
            {
                return false;
            }
            _status = base.Current as TaskEnumeratorStatus<T>;
            return true;
        }
    }
}
