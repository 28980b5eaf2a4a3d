using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// The loop a shown state plays: each enabled channel loops between its From and To until the
    /// state's tweens are killed.
    /// </summary>
    [Serializable]
    public class StateLoop
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private Internal.LoopPosition _position = new Internal.LoopPosition();
        [SerializeField] private Internal.LoopRotation _rotation = new Internal.LoopRotation();
        [SerializeField] private Internal.LoopScale _scale = new Internal.LoopScale();
        [SerializeField] private Internal.LoopAlpha _alpha = new Internal.LoopAlpha();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public Internal.LoopPosition Position { get { return _position; } }

        public Internal.LoopRotation Rotation { get { return _rotation; } }

        public Internal.LoopScale Scale { get { return _scale; } }

        public Internal.LoopAlpha Alpha { get { return _alpha; } }

        /// <summary>
        /// The element the transition moves; set at runtime by its owner, not serialized.
        /// </summary>
        public RectTransform Target { get; set; }
    }
}
