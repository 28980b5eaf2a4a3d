/*
 * Shares List<T> instances per element type through one static ObjectPool. The pool is given a
 * callback that empties a list, and callers hand lists back with Release.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace Lorrorio.GMF.Flow
{
    internal static class ListPool<T>
    {
        private static readonly ObjectPool<List<T>> Pool =
            new ObjectPool<List<T>>(null, l => { l.Clear(); });

        public static List<T> Get()
        {
            return Pool.Get();
        }

        public static void Release(List<T> toRelease)
        {
            Pool.Release(toRelease);
        }
    }
}
