using System;
using Lorrorio.GMF.Flow.Internal;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// A screen state: handles show/hide callbacks, transitions, time-scale changes, and a unique
    /// reference key registered with UIManager.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasGroup))]
    [DisallowMultipleComponent]
    public class UIState : MonoBehaviour
    {
        public enum ActionOnStart
        {
            ShowImmediate,
            Show,
            HideImmediate,
            Hide
        }

        // Defines the action to perform at start, can be useful mostly for debug purpose
        // where you usually don't want to have to folow the transition in/out flow.
        [SerializeField] private ActionOnStart _onStart;

        // The following 4 callbacks are optional and used to notify external objects 
        // that the UIState they are interested in is going to be or has been
        // shown/hidden. They can be used to play background music, start a particle effect, etc.
        [SerializeField] private StateChangedEvent _onWillShow = new StateChangedEvent();
        [SerializeField] private StateChangedEvent _onShown = new StateChangedEvent();
        [SerializeField] private StateChangedEvent _onWillHide = new StateChangedEvent();
        [SerializeField] private StateChangedEvent _onHidden = new StateChangedEvent();

        // Specifies if we should trigger the callback when the component is registered
        // or unregistered to the GMF/Flow.
        [SerializeField] private bool _callbacksOnRegister;

        // The Reference Key is used to identify the state and retrieve it instantly. It's important to selection a unique identifier.
        // As the Reference Key is a private serializable type and is used to identify the UIState, we recommend you to use the CustomInspector (ie, do not modify the values in the Editor).
        [SerializeField] private UIStateReference _stateReference;

        // Specifies if we should disable the GameObject when the HideImmediate() method is called. It's usually useful to do so
        // in order to optimize the resources, the Update method is not called, and optimization solution such as NGUI will keep the
        // vertices + take of some quad in the overdraw calculation even when all the vertices' color are equal to 0.
        [SerializeField] private bool _disableOnHide;

        // The three following components are used to specify all the actions that will be performed respectively
        // when the UIState is being shown, shown and will be hidden.
        [SerializeField] private StateIn _transitionIn;
        [SerializeField] private StateLoop _transitionLoop;
        [SerializeField] private StateOut _transitionOut;

        // The TimeScale component will set the Time.timscale value to the desired one when the UIState is shown,
        // and then back to the one that was saved when the UIState is hidden.
        // It is mostly useful in situations such a game being played and a dialog being shown 
        // (we want to stop the game, animations and audio).
        [SerializeField] private TimeScaleData _timeScale;

        // BEWARE !
        // The hack is really bad but I couldn't find any other solution and
        // I need to be able to force the transform to stay at a certain location.
        // It turns out, there was another solution but it has been implemented as-is. Use with care.
        [SerializeField] private bool _transformIsPinned;
        [SerializeField] private TransformSnapshot _pinnedTransform;

        // The CanvasGroup is used to retrieve the current alpha and update it to the requested new value.
        // The alpha can be used to fade a state in/out.
        private CanvasGroup _group;

        public ActionOnStart OnStart
        {
            get { return _onStart; }
            set { _onStart = value; }
        }

        public bool CallbacksOnRegister
        {
            get { return _callbacksOnRegister; }
            set { _callbacksOnRegister = value; }
        }

        /// <summary>
        /// The new key is ignored if it is equal to the current one or not allowed for this state.
        /// Otherwise UIManager is told about both the old and new key so its lookup stays
        /// consistent.
        /// </summary>
        public UIStateReference StateReference
        {
            get { return _stateReference; }
            set
            {
                if (CanSwitchToStateReference(value) && value != _stateReference)
                {
                    UIStateReference from = _stateReference;
                    _stateReference = value;
                    UIManager.UpdateReference(this, from, _stateReference);
                }
            }
        }

        public bool DisabledWhenHidden
        {
            get { return _disableOnHide; }
            set { _disableOnHide = value; }
        }

        public StateIn TransitionIn
        {
            get { return _transitionIn; }
            set { _transitionIn = value; }
        }

        public StateLoop TransitionLoop
        {
            get { return _transitionLoop; }
            set { _transitionLoop = value; }
        }

        public StateOut TransitionOut
        {
            get { return _transitionOut; }
            set { _transitionOut = value; }
        }

        public TimeScaleData TimeScale
        {
            get { return _timeScale; }
            set { _timeScale = value; }
        }

        public TransformSnapshot PinnedTransform
        {
            get { return _pinnedTransform; }
        }

        public StateChangedEvent OnWillShow
        {
            get { return _onWillShow; }
            set { _onWillShow = value; }
        }

        public StateChangedEvent OnShown
        {
            get { return _onShown; }
            set { _onShown = value; }
        }

        public StateChangedEvent OnWillHide
        {
            get { return _onWillHide; }
            set { _onWillHide = value; }
        }

        public StateChangedEvent OnHidden
        {
            get { return _onHidden; }
            set { _onHidden = value; }
        }

        public CanvasGroup Group
        {
            get { return _group; }
        }

        [Serializable]
        public class StateChangedEvent : UnityEvent { }

        /// <summary>
        /// Fills in any serialized parts left null and points all three transitions at this
        /// RectTransform, so later code never has to check them for null.
        /// </summary>
        private void Awake()
        {
            if (_transitionIn == null)
            {
                _transitionIn = new StateIn();
            }

            _transitionIn.Target = transform as RectTransform;

            if (_transitionLoop == null)
            {
                _transitionLoop = new StateLoop();
            }

            _transitionLoop.Target = transform as RectTransform;

            if (_transitionOut == null)
            {
                _transitionOut = new StateOut();
            }

            _transitionOut.Target = transform as RectTransform;

            if (_pinnedTransform == null)
            {
                _pinnedTransform = new TransformSnapshot();
            }

            if (_timeScale == null)
            {
                _timeScale = new TimeScaleData();
            }

            _group = GetComponent<CanvasGroup>();
        }

        /// <summary>
        /// Registration happens in Start rather than Awake, so UIManager sees the state only after
        /// every object's Awake has run.
        /// </summary>
        private void Start()
        {
            UIManager.Register(this);
        }

        private void OnDestroy()
        {
            UIManager.Unregister(this);
        }

        // It's a sort of hack, the code is quite bad but I had to prevent the user from switching to a state reference that was already binded.
        // Let me know if you find a solution to not have to create this method...
        private bool CanSwitchToStateReference(UIStateReference stateRef)
        {
            // States inside a dialog or loading screen may use only their reserved key. Any other
            // state may use the Unassigned key or a key found in UIManager's custom references.
            // The dialog check runs first, so it wins when both parents are present.
            if (GetComponentsInParent<UIDialog>(true).Length > 0)
            {
                return UIManager.GetReservedState(UIReservedState.Dialog) == stateRef;
            }

            if (GetComponentsInParent<LoadingScreen>(true).Length > 0)
            {
                return UIManager.GetReservedState(UIReservedState.LoadingScreen) == stateRef;
            }

            return UIManager.GetReservedState(UIReservedState.Unassigned) == stateRef || !UIStateReference.DefaultOrUnassigned(Array.Find(UIManager.CustomStateReferences, sr => sr == stateRef));
        }
    }
}
