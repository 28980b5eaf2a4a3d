/*
 * Base for the layout policies that a container consults to place its items. The nullable
 * properties are values a policy imposes on the container, and null means it imposes none. The
 * step between neighbouring items comes from GetItemDelta, which by default fits the item's rect
 * along the container's direction. Subclasses implement PlaceElement to set each item's local
 * position.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    public abstract class PositionPolicy : MonoBehaviour
    {
        public virtual Vector2? Direction
        {
            get { return null; }
        }

        public virtual UIDragMode? Drag
        {
            get { return null; }
        }

        public virtual UIContainerDisplayMode? DisplayMode
        {
            get { return null; }
        }

        public virtual UISelectionMode? SelectionMode { get { return null; } }

        /// <summary>
        /// Forwards to the virtual container-and-rect overload, so a subclass override of that
        /// overload also governs this call.
        /// </summary>
        public virtual Vector2 GetItemDelta(ItemBase item)
        {
            return GetItemDelta(item.Container, item.RTransform);
        }

        public virtual int ItemMultiplier() { return 1; }

        public static Vector2 GetDefaultItemDelta(IContainer container, RectTransform rt)
        {
            var delta = Vector2.zero;
            var dir = container.Direction;
            var size = rt.rect.size;
            // Near-zero components snap to zero, so an almost axis-aligned direction takes the
            // axis case below.
            if (Mathf.Abs(dir.x) < 0.001f)
            {
                dir.x = 0;
            }
            if (Mathf.Abs(dir.y) < 0.001f)
            {
                dir.y = 0;
            }

            if (dir.x == 0 || dir.y == 0)
            {
                delta.x = size.x * dir.x;
                delta.y = size.y * dir.y;
                return delta;
            }

            // For a diagonal, the step runs along the direction until it reaches the rect's edge.
            // Example: direction (0.8, 0.6) and size 100×200 give a ratio of 0.75, which is below
            // the size ratio of 2, so the step is (100, 75).
            var ratio = Mathf.Abs(dir.y / dir.x);
            var invRatio = Mathf.Abs(dir.x / dir.y);

            var sizeRatio = Mathf.Abs(size.y / size.x);

            var w = size.x;
            var h = size.y;

            // With a 45° direction the shorter side sets both components, so a 100×50 item steps
            // (50, 50).
            if (w < h && ratio == 1)
            {
                delta.x = w;
                delta.y = w;
            }
            else if (w > h && ratio == 1)
            {
                delta.x = h;
                delta.y = h;
            }
            else if (ratio == sizeRatio)
            {
                delta.x = w;
                delta.y = h;
            }
            else if (ratio < sizeRatio)
            {
                delta.x = size.x;
                delta.y = size.x * ratio;
            }
            else
            {
                delta.x = size.y * invRatio;
                delta.y = size.y;
            }

            // The signs are restored here because the branches above work on magnitudes only.
            delta.x *= Mathf.Sign(dir.x);
            delta.y *= Mathf.Sign(dir.y);
            return delta;
        }

        public virtual Vector2 GetItemDelta(IContainer container, RectTransform rt)
        {
            return GetDefaultItemDelta(container, rt);
        }

        /// <summary>
        /// The default does nothing.
        /// </summary>
        public virtual void OrderElements<T>(List<T> virtualElements, IndexInterval visibleElements, IndexInterval displayedElements)
            where T : ItemBase { }

        public abstract void PlaceElement(ItemBase item, IndexInterval visibleElements, IndexInterval displayedElements, int visibleIndexOffset, float offset);
    }
}
