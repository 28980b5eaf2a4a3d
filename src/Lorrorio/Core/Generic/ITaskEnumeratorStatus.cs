using Lorrorio.ContentManager;

namespace Lorrorio.Core.Generic
{
    /// <summary>
    /// What a task reports at each step: its state, its progress (0 to 1) and, once failed, its error.
    /// </summary>
    public interface ITaskEnumeratorStatus
    {
        TaskEnumeratorState State { get; }

        float Progress { get; }

        Error Error { get; }

        ITaskEnumeratorStatus SetProgress(float progress);
    }
}
