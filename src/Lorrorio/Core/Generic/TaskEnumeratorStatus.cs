/*
 * Status values that a task's enumerator yields, created through the static factories. The generic
 * subclass adds the result on success. SetProgress updates a status in place and returns it, so it
 * can be yielded directly.
 */
using Lorrorio.ContentManager;

namespace Lorrorio.Core.Generic
{
    /// <summary>
    /// A task's status: Active while it runs, then Success (progress 1) or Error with its error.
    /// </summary>
    public class TaskEnumeratorStatus : ITaskEnumeratorStatus
    {
        public TaskEnumeratorState State { get; protected set; }

        public float Progress { get; protected set; }

        public Error Error { get; protected set; }

        public static TaskEnumeratorStatus CreateActive()
        {
            // State and Progress stay at their defaults, so progress starts at 0.
            return new TaskEnumeratorStatus();
        }

        public static TaskEnumeratorStatus CreateSuccess()
        {
            return new TaskEnumeratorStatus { State = TaskEnumeratorState.Success, Progress = 1f };
        }

        public static TaskEnumeratorStatus CreateError(Error error)
        {
            // Progress stays 0 on error.
            return new TaskEnumeratorStatus { State = TaskEnumeratorState.Error, Error = error };
        }

        public ITaskEnumeratorStatus SetProgress(float progress)
        {
            Progress = progress;
            // Returns this, not a copy, so one status object can be updated and yielded again.
            return this;
        }
    }

    /// <summary>
    /// A status that carries the task's data once it has succeeded.
    /// </summary>
    public class TaskEnumeratorStatus<T> : TaskEnumeratorStatus
    {
        /// <summary>
        /// Only CreateSuccess sets Data; active and error statuses keep default(T).
        /// </summary>
        public T Data { get; private set; }

        /// <summary>
        /// The new modifier hides the base factories. Calls through TaskEnumeratorStatus&lt;T&gt;
        /// get the typed status, while a call through the base class still gives the untyped one.
        /// </summary>
        public static new TaskEnumeratorStatus<T> CreateActive()
        {
            return new TaskEnumeratorStatus<T>();
        }

        public static TaskEnumeratorStatus<T> CreateSuccess(T data)
        {
            return new TaskEnumeratorStatus<T> { State = TaskEnumeratorState.Success, Progress = 1f, Data = data };
        }

        public static new TaskEnumeratorStatus<T> CreateError(Error error)
        {
            return new TaskEnumeratorStatus<T> { State = TaskEnumeratorState.Error, Error = error };
        }

        public new TaskEnumeratorStatus<T> SetProgress(float progress)
        {
            Progress = progress;
            return this;
        }
    }
}
