/*
 * Component lookup helpers for GameObjects, also reached through the Transform versions in
 * TransformExtensions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.GMF.Flow.GameObjectExtensions
{
    public static class GameObjectExtensions
    {
        public static T[] GetComponentsOnlyInFirstChildren<T>(this GameObject go, bool includeInative = false)
            where T : Component
        {
            var list = new List<T>();
            go.GetComponentsInChildren(includeInative, list);
            // GetComponentsInChildren also returns components on go itself and on deeper
            // descendants; keeping only those whose parent is go leaves just its direct children.
            list.RemoveAll(delegate (T c) { return c.transform.parent != go.transform; });
            return list.ToArray();
        }

        public static T GetOrAddComponent<T>(this GameObject go)
            where T : Component
        {
            var rtn = go.GetComponent<T>();
            // Uses Unity's object bool check, so a missing component leads to AddComponent and the
            // new one is returned.
            if (!rtn)
            {
                rtn = go.AddComponent<T>();
            }

            return rtn;
        }
    }
}
