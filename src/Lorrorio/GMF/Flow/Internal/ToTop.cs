using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Position channel of a DropdownOut: the dropdown slides up by one parent height, in local space.
    /// </summary>
    [Serializable]
    public class ToTop : ITween
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private TimeData _timing = new TimeData();
        [SerializeField] private EaseData _ease = new EaseData();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public TimeData Timing { get { return _timing; } }

        public EaseData Ease { get { return _ease; } }
    }
}
