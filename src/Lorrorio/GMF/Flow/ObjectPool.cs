/*
 * Keeps released objects on a stack and hands them out again before creating new ones. Optional
 * callbacks reset each object as it leaves or returns.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Reuses released objects; onGet and onRelease, when given, run on each hand-out and return.
    /// </summary>
    internal class ObjectPool<T> where T : new()
    {
        private readonly Stack<T> _free = new Stack<T>();
        private readonly UnityAction<T> _onGet;
        private readonly UnityAction<T> _onRelease;

        public ObjectPool(UnityAction<T> onGet, UnityAction<T> onRelease)
        {
            _onGet = onGet;
            _onRelease = onRelease;
        }

        public T Get()
        {
            // The last object released is the first reused; an empty pool builds a fresh T through
            // the new() constraint.
            T element = _free.Count > 0 ? _free.Pop() : new T();
            if (_onGet != null)
            {
                _onGet(element);
            }
            return element;
        }

        public void Release(T element)
        {
            // The release callback runs before the object goes back on the stack, so it sees the
            // object as the caller left it.
            if (_onRelease != null)
            {
                _onRelease(element);
            }
            _free.Push(element);
        }
    }
}
