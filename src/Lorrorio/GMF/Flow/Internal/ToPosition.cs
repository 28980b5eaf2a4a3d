using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Position channel of a StateOut: the element moves from where it stands to the configured offset
    /// or point.
    /// Time and Delay read through to Timing.
    /// </summary>
    [Serializable]
    public class ToPosition : ITween, ISpace
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private Space _space;
        [SerializeField] private PositionData _value = new PositionData();
        [SerializeField] private TimeData _timing = new TimeData();
        [SerializeField] private EaseData _ease = new EaseData();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public Space Space { get { return _space; } set { _space = value; } }

        public PositionData Value { get { return _value; } }

        public TimeData Timing { get { return _timing; } }

        public EaseData Ease { get { return _ease; } }

        public float Time { get { return _timing.Time; } }

        public float Delay { get { return _timing.Delay; } }
    }
}
