/*
 * Serializable settings holders for easing, looping, position, rotation, scale, delay and
 * duration, and time scale. They carry no behaviour, only fields that can be edited in the
 * inspector, together with their defaults.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow.Internal
{
    /// <summary>
    /// Ease settings.
    /// </summary>
    [Serializable]
    public sealed class EaseData
    {
        public float Period;

        /// <summary>
        /// The inspector slider limits Power to the range -1 to 1, but values set from code are not
        /// clamped.
        /// </summary>
        [Range(-1f, 1f)]
        public float Power;

        public float NumberOfFlashes;

        public Ease EaseFunc = Ease.Linear;

        /// <summary>
        /// Overshoot and Amplitude both default to 1.70158, while Period and NumberOfFlashes
        /// default to zero.
        /// </summary>
        public float Overshoot = 1.70158f;

        public float Amplitude = 1.70158f;
    }

    /// <summary>
    /// Loop settings.
    /// </summary>
    [Serializable]
    public sealed class LoopData
    {
        public LoopType Loop = LoopType.Yoyo;

        public bool Infinite = true;

        public int LoopIterations = -1;
    }

    /// <summary>
    /// Position settings.
    /// </summary>
    [Serializable]
    public sealed class PositionData
    {
        public TranslationType Transition;

        public Transform Target;

        public Direction Direction = Direction.Left;

        public Vector3 LocalPosition = Vector3.zero;

        public Vector3 WorldPosition = Vector3.zero;
    }

    /// <summary>
    /// Rotation settings.
    /// </summary>
    [Serializable]
    public sealed class RotationData
    {
        public Vector3 Euler = Vector3.zero;
    }

    /// <summary>
    /// Scale settings.
    /// </summary>
    [Serializable]
    public sealed class ScaleData
    {
        /// <summary>
        /// Scale defaults to Vector3.zero, a fully collapsed scale, unlike the Transform default of
        /// one.
        /// </summary>
        public Vector3 Scale = Vector3.zero;
    }

    /// <summary>
    /// Delay and duration settings.
    /// </summary>
    [Serializable]
    public sealed class TimeData
    {
        public float Delay;

        public float Time = 0.5f;
    }

    /// <summary>
    /// Timescale settings.
    /// </summary>
    [Serializable]
    public sealed class TimeScaleData
    {
        public UpdateType Update;

        public bool UnscaledTime = true;

        public float TimeScale = 1f;
    }
}
