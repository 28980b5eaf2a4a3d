using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// One tween channel of a transition: whether it runs, its timing and its ease. Time and Delay
    /// read through to Timing.
    /// </summary>
    [Serializable]
    public abstract class Channel : ITween
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private TimeData _timing = new TimeData();
        [SerializeField] private EaseData _ease = new EaseData();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public TimeData Timing { get { return _timing; } }

        public EaseData Ease { get { return _ease; } }

        public float Time { get { return _timing.Time; } }

        public float Delay { get { return _timing.Delay; } }
    }
}
