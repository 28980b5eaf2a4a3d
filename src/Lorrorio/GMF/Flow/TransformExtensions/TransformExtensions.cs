/*
 * Transform helpers. FullPathString joins names from the root down to this object with slashes,
 * for example Root/Panel/Button, and the other two methods forward to the GameObject versions.
 */
using Lorrorio.GMF.Flow.GameObjectExtensions;
using UnityEngine;

namespace Lorrorio.GMF.Flow.TransformExtensions
{
    public static class TransformExtensions
    {
        public static string FullPathString(this Transform transform)
        {
            string rtn = transform.name;
            // Walks up through the parents, prepending each name, until it reaches a root
            // transform.
            while (transform.parent != null)
            {
                transform = transform.parent;
                rtn = transform.name + "/" + rtn;
            }

            return rtn;
        }

        public static T[] GetComponentsOnlyInFirstChildren<T>(this Transform t, bool includeInative = false)
            where T : Component
        {
            return t.gameObject.GetComponentsOnlyInFirstChildren<T>(includeInative);
        }

        public static T GetOrAddComponent<T>(this Transform t)
            where T : Component
        {
            return t.gameObject.GetOrAddComponent<T>();
        }
    }
}
