/*
 * Lays items out in a single vertical column with one step per visible index. The direction is
 * down or up, with velocity dragging and display-all mode.
 */
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    public sealed class VerticalListPolicy : PositionPolicy
    {
        [SerializeField]
        private VerticalDirection _direction;

        [SerializeField]
        private float _verticalSpacing;

        public sealed override Vector2? Direction
        {
            get { return _direction == VerticalDirection.TopToBottom ? Vector2.down : Vector2.up; }
        }

        public sealed override UIDragMode? Drag
        {
            get { return UIDragMode.Velocity; }
        }

        public sealed override UIContainerDisplayMode? DisplayMode
        {
            get { return UIContainerDisplayMode.DisplayAll; }
        }

        public VerticalDirection VerticalDirection
        {
            get { return _direction; }
            set { _direction = value; }
        }

		public float VerticalSpacing
		{
			get { return _verticalSpacing; }
			set { _verticalSpacing = value; }
		}

		public sealed override Vector2 GetItemDelta(IContainer controller, RectTransform item)
        {
            var delta = base.GetItemDelta(controller, item);
            // Example: when the container's direction is down, a 40-high item gets a base step of
            // (0, -40). With a spacing of 5 the step becomes (0, -45).
            delta.y += _verticalSpacing * Direction.Value.y;
            return delta;
        }

        public sealed override void PlaceElement(ItemBase item, IndexInterval visibleElements, IndexInterval displayedElements, int visibleIndex, float offset)
        {
            var postDelta = GetItemDelta(item);
            // With that step, visible index 3 at offset 0.25 sits at y = 2.75 × -45 = -123.75.
            item.RTransform.localPosition = (visibleIndex - offset) * postDelta;
        }
    }
}
