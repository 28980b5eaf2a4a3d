// Stand-in for the Unity engine's message calls (Awake, OnEnable, Start...) (no Unity code; written for this project's callers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Finds and calls message methods (public or private, on the type or a base type) by name.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (!s_cache.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                s_cache[(type, name)] = found;
            }
            return found;
        }

        /// <summary>Calls a message on an object that is not a component (a ScriptableObject).</summary>
        internal static void SendTo(Object o, string name)
        {
            MethodInfo m = Find(o.GetType(), name);
            if (m != null && m.GetParameters().Length == 0)
            {
                try
                {
                    m.Invoke(o, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        internal static bool Has(Component c, string name) { return Find(c.GetType(), name) != null; }

        /// <summary>Calls the message; an exception is logged, as the engine does, and the loop goes on.</summary>
        internal static object Send(Component c, string name, object arg)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Here any message that returns an enumerator, such as Awake or OnEnable, is
                // started as a coroutine; Unity runs only Start and some event messages as
                // coroutines and logs an error for a message like Awake or Update written as one.
                if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                {
                    Coroutines.Start(mb, routine, name);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }
    }

    /// <summary>Awake/OnEnable on activation, OnDisable on deactivation, OnDestroy; deferred while a scene is built.</summary>
    internal static class Lifecycle
    {
        internal static int s_deferDepth;
        internal static readonly List<GameObject> s_deferred = new List<GameObject>();

        internal static void Activate(GameObject go)
        {
            if (s_deferDepth > 0)
            {
                if (!s_deferred.Contains(go))
                {
                    s_deferred.Add(go);
                }
                return;
            }
            ActivateTree(go.transform);
        }

        private static void ActivateTree(Transform t)
        {
            GameObject go = t.m_gameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (!c.m_awoken)
                {
                    c.m_awoken = true;
                    Messages.Send(c, "Awake", null);
                }
                if (!c.m_destroyed && go.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
                {
                    Enable(c);
                }
            }
            foreach (Transform child in t.m_children.ToArray())
            {
                if (child.m_parent == t)
                {
                    ActivateTree(child);
                }
            }
        }

        internal static void Enable(Component c)
        {
            if (!c.m_enabledCalled)
            {
                c.m_enabledCalled = true;
                Messages.Send(c, "OnEnable", null);
            }
        }

        internal static void Disable(Component c)
        {
            if (c.m_enabledCalled)
            {
                c.m_enabledCalled = false;
                Messages.Send(c, "OnDisable", null);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            Transform t = go.transform;
            foreach (Component c in go.m_components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
            }
            foreach (Transform child in t.m_children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf)
                {
                    Deactivate(child.m_gameObject);
                }
            }
        }

        /// <summary>Runs the Awake/OnEnable calls held back while a scene was built, in creation order.</summary>
        internal static void Flush()
        {
            while (s_deferDepth == 0 && s_deferred.Count > 0)
            {
                GameObject[] pending = s_deferred.ToArray();
                s_deferred.Clear();
                foreach (GameObject go in pending)
                {
                    if (go && go.activeInHierarchy)
                    {
                        ActivateTree(go.transform);
                    }
                }
            }
        }

        internal static void Destroy(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            Disable(c);
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
            }
            if (c.m_awoken)
            {
                Messages.Send(c, "OnDestroy", null);
            }
            c.m_destroyed = true;
        }
    }
}
