using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Alpha channel of a StateOut or DropdownOut: the CanvasGroup fades to Value.
    /// Time and Delay read through to Timing.
    /// </summary>
    [Serializable]
    public class ToAlpha : ITween, IFadeTag, ITransitionTag
    {
        [SerializeField] private bool _enabled;
        [SerializeField] private float _value;
        [SerializeField] private TimeData _timing = new TimeData();
        [SerializeField] private EaseData _ease = new EaseData();

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public float Value { get { return _value; } set { _value = value; } }

        public TimeData Timing { get { return _timing; } }

        public EaseData Ease { get { return _ease; } }

        public float Time { get { return _timing.Time; } }

        public float Delay { get { return _timing.Delay; } }
    }
}
