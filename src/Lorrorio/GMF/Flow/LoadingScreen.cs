/*
 * Binds the required UIState to the reserved loading-screen slot in Awake, starting it hidden
 * immediately and disabled while hidden, and routes Show and Hide through UIManager's
 * loading-screen calls. OnShow and OnHide are serialized events exposed to other code; this class
 * never invokes them itself.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Lorrorio.GMF.Flow
{
    [RequireComponent(typeof(UIState))]
    public class LoadingScreen : MonoBehaviour, IReserved
    {
        [System.Serializable]
        public class LoadingScreenEvent : UnityEvent { }

        [SerializeField]
        private LoadingScreenEvent _onShow;
        [SerializeField]
        private LoadingScreenEvent _onHide;

        public LoadingScreenEvent OnShow
        {
            get { return _onShow; }
            set { _onShow = value; }
        }

        public LoadingScreenEvent OnHide
        {
            get { return _onHide; }
            set { _onHide = value; }
        }

        public UIState State { get; private set; }

        public void Show()
        {
            UIManager.ShowLoadingScreen(this);
        }

        public void Hide()
        {
            UIManager.HideLoadingScreen(this);
        }

        private void Awake()
        {
            State = GetComponent<UIState>();
            State.StateReference = UIManager.GetReservedState(UIReservedState.LoadingScreen);
            State.OnStart = UIState.ActionOnStart.HideImmediate;
            State.DisabledWhenHidden = true;
        }
    }
}
