using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Rotation channel of a StateIn: the element starts at the configured Euler angles (added to the
    /// current ones in the additive space) and turns back to its own.
    /// Time and Delay read through to Timing.
    /// </summary>
    [Serializable]
    public class FromRotation : ITween, ISpace
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private Space _space;
        [SerializeField] private RotationData _value = new RotationData();
        [SerializeField] private TimeData _timing = new TimeData();
        [SerializeField] private EaseData _ease = new EaseData();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public Space Space { get { return _space; } set { _space = value; } }

        public RotationData Value { get { return _value; } }

        public TimeData Timing { get { return _timing; } }

        public EaseData Ease { get { return _ease; } }

        public float Time { get { return _timing.Time; } }

        public float Delay { get { return _timing.Delay; } }
    }
}
