// Stand-in for the Unity engine's UI Graphic (no Unity code; written for this project's callers). Nothing is drawn:
// the dirty marks and the mesh fill do nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] private Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public virtual Material material { get { return m_Material; } set { m_Material = value; } }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetVerticesDirty() { }

        public virtual void SetMaterialDirty() { }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }
}
