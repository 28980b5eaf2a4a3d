/*
 * Scrolls a virtualised list in which a fractional position, counted in steps, is the only scroll
 * state. Drags, GoToElement, Next and Previous only change _position, _velocity or _target and
 * then call Invalidate. LateUpdate advances the position with Move and, when the container is
 * invalidated, runs Layout. Layout maps the position to an index interval, keeps the elements
 * already showing an index in it, recycles the rest from a pool, and lets the PositionPolicy place
 * and order them. Start must run first, because step sizes are measured on Template and Layout
 * does nothing until Template exists.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Shows a list of TData through TItem virtual elements under ContentRoot: only the items in view
    /// exist, placed by the PositionPolicy and reused as the content scrolls. The scroll position counts
    /// steps along Direction (rows of ItemMultiplier items); DisplayAll starts the view at it, DisplayOne
    /// centres the item at it with MaxVisibleCount items around. A drag moves it; then it glides and slows
    /// by DecelerationRate (Velocity) or settles on the nearest item (SnapToClosest), and past a border it
    /// springs back within Elasticity seconds (Elastic) or stops there (Clamped).
    /// </summary>
    public abstract class UIContainer<TData, TItem> : UIContainerBase, IBeginDragHandler, IDragHandler, IEndDragHandler
        where TItem : ItemBase
    {
        /// <summary>
        /// Cloned both for Template and for every pooled element that NewElement makes.
        /// </summary>
        [SerializeField]
        private TItem _virtualElementPrefab;

        /// <summary>
        /// Backing list for Data. An element's Index is a position in this list, and Layout never
        /// shows an index outside 0 to Count - 1.
        /// </summary>
        private readonly List<TData> _data = new List<TData>();
        /// <summary>
        /// Selected positions in _data. SetSelected stores any index, and Layout copies membership
        /// to each shown element's Selected flag.
        /// </summary>
        private readonly HashSet<int> _selected = new HashSet<int>();
        /// <summary>
        /// Every element NewElement has made, whether shown or spare. Template is not in it, so
        /// Layout never reuses or hides Template and ResetVirtualElements does not destroy it.
        /// </summary>
        private readonly List<TItem> _elements = new List<TItem>();
        /// <summary>
        /// The elements the last Layout showed, in ascending index order, as they are handed to
        /// OrderElements.
        /// </summary>
        private readonly List<TItem> _visible = new List<TItem>();

        /// <summary>
        /// Its fraction shifts elements between steps. It can leave the range 0 to MaxPosition
        /// during a drag unless BorderClamp is Clamped, and also when MaxPosition shrinks; Move
        /// then brings it back.
        /// </summary>
        private float _position;
        /// <summary>
        /// Glide speed in steps per second, left by OnDrag and decayed by Move. It only acts while
        /// _target is null and the position is within bounds.
        /// </summary>
        private float _velocity;
        /// <summary>
        /// The step Move eases toward, or null when scrolling freely.
        /// </summary>
        private float? _target;
        /// <summary>
        /// True between OnBeginDrag and OnEndDrag. While it is set, LateUpdate skips Move, so only
        /// the pointer changes the position.
        /// </summary>
        private bool _dragging;

        public TItem VirtualElementPrefab
        {
            get { return _virtualElementPrefab; }
        }

        /// <summary>
        /// An inactive copy of the prefab under ContentRoot, sized as the elements are, for measuring.
        /// </summary>
        public TItem Template { get; private set; }

        public IList<TData> Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Replaces the data; the selection is cleared and every element assigned again.
        /// </summary>
        public void Set(TData[] data)
        {
            _data.Clear();
            _data.AddRange(data);
            // Selected indices point into the old data, so they are dropped along with it.
            _selected.Clear();
            Invalidate(true);
        }

        /// <summary>
        /// With SingleSelection, selecting an item deselects the others.
        /// </summary>
        public void SetSelected(int index, bool selected)
        {
            if (!selected)
            {
                _selected.Remove(index);
            }
            else
            {
                if (Selection == UISelectionMode.SingleSelection)
                {
                    _selected.Clear();
                }
                _selected.Add(index);
            }
            // Forced invalidation makes Assign run for every shown item, and Layout sets the new
            // Selected flag before it assigns.
            Invalidate(true);
        }

        public TData GetFirstSelectedOrDefault()
        {
            // Scans in data order, so the lowest selected index wins. Selected indices at or past
            // Count are never reached, and with nothing selected the result is default(TData).
            for (int i = 0; i < _data.Count; ++i)
            {
                if (_selected.Contains(i))
                {
                    return _data[i];
                }
            }
            return default(TData);
        }

        protected virtual void DoAwake() { }

        protected virtual void DoStart() { }

        protected virtual void DoOnItemClicked(ItemBase item) { }

        /// <summary>
        /// Shows the data at index on the item; called when an item takes a new index or all are
        /// invalidated with forceAssign.
        /// </summary>
        protected virtual void Assign(TItem item, int index) { }

        private void Awake()
        {
            // A policy set in the inspector wins; otherwise the one on this GameObject is used.
            if (Positioning == null)
            {
                Positioning = GetComponent<PositionPolicy>();
            }
            RebindDrivenProperties();
            DoAwake();
        }

        private void Start()
        {
            // Made before DoStart so overrides can already measure with it. It stays inactive and
            // out of _elements, so it is never shown.
            Template = Instantiate(_virtualElementPrefab, ContentRoot, false);
            Template.Container = this;
            Template.gameObject.SetActive(false);
            DoStart();
            // Forced invalidation and an immediate Layout fill the view in the first frame,
            // instead of waiting for LateUpdate.
            Invalidate(true);
            Layout();
        }

        private void LateUpdate()
        {
            if (!_dragging)
            {
                // Unscaled time keeps gliding and spring-back running when Time.timeScale is 0.
                Move(Time.unscaledDeltaTime);
            }
            if (Invalidated)
            {
                Layout();
            }
        }

        public override void OnItemClicked(ItemBase item, PointerEventData eventData)
        {
            DoOnItemClicked(item);
        }

        #region Scrolling

        private int PerStep
        {
            // Never below 1, so divisions by it stay defined. A policy that gives 3 makes each
            // step a row of 3 items.
            get { return Mathf.Max(Positioning.ItemMultiplier(), 1); }
        }

        private float StepLength
        {
            get
            {
                // The item spacing projected on Direction: a delta of (0, -120) with Direction (0,
                // 1) gives 120. A zero spacing falls back to 1 so the divisions by it stay finite.
                float length = Mathf.Abs(Vector2.Dot(Positioning.GetItemDelta(Template), Direction));
                return length > 0f ? length : 1f;
            }
        }

        /// <summary>
        /// How many steps ContentRoot holds along Direction.
        /// </summary>
        private float StepsInView
        {
            get
            {
                Vector2 size = ContentRoot.rect.size;
                // A 500-unit-high root with Direction (0, 1) and a step of 120 gives 500 / 120 ≈
                // 4.17.
                return (Mathf.Abs(size.x * Direction.x) + Mathf.Abs(size.y * Direction.y)) / StepLength;
            }
        }

        private float MaxPosition
        {
            get
            {
                if (DisplayMode == UIContainerDisplayMode.DisplayOne)
                {
                    // In DisplayOne the position is an item index, so it ends at the last item;
                    // empty data gives 0.
                    return Mathf.Max(_data.Count - 1, 0);
                }
                // Rows needed, rounded up, minus the rows the view holds. For example, 10 items at
                // 3 per step make 4 steps, and with 2.5 steps in view the end is 1.5; content that
                // fits gives 0.
                int steps = Mathf.CeilToInt(_data.Count / (float)PerStep);
                return Mathf.Max(steps - StepsInView, 0f);
            }
        }

        private int CurrentStep
        {
            // The pending target comes first, so calling Next twice during an animation moves two
            // steps from where the first call was heading.
            get { return Mathf.RoundToInt(_target ?? _position); }
        }

        private void GoToStep(float step, bool immediate)
        {
            // Clamping keeps the position unchanged when Next is called at the end or Previous at
            // 0.
            step = Mathf.Clamp(step, 0f, MaxPosition);
            _velocity = 0f;
            // An immediate jump clears the target and sets the position directly; otherwise Move
            // eases toward the target.
            _target = immediate ? (float?)null : step;
            if (immediate)
            {
                _position = step;
            }
            Invalidate();
        }

        /// <summary>
        /// Integer division turns an item index into its step: index 7 at 3 per step goes to step
        /// 2.
        /// </summary>
        public override void GoToElement(int index) { GoToStep(index / PerStep, false); }

        public override void GoToElementImmediate(int index) { GoToStep(index / PerStep, true); }

        public override void Previous() { Previous(1); }

        public override void PreviousImmediate() { PreviousImmediate(1); }

        public override void Previous(int offset) { GoToStep(CurrentStep - offset, false); }

        public override void PreviousImmediate(int offset) { GoToStep(CurrentStep - offset, true); }

        public override void Next() { Next(1); }

        public override void NextImmediate() { NextImmediate(1); }

        public override void Next(int offset) { GoToStep(CurrentStep + offset, false); }

        public override void NextImmediate(int offset) { GoToStep(CurrentStep + offset, true); }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            _dragging = true;
            // Any running animation or glide is cancelled, so the pointer alone moves the content.
            _target = null;
            _velocity = 0f;
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            // Pointer movement along Direction, converted to steps, scaled by DragRate and
            // negated. With a step of 120 and DragRate 1, a 60-unit move along Direction lowers
            // the position by 0.5.
            float steps = -Vector2.Dot(eventData.delta, Direction) / StepLength * DragRate;
            float max = MaxPosition;
            if (BorderClamp == BorderClampStyle.Clamped)
            {
                // Only the part of the move that keeps the position within 0 to max is applied.
                steps = Mathf.Clamp(_position + steps, 0f, max) - _position;
            }
            else if (_position < 0f || _position > max)
            {
                // Past a border the content follows the pointer at half the pace.
                steps *= 0.5f;
            }
            _position += steps;
            // Skipped when no time has passed, since the speed would divide by zero.
            if (Time.unscaledDeltaTime > 0f)
            {
                // Blends half the old velocity with this frame's speed, so one jerky frame does
                // not decide the glide after release.
                _velocity = Mathf.Lerp(_velocity, steps / Time.unscaledDeltaTime, 0.5f);
            }
            Invalidate();
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            _dragging = false;
            // Snapping targets the nearest whole step, which GoToStep clamps. In other modes the
            // velocity from OnDrag keeps the content gliding in Move.
            if (Drag == UIDragMode.SnapToClosest)
            {
                GoToStep(Mathf.Round(_position), false);
            }
        }

        private void Move(float dt)
        {
            float max = MaxPosition;
            float? goal = _target;
            // With no target and the position outside the bounds, the nearest border becomes the
            // goal. This is what springs the content back after an elastic drag or after
            // MaxPosition drops.
            if (goal == null && (_position < 0f || _position > max))
            {
                goal = Mathf.Clamp(_position, 0f, max);
            }
            if (goal.HasValue)
            {
                _velocity = 0f;
                // Each frame covers dt / Elasticity of the remaining distance: with Elasticity 0.2
                // and dt 0.02 that is 10%. Mathf.Lerp clamps the fraction to 1, and an Elasticity
                // of 0 or less jumps straight to the goal.
                _position = Elasticity > 0f ? Mathf.Lerp(_position, goal.Value, dt / Elasticity) : goal.Value;
                // Within 0.001 of the goal, the position lands exactly on it and the target ends,
                // so Move stops invalidating.
                if (Mathf.Abs(_position - goal.Value) < 0.001f)
                {
                    _position = goal.Value;
                    _target = null;
                }
                Invalidate();
            }
            else if (_velocity != 0f)
            {
                // DecelerationRate is the fraction of speed kept per second, whatever the frame
                // rate: 0.1 leaves 10% after one second. Speeds under 0.01 steps per second then
                // stop.
                _velocity *= Mathf.Pow(DecelerationRate, dt);
                if (Mathf.Abs(_velocity) < 0.01f)
                {
                    _velocity = 0f;
                }
                _position += _velocity * dt;
                // Clamped content stops dead at a border; otherwise the next Move springs it back.
                if (BorderClamp == BorderClampStyle.Clamped && (_position < 0f || _position > max))
                {
                    _position = Mathf.Clamp(_position, 0f, max);
                    _velocity = 0f;
                }
                Invalidate();
            }
        }

        #endregion

        #region Virtual elements

        protected override void ResetVirtualElements()
        {
            foreach (TItem element in _elements)
            {
                if (element)
                {
                    Destroy(element.gameObject);
                }
            }
            _elements.Clear();
            _visible.Clear();
            // The next Layout builds fresh elements from the prefab and assigns them all.
            Invalidate(true);
        }

        /// <summary>
        /// Shows the items in view: an element that already shows its index keeps it, the others are
        /// taken from the elements out of view (or made) and assigned; all are placed by the policy.
        /// </summary>
        private void Layout()
        {
            // Both flags are read and cleared up front, so they are cleared even when the early
            // return below skips the layout.
            bool force = ForceAssign;
            Invalidated = false;
            ForceAssign = false;
            if (Positioning == null || Template == null)
            {
                return;
            }

            // Splits the position into a whole step and a fraction: 2.4 gives step 2 and offset
            // 0.4, and -0.3 gives step -1 and offset 0.7.
            int step = Mathf.FloorToInt(_position);
            float offset = _position - step;
            IndexInterval displayed;
            if (DisplayMode == UIContainerDisplayMode.DisplayOne)
            {
                // Centred on the step: MaxVisibleCount 5 at step 7 gives 5 to 9. An even count
                // such as 4 gives the same 5 items, because both halves round down.
                displayed = new IndexInterval(step - MaxVisibleCount / 2, step + MaxVisibleCount / 2);
            }
            else
            {
                // Covers whole rows from the current one through one more than the view holds,
                // including the partial row the offset reveals. For example, step 2 with 3 per
                // step and 4.17 steps in view gives 6 to 23.
                displayed = new IndexInterval(step * PerStep, (step + Mathf.CeilToInt(StepsInView) + 1) * PerStep - 1);
            }
            // Clipped to the data; with no data the last index is -1, below the first, and nothing
            // is shown.
            IndexInterval visible = new IndexInterval(Mathf.Max(displayed.FirstIndex, 0), Mathf.Min(displayed.LastIndex, _data.Count - 1));

            Dictionary<int, TItem> shown = new Dictionary<int, TItem>();
            Stack<TItem> spare = new Stack<TItem>();
            foreach (TItem element in _elements)
            {
                // An active element already showing an in-range index keeps it. A second element
                // with the same index, and every inactive or out-of-range element, becomes spare.
                if (element.gameObject.activeSelf && element.Index >= visible.FirstIndex && element.Index <= visible.LastIndex && !shown.ContainsKey(element.Index))
                {
                    shown[element.Index] = element;
                }
                else
                {
                    spare.Push(element);
                }
            }

            _visible.Clear();
            for (int i = visible.FirstIndex; i <= visible.LastIndex; ++i)
            {
                TItem item;
                bool assign = force;
                // An element taking a new index must be assigned; forced invalidation assigns the
                // kept elements too.
                if (!shown.TryGetValue(i, out item))
                {
                    item = spare.Count > 0 ? spare.Pop() : NewElement();
                    assign = true;
                }
                item.Index = i;
                item.Selected = _selected.Contains(i);
                item.gameObject.SetActive(true);
                if (assign)
                {
                    Assign(item, i);
                }
                _visible.Add(item);
                // The policy gets the item's place within the visible run, both intervals and the
                // sub-step offset.
                Positioning.PlaceElement(item, visible, displayed, i - visible.FirstIndex, offset);
            }
            // Unused spares are only deactivated; they stay in _elements for later layouts.
            foreach (TItem element in spare)
            {
                element.gameObject.SetActive(false);
            }
            if (_visible.Count > 0)
            {
                Positioning.OrderElements(_visible, visible, displayed);
            }
        }

        private TItem NewElement()
        {
            TItem element = Instantiate(_virtualElementPrefab, ContentRoot, false);
            element.Container = this;
            _elements.Add(element);
            return element;
        }

        #endregion
    }
}
