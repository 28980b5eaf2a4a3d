using System;
using DG.Tweening;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Alpha channel of a StateLoop: fades the CanvasGroup between From and To, looping.
    /// Time and Delay read through to Timing, Loop, Infinite and LoopIterations to Looping, EaseFunc to
    /// Ease.
    /// </summary>
    [Serializable]
    public class LoopAlpha : ITween, ILoopTag
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private float _from;
        [SerializeField] private float _to;
        [SerializeField] private TimeData _timing = new TimeData();
        [SerializeField] private LoopData _looping = new LoopData();
        [SerializeField] private EaseData _ease = new EaseData();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public float From { get { return _from; } set { _from = value; } }

        public float To { get { return _to; } set { _to = value; } }

        public TimeData Timing { get { return _timing; } }

        public LoopData Looping { get { return _looping; } }

        public EaseData Ease { get { return _ease; } }

        public float Time { get { return _timing.Time; } }

        public float Delay { get { return _timing.Delay; } }

        public LoopType Loop { get { return _looping.Loop; } }

        public bool Infinite { get { return _looping.Infinite; } }

        public int LoopIterations { get { return _looping.LoopIterations; } }

        public Ease EaseFunc { get { return _ease.EaseFunc; } }
    }
}
