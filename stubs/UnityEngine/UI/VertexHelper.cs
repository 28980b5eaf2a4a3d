// Stand-in for the Unity engine's UI VertexHelper (no Unity code; written for this project's callers): a mesh
// under construction, which nothing draws.
namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public int currentVertCount { get; private set; }

        public void Clear() { currentVertCount = 0; }
    }
}
