using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Scale channel of a StateLoop: scales between From and To (offsets in the additive space),
    /// looping.
    /// </summary>
    [Serializable]
    public class LoopScale : LoopChannel<Vector3>, ISpace
    {
        [SerializeField] private Space _space;

        public Space Space { get { return _space; } set { _space = value; } }
    }
}
