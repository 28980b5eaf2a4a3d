using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// The transition that hides a state: each enabled channel goes from the element's current
    /// placement to its configured offset, all from time 0; the whole lasts at least MinimalTotalTime.
    /// </summary>
    [Serializable]
    public class StateOut
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private float _minimalTotalTime;
        [SerializeField] private Internal.ToPosition _position = new Internal.ToPosition();
        [SerializeField] private Internal.ToScale _scale = new Internal.ToScale();
        [SerializeField] private Internal.ToRotation _rotation = new Internal.ToRotation();
        [SerializeField] private Internal.ToAlpha _alpha = new Internal.ToAlpha();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public float MinimalTotalTime { get { return _minimalTotalTime; } set { _minimalTotalTime = value; } }

        public Internal.ToPosition Position { get { return _position; } }

        public Internal.ToScale Scale { get { return _scale; } }

        public Internal.ToRotation Rotation { get { return _rotation; } }

        public Internal.ToAlpha Alpha { get { return _alpha; } }

        /// <summary>
        /// The element the transition moves; set at runtime by its owner, not serialized.
        /// </summary>
        public RectTransform Target { get; set; }
    }
}
