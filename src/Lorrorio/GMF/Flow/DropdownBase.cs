/*
 * Builds a generic dropdown on UIContainer. A header item, made from the element prefab under
 * _activeOption, shows the chosen entry, and ContentRoot holds the option list, which TweenManager
 * shows and hides through the DropdownIn and DropdownOut transitions. DoAwake creates the
 * transitions and an input blocker inside ContentRoot. DoStart builds the header, sizes the
 * options mask to a number of rows, and gives the mask its own canvas sorted on top. It also adds
 * a full-screen click catcher just below that canvas, which hides the list on outside clicks, then
 * starts the hide transition so the list begins closed. Clicking the dropdown toggles the list;
 * clicking an item selects it and hides the list.
 */
using System;

using DG.Tweening;

using Lorrorio.GMF.Flow.Internal;
using Lorrorio.GMF.Flow.RectTransformExtensions;
using Lorrorio.GMF.Flow.TransformExtensions;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using RTrans = UnityEngine.RectTransform;

namespace Lorrorio.GMF.Flow {
  [RequireComponent(typeof(DropdownPolicy))]
  public class DropdownBase<TData, TItem> : UIContainer<TData, TItem>, IDropdown, IPointerClickHandler
    where TItem : DropdownItemBase<TData> {
    [Serializable]
    public class ValueChangedEvent : UnityEvent<TData> { }
    /// <summary>
    /// Sorting order for the options canvas on the parent canvas's layer; the auto-hide canvas sits
    /// one below it, at 29999.
    /// </summary>
    private static int OnTopSortingLayer = 30000;

    [Header("Dropdown")]
    [SerializeField]
    private RTrans _activeOption = null;
    [SerializeField]
    private RTrans _optionsMask = null;
    [SerializeField]
    private float _displayCount = 3;
    [SerializeField]
    private bool _setDisplayCount = false;
    [SerializeField]
    private DropdownIn _displayTransition = null;
    [SerializeField]
    private DropdownOut _hideTransition = null;
    [SerializeField]
    private TimeScaleData _timeScale;


    [Header("Dropdown Data")]
    [SerializeField]
    private bool _useEditorData = false;
    [SerializeField]
    private TData[] _editorData = new TData[0];

    [Header("Event")]
    [SerializeField]
    private ValueChangedEvent _onValueChanged = new ValueChangedEvent();

    private TItem _headerItem = null;
    private TransformSnapshot _snapshot = null;
    private NonDrawingGraphic _transitionInputBlocker = null;
    private NonDrawingGraphic _autoHide = null;

    /// <summary>
    /// Starts as a fresh object that no selection can equal, so the first SetAsActive always raises
    /// OnValueChanged.
    /// </summary>
    private object _oldSelection = new object();
    #region Properties
    public RTrans ActiveOptionRoot {
      get { return _activeOption; }
      set { _activeOption = value; }
    }
    public RTrans OptionMask {
      get { return _optionsMask; }
      set { _optionsMask = value; }
    }
    public float DisplayCount {
      get { return _displayCount; }
      set {
        // Fewer than one row is never allowed; a value of 0.4 becomes 1.
        _displayCount = Mathf.Max(value, 1);
      }
    }

    public DropdownIn DisplayTransition {
      get { return _displayTransition; }
      set { _displayTransition = value; }
    }

    public DropdownOut HideTransition {
      get { return _hideTransition; }
      set { _hideTransition = value; }
    }

    public TimeScaleData TimeScale {
      get { return _timeScale; }
      set { _timeScale = value; }
    }

    public ValueChangedEvent OnValueChanged {
      get { return _onValueChanged; }
      set { _onValueChanged = value; }
    }

    private bool IsShowing {
      get; set;
    }

    private bool InTransition {
      get; set;
    }
    #endregion
    #region METHODS
    #region Interface Implementation

    /// <summary>
    /// The index is clamped to the data range, so with 4 entries an index of 7 selects entry 3. The
    /// header is reassigned on every call, but OnValueChanged fires only when the selection differs
    /// from the last one reported.
    /// </summary>
    public void SetAsActive(int index) {
      var i = Mathf.Clamp(index, 0, Data.Count - 1);

      SetSelected(i, true);
      _headerItem.Assign(Data[i]);

      var newValue = GetFirstSelectedOrDefault();
      if (!Equals(newValue, _oldSelection)) {
        _oldSelection = newValue;
        OnValueChanged.Invoke(newValue);
      }
    }

    /// <summary>
    /// InTransition turns away a second call until the show tween's callback clears it. The blocker
    /// is moved to the last sibling so it covers the items and takes their clicks while the list
    /// animates. ContentRoot is activated before the tween because the hide path deactivates it.
    /// </summary>
    public void DisplayOptions() {
      if (InTransition) return;

      InTransition = true;
      _autoHide.enabled = true;
      _transitionInputBlocker.enabled = true;
      _transitionInputBlocker.transform.SetAsLastSibling();
      _snapshot.Sync(ContentRoot, ContentRoot.GetComponent<CanvasGroup>());

      ContentRoot.gameObject.SetActive(true);
      TweenManager.StartTween(_displayTransition, _timeScale, false, () => {
        IsShowing = true;
        InTransition = false;
        _transitionInputBlocker.enabled = false;
      });
    }

    /// <summary>
    /// Unlike this guarded entry point, DoHide runs even during a transition, and the auto-hide
    /// click catcher calls it directly.
    /// </summary>
    public void HideOptions() {
      if (InTransition) return;
      DoHide();
    }
    #endregion
    protected override void OnValidate() {
      base.OnValidate();
      DisplayCount = _displayCount;
    }
    /// <summary>
    /// The auto-hide catcher is disabled at once, so further outside clicks stop reaching it while
    /// the list closes.
    /// </summary>
    public void DoHide() {
      InTransition = true;
      _autoHide.enabled = false;
      _transitionInputBlocker.enabled = true;
      _transitionInputBlocker.transform.SetAsLastSibling();

      TweenManager.StartTween(_hideTransition, _timeScale, false, () => {
        ContentRoot.gameObject.SetActive(false);
        IsShowing = false;
        InTransition = false;
        _transitionInputBlocker.enabled = false;
      });
    }
    /// <summary>
    /// Forces single selection, whatever the serialized setting. The blocker fills ContentRoot and
    /// stays disabled except while a show or hide transition runs.
    /// </summary>
    protected override void DoAwake() {
      Selection = UISelectionMode.SingleSelection;

      if (_displayTransition == null) _displayTransition = new DropdownIn();
      _displayTransition.Target = ContentRoot;

      if (_hideTransition == null) _hideTransition = new DropdownOut();
      _hideTransition.Target = ContentRoot;

      _snapshot = new TransformSnapshot();

      // Create the blocker
      var blockerObject = new GameObject("Input Blocker", typeof(RTrans), typeof(NonDrawingGraphic));
      var blocker = blockerObject.GetComponent<RTrans>();
      blocker.SetParent(ContentRoot, false);
      blocker.FillParent();
      blocker.SetAsLastSibling();
      _transitionInputBlocker = blockerObject.GetComponent<NonDrawingGraphic>();
    }
    /// <summary>
    /// Raycasting is switched off on the header's graphics so the header's own visuals never take
    /// clicks.
    /// </summary>
    protected override void DoStart() {
      // Setup the header item
      _headerItem = Instantiate(VirtualElementPrefab);
      _headerItem.Container = this;
      _headerItem.ActiveField = true;

      var headerRT = _headerItem.RTransform;
      headerRT.SetParent(_activeOption, false);
      headerRT.localPosition = Vector3.zero;

      var graphics = _headerItem.GetComponentsInChildren<Graphic>();
      for (int i = 0; i < graphics.Length; i++) {
        graphics[i].raycastTarget = false;
      }

      // Determining number of elements
      var delta = Positioning.GetItemDelta(Template);
      float itemHeight = Mathf.Abs(delta.y);
      if (!_setDisplayCount) {
        _displayCount = _optionsMask.GetHeight() / itemHeight;
      }
      float neededSize = Mathf.Abs(itemHeight * _displayCount);
      ResizeContent(neededSize);

      // This must run before CreateAutoHideObject, which reads the Canvas that this call adds to
      // the mask.
      AddOrSetupOverlayCanvas();
      _autoHide = CreateAutoHideObject();

      ContentRoot.GetOrAddComponent<RectMask2D>();
      ContentRoot.GetOrAddComponent<CanvasGroup>();

      _snapshot.SetFrom(ContentRoot);
      TweenManager.StartTween(_hideTransition, _timeScale, true, () => {
        ContentRoot.gameObject.SetActive(false);
        IsShowing = false;
      });

      if (_useEditorData) {
        Set(_editorData);
      }
    }

    protected override void DoOnItemClicked(ItemBase item) {
      SetAsActive(item.Index);
      HideOptions();
    }

    /// <summary>
    /// Pins ContentRoot's anchors and pivot to the top-left corner and matches its size to the
    /// mask, so the items lay out downward from the mask's top edge.
    /// </summary>
    private void ResizeContent(float neededSize) {
      _optionsMask.SetSizeWithCurrentAnchors(RTrans.Axis.Vertical, neededSize);

      ContentRoot.anchorMin = new Vector2(0, 1);
      ContentRoot.anchorMax = new Vector2(0, 1);
      ContentRoot.pivot = new Vector2(0, 1);
      ContentRoot.sizeDelta = _optionsMask.GetSize();
      ContentRoot.localPosition = Vector3.zero;
    }

    protected override void Assign(TItem item, int index) {
      item.ActiveField = false;
      item.Assign(Data[index]);
    }

    private void AddOrSetupOverlayCanvas() {
      // GetComponentsInParent lists the nearest Canvas first, so the overlay takes that canvas's
      // sorting layer.
      var parentCanvas = GetCanvases()[0];

      var overlayCanvas = _optionsMask.GetOrAddComponent<Canvas>();
      overlayCanvas.overrideSorting = true;
      overlayCanvas.sortingLayerID = parentCanvas.sortingLayerID;
      overlayCanvas.sortingOrder = OnTopSortingLayer;

      _optionsMask.GetOrAddComponent<GraphicRaycaster>();
      _optionsMask.GetOrAddComponent<CanvasGroup>();
    }

    /// <summary>
    /// Creates a full-screen object under the root canvas whose canvas is sorted one below the
    /// options canvas. A click anywhere except on the list lands on it and calls DoHide. It stays
    /// disabled until DisplayOptions turns it on.
    /// </summary>
    private NonDrawingGraphic CreateAutoHideObject() {
      var rootCanvas = GetCanvases()[0].rootCanvas;
      var go = new GameObject(gameObject.name + "_InputBlocker");
      var rt = go.AddComponent<RTrans>();
      rt.SetParent(rootCanvas.transform, false);
      rt.FillParent();

      var c = go.AddComponent<Canvas>();
      c.overrideSorting = true;
      var parentC = _optionsMask.GetComponent<Canvas>();
      c.sortingLayerID = parentC.sortingLayerID;
      c.sortingOrder = parentC.sortingOrder - 1;

      go.AddComponent<GraphicRaycaster>();
      var rayblocker = go.AddComponent<NonDrawingGraphic>();
      rayblocker.ShouldPassThrough = true;
      rayblocker.OnClick.AddListener(DoHide);
      rayblocker.enabled = false;
      return rayblocker;
    }

    private Canvas[] GetCanvases() {
      return GetComponentsInParent<Canvas>();
    }
    #region Interfaces
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
      if (IsShowing) {
        HideOptions();
      } else {
        DisplayOptions();
      }
      // Marks the event as used once the list has been toggled.
      eventData.Use();
    }
    #endregion
    #endregion
  }
}
