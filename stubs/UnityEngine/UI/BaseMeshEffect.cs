// Stand-in for the Unity engine's UI BaseMeshEffect (no Unity code; written for this project's callers). Nothing
// draws, so no mesh is built and the engine never calls ModifyMesh; only a caller of its own does.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
