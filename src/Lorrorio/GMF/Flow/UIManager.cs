/*
 * Tracks UI states in static tables keyed by reference id and drives their transitions through
 * TweenManager. _shown and _hidden hold the last requested visibility, so a repeated Show or Hide
 * only reports no change and calls done. Show and Hide both go through Run, which keeps a single
 * current completion per state in _running; a completion acts only while it is still that entry,
 * so a newer transition or Unregister silences older ones. Dialogs live under the instance's own
 * canvas, and the queue advances by one each time the last dialog has hidden and been destroyed.
 * The tables are static and outlive any UIManager.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Keeps every registered UIState by its reference id and runs their transitions: a show plays
    /// the in transition and then the loop, a hide stops the loop and plays the out transition. It
    /// also shows dialogs (queued ones wait for the current one), the loading screen, and a
    /// full-screen input blocker that stays up while any requestor holds it.
    /// The static API also works before FlowEngine sets the references and with no UIManager.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Set by Awake, and the static methods check it. Without a UIManager, dialogs get no
        /// parent and the blocker only keeps its requestor set.
        /// </summary>
        private static UIManager _instance;
        /// <summary>
        /// Both arrays start empty and the setters turn null into an empty array, so lookups and
        /// KnownReferences never meet null.
        /// </summary>
        private static UIStateReference[] _customStateReferences = new UIStateReference[0];
        private static UIStateReference[] _reservedStateReferences = new UIStateReference[0];
        /// <summary>
        /// Registered states by reference id; a null id is stored under the empty string.
        /// </summary>
        private static readonly Dictionary<string, UIState> _states = new Dictionary<string, UIState>();
        /// <summary>
        /// Show moves a state into _shown and Hide moves it into _hidden, so a state is in at most
        /// one of them. Before its first Show or Hide it is in neither.
        /// </summary>
        private static readonly HashSet<UIState> _shown = new HashSet<UIState>();
        private static readonly HashSet<UIState> _hidden = new HashSet<UIState>();
        // The end of the transition each state is running.
        private static readonly Dictionary<UIState, Action> _running = new Dictionary<UIState, Action>();
        /// <summary>
        /// Being a set, it counts one requestor once, however often that requestor asks.
        /// </summary>
        private static readonly HashSet<IBlockerRequestor> _blockers = new HashSet<IBlockerRequestor>();
        /// <summary>
        /// Dialogs shown and not yet removed; QueueDialog waits while this list is not empty.
        /// </summary>
        private static readonly List<UIDialog> _dialogs = new List<UIDialog>();
        private static readonly Queue<KeyValuePair<UIDialog, UIDialogData>> _queuedDialogs = new Queue<KeyValuePair<UIDialog, UIDialogData>>();

        private Transform _dialogRoot;
        private GameObject _blocker;

        public static UIStateReference[] CustomStateReferences
        {
            get { return _customStateReferences; }
            set { _customStateReferences = value ?? new UIStateReference[0]; }
        }

        public static UIStateReference[] ReservedStateReferences
        {
            set { _reservedStateReferences = value ?? new UIStateReference[0]; }
        }

        /// <summary>
        /// The configured reference of a reserved state. Before any is set, Unassigned reads as
        /// UIStateReference.Unassigned and the others as Default.
        /// </summary>
        public static UIStateReference GetReservedState(UIReservedState state)
        {
            // The enum value indexes the array, so the array's order must follow UIReservedState.
            // States past the end of a shorter array take the fallback.
            int index = (int)state;
            if (index < _reservedStateReferences.Length)
            {
                return _reservedStateReferences[index];
            }
            return state == UIReservedState.Unassigned ? UIStateReference.Unassigned : UIStateReference.Default;
        }

        /// <summary>
        /// The configured references, custom then reserved.
        /// </summary>
        internal static IEnumerable<UIStateReference> KnownReferences
        {
            get
            {
                // Lazy: the arrays are read when the sequence is enumerated, not when the property
                // is read.
                foreach (UIStateReference reference in _customStateReferences)
                {
                    yield return reference;
                }
                foreach (UIStateReference reference in _reservedStateReferences)
                {
                    yield return reference;
                }
            }
        }

        public static void UpdateReference(UIState state, UIStateReference from, UIStateReference to)
        {
            UIState registered;
            // Re-keys only when the old id still maps to this very state; otherwise nothing
            // changes. A null new id becomes the empty key, and the state replaces whatever was
            // stored there.
            if (from.Id != null && _states.TryGetValue(from.Id, out registered) && registered == state)
            {
                _states.Remove(from.Id);
                _states[to.Id ?? string.Empty] = state;
            }
        }

        public static void Register(UIState state)
        {
            // Replaces any state already registered under the same id.
            _states[state.StateReference.Id ?? string.Empty] = state;
            // A state shown or hidden before it registered keeps that instead of its start action.
            if (_shown.Contains(state) || _hidden.Contains(state))
            {
                return;
            }
            // The state's own flag decides whether its start action raises the show or hide
            // callbacks.
            bool callbacks = state.CallbacksOnRegister;
            switch (state.OnStart)
            {
                case UIState.ActionOnStart.ShowImmediate:
                    Show(state, true, callbacks, null);
                    break;
                case UIState.ActionOnStart.Show:
                    Show(state, false, callbacks, null);
                    break;
                case UIState.ActionOnStart.HideImmediate:
                    Hide(state, true, callbacks, null);
                    break;
                case UIState.ActionOnStart.Hide:
                    Hide(state, false, callbacks, null);
                    break;
            }
        }

        public static void Unregister(UIState state)
        {
            UIState registered;
            string id = state.StateReference.Id ?? string.Empty;
            // The key is removed only if it still maps to this state, so a newer state registered
            // under the same id stays.
            if (_states.TryGetValue(id, out registered) && registered == state)
            {
                _states.Remove(id);
            }
            // Forgetting its visibility makes a later Register run the start action again.
            // Dropping its _running entry means a pending finish no longer calls its end.
            _shown.Remove(state);
            _hidden.Remove(state);
            _running.Remove(state);
        }

        internal static UIState Find(UIStateReference reference)
        {
            UIState state;
            // The Unity check also turns a destroyed state that is still in the dictionary into
            // null.
            return _states.TryGetValue(reference.Id ?? string.Empty, out state) && state ? state : null;
        }

        /// <summary>
        /// Shows the state; done runs once it is shown, or at once when it already is.
        /// </summary>
        internal static void Show(UIState state, bool immediate, bool callbacks, Action done)
        {
            // Add fails when the state is already shown or on its way.
            if (!_shown.Add(state))
            {
                StateReferenceEventDispatcher.RaiseStateReferenceNoChange(state.StateReference);
                if (done != null)
                {
                    done();
                }
                return;
            }
            _hidden.Remove(state);
            if (callbacks)
            {
                // The will-show callbacks run before the object is activated.
                state.OnWillShow.Invoke();
                StateReferenceEventDispatcher.RaiseWillShowStateReference(state.StateReference);
            }
            state.gameObject.SetActive(true);
            Run(state, end => TweenManager.StartTween(state.TransitionIn, state.TimeScale, immediate, end), () =>
            {
                if (callbacks)
                {
                    state.OnShown.Invoke();
                    StateReferenceEventDispatcher.RaiseStateReferenceShown(state.StateReference);
                }
                // The loop starts only if no Hide came while the in transition ran.
                if (_shown.Contains(state))
                {
                    TweenManager.StartTween(state.TransitionLoop, state.TimeScale);
                }
                if (done != null)
                {
                    done();
                }
            });
        }

        /// <summary>
        /// Hides the state; done runs once it is hidden, or at once when it already is.
        /// </summary>
        internal static void Hide(UIState state, bool immediate, bool callbacks, Action done)
        {
            if (!_hidden.Add(state))
            {
                StateReferenceEventDispatcher.RaiseStateReferenceNoChange(state.StateReference);
                if (done != null)
                {
                    done();
                }
                return;
            }
            // The will-hide callbacks run while the state still counts as shown.
            if (callbacks)
            {
                state.OnWillHide.Invoke();
                StateReferenceEventDispatcher.RaiseWillHideStateReference(state.StateReference);
            }
            _shown.Remove(state);
            Run(state, end => TweenManager.StartTween(state.TransitionOut, state.TimeScale, immediate, end), () =>
            {
                if (callbacks)
                {
                    state.OnHidden.Invoke();
                    StateReferenceEventDispatcher.RaiseStateReferenceHidden(state.StateReference);
                }
                // Deactivates only if no Show came during the out transition.
                if (state.DisabledWhenHidden && _hidden.Contains(state))
                {
                    state.gameObject.SetActive(false);
                }
                if (done != null)
                {
                    done();
                }
            });
        }

        /// <summary>
        /// Stops what the state is running, whose end then still runs, and starts the next
        /// transition; its end runs once, when the transition has finished or is stopped in turn.
        /// </summary>
        private static void Run(UIState state, Action<TweenCallback> start, Action end)
        {
            Action previous;
            // At most one entry exists per state: the new finish replaces the old one, and
            // KillTween stops the state's tween before the next one starts.
            _running.TryGetValue(state, out previous);
            _running.Remove(state);
            TweenManager.KillTween(state);
            if (previous != null)
            {
                previous();
            }
            Action finish = null;
            // Declared first and assigned afterwards so the lambda can compare itself with the
            // current entry. A stale callback from an older tween finds another entry, or none,
            // and does nothing.
            finish = () =>
            {
                Action current;
                if (_running.TryGetValue(state, out current) && current == finish)
                {
                    _running.Remove(state);
                    end();
                }
            };
            _running[state] = finish;
            // End runs once, when start's callback is invoked while this run is still current.
            start(() => finish());
        }

        public static void ShowLoadingScreen(LoadingScreen loadingScreen)
        {
            Show(loadingScreen.State, false, true, null);
            // OnShow fires as soon as the show starts, not when the transition ends;
            // HideLoadingScreen does the same with OnHide.
            loadingScreen.OnShow.Invoke();
        }

        public static void HideLoadingScreen(LoadingScreen loadingScreen)
        {
            Hide(loadingScreen.State, false, true, null);
            loadingScreen.OnHide.Invoke();
        }

        public static void ShowDialog(UIDialog prefab, UIDialogData data)
        {
            // With no UIManager, the dialog is instantiated without a parent.
            UIDialog dialog = Instantiate(prefab, _instance ? _instance._dialogRoot : null, false);
            // Without data, the prefab's own Data stays.
            if (data != null)
            {
                dialog.Data = data;
            }
            if (dialog.IsModal)
            {
                NonDrawingGraphic backdrop = NewFullScreen("Backdrop", dialog.transform.parent).AddComponent<NonDrawingGraphic>();
                // Taking the dialog's sibling index pushes the dialog up one place, so the
                // backdrop sits right under it and takes clicks outside it.
                backdrop.transform.SetSiblingIndex(dialog.transform.GetSiblingIndex());
                backdrop.OnClick.AddListener(() =>
                {
                    if (dialog.ClickAnywhereToHide)
                    {
                        RemoveDialog(dialog);
                    }
                });
                // The backdrop is destroyed when the dialog's OnRemove fires.
                dialog.OnRemove.AddListener(d => Destroy(backdrop.gameObject));
            }
            _dialogs.Add(dialog);
            Show(dialog.State, false, true, null);
            dialog.FireOnShowDialog();
            if (dialog.DisplayTime > 0f)
            {
                // RemoveDialog ignores a dialog already removed, so when both the timer and a
                // backdrop click fire, the second one does nothing.
                TweenManager.DelayedAction(dialog, () => RemoveDialog(dialog));
            }
        }

        public static void QueueDialog(UIDialog prefab, UIDialogData data)
        {
            // Shown at once only when no dialog is up; otherwise it waits until a RemoveDialog
            // empties the list.
            if (_dialogs.Count == 0)
            {
                ShowDialog(prefab, data);
            }
            else
            {
                _queuedDialogs.Enqueue(new KeyValuePair<UIDialog, UIDialogData>(prefab, data));
            }
        }

        public static void RemoveDialog(UIDialog dialog)
        {
            // Removing first makes a second removal do nothing, and lets QueueDialog show at once
            // while this dialog, if it was the last one, is still hiding.
            if (!_dialogs.Remove(dialog))
            {
                return;
            }
            dialog.FireOnRemoveDialog();
            Hide(dialog.State, false, true, () =>
            {
                Destroy(dialog.gameObject);
                // One queued dialog follows each removal, and only when no other dialog is up.
                if (_dialogs.Count == 0 && _queuedDialogs.Count > 0)
                {
                    KeyValuePair<UIDialog, UIDialogData> next = _queuedDialogs.Dequeue();
                    ShowDialog(next.Key, next.Value);
                }
            });
        }

        public static void RequestBlocker<T>(T requestor) where T : IBlockerRequestor
        {
            _blockers.Add(requestor);
            UpdateBlocker();
        }

        public static void ReleaseBlocker<T>(T requestor) where T : IBlockerRequestor
        {
            // Releasing a requestor that holds nothing changes nothing.
            if (_blockers.Remove(requestor))
            {
                UpdateBlocker();
            }
        }

        private static void UpdateBlocker()
        {
            if (_instance)
            {
                // Without an instance the set is still kept, and Awake applies it.
                _instance._blocker.SetActive(_blockers.Count > 0);
            }
        }

        private static GameObject NewFullScreen(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            RectTransform rt = (RectTransform)go.transform;
            rt.SetParent(parent, false);
            // Stretched anchors with a zero size delta make the object fill its parent.
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            return go;
        }

        private void Awake()
        {
            _instance = this;
            // Dialogs and the blocker get a canvas of their own, above the screens.
            GameObject canvas = SceneUtilities.AddFlowCanvas(transform);
            canvas.GetComponent<Canvas>().sortingOrder = short.MaxValue - 1;
            _dialogRoot = canvas.transform;
            _blocker = NewFullScreen("[Blocker]", _dialogRoot);
            _blocker.AddComponent<NonDrawingGraphic>();
            _blocker.transform.SetAsLastSibling();
            // Applies blocker requests made before this instance existed.
            UpdateBlocker();
        }

        private void OnDestroy()
        {
            // Only the current instance clears anything; registered states and their visibility
            // records stay in the static tables for the next UIManager.
            if (_instance == this)
            {
                _instance = null;
                _blockers.Clear();
                _dialogs.Clear();
                _queuedDialogs.Clear();
            }
        }
    }
}
