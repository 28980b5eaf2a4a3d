// Stand-in for the Unity engine's Input, fed by the host (no Unity code; written for this project's callers).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly Queue<Touch[]> s_touchFrames = new Queue<Touch[]>();
        private static readonly Queue<KeyCode[]> s_keyFrames = new Queue<KeyCode[]>();
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        private static Touch[] s_touches = new Touch[0];

        /// <summary>
        /// This value is only stored, and touchCount and GetTouch ignore it; Unity reports at most
        /// one touch while it is false.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount { get { return s_touches.Length; } }

        public static Touch GetTouch(int index) { return s_touches[index]; }

        public static Vector3 mousePosition { get; private set; } = new Vector3(-1f, -1f, 0f);

        /// <summary>
        /// Mouse button 0 here comes from the first queued touch, and every other button is always
        /// false; Unity reads the real mouse.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].phase != TouchPhase.Ended; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Began; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Ended; }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

        /// <summary>Host: a touch that begins on the next frame, is held still for heldFrames - 1 more and ends on the one after.</summary>
        internal static void Tap(Vector2 position, int heldFrames)
        {
            s_touchFrames.Enqueue(new[] { new Touch { position = position, phase = TouchPhase.Began } });
            for (int i = 1; i < heldFrames; ++i)
            {
                s_touchFrames.Enqueue(new[] { new Touch { position = position, phase = TouchPhase.Stationary } });
            }
            s_touchFrames.Enqueue(new[] { new Touch { position = position, phase = TouchPhase.Ended } });
        }

        /// <summary>Host: a key pressed on the next frame and released on the one after.</summary>
        internal static void PressKey(KeyCode key)
        {
            s_keyFrames.Enqueue(new[] { key });
            s_keyFrames.Enqueue(new KeyCode[0]);
        }

        internal static void BeginFrame()
        {
            s_touches = s_touchFrames.Count > 0 ? s_touchFrames.Dequeue() : new Touch[0];
            if (s_touches.Length > 0)
            {
                mousePosition = s_touches[0].position;
            }
            s_down.Clear();
            s_up.Clear();
            if (s_keyFrames.Count > 0)
            {
                HashSet<KeyCode> now = new HashSet<KeyCode>(s_keyFrames.Dequeue());
                foreach (KeyCode k in now)
                {
                    if (s_held.Add(k))
                    {
                        s_down.Add(k);
                    }
                }
                foreach (KeyCode k in new List<KeyCode>(s_held))
                {
                    if (!now.Contains(k))
                    {
                        s_held.Remove(k);
                        s_up.Add(k);
                    }
                }
            }
        }

        internal static void Reset()
        {
            s_touchFrames.Clear();
            s_keyFrames.Clear();
            s_held.Clear();
            s_down.Clear();
            s_up.Clear();
            s_touches = new Touch[0];
            mousePosition = new Vector3(-1f, -1f, 0f);
            multiTouchEnabled = true;
        }
    }
}
