// Stand-in for the iOS haptic feedback plug-in (no plug-in code; written for this project's callers). There is no
// device to shake: each trigger is logged.
using UnityEngine;

public class iOSHapticFeedback : MonoBehaviour
{
    public enum iOSFeedbackType
    {
        SelectionChange,
        ImpactLight,
        ImpactMedium,
        ImpactHeavy,
        Success,
        Warning,
        Failure
    }

    private static iOSHapticFeedback s_instance;

    /// <summary>Never null: made on first use when no object holds one.</summary>
    public static iOSHapticFeedback Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<iOSHapticFeedback>();
            }
            if (s_instance == null)
            {
                GameObject go = new GameObject("iOSHapticFeedback");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<iOSHapticFeedback>();
            }
            return s_instance;
        }
    }

    public void Trigger(iOSFeedbackType feedbackType) { Debug.Log("[Haptics] " + feedbackType); }
}
