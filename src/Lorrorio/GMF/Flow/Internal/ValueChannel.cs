using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// A channel that tweens from or to a configured value.
    /// </summary>
    [Serializable]
    public abstract class ValueChannel<TValue> : Channel where TValue : new()
    {
        [SerializeField] private TValue _value = new TValue();

        public TValue Value { get { return _value; } set { _value = value; } }
    }
}
