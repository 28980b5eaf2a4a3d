// Stand-in for the Unity engine's KeyCode (no Unity code; written for this project's callers): the keys the
// game reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274
    }
}
