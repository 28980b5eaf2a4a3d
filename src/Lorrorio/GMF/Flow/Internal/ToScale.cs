using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Scale channel of a StateOut: the element goes to the configured scale (added to the current one
    /// in the additive space).
    /// Time and Delay read through to Timing.
    /// </summary>
    [Serializable]
    public class ToScale : ITween, ISpace
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private Space _space;
        [SerializeField] private ScaleData _value = new ScaleData();
        [SerializeField] private TimeData _timing = new TimeData();
        [SerializeField] private EaseData _ease = new EaseData();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public Space Space { get { return _space; } set { _space = value; } }

        public ScaleData Value { get { return _value; } }

        public TimeData Timing { get { return _timing; } }

        public EaseData Ease { get { return _ease; } }

        public float Time { get { return _timing.Time; } }

        public float Delay { get { return _timing.Delay; } }
    }
}
