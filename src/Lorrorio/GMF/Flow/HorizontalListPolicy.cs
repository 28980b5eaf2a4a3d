/*
 * Lays items out in a single horizontal row with one step per visible index. The direction is left
 * or right, with velocity dragging and display-all mode.
 */
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    public class HorizontalListPolicy : PositionPolicy
    {
        [SerializeField]
        private HorizontalDirection _direction;

        [SerializeField]
        private float _horizontalSpacing;

        public override Vector2? Direction
        {
            get { return _direction == HorizontalDirection.Left ? Vector2.left : Vector2.right; }
        }

        public override UIDragMode? Drag
        {
            get { return UIDragMode.Velocity; }
        }

        public sealed override UIContainerDisplayMode? DisplayMode
        {
            get { return UIContainerDisplayMode.DisplayAll; }
        }

        public HorizontalDirection HorizontalDirection
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public float HorizontalSpacing
        {
            get { return _horizontalSpacing; }
            set { _horizontalSpacing = value; }
        }

        public override Vector2 GetItemDelta(IContainer controller, RectTransform item)
        {
            var delta = base.GetItemDelta(controller, item);
            // Example: when the container's direction is right, a 100-wide item gets a base step
            // of (100, 0). With a spacing of 10 the step becomes (110, 0).
            delta.x += _horizontalSpacing * Direction.Value.x;
            return delta;
        }

        public override void PlaceElement(ItemBase item, IndexInterval visibleElements, IndexInterval displayedElements, int visibleIndex, float offset)
        {
            var postDelta = GetItemDelta(item);
            // With that step, visible index 2 at offset 0.5 lands at x = 1.5 × 110 = 165. The
            // offset slides the whole row as it scrolls.
            item.RTransform.localPosition = (visibleIndex - offset) * postDelta;
        }
    }
}
