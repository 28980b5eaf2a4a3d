/*
 * Fixes a container to a downward, velocity-dragged, single-selection list that displays every
 * item, and adds a configurable gap between rows.
 */
using UnityEngine;

using Lorrorio.GMF.Flow.RectTransformExtensions;

using RTrans = UnityEngine.RectTransform;

namespace Lorrorio.GMF.Flow
{
  public class DropdownPolicy : PositionPolicy
  {
    public sealed override Vector2? Direction { get { return Vector2.down; } }
    public sealed override UIDragMode? Drag { get { return UIDragMode.Velocity; } }
    public sealed override UIContainerDisplayMode? DisplayMode { get { return UIContainerDisplayMode.DisplayAll; } }
    public sealed override UISelectionMode? SelectionMode { get { return UISelectionMode.SingleSelection; } }


    [SerializeField]
    private float _spacing = 0;
    public float Spacing {
      get { return _spacing; }
      set { _spacing = value; }
    }

    /// <summary>
    /// Direction.y is -1, so a spacing of 10 turns a base delta y of -50 into -60.
    /// </summary>
    public sealed override Vector2 GetItemDelta(IContainer controller, RTrans item) {
      var res = base.GetItemDelta(controller, item);
      res.y += _spacing * Direction.Value.y;
      return res;
    }

    public sealed override void PlaceElement(ItemBase item, IndexInterval visibleElements, IndexInterval displayedElements, int visibleIndex, float offset) {
      var rt = item.RTransform;
      var delta = GetItemDelta(item);
      // An item at visible index 2 with offset 0.5 and delta (0, -60) is placed at (0, -90).
      rt.localPosition = (visibleIndex - offset) * delta;
    }
  }
}
