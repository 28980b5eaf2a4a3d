using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Hides the Hide states and shows the Show states together. OnWillStart fires at once;
    /// OnCompleted fires once, when every state has finished, also when there was nothing to do.
    /// With BlocksInput, input is blocked while the transition runs.
    /// </summary>
    public class UIStateTransition : MonoBehaviour, IPointerClickHandler, IBlockerRequestor
    {
        [SerializeField] private bool _triggerOnClick = true;
        [SerializeField] private bool _blocksInput;
        [SerializeField] private UIStateReference[] _hide = new UIStateReference[0];
        [SerializeField] private UIStateReference[] _show = new UIStateReference[0];
        [SerializeField] private UnityEvent _onWillStart = new UnityEvent();
        [SerializeField] private UnityEvent _onCompleted = new UnityEvent();

        private int _pending;

        public bool TriggerOnClick
        {
            get { return _triggerOnClick; }
            set { _triggerOnClick = value; }
        }

        public bool BlocksInput
        {
            get { return _blocksInput; }
            set { _blocksInput = value; }
        }

        public UIStateReference[] Hide
        {
            get { return _hide; }
            set { _hide = value; }
        }

        public UIStateReference[] Show
        {
            get { return _show; }
            set { _show = value; }
        }

        public UnityEvent OnWillStart
        {
            get { return _onWillStart; }
        }

        public UnityEvent OnCompleted
        {
            get { return _onCompleted; }
        }

        public void TriggerTransition()
        {
            if (_blocksInput)
            {
                UIManager.RequestBlocker(this);
            }
            _onWillStart.Invoke();
            // Counts one extra until every state has started, so a state that finishes at once
            // cannot complete the transition early.
            _pending = 1;
            foreach (UIStateReference reference in _hide)
            {
                UIState state = UIManager.Find(reference);
                if (state != null)
                {
                    _pending++;
                    UIManager.Hide(state, false, true, OnStateDone);
                }
            }
            foreach (UIStateReference reference in _show)
            {
                UIState state = UIManager.Find(reference);
                if (state != null)
                {
                    _pending++;
                    UIManager.Show(state, false, true, OnStateDone);
                }
            }
            OnStateDone();
        }

        private void OnStateDone()
        {
            if (--_pending == 0)
            {
                if (_blocksInput)
                {
                    UIManager.ReleaseBlocker(this);
                }
                _onCompleted.Invoke();
            }
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (_triggerOnClick)
            {
                TriggerTransition();
            }
        }
    }
}
