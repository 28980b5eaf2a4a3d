// Stand-in for the Unity engine's UIVertex (no Unity code; written for this project's callers): one vertex of a
// UI mesh, with the channels that the mesh effects write.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Vector4 uv1;
    }
}
