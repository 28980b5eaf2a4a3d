using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// A value channel that works in one of the spaces (additive, local, world).
    /// </summary>
    [Serializable]
    public abstract class SpaceChannel<TValue> : ValueChannel<TValue>, ISpace where TValue : new()
    {
        [SerializeField] private Space _space;

        public Space Space { get { return _space; } set { _space = value; } }
    }
}
