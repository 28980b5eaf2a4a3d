/*
 * Glare variant of the smooth UI effect that packs its inspector settings into vertex normals and
 * tangents for a shader, pushes unscaled time into the graphic's material each frame, and resets
 * that value to zero on disable and destroy.
 */
namespace SmoothUI {

	using UnityEngine;
	using UnityEngine.UI;

	public class SmoothUIGlare : SmoothUIEffect {

		[SerializeField]
		private float _glareMultiplier = 1f;
		[SerializeField]
		private Color _glareColor;
		[SerializeField]
		private float _timeOffset;
		[SerializeField]
		private float _selfMaskAmount;
		[SerializeField]
		[Range(0f, 1f)]
		private float _glarePosition;

		[Tooltip("Check if you want the time offset to be relative to when this component was enabled. Uncheck for absolute time offset.")]
		[SerializeField]
		private bool _timeCycleResetsOnEnable = true;

		private Graphic _graphic;
		private Material _material;

		private float _baseTime;

		private int _timeNameId;

		protected override void ModifyVertex(ref UIVertex v, Vector2 min, Vector2 max, Vector2 size) {
			v.uv1.x = (v.position.x - min.x) / size.x;
			v.uv1.y = (v.position.y - min.y) / size.y;
			v.normal = new Vector3(_glareColor.r, _glareColor.g, _glareColor.b);
			v.tangent.x = _glareMultiplier;
			// This baked time changes only when vertices are rebuilt, which OnEnable requests.
			v.tangent.y = _baseTime + _timeOffset;
			v.tangent.z = _selfMaskAmount;
			v.tangent.w = _glarePosition;
		}

		protected override void OnEnable() {

			if(GetGraphic() != null) {
				_graphic.SetVerticesDirty();
			}

			if(_timeCycleResetsOnEnable) {
				// With the flag off, _baseTime keeps its last value (zero until first set), so the
				// offset counts from absolute time.
				_baseTime = Time.realtimeSinceStartup;
			}

			_timeNameId = Shader.PropertyToID("_UnscaledTime");
		}

		protected override void OnDisable() {

			if(GetMaterial() != null) {
				_graphic.SetVerticesDirty();
			}

			ResetMatProperty();
		}

		protected override void OnDestroy() {
			ResetMatProperty();
		}

		private void ResetMatProperty() {

			if(GetMaterial() != null) {
				if(_material.HasProperty(_timeNameId)) {
					_material.SetFloat(_timeNameId, 0f);
				}
			}
		}

		/// <summary>
		/// The graphic and material are looked up once and then cached.
		/// </summary>
		protected Graphic GetGraphic() {
			if(_graphic == null) {
				_graphic = GetComponent<Graphic>();
			}
			return _graphic;
		}

		protected Material GetMaterial() {
			if(_material == null && GetGraphic() != null) {
				_material = _graphic.material;
			}
			return _material;
		}

		private void Update() {
			if(GetMaterial() != null) {
				if(_material.HasProperty(_timeNameId)) {
					// Time.unscaledTime ignores timeScale, so the glare keeps moving while the
					// game is paused.
					_material.SetFloat(_timeNameId, Time.unscaledTime);
				}
			}
		}
	}
}
