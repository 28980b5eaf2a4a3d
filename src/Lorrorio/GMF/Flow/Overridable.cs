/*
 * A serialized value with a runtime-only override. Get returns the override while it has a value.
 * Set changes only the serialized value, which stays hidden until Override is set back to null.
 */
using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    [Serializable]
    public class Overridable<T>
        where T : struct
    {
        [SerializeField]
        private T _value;

        private Nullable<T> _override;

        public Nullable<T> Override
        {
            get { return _override; }
            set { _override = value; }
        }

        public T Get()
        {
            if (_override.HasValue)
                return _override.Value;

            return _value;
        }

        public void Set(T data)
        {
            _value = data;
        }
    }
}
