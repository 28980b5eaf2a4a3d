using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// The transition that shows a state: each enabled channel starts from its configured offset and
    /// returns to the element's own placement, all from time 0; the whole lasts at least
    /// MinimalTotalTime.
    /// </summary>
    [Serializable]
    public class StateIn
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private float _minimalTotalTime;
        [SerializeField] private Internal.FromPosition _position = new Internal.FromPosition();
        [SerializeField] private Internal.FromScale _scale = new Internal.FromScale();
        [SerializeField] private Internal.FromRotation _rotation = new Internal.FromRotation();
        [SerializeField] private Internal.FromAlpha _alpha = new Internal.FromAlpha();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public float MinimalTotalTime { get { return _minimalTotalTime; } set { _minimalTotalTime = value; } }

        public Internal.FromPosition Position { get { return _position; } }

        public Internal.FromScale Scale { get { return _scale; } }

        public Internal.FromRotation Rotation { get { return _rotation; } }

        public Internal.FromAlpha Alpha { get { return _alpha; } }

        /// <summary>
        /// The element the transition moves; set at runtime by its owner, not serialized.
        /// </summary>
        public RectTransform Target { get; set; }
    }
}
