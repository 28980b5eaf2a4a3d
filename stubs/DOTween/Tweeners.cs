// Stand-in for DOTween (DG.Tweening): the tweeners of this small own engine (no DOTween code) over float,
// Vector2, Vector3, Color and rotations.
using UnityEngine;

namespace DG.Tweening
{
    internal interface IValueMath<T>
    {
        T Add(T a, T b);
        T Sub(T a, T b);
        T Scale(T a, float f);
    }

    internal sealed class FloatMath : IValueMath<float>
    {
        public float Add(float a, float b) { return a + b; }
        public float Sub(float a, float b) { return a - b; }
        public float Scale(float a, float f) { return a * f; }
    }

    internal sealed class Vector2Math : IValueMath<Vector2>
    {
        public Vector2 Add(Vector2 a, Vector2 b) { return a + b; }
        public Vector2 Sub(Vector2 a, Vector2 b) { return a - b; }
        public Vector2 Scale(Vector2 a, float f) { return a * f; }
    }

    internal sealed class Vector3Math : IValueMath<Vector3>
    {
        public Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        public Vector3 Sub(Vector3 a, Vector3 b) { return a - b; }
        public Vector3 Scale(Vector3 a, float f) { return a * f; }
    }

    internal sealed class ColorMath : IValueMath<Color>
    {
        public Color Add(Color a, Color b) { return a + b; }
        public Color Sub(Color a, Color b) { return a - b; }
        public Color Scale(Color a, float f) { return a * f; }
    }

    /// <summary>Tweens a value read through a getter and written through a setter. The start is read when
    /// the tween starts (after its delay); a relative end value is added to it.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly IValueMath<T> m_math;
        private readonly DOGetter<T> m_getter;
        private readonly DOSetter<T> m_setter;
        private T m_start;
        private T m_end;
        private T m_change;

        internal TweenerCore(IValueMath<T> math, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            m_math = math;
            m_getter = getter;
            m_setter = setter;
            m_end = endValue;
            this.duration = Mathf.Max(0f, duration);
        }

        internal override bool Startup()
        {
            startupDone = true;
            m_start = m_getter();
            if (isRelative)
            {
                m_end = m_math.Add(m_start, m_end);
            }
            m_change = m_math.Sub(m_end, m_start);
            return true;
        }

        internal override void Apply(float e, int incrementalLoops)
        {
            m_setter(m_math.Add(m_start, m_math.Scale(m_change, incrementalLoops + e)));
        }
    }

    /// <summary>Tweens a rotation with Euler end values. Fast takes the shortest way; FastBeyond360 turns by
    /// end - start (start from the normalised angles); the AxisAdd modes add the end value as an amount, in
    /// local axes (after the start rotation) or world axes (before it).</summary>
    internal sealed class RotationTweener : Tweener
    {
        private readonly DOGetter<Quaternion> m_getter;
        private readonly DOSetter<Quaternion> m_setter;
        private readonly RotateMode m_mode;
        private Vector3 m_end;
        private Quaternion m_startRotation;
        private Vector3 m_start;
        private Vector3 m_change;

        internal RotationTweener(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            m_getter = getter;
            m_setter = setter;
            m_end = endValue;
            m_mode = mode;
            this.duration = Mathf.Max(0f, duration);
        }

        private bool AxisAdd { get { return m_mode == RotateMode.LocalAxisAdd || m_mode == RotateMode.WorldAxisAdd; } }

        internal override bool Startup()
        {
            startupDone = true;
            m_startRotation = m_getter();
            m_start = m_startRotation.eulerAngles;
            if (AxisAdd)
            {
                m_change = m_end;
                return true;
            }
            if (isRelative)
            {
                m_end += m_start;
            }
            m_change = m_end - m_start;
            if (m_mode == RotateMode.Fast && !isRelative)
            {
                for (int i = 0; i < 3; ++i)
                {
                    m_change[i] = Mathf.DeltaAngle(m_start[i], m_start[i] + m_change[i]);
                }
            }
            return true;
        }

        internal override void Apply(float e, int incrementalLoops)
        {
            Vector3 amount = m_change * (incrementalLoops + e);
            if (m_mode == RotateMode.LocalAxisAdd)
            {
                m_setter(m_startRotation * Quaternion.Euler(amount));
            }
            else if (m_mode == RotateMode.WorldAxisAdd)
            {
                m_setter(Quaternion.Euler(amount) * m_startRotation);
            }
            else
            {
                m_setter(Quaternion.Euler(m_start + amount));
            }
        }
    }
}
