// Stand-in for the Unity engine's RectOffset (no Unity code; written for this project's callers): the padding of
// a layout group.
using System;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left;
        [SerializeField] private int m_Right;
        [SerializeField] private int m_Top;
        [SerializeField] private int m_Bottom;

        public int left { get { return m_Left; } set { m_Left = value; } }

        public int right { get { return m_Right; } set { m_Right = value; } }

        public int top { get { return m_Top; } set { m_Top = value; } }

        public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }

        public int horizontal { get { return m_Left + m_Right; } }

        public int vertical { get { return m_Top + m_Bottom; } }
    }
}
