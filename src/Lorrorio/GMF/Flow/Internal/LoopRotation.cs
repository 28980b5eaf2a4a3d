using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Rotation channel of a StateLoop: turns between the Euler angles From and To, looping.
    /// </summary>
    [Serializable]
    public class LoopRotation : LoopChannel<Vector3>, ISpace
    {
        [SerializeField] private Space _space;

        public Space Space { get { return _space; } set { _space = value; } }
    }
}
