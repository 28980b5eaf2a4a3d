// Stand-in for the Unity engine's UnityEvent (no Unity code; written for this project's callers).
// Persistent listeners (set up by a scene, copied by Instantiate with their target remapped) are kept apart
// from the runtime ones; RemoveAllListeners removes the runtime ones only.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A listener saved with the scene: a target object and the name of a method on it.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public object[] m_Arguments;

        internal void Invoke(object[] args)
        {
            if (!m_Target)
            {
                return;
            }
            MethodInfo m = m_Target.GetType().GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(m_Target, m.GetParameters().Length == 0 ? null : m_Arguments.Length > 0 ? m_Arguments : args);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> m_Calls = new List<Delegate>();

        /// <summary>Adds a listener as a scene would save it: the method must be an instance method of a UnityEngine.Object;
        /// arguments, when given, are the fixed values the scene passes it.</summary>
        public void AddPersistentListener(Delegate call, params object[] arguments)
        {
            m_PersistentCalls.Add(new PersistentCall { m_Target = (Object)call.Target, m_MethodName = call.Method.Name, m_Arguments = arguments });
        }

        protected void Add(Delegate call) { Calls.Add(call); }

        protected void Remove(Delegate call) { Calls.Remove(call); }

        private List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

        public void RemoveAllListeners() { Calls.Clear(); }

        protected void InvokeAll(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                call.Invoke(args);
            }
            foreach (Delegate call in Calls.ToArray())
            {
                try
                {
                    call.DynamicInvoke(args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }

        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }

        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }

        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(arg0, arg1); }
    }
}
