// Stand-in for Unity's post-processing stack (UnityEngine.PostProcessing; no Unity code; written for this
// project's callers). No effect is drawn: the behaviour is only enabled or not.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Object.Destroy(obj);
            }
        }
    }
}
