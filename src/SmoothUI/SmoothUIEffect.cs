/*
 * Mesh effect that finds the bounding box of a UI graphic's vertices and writes each vertex's
 * position, normalized to that box, into uv1; subclasses override ModifyVertex to write more
 * per-vertex data.
 */
namespace SmoothUI {

	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections.Generic;

	public class SmoothUIEffect : BaseMeshEffect {

		private List<UIVertex> _vertices;

		public override void ModifyMesh(VertexHelper vh) {

			// Inactive effects and empty meshes are left unchanged; the empty check also guards
			// the read of _vertices[0].
			if(IsActive() == false || vh.currentVertCount == 0) {
				return;
			}
			if(_vertices == null) {
				_vertices = new List<UIVertex>();
			}

			vh.GetUIVertexStream(_vertices);

			Vector2 min = new Vector2(_vertices[0].position.x, _vertices[0].position.y);
			Vector2 max = min;
			for(int i = 1; i < _vertices.Count; i++) {

				Vector3 pos = _vertices[i].position;

				min.x = (pos.x < min.x ? pos.x : min.x);
				max.x = (pos.x > max.x ? pos.x : max.x);

				min.y = (pos.y < min.y ? pos.y : min.y);
				max.y = (pos.y > max.y ? pos.y : max.y);
			}

			Vector2 size = new Vector2(max.x - min.x, max.y - min.y);

			UIVertex v = new UIVertex();
			for(int i = 0; i < vh.currentVertCount; i++) {
				vh.PopulateUIVertex(ref v, i);
				ModifyVertex(ref v, min, max, size);
				vh.SetUIVertex(v, i);
			}

			_vertices.Clear();
		}

		protected virtual void ModifyVertex(ref UIVertex v, Vector2 min, Vector2 max, Vector2 size) {
			// Example: with the box spanning x 10 to 30, a vertex at x 15 gets uv1.x 0.25.
			v.uv1.x = (v.position.x - min.x) / size.x;
			v.uv1.y = (v.position.y - min.y) / size.y;
		}
	}
}
