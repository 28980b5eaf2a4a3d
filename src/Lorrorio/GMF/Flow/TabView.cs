/*
 * Runs a paged tab view: a ToggleGroup of Tab components picks a page, and a ScrollRect whose
 * content holds one viewport-sized page per active child scrolls to it. Tab selections arrive in
 * OnToggleValueChanged, which tweens the scroll's normalized position to that tab's slot in
 * _tabPositions. Drags are caught by a helper component added to the scroll object, then either
 * driven along the content axis here or handed back to the object under the pointer. On drag end a
 * short, fast swipe moves one tab, otherwise the view snaps to the nearest tab. SetupTabs must run
 * before any index lookup, since it fills the tab arrays and the positions.
 */
using System.Diagnostics;
using DG.Tweening;
using Lorrorio.GMF.Flow.RectTransformExtensions;
using Lorrorio.GMF.Flow.TransformExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Lorrorio.GMF.Flow
{
    [AddComponentMenu("Flow/UI Components/Tab View")]
    public sealed class TabView : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        [SerializeField] private RectTransform _tabsSection;
        [SerializeField] private ScrollRect _scroll;
        [SerializeField] private LayoutDirection _contentDirection;
        /// <summary>
        /// Index into the active tabs that Start selects without a tween.
        /// </summary>
        [SerializeField] private int _startingIndex;
        /// <summary>
        /// Length in seconds of each tab-change tween.
        /// </summary>
        [SerializeField] private float _transitionTime = 0.5f;
        [SerializeField] private float _swipeVelocity = 100f;
        /// <summary>
        /// A drag that ends within _swipeTime seconds and covers more than _swipeVelocity screen
        /// units counts as a swipe; with 0.1 and 100, a 150-unit drag lasting 0.08 s turns one tab.
        /// </summary>
        [SerializeField] private float _swipeTime = 0.1f;

        private Tab[] _activeTabs;
        private Tab[] _allTabs;
        /// <summary>
        /// Normalized scroll position of each active tab, spread evenly over 0..1 in horizontal
        /// terms; GetTabPosition flips it for vertical content.
        /// </summary>
        private float[] _tabPositions;

        /// <summary>
        /// Set when a tween starts and cleared only by that tween's OnComplete.
        /// </summary>
        private bool Tweening { get; set; }
        private Tween CurrentTween { get; set; }
        private TabViewContentLayout ContentLayout { get; set; }
        /// <summary>
        /// Unscaled time and screen position at drag start, read by OnEndDrag for the swipe test.
        /// </summary>
        private float _dragStarted;
        private Vector2 _startDragPosition;

        public enum LayoutDirection
        {
            HorizontalLayout,
            VerticalLayout
        }

        public RectTransform TabsSection
        {
            get { return _tabsSection; }
            set
            {
                _tabsSection = value;
            }
        }

        public LayoutDirection ContentDirection
        {
            get { return _contentDirection; }
            set
            {
                if (_contentDirection != value)
                {
                    _contentDirection = value;
                    UpdateLayout();
                }
            }
        }

        public ScrollRect Scroll
        {
            get { return _scroll; }
            set
            {
                _scroll = value;
            }
        }

        public RectTransform Viewport
        {
            get { return Scroll.viewport; }
            set { Scroll.viewport = value; }
        }

        public RectTransform Content
        {
            get { return Scroll.content; }
            set { Scroll.content = value; }
        }

        public int CurrentIndex { get; private set; }

        /// <summary>
        /// Horizontal 0 is the leftmost page, while vertical 1 is the top page, which is why
        /// GetTabPosition flips values for vertical content.
        /// </summary>
        private float NormalizedPosition
        {
            get
            {
                if (_contentDirection == LayoutDirection.HorizontalLayout)
                    return Scroll.horizontalNormalizedPosition;
                else
                    return Scroll.verticalNormalizedPosition;
            }
            set
            {
                if (_contentDirection == LayoutDirection.HorizontalLayout)
                    Scroll.horizontalNormalizedPosition = value;
                else
                    Scroll.verticalNormalizedPosition = value;
            }
        }

        private float Velocity
        {
            get
            {
                if (_contentDirection == LayoutDirection.HorizontalLayout)
                    return Scroll.velocity.x;
                else
                    return Scroll.velocity.y;
            }
        }

        private int ToggleCount
        {
            get
            {
                return _activeTabs.Length;
            }
        }

        /// <summary>
        /// Clamped, so on the last tab this reselects the current one, and OnToggleValueChanged
        /// ignores it because the index is unchanged.
        /// </summary>
        public void NextTab()
        {
            _activeTabs[Mathf.Clamp(CurrentIndex + 1, 0, _activeTabs.Length - 1)].Selected = true;
        }

        public void PreviousTab()
        {
            _activeTabs[Mathf.Clamp(CurrentIndex - 1, 0, _activeTabs.Length - 1)].Selected = true;
        }

        public void GoToTab(int index)
        {
            _activeTabs[index].Selected = true;
        }

        /// <summary>
        /// Moves with no tween: it selects the tab and snaps NormalizedPosition straight to its
        /// slot.
        /// </summary>
        public void GoToTabImmediate(int index)
        {
            if (index == CurrentIndex)
                return;

            CurrentIndex = index;
            // While the view is inactive it has no active tab: UpdateTabs selects this one when
            // the tabs come back.
            if (index < _activeTabs.Length)
            {
                _activeTabs[CurrentIndex].Selected = true;
                ResetPosition();
            }
        }

        public void ResetPosition()
        {
            NormalizedPosition = GetTabPosition(CurrentIndex);
        }

        private void Start()
        {
            SetupTabs(true);
            // CurrentIndex defaults to 0, so it is set to -1 first; otherwise a starting index of
            // 0 would hit the early return in GoToTabImmediate and no tab would be selected.
            CurrentIndex = -1;
            GoToTabImmediate(_startingIndex);

            ContentLayout = Scroll.content.GetComponentInChildren<TabViewContentLayout>();
            // The trap component on the scroll object receives the drag events and routes them
            // through the private OnBeginDrag, OnDrag and OnEndDrag overloads below.
            _scroll.gameObject.AddComponent<TabViewTrapDragEvents>().TabView = this;
        }

        private void OnToggleValueChanged(int index, bool isSelected)
        {
            // Inactive tabs carry Index -1 from SetupTabs, so their toggles are ignored here.
            if (index < 0)
                return;

            Tab currentTab = _activeTabs[index];

            if (isSelected == false)
            {
                if (currentTab)
                {
                    currentTab.Selected = false;
                }

                return;
            }

            if (index == CurrentIndex)
                return;

            // The running tween is stopped so it does not keep writing NormalizedPosition while
            // the new one runs.
            if (Tweening)
                CurrentTween.Kill();

            int from = CurrentIndex;
            CurrentIndex = index;

            // For a tap, as opposed to a drag or swipe, the content first jumps to the target's
            // neighbour on the side of the old tab, so the tween covers one page whatever the
            // distance. With 4 tabs going from 0 to 3, dir is -1, so it jumps to tab 2 (2/3) and
            // tweens to 1.
            if (Swiping == false && Dragging == false)
            {
                int dir = CurrentIndex - from < 0 ? 1 : -1;
                from = Mathf.Clamp(CurrentIndex + dir, 0, _activeTabs.Length - 1);
                NormalizedPosition = GetTabPosition(from);
                Swiping = false;
            }

            if (currentTab)
            {
                currentTab.Selected = true;
            }

            FireTransition(GetTabPosition(index));
        }

        /// <summary>
        /// Rebuilds the tab arrays, each tab's Index and the tab positions from the tabs section's
        /// direct children; the section needs a ToggleGroup.
        /// </summary>
        public void SetupTabs(bool setCallbacks)
        {
            int index = 0;
            ToggleGroup toggleGroup = _tabsSection.GetComponent<ToggleGroup>();
            // With switch-off disabled, the group keeps one toggle on at all times.
            toggleGroup.allowSwitchOff = false;

            _allTabs = _tabsSection.GetComponentsOnlyInFirstChildren<Tab>(true);
            _activeTabs = _tabsSection.GetComponentsOnlyInFirstChildren<Tab>(false);

            for (int i = 0; i < _allTabs.Length; i++)
            {
                Tab tab = _allTabs[i];
                // Inactive tabs also join the group, so they are already grouped when they become
                // active.
                tab.Toggle.group = toggleGroup;

                // Active tabs get consecutive indices in _allTabs order, and inactive ones get -1.
                if (tab.gameObject.activeInHierarchy)
                {
                    tab.Index = index;
                    index++;
                }
                else
                {
                    tab.Index = -1;
                }

                if (setCallbacks)
                {
                    // These are plain assignments, so a second call with true replaces the
                    // handlers rather than stacking them; UpdateTabs passes false.
                    tab.OnTogglePress = OnToggleValueChanged;
                    tab.Register = UpdateTabs;
                    tab.Unregister = UpdateTabs;
                }
            }

            CalculateTabPositions();
        }

        /// <summary>
        /// Runs when a tab registers or unregisters. It keeps the current tab selected and updates
        /// its new index. If that tab is now inactive, it falls back to the previous tab. A view
        /// whose tabs were all inactive selects its current index again, at its page, once they
        /// are back.
        /// </summary>
        private void UpdateTabs()
        {
            Tab current = null;

            if (CurrentIndex >= 0 && _activeTabs != null && CurrentIndex < _activeTabs.Length)
            {
                current = _activeTabs[CurrentIndex];
                // The current tab is deselected before the rebuild because its index may change or
                // it may now be inactive.
                current.Selected = false;
            }

            SetupTabs(false);

            if (current != null && current.gameObject.activeInHierarchy)
            {
                current.Selected = true;
                CurrentIndex = current.Index;
            }
            else if (current != null && _activeTabs.Length > 0)
            {
                // CurrentIndex still holds the old index, so this picks the one before it in the
                // new array. With active tabs A, B and C and C current, deactivating C leaves A
                // and B, and PreviousTab clamps 1 to select B.
                PreviousTab();
            }
            else if (CurrentIndex >= 0 && CurrentIndex < _activeTabs.Length)
            {
                _activeTabs[CurrentIndex].Selected = true;
                ResetPosition();
            }
        }

        private void CalculateTabPositions()
        {
            var toggleCount = ToggleCount;
            _tabPositions = new float[toggleCount];

            int index = 0;

            for (int i = index; i < toggleCount; i++)
            {
                // Tab i sits at i / (count - 1): 4 tabs give 0, 1/3, 2/3 and 1. A single tab sits
                // at 0, and no tabs give an empty array.
                _tabPositions[index] = toggleCount > 1 ? i * (1f / (toggleCount - 1)) : 0f;
                index += 1;
            }
        }

        private void FireTransition(float to)
        {
            Tweening = true;

            // SetUpdate(Normal, true) runs the tween on unscaled time, so it still plays while
            // Time.timeScale is 0.
            CurrentTween = DOTween.To(() => NormalizedPosition, x => NormalizedPosition = x, to, _transitionTime).SetUpdate(UpdateType.Normal, true).OnComplete(() =>
            {
                Tweening = false;
            });
        }

        private int ActiveChildCount(Transform transform)
        {
            int ret = transform.childCount;

            for (int i = 0; i < transform.childCount; ++i)
            {
                if (transform.GetChild(i).gameObject.activeInHierarchy == false)
                    ret--;
            }

            return ret;
        }

        /// <summary>
        /// Sizes the content to hold one page per active child along the layout axis, and locks the
        /// ScrollRect to that axis.
        /// </summary>
        public void UpdateLayout()
        {
            if (Scroll == null || Content == null || Viewport == null)
            {
                return;
            }

            Content.FillParent();

            // The rect is read before the offsets below change, so the multiplication uses the
            // single-page size that FillParent left.
            Rect rect = Content.rect;

            int childrenCount = ActiveChildCount(Content);

            switch (_contentDirection)
            {
                case LayoutDirection.HorizontalLayout:
                    Scroll.horizontal = true;
                    Scroll.vertical = false;
                    // With an 800-wide page and 3 active children, offsetMax.x is 1600, so the
                    // content spans 2400, or three pages.
                    Content.offsetMax = Vector2.right * rect.width * (childrenCount - 1);
                    Content.offsetMin = Vector2.zero;
                    break;
                case LayoutDirection.VerticalLayout:
                    Scroll.horizontal = false;
                    Scroll.vertical = true;
                    // Vertical content grows downward from the top edge, matching the flipped
                    // positions in GetTabPosition.
                    Content.offsetMin = Vector2.down * rect.height * (childrenCount - 1);
                    Content.offsetMax = Vector2.zero;
                    break;
            }

            // Every child gets FillParent, whether active or not.
            for (int i = 0; i < Content.childCount; i++)
            {
                RectTransform child = Content.GetChild(i) as RectTransform;

                child.FillParent();
            }
        }

        private float GetTabPosition(int tabIndex)
        {
            // This returns 0 until SetupTabs has filled the positions.
            if (_tabPositions == null)
            {
                return 0;
            }

            float normalized = _tabPositions[tabIndex];

            // With 4 vertical tabs, tab 1 maps to 1 - 1/3 = 2/3, because vertical normalized
            // position 1 is the top.
            return (_contentDirection == LayoutDirection.VerticalLayout) ? 1 - normalized : normalized;
        }

        /// <summary>
        /// Dragging spans drag begin to drag end, and Swiping covers the tab change made by a
        /// swipe. Either one makes OnToggleValueChanged skip its pre-jump. CurrentDragger is chosen
        /// at drag begin and receives the rest of that drag.
        /// </summary>
        private bool Swiping;
        private bool Dragging;
        private GameObject CurrentDragger;

        /// <summary>
        /// Picks the drag's owner from the first delta. Movement along the content axis, or an
        /// exact tie, is driven here. Movement across it is resent to the object under the pointer,
        /// so an enclosing scroller on the other axis can take it.
        /// </summary>
        private void OnBeginDrag(PointerEventData aEventData, TabViewTrapDragEvents dragger)
        {
            Vector2 delta = aEventData.delta;

            var absX = Mathf.Abs(delta.x);
            var absY = Mathf.Abs(delta.y);

            if (absX == absY)
            {
                CurrentDragger = _scroll.gameObject;

                OnBeginDrag(aEventData);
            }
            else if (absX > absY)
            {
                if (ContentDirection == LayoutDirection.HorizontalLayout)
                {
                    dragger.enabled = true;
                    CurrentDragger = _scroll.gameObject;
                    OnBeginDrag(aEventData);
                }
                else
                {
                    CurrentDragger = aEventData.pointerDrag;
                    // The trap is disabled for the resend so that ExecuteHierarchy does not
                    // deliver the event back to it, and it is re-enabled right after.
                    dragger.enabled = false;
                    ExecuteEvents.ExecuteHierarchy(CurrentDragger, aEventData, ExecuteEvents.beginDragHandler);

                    dragger.enabled = true;
                }
            }
            else
            {
                if (ContentDirection == LayoutDirection.VerticalLayout)
                {
                    dragger.enabled = true;
                    CurrentDragger = _scroll.gameObject;
                    OnBeginDrag(aEventData);
                }
                else
                {
                    CurrentDragger = aEventData.pointerDrag;
                    dragger.enabled = false;
                    ExecuteEvents.ExecuteHierarchy(CurrentDragger, aEventData, ExecuteEvents.beginDragHandler);

                    dragger.enabled = true;
                }
            }
        }

        private void OnDrag(PointerEventData aEventData, TabViewTrapDragEvents dragger)
        {
            // Later events of the same drag follow the owner chosen at begin.
            if (CurrentDragger == _scroll.gameObject)
            {
                OnDrag(aEventData);
            }
            else
            {
                dragger.enabled = false;
                ExecuteEvents.ExecuteHierarchy(CurrentDragger, aEventData, ExecuteEvents.dragHandler);
                dragger.enabled = true;
            }
        }

        private void OnEndDrag(PointerEventData aEventData, TabViewTrapDragEvents dragger)
        {
            if (CurrentDragger == _scroll.gameObject)
            {
                OnEndDrag(aEventData);
            }
            else
            {
                dragger.enabled = false;
                ExecuteEvents.ExecuteHierarchy(CurrentDragger, aEventData, ExecuteEvents.endDragHandler);
                dragger.enabled = true;
            }
        }

        /// <summary>
        /// The event is marked used, and the cross-axis delta is zeroed so the ScrollRect moves
        /// only along the content axis. Any running tween is killed so the finger takes over.
        /// </summary>
        public void OnBeginDrag(PointerEventData aEventData)
        {
            aEventData.Use();
            Dragging = true;

            if (ContentDirection == LayoutDirection.HorizontalLayout)
            {
                aEventData.delta = new Vector2(aEventData.delta.x, 0);
            }
            else
            {
                aEventData.delta = new Vector2(0, aEventData.delta.y);
            }

            _scroll.OnBeginDrag(aEventData);

            if (Tweening)
                CurrentTween.Kill();

            _dragStarted = Time.unscaledTime;
            _startDragPosition = aEventData.position;
        }

        public void OnDrag(PointerEventData aEventData)
        {
            aEventData.Use();
            if (ContentDirection == LayoutDirection.HorizontalLayout)
            {
                aEventData.delta = new Vector2(aEventData.delta.x, 0);
            }
            else
            {
                aEventData.delta = new Vector2(0, aEventData.delta.y);
            }

            _scroll.OnDrag(aEventData);
        }

        public void OnEndDrag(PointerEventData aEventData)
        {
            aEventData.Use();
            if (ContentDirection == LayoutDirection.HorizontalLayout)
            {
                aEventData.delta = new Vector2(aEventData.delta.x, 0);
            }
            else
            {
                aEventData.delta = new Vector2(0, aEventData.delta.y);
            }

            _scroll.OnEndDrag(aEventData);

            // The swipe test compares elapsed unscaled time and straight-line screen distance
            // against the two serialized thresholds.
            float downPeriod = Time.unscaledTime - _dragStarted;
            Vector2 swipeDistance = aEventData.position - _startDragPosition;

            if (downPeriod < _swipeTime && swipeDistance.magnitude > _swipeVelocity)
            {
                // The ScrollRect's inertia is cleared so it does not keep moving the content
                // against the tab tween.
                Scroll.velocity = Vector2.zero;
                float swipeSpeed = 0;

                // A positive value, meaning the finger moved right or down, goes to the previous
                // tab. Negating y makes a downward drag count as positive.
                if (_contentDirection == LayoutDirection.HorizontalLayout)
                {
                    swipeSpeed = swipeDistance.x;
                }
                else
                {
                    swipeSpeed = -swipeDistance.y;
                }

                Swiping = true;

                if (swipeSpeed > 0)
                {
                    PreviousTab();
                }
                else
                {
                    NextTab();
                }

                // The toggle change above skipped the pre-jump in OnToggleValueChanged; the flags
                // are cleared so a later press gets it again.
                Swiping = false;
                Dragging = false;
                return;
            }

            float currentPosition = NormalizedPosition;
            int index = 0;
            float minDistance = float.MaxValue;

            // Finds the tab slot nearest to the current position, and ties go to the lower index.
            // With 3 tabs at 0, 0.5 and 1 and the position at 0.3, the distances are 0.3, 0.2 and
            // 0.7, so tab 1 wins.
            for (int i = 0; i < _tabPositions.Length; i++)
            {
                float tabPosition = GetTabPosition(i);
                float distance = Mathf.Abs(tabPosition - currentPosition);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    index = i;
                }
            }

            float to = GetTabPosition(index);

            // If the snap target is already current, the view only tweens back to its slot.
            // Otherwise the tab is selected while Dragging is still true, so the change tweens
            // from where the drag left the content, with no pre-jump.
            if (CurrentIndex == index)
            {
                FireTransition(to);
            }
            else
            {
                GoToTab(index);
            }

            Dragging = false;
        }

        [Conditional("UNITY_ASSERTIONS")]
        private void VerifyTabIndex(int index)
        {
            int toggleCount = TabsSection.GetComponentsOnlyInFirstChildren<Tab>(false).Length;
        }

        // Checks that tabs are correclty setup
        [Conditional("UNITY_ASSERTIONS")]
        private void VerifyTabViewIntegrity()
        {
            // Sections check
            int tabCount = TabsSection.childCount;

            for (int i = 0; i < TabsSection.childCount; ++i)
            {
                Transform child = TabsSection.GetChild(i);

                if (child.gameObject.activeInHierarchy == false)
                {
                    tabCount--;
                    continue;
                }
            }

            // Child check
            int tabChildCount = Content.childCount;

            for (int i = 0; i < Content.childCount; ++i)
            {
                if (Content.GetChild(i).gameObject.activeInHierarchy == false)
                {
                    tabChildCount--;
                    continue;
                }
            }
        }

        /// <summary>
        /// Added to the scroll object at Start so it receives that object's drag events and passes
        /// each one, along with itself, to the owning TabView.
        /// </summary>
        private class TabViewTrapDragEvents : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
        {
            public TabView TabView { get; set; }
            public bool IsActive { get; set; }

            public void OnBeginDrag(PointerEventData aEventData)
            {
                TabView.OnBeginDrag(aEventData, this);
            }

            public void OnEndDrag(PointerEventData aEventData)
            {
                TabView.OnEndDrag(aEventData, this);
            }

            public void OnDrag(PointerEventData aEventData)
            {
                TabView.OnDrag(aEventData, this);
            }

            private void OnEnable()
            {
                IsActive = true;
            }

            private void OnDisable()
            {
                IsActive = false;
            }
        }
    }
}
