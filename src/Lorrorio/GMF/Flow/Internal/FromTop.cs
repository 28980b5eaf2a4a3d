using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Position channel of a DropdownIn: the dropdown slides down from one parent height above, in
    /// local space.
    /// </summary>
    [Serializable]
    public class FromTop : ITween
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private TimeData _timing = new TimeData();
        [SerializeField] private EaseData _ease = new EaseData();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public TimeData Timing { get { return _timing; } }

        public EaseData Ease { get { return _ease; } }
    }
}
