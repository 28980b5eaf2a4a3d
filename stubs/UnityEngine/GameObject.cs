// Stand-in for the Unity engine's GameObject (no Unity code; written for this project's callers).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>
        /// Unity throws when you set a tag that isn't defined in the tag manager; this plain field
        /// accepts any string.
        /// </summary>
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal int m_sceneHandle;
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] private readonly List<Type> m_adding = new List<Type>();

        /// <summary>
        /// This plain field accepts any int; Unity's layer setter rejects values outside 0 to 31
        /// and logs an error.
        /// </summary>
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_sceneHandle = SceneManager.CreationSceneHandle;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineHost.RegisterGameObject(this);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t != typeof(RectTransform) && t != typeof(Transform))
                    {
                        AddComponent(t);
                    }
                }
            }
        }

        public Transform transform { get { return m_transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return !m_destroyed;
            }
        }

        public Scene scene { get { return new Scene(m_transform.root.m_gameObject.m_sceneHandle); } }

        public void SetActive(bool value)
        {
            if (value == m_activeSelf || m_destroyed)
            {
                return;
            }
            bool parentActive = m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy;
            m_activeSelf = value;
            if (parentActive)
            {
                if (value)
                {
                    Lifecycle.Activate(this);
                }
                else
                {
                    Lifecycle.Deactivate(this);
                }
            }
        }

        internal void MoveToScene(int handle)
        {
            m_sceneHandle = handle;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                return m_transform as RectTransform ?? ReplaceTransform();
            }
            if (type == typeof(Transform))
            {
                return m_transform;
            }
            // Types that require each other (Game and ProgressMonitor) are each added once.
            m_adding.Add(type);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (r != null && GetComponent(r) == null && !m_adding.Contains(r))
                    {
                        AddComponent(r);
                    }
                }
            }
            m_adding.Remove(type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            Serialization.ApplyDefaults(c);
            m_components.Add(c);
            EngineHost.RegisterComponent(c);
            if (activeInHierarchy)
            {
                Lifecycle.Activate(this);
            }
            return c;
        }

        private RectTransform ReplaceTransform()
        {
            Transform old = m_transform;
            RectTransform rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            rt.m_children.AddRange(old.m_children);
            foreach (Transform child in rt.m_children)
            {
                child.m_parent = rt;
            }
            if (old.m_parent != null)
            {
                old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            }
            m_components[0] = rt;
            m_transform = rt;
            rt.localPosition = old.m_localPosition;
            old.m_destroyed = true;
            return rt;
        }

        public T GetComponent<T>() { return m_transform.GetComponent<T>(); }

        public Component GetComponent(Type type) { return m_transform.GetComponent(type); }

        public T[] GetComponents<T>() { return m_transform.GetComponents<T>(); }

        public void GetComponents<T>(List<T> results) { m_transform.GetComponents(results); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_transform.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_transform.GetComponentsInChildren<T>(includeInactive); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_transform.GetComponentsInChildren(includeInactive, results); }

        public T GetComponentInParent<T>() { return m_transform.GetComponentInParent<T>(); }

        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_transform.GetComponentsInParent<T>(includeInactive); }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.GameObjects)
            {
                // This matches only a whole name; Unity also reads a name containing '/' as a path
                // down the hierarchy.
                if (go && go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
