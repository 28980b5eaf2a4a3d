/*
 * Lays items out in a horizontally scrolling grid in which consecutive indices fill a column of
 * _elementsPerColumn cells from top to bottom before the next column starts. The policy sets the
 * container's direction to left or right, with velocity dragging and display-all mode.
 * GetItemDelta gives the step between columns, and PlaceElement positions each item from its
 * column, its slot in that column and the scroll offset.
 */
using Lorrorio.GMF.Flow.RectTransformExtensions;

using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    public class HorizontalGridPolicy : PositionPolicy
    {
        [SerializeField]
        private HorizontalDirection _direction;

        [SerializeField]
        private float _horizontalSpacing;

        [SerializeField]
        private float _verticalSpacing;

        /// <summary>
        /// OnValidate keeps this at least 1, so the divisions and remainders in PlaceElement never
        /// use zero.
        /// </summary>
        [SerializeField]
        private int _elementsPerColumn = 1;

        public sealed override Vector2? Direction
        {
            get { return _direction == HorizontalDirection.Left ? Vector2.left : Vector2.right; }
        }

        public sealed override UIDragMode? Drag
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

        public float VerticalSpacing
        {
            get { return _verticalSpacing; }
            set { _verticalSpacing = value; }
        }

        public sealed override int ItemMultiplier()
        {
            return _elementsPerColumn;
        }

        public sealed override Vector2 GetItemDelta(IContainer controller, RectTransform item)
        {
            var delta = base.GetItemDelta(controller, item);
            // Direction.Value.x is -1 or 1, so the spacing lengthens the column step in the
            // direction of travel.
            delta.x += _horizontalSpacing * Direction.Value.x;
            return delta;
        }

        public sealed override void PlaceElement(ItemBase item, IndexInterval visibleElements, IndexInterval displayedElements, int visibleIndex, float offset)
        {
            var postDelta = GetItemDelta(item);
            // Example with 3 per column and a visible FirstIndex of 4: column 1 is only partly
            // visible, so the first full column is 2. Item 7 gets slot 1 in column 2, which makes
            // it visible column 0.
            var localIndex = item.Index % _elementsPerColumn;
            var columnIndex = Mathf.FloorToInt(item.Index / _elementsPerColumn);
            var visibleColumn = Mathf.FloorToInt(visibleElements.FirstIndex / _elementsPerColumn);
            var fullFirstColumn = visibleElements.FirstIndex % _elementsPerColumn == 0;
            var firstFullIndex = visibleColumn + (fullFirstColumn ? 0 : 1);
            var visibleColumnIndex = columnIndex - firstFullIndex;
            // Columns step along the delta, shifted back by the fractional scroll offset. Each
            // slot then moves down by one item height plus the vertical spacing.
            item.RTransform.localPosition = (visibleColumnIndex - offset) * postDelta;
            item.RTransform.localPosition += localIndex * new Vector3(0, -(item.RTransform.GetHeight() + _verticalSpacing));
        }

        private void OnValidate()
        {
            _elementsPerColumn = Mathf.Max(_elementsPerColumn, 1);
        }
    }
}
