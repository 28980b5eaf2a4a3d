using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// The transition that closes a dropdown: it slides up by one parent height and fades out.
    /// </summary>
    [Serializable]
    public class DropdownOut
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private Internal.ToTop _position = new Internal.ToTop();
        [SerializeField] private Internal.ToAlpha _alpha = new Internal.ToAlpha();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public Internal.ToTop Position { get { return _position; } }

        public Internal.ToAlpha Alpha { get { return _alpha; } }

        /// <summary>
        /// The element the transition moves; set at runtime by its owner, not serialized.
        /// </summary>
        public RectTransform Target { get; set; }
    }
}
