// Stand-in for the on-device debug console (Opencoding.Console; no Opencoding code; written for this project's
// callers). Nothing is drawn: the console is a visible flag.
using UnityEngine;

namespace Opencoding.Console
{
    public class DebugConsole : MonoBehaviour
    {
        private static bool s_visible;

        static DebugConsole()
        {
            EngineHost.ResetHooks += () => s_visible = false;
        }

        public static DebugConsole Instance { get; private set; }

        public static bool IsVisible
        {
            get { return s_visible; }
            set
            {
                if (value != s_visible)
                {
                    s_visible = value;
                    Debug.Log("[DebugConsole] " + (value ? "shown" : "hidden"));
                }
            }
        }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
