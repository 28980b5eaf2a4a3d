// Stand-in for the Unity engine's Object (no Unity code; written for this project's callers).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        private static int s_nextId;

        /// <summary>
        /// Every id here is positive and counts up from 1 in creation order, whereas Unity gives
        /// objects created at runtime negative instance IDs.
        /// </summary>
        [NonSerialized] private readonly int m_id = ++s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] private string m_name;
        [NonSerialized] private HideFlags m_hideFlags;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        public HideFlags hideFlags
        {
            get { return m_hideFlags; }
            set { m_hideFlags = value; }
        }

        /// <summary>
        /// In this base version the name can still be read after the object is destroyed, whereas
        /// Unity throws a MissingReferenceException when the name of a destroyed object is read.
        /// </summary>
        internal virtual string GetName() { return m_name ?? ""; }

        internal virtual void SetName(string value) { m_name = value; }

        public int GetInstanceID() { return m_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !this); }

        public override int GetHashCode() { return m_id; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, position, rotation);
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }

        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null, null); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                EngineHost.ScheduleDestroy(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
            {
                // Unity logs a warning and leaves a non-root object in its scene; this stub
                // instead moves the object's root, so the root and its whole hierarchy survive the
                // scene change.
                go.transform.root.gameObject.MoveToScene(SceneManagement.SceneManager.DontDestroyOnLoadHandle);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in EngineHost.GameObjects)
            {
                if (go && go.activeInHierarchy)
                {
                    if (go is T self)
                    {
                        list.Add(self);
                    }
                    foreach (Component c in go.m_components)
                    {
                        if (c is T t && (!(c is Behaviour b) || b.enabled))
                        {
                            list.Add(t);
                        }
                    }
                }
            }
            return list.ToArray();
        }
    }
}
