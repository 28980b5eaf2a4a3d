// Stand-in for the Unity engine's coroutines and yield instructions (no Unity code; written for this project's callers).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done;
        internal object m_wait;
        internal int m_waitFrame;
        internal float m_waitUntil;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Nothing here waits for a fixed step: a routine yielding this falls to the default case in
    /// Ready and resumes after the next frame's Update, whereas Unity resumes it after FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_waitUntil = -1f;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_waitUntil < 0f)
                {
                    m_waitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < m_waitUntil;
                if (!wait)
                {
                    m_waitUntil = -1f;
                }
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }

        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }

        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        internal float m_progress;
        private bool m_allowSceneActivation = true;

        public bool isDone { get { return m_isDone; } }

        public float progress { get { return m_progress; } }

        /// <summary>
        /// The flag is only stored and Finish ignores it, so it never holds an operation back; in
        /// Unity, setting it false keeps progress at 0.9 and isDone false until it is set true
        /// again.
        /// </summary>
        public bool allowSceneActivation
        {
            get { return m_allowSceneActivation; }
            set { m_allowSceneActivation = value; }
        }

        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            m_progress = 1f;
            m_isDone = true;
            completed?.Invoke(this);
        }
    }

    /// <summary>Runs every coroutine: after Update (null, seconds, custom waits) and at the end of the frame.</summary>
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
            s_running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.m_owner == (object)owner && match(c))
                {
                    Finish(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

        private static void Finish(Coroutine c)
        {
            c.m_done = true;
            s_running.Remove(c);
        }

        /// <summary>Resumes the routines whose wait is over. endOfFrame: only those waiting for WaitForEndOfFrame.</summary>
        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (!c.m_done && Ready(c, endOfFrame))
                {
                    Advance(c);
                }
            }
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.m_wait;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || Time.frameCount <= c.m_waitFrame)
            {
                return false;
            }
            switch (w)
            {
                case WaitForSeconds _:
                    return Time.time >= c.m_waitUntil;
                case Coroutine nested:
                    return nested.m_done;
                case AsyncOperation op:
                    return op.isDone;
                case IEnumerator custom:
                    return !custom.MoveNext();
                default:
                    return true;
            }
        }

        private static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.m_done)
            {
                Finish(c);
                return;
            }
            // Waiting routines resume in the order they yielded, as the engine's delayed calls do.
            s_running.Remove(c);
            s_running.Add(c);
            object w = c.m_routine.Current;
            c.m_waitFrame = Time.frameCount;
            if (w is WaitForSeconds s)
            {
                c.m_waitUntil = Time.time + s.m_Seconds;
            }
            else if (w is IEnumerator nested && !(w is CustomYieldInstruction))
            {
                w = c.m_owner.StartCoroutine(nested);
            }
            else if (w is CustomYieldInstruction custom && !custom.keepWaiting)
            {
                // Already satisfied: resumes on the next frame, as a finished wait does.
                w = null;
            }
            c.m_wait = w;
        }
    }
}
