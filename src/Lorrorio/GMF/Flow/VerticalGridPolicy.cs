/*
 * Lays items out in a vertically scrolling grid in which consecutive indices fill a row of
 * _elementsPerRow cells from left to right before the next row starts. The direction is down or
 * up, with velocity dragging and display-all mode. GetItemDelta gives the step between rows, and
 * PlaceElement positions each item from its row, its slot in that row and the scroll offset.
 */
using System;

using Lorrorio.GMF.Flow.RectTransformExtensions;

using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    public class VerticalGridPolicy : PositionPolicy
    {
        [SerializeField]
        private VerticalDirection _direction;

        [SerializeField]
        private float _horizontalSpacing;

        [SerializeField]
        private float _verticalSpacing;

        /// <summary>
        /// OnValidate keeps this at least 1, so the divisions and remainders in PlaceElement never
        /// use zero.
        /// </summary>
        [SerializeField]
        private int _elementsPerRow = 1;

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

		public override int ItemMultiplier()
        {
            return _elementsPerRow;
        }

        public sealed override Vector2 GetItemDelta(IContainer controller, RectTransform item)
        {
            var delta = base.GetItemDelta(controller, item);
            // Direction.Value.y is -1 or 1, so the spacing lengthens the row step in the direction
            // of travel.
            delta.y += _verticalSpacing * Direction.Value.y;
            return delta;
        }

        public sealed override void PlaceElement(ItemBase item, IndexInterval visibleElements, IndexInterval displayedElements, int visibleIndex, float offset)
        {
            var postDelta = GetItemDelta(item);
            var localIndex = item.Index % _elementsPerRow;
            var rowIndex = Mathf.FloorToInt(item.Index / _elementsPerRow);
            // Example with 4 per row and a visible FirstIndex of 8: row 2 starts exactly there, so
            // it is the first full row. Item 10 gets slot 2 in row 2, which makes it visible row
            // 0.
            var visibleRow = Mathf.FloorToInt(visibleElements.FirstIndex / _elementsPerRow);
            var fullFirstRow = visibleElements.FirstIndex % _elementsPerRow == 0;
            var firstFullIndex = visibleRow + (fullFirstRow ? 0 : 1);
            var visibleRowIndex = rowIndex - firstFullIndex;
            item.RTransform.localPosition = (visibleRowIndex - offset) * postDelta;
            // Each slot shifts right by one item width plus the horizontal spacing.
            item.RTransform.localPosition += localIndex * new Vector3(item.RTransform.GetWidth() + _horizontalSpacing, 0);
        }

        private void OnValidate()
        {
            _elementsPerRow = Mathf.Max(_elementsPerRow, 1);
        }
    }
}
