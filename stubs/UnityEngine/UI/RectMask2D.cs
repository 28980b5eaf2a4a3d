// Stand-in for the Unity engine's UI RectMask2D (no Unity code; written for this project's callers). Nothing is
// drawn, so nothing is clipped on screen; the EventSystem stand-in lets no raycast hit what lies outside it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class RectMask2D : UIBehaviour
    {
    }
}
