/*
 * Lays carousel items out around the middle of the displayed index range, and rebuilds their
 * sibling order so that the middle item is drawn over its neighbours. Drag and display modes are
 * sealed to snapping and to showing one item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
	public class CarouselPolicy : PositionPolicy
	{
		[SerializeField]
		private Vector2 _spacing;
		public Vector2 Spacing { get { return _spacing; } set { _spacing = value; } }

		public sealed override UIDragMode? Drag { get { return UIDragMode.SnapToClosest; } }

		public sealed override UIContainerDisplayMode? DisplayMode { get { return UIContainerDisplayMode.DisplayOne; } }

		#region Functions

		/// <summary>
		/// Adds the serialized spacing to the base step, so a base step of (100, 0) with spacing
		/// (10, 0) gives (110, 0).
		/// </summary>
		public override Vector2 GetItemDelta(IContainer container, RectTransform item)
		{
			Vector2 delta = base.GetItemDelta(container, item);

			delta += _spacing;

			return delta;
		}

		public override void PlaceElement (ItemBase item, IndexInterval visibleElements, IndexInterval displayedElements, int visibleIndexOffset, float offset)
		{
			int index = Mathf.FloorToInt((displayedElements.LastIndex + displayedElements.FirstIndex) / 2.0f);

			// Signed distance in items from the middle. For example, visible start 2 plus offset 4
			// against middle 5 gives 1, and the fractional offset then slides the item by part of
			// a step.
			int delta = (visibleElements.FirstIndex + visibleIndexOffset) - index;
			
			item.RTransform.localPosition = (delta - offset) * GetItemDelta(item);
		}

		public sealed override void OrderElements<T> (List<T> virtualElements, IndexInterval visibleElements, IndexInterval displayedElements)
		{
			int index = Mathf.FloorToInt((displayedElements.LastIndex + displayedElements.FirstIndex) / 2.0f);

			// List positions are relative to the visible start. Pushing the middle and then each
			// outward pair to the front leaves five items as 4,0,3,1,2, so the middle is the last
			// sibling and is drawn on top.
			virtualElements[index - visibleElements.FirstIndex].RTransform.SetAsFirstSibling();

			int mIndex = index - visibleElements.FirstIndex;
			int pIndex = mIndex;

			while (true)
			{
				mIndex = mIndex - 1;
				pIndex = pIndex + 1;

				bool down = false;
				bool up = false;

				if (mIndex >= 0)
				{
					virtualElements[mIndex].RTransform.SetAsFirstSibling();
				}
				else
				{
					down = true;
				}

				if (pIndex < virtualElements.Count)
				{
					virtualElements[pIndex].RTransform.SetAsFirstSibling();
				}
				else
				{
					up = true;
				}

				if(down && up) break;
			}
		}
		#endregion
	}
}
