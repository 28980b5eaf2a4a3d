// Stand-in for the Unity engine's UI VertexHelper (no Unity code; written for this project's callers): a mesh
// under construction, kept as its vertices, which nothing draws. No triangles are kept, so the vertex stream is
// the vertices in order.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public int currentVertCount { get { return m_Vertices.Count; } }

        public void Clear() { m_Vertices.Clear(); }

        public void AddVert(UIVertex v) { m_Vertices.Add(v); }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Vertices[i]; }

        public void SetUIVertex(UIVertex vertex, int i) { m_Vertices[i] = vertex; }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Vertices);
        }
    }
}
