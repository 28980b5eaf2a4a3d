// Stand-in for the Unity engine's Component and Behaviour (no Unity code; written for this project's callers).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        // Lifecycle state kept by the engine loop.
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_enabledCalled;
        [NonSerialized] internal bool m_started;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.m_transform; } }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        internal override string GetName() { return m_gameObject != null ? m_gameObject.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if (m_gameObject != null)
            {
                m_gameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_gameObject.m_components)
            {
                // Any T is accepted: a type that is neither a Component nor an interface simply
                // matches nothing and gives default, whereas Unity throws an ArgumentException for
                // such a type.
                if (c is T t && !c.m_destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_gameObject.m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            Collect(m_gameObject, results);
        }

        private static void Collect<T>(GameObject go, List<T> results)
        {
            foreach (Component c in go.m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    results.Add(t);
                }
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectChildren(transform, includeInactive, results);
        }

        private static void CollectChildren<T>(Transform t, bool includeInactive, List<T> results)
        {
            if (!includeInactive && !t.m_gameObject.activeInHierarchy)
            {
                return;
            }
            Collect(t.m_gameObject, results);
            foreach (Transform child in t.m_children.ToArray())
            {
                CollectChildren(child, includeInactive, results);
            }
        }

        public T GetComponentInParent<T>()
        {
            T[] all = GetComponentsInParent<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = transform; t != null; t = t.m_parent)
            {
                if (includeInactive || t.m_gameObject.activeInHierarchy)
                {
                    Collect(t.m_gameObject, list);
                }
            }
            return list.ToArray();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_awoken && m_gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Lifecycle.Enable(this);
                    }
                    else
                    {
                        Lifecycle.Disable(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_enabledCalled && m_gameObject.activeInHierarchy; } }
    }
}
