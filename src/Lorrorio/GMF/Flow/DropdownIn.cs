using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// The transition that opens a dropdown: it slides down from one parent height above and fades in.
    /// </summary>
    [Serializable]
    public class DropdownIn
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private Internal.FromTop _position = new Internal.FromTop();
        [SerializeField] private Internal.FromAlpha _alpha = new Internal.FromAlpha();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public Internal.FromTop Position { get { return _position; } }

        public Internal.FromAlpha Alpha { get { return _alpha; } }

        /// <summary>
        /// The element the transition moves; set at runtime by its owner, not serialized.
        /// </summary>
        public RectTransform Target { get; set; }
    }
}
