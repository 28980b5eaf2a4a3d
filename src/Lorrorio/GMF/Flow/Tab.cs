/*
 * Wraps a Toggle as one tab: the toggle's value changes are forwarded, with the tab's Index, to an
 * OnTogglePress callback set by other code, and the Register and Unregister callbacks run on
 * enable and disable. The Selected setter pushes a new value into the toggle, keeps whatever the
 * toggle ends up with, and fires OnSelectedFirstTime, OnSelected or OnUnselected only when the tab
 * really changed. Callbacks still null in Awake are replaced with no-op delegates so they can be
 * called without checks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lorrorio.GMF.Flow
{
    public class Tab : MonoBehaviour
    {
        public delegate void OnPressCallback(int index, bool isSelected);
        public delegate void RegisterCallback();

        [System.Serializable]
        public class TriggerState : UnityEvent { }

        [SerializeField]
        private Toggle _toggle;
        [SerializeField]
        private TriggerState _onSelected;
        [SerializeField]
        private TriggerState _onSelectedFirstTime;
        [SerializeField]
        private TriggerState _onUnselected;

        private bool _selected;
        private bool _hasBeenSelectedBefore;

        public TriggerState OnSelected { get { return _onSelected; } }
        public TriggerState OnSelectedFirstTime { get { return _onSelectedFirstTime; } }
        public TriggerState OnUnselected { get { return _onUnselected; } }

        public int Index { get; set; }
        public OnPressCallback OnTogglePress { get; set; }
        public RegisterCallback Register { get; set; }
        public RegisterCallback Unregister { get; set; }

        public Toggle Toggle
        {
            get { return _toggle; }
            set { _toggle = value; }
        }

        /// <summary>
        /// A tab with a negative Index ignores every assignment.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (Index < 0)
                {
                    return;
                }

                if (_selected != value)
                {
                    _selected = value;

                    if (_selected != _toggle.isOn)
                    {
                        // Setting isOn raises onValueChanged, so OnTogglePress runs inside this
                        // setter, before the tab's own callbacks below.
                        _toggle.isOn = _selected;
                        // Reads the toggle back, because the toggle may keep its old state.
                        _selected = _toggle.isOn;
                    }

                    // A refused change leaves the tab as it was, so no callback runs.
                    if (_selected != value)
                    {
                        return;
                    }

                    FireCallbacks();

                    // Recorded after the callbacks, so the first selection fires
                    // OnSelectedFirstTime and OnSelected, and later selections fire only
                    // OnSelected.
                    _hasBeenSelectedBefore |= _selected;
                }
            }
        }


        private void FireCallbacks()
        {
            if (_selected)
            {
                if(!_hasBeenSelectedBefore)
                {
                    OnSelectedFirstTime.Invoke();
                }
                OnSelected.Invoke();
            }
            else
            {
                OnUnselected.Invoke();
            }
        }

        /// <summary>
        /// Reports the raw toggle state; it does not change _selected, which only the Selected
        /// setter updates.
        /// </summary>
        private void ForwardPress(bool isSelected)
        {
            OnTogglePress(Index, isSelected);
        }



        /// <summary>
        /// Falls back to a Toggle on the same object when none is assigned; the listener is added
        /// once per Awake.
        /// </summary>
        private void Awake()
        {
            if (_toggle == null)
            {
                _toggle = GetComponent<Toggle>();
            }

            _toggle.onValueChanged.AddListener(ForwardPress);

            if (OnTogglePress == null)
            {
                OnTogglePress = (int i, bool b) => { };
            }

            if (Register == null)
            {
                Register = () => { };
            }

            if (Unregister == null)
            {
                Unregister = () => { };
            }

            GenericUtilities.NewIfNull(ref _onSelected);
            GenericUtilities.NewIfNull(ref _onSelectedFirstTime);
            GenericUtilities.NewIfNull(ref _onUnselected);
        }

        private void OnEnable()
        {
            Register();
        }

        private void OnDisable()
        {
            Unregister();
        }
    }
}
