/*
 * Holds the settings shared by scrolling item containers: content root, layout policy, display,
 * direction, drag and selection modes, elasticity, deceleration, drag rate and border clamping.
 * Direction, drag, display and selection modes are Overridable values. RebindDrivenProperties
 * fills their Override from the assigned PositionPolicy, and changing the policy through
 * Positioning resets the virtual elements before rebinding. Navigation, click handling and the
 * element reset are abstract. Invalidate records a pending refresh in two flags for derived
 * classes to act on.
 */
using System;
using System.Linq;


using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lorrorio.GMF.Flow
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class UIContainerBase : MonoBehaviour, IContainer
    {
        [SerializeField]
        private RectTransform _contentRoot;

        [SerializeField]
        private PositionPolicy _positioning;

        [Serializable]
        public class OverridableDisplayMode : Overridable<UIContainerDisplayMode> { }

        [SerializeField]
        private OverridableDisplayMode _displayMode = new OverridableDisplayMode();

        /// <summary>
        /// The MaxVisibleCount setter raises this to at least 3, and OnValidate routes inspector
        /// edits through that setter.
        /// </summary>
        [SerializeField]
        private int _maxVisibleCount = 3;

        [Serializable]
        public class OverridableDirection : Overridable<Vector2> { }

        [SerializeField]
        [UnitDirection("_value")]
        private OverridableDirection _direction = new OverridableDirection();

        [Serializable]
        public class OverridableDrag : Overridable<UIDragMode> { }

        [SerializeField]
        private OverridableDrag _dragMode = new OverridableDrag();

        [SerializeField]
        private float _elasticity = 0.1f;

        [SerializeField]
        private float _decelerationRate = 0.135f;

        [SerializeField]
        private float _dragRate = 1f;

        [SerializeField]
        private BorderClampStyle _borderClamp;

        [Serializable]
        public class OverridableSelectionMode : Overridable<UISelectionMode> { }
        [SerializeField]
        private OverridableSelectionMode _selectionMode = new OverridableSelectionMode();

        public RectTransform RTransform { get { return transform as RectTransform; } }

        public RectTransform ContentRoot
        {
            get { return _contentRoot; }
            set { _contentRoot = value; }
        }

        public PositionPolicy Positioning
        {
            get { return _positioning; }
            set
            {
                // Only a different policy triggers any work. The virtual elements are reset first,
                // and then the overrides are rebound from the new policy.
                if (_positioning != value)
                {
                    _positioning = value;
                    ResetVirtualElements();
                    RebindDrivenProperties();
                }
            }
        }

        public UIContainerDisplayMode DisplayMode
        {
            get { return _displayMode.Get(); }
            set { _displayMode.Set(value); }
        }

        public int MaxVisibleCount
        {
            get { return _maxVisibleCount; }
            // Values below 3 become 3, so setting 1 stores 3.
            set { _maxVisibleCount = Mathf.Max(value, 3); }
        }

        public Vector2 Direction
        {
            get { return _direction.Get(); }
            // The direction is stored normalized, so (2, 0) is kept as (1, 0). PositionPolicy's
            // default item step scales the rect size by this direction.
            set { _direction.Set(value.normalized); }
        }

        public UIDragMode Drag
        {
            get { return _dragMode.Get(); }
            set { _dragMode.Set(value); }
        }

        public float Elasticity
        {
            get { return _elasticity; }
            set { _elasticity = value; }
        }

        public float DecelerationRate
        {
            get { return _decelerationRate; }
            set { _decelerationRate = value; }
        }

        public float DragRate
        {
            get { return _dragRate; }
            set { _dragRate = value; }
        }

        public BorderClampStyle BorderClamp
        {
            get { return _borderClamp; }
            set { _borderClamp = value; }
        }

        public UISelectionMode Selection
        {
            get { return _selectionMode.Get(); }
            set { _selectionMode.Set(value); }
        }

        protected bool Invalidated { get; set; }

        protected bool ForceAssign { get; set; }

        public void Invalidate(bool forceAssign = false)
        {
            Invalidated = true;
            // ForceAssign is OR-ed in, so a later Invalidate() call without the flag keeps an
            // earlier forced request set.
            ForceAssign |= forceAssign;
        }

        public abstract void OnItemClicked(ItemBase item, PointerEventData eventData);

        public abstract void GoToElement(int index);
        public abstract void GoToElementImmediate(int index);

        public abstract void Previous();
        public abstract void PreviousImmediate();
        public abstract void Previous(int offset);
        public abstract void PreviousImmediate(int offset);

        public abstract void Next();
        public abstract void NextImmediate();
        public abstract void Next(int offset);
        public abstract void NextImmediate(int offset);

        protected abstract void ResetVirtualElements();

        public void RebindDrivenProperties()
        {
            // Without a policy, all four overrides are cleared so that none survive from a
            // previously assigned policy.
            if (_positioning == null)
            {
                _direction.Override = null;
                _dragMode.Override = null;
                _displayMode.Override = null;
                _selectionMode.Override = null;
                return;
            }

			// Any policy property that returns null leaves the matching setting with no override.
			_direction.Override = _positioning.Direction;
            _dragMode.Override = _positioning.Drag;
            _displayMode.Override = _positioning.DisplayMode;
            _selectionMode.Override = _positioning.SelectionMode;
        }

        protected virtual void OnValidate()
        {
            // Passing the serialized value through the setter enforces the minimum of 3 after
            // inspector edits.
            MaxVisibleCount = _maxVisibleCount;
        }
    }
}
