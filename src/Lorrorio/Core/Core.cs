using Lorrorio.Core.Generic;

namespace Lorrorio.Core
{
    public interface ICoreInspectable
    {
        bool OnInspectorGUI();
    }

    public interface ICoreSceneDrawable
    {
        void OnSceneGUI();
    }

    public interface ITaskEnumeratorFactory
    {
        TaskEnumerator GetTaskEnumerator();
    }

    /// <summary>
    /// Active is 0, so a default state reads as still running; Success, Error and Canceled are the
    /// finished outcomes.
    /// </summary>
    public enum TaskEnumeratorState
    {
        /// <summary>
        /// The TaskEnumerator is still running.
        /// </summary>
        Active,
        /// <summary>
        /// The TaskEnumerator has succeeded with it's current task.
        /// </summary>
        Success,
        /// <summary>
        /// The TaskEnumerator failed to complete it's current task.
        /// </summary>
        Error,
        /// <summary>
        /// The TaskEnumerator has been prematurely stopped. This is generally because
        /// there was a dependency that failed or reported a status of something other than
        /// ITaskEnumeratorStatus.
        /// </summary>
        Canceled
    }
}
