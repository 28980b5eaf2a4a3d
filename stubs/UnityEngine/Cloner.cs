// Stand-in for the Unity engine's Instantiate (no Unity code; written for this project's callers): copies the
// serialized fields, deep-copies serializable class values and remaps references that point inside the clone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                Serialization.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                (copy as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                return copy;
            }
            GameObject root;
            Lifecycle.s_deferDepth++;
            try
            {
                root = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component c)
                    {
                        Serialization.CopyFields(c, pair.Value, map);
                    }
                }
                // Only the clones get a serialization callback and the originals are never sent
                // OnBeforeSerialize here, whereas Unity's Instantiate serializes the original
                // first and so calls it on the original.
                foreach (Object clone in map.Values)
                {
                    (clone as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                }
                root.name = source.name + "(Clone)";
                Transform t = root.transform;
                if (parent != null)
                {
                    t.SetParent(parent, false);
                    if (worldPositionStays)
                    {
                        t.position = source.transform.position;
                        t.rotation = source.transform.rotation;
                    }
                }
                else if (!(t is RectTransform))
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
            }
            finally
            {
                Lifecycle.s_deferDepth--;
            }
            Lifecycle.Activate(root);
            Lifecycle.Flush();
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_activeSelf = source.m_activeSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            if (source.transform is RectTransform)
            {
                go.AddComponent<RectTransform>();
            }
            map[source.transform] = go.transform;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                EngineHost.RegisterComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CloneTree(child.m_gameObject, map);
                childCopy.transform.m_parent = go.transform;
                go.transform.m_children.Add(childCopy.transform);
            }
            return go;
        }
    }
}
