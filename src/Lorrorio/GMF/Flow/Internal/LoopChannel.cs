using System;
using DG.Tweening;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// A channel of a StateLoop: goes between From and To, looping. Loop, Infinite and
    /// LoopIterations read through to Looping, EaseFunc to Ease.
    /// </summary>
    [Serializable]
    public abstract class LoopChannel<TValue> : Channel, ILoopTag
    {
        [SerializeField] private TValue _from;
        [SerializeField] private TValue _to;
        [SerializeField] private LoopData _looping = new LoopData();

        public TValue From { get { return _from; } set { _from = value; } }

        public TValue To { get { return _to; } set { _to = value; } }

        public LoopData Looping { get { return _looping; } }

        public LoopType Loop { get { return _looping.Loop; } }

        public bool Infinite { get { return _looping.Infinite; } }

        public int LoopIterations { get { return _looping.LoopIterations; } }

        public Ease EaseFunc { get { return Ease.EaseFunc; } }
    }
}
