/*
 * Base for MonoBehaviour dispatchers that keep a list of handlers and are ticked by a coroutine.
 * Static Register, Unregister and Exists find the TDerived component on the GameObject of the
 * GlobalEventDispatcherLocator that its proxy published, and cache it per type. Awake starts the
 * coroutine with the field defaults, one tick per frame, and OnDestroy stops it. Changing
 * Scheduler, SecondsToWait or FramesToWait restarts the coroutine through Reset. Each tick calls
 * UpdateDispatcher, which derived classes override to walk Handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Base Class for observable GlobalEventDispatcher.
    /// </summary>
    /// <typeparam name="THandler">Handler type.</typeparam>
    public abstract class GlobalEventDispatcherBase<TDerived, THandler> : MonoBehaviour, IGlobalEventDispatcher
        where TDerived : GlobalEventDispatcherBase<TDerived, THandler>
    {
        /// <summary>
        /// Handlers in registration order; DoRegister keeps this list free of duplicates.
        /// </summary>
        private List<THandler> _handlers = new List<THandler>();

        private SchedulerType _scheduler = SchedulerType.Frame;

        /// <summary>
        /// Rate to use when SchedulerType.XSeconds.
        /// </summary>
        private float _secondsToWait = 1.0f;

        /// <summary>
        /// Rate to use when SchedulerType.XFrames.
        /// </summary>
        private int _framesToWait = 120;

        /// <summary>
        /// The running scheduler coroutine, or null when none has been started or it has been
        /// cancelled.
        /// </summary>
        private Coroutine _routine = null;

        #region Private

        /// <summary>
        /// A static field of a generic class, so each TDerived/THandler pair gets its own
        /// dictionary, which only ever holds the key typeof(TDerived).
        /// </summary>
        private static Dictionary<Type, IGlobalEventDispatcher> sCachedDispatchers = new Dictionary<Type, IGlobalEventDispatcher>();
        #endregion

        protected GlobalEventDispatcherBase() { }

        #region Public Api

        /// <summary>
        /// When no dispatcher is found, the handler is not queued: it is dropped after a log
        /// message. Registering before the locator and dispatcher have woken therefore has no
        /// lasting effect.
        /// </summary>
        public static void Register(THandler h)
        {
            var d = GetDispatcher<GlobalEventDispatcherBase<TDerived, THandler>>();
            if (d != null)
            {
                d.DoRegister(h);
            }
            else
            {
                UnityEngine.Debug.LogFormat("Could not register {0} with {1}.  Has {1} been enabled as a global dispatcher in the boot sequence data ?",
                    h.GetType().Name,
                    typeof(TDerived).Name);
            }
        }

        /// <summary>
        /// Unlike Register, a missing dispatcher is silently ignored here.
        /// </summary>
        public static void Unregister(THandler h)
        {
            var d = GetDispatcher<GlobalEventDispatcherBase<TDerived, THandler>>();
            if (d != null)
            {
                d.DoUnregister(h);
            }
        }

        public static bool Exists()
        {
            var d = GetDispatcher<GlobalEventDispatcherBase<TDerived, THandler>>();
            return (d != null);
        }

        /// <summary>
        /// T is only the type the result is cast to; the lookup is always for TDerived, and a
        /// result that is not a T comes back as null.
        /// </summary>
        protected static T GetDispatcher<T>() where T : class
        {
            IGlobalEventDispatcher result;
            var dispatcherType = typeof(TDerived);
            // A missing locator returns null without caching, so later calls search again once a
            // locator has woken. A missing or destroyed dispatcher is looked for again as well.
            if (!sCachedDispatchers.TryGetValue(dispatcherType, out result) || !(result as UnityEngine.Object))
            {
                var locator = ProxyComponent<GlobalEventDispatcherLocator>.Instance;
                if (locator)
                {
                    sCachedDispatchers[dispatcherType] = result = ProxyComponent<GlobalEventDispatcherLocator>.Instance.Get<TDerived>();
                }
                else
                {
                    return null;
                }
            }

            return result as T;
        }

        /// <summary>
        /// Shorthand that returns the dispatcher already typed as TDerived.
        /// </summary>
        protected static TDerived GetDispatcher()
        {
            return GetDispatcher<TDerived>();
        }

        /// <summary>
        /// Exposed to derived classes so that UpdateDispatcher can walk the registered handlers.
        /// </summary>
        protected List<THandler> Handlers
        {
            get { return _handlers; }
        }

        /// <summary>
        /// Assigning the current value does nothing. Any other value restarts the coroutine at
        /// once, so the next tick waits a full new interval.
        /// </summary>
        public SchedulerType Scheduler
        {
            get { return _scheduler; }
            set
            {
                if (_scheduler != value)
                {
                    _scheduler = value;
                    Reset();
                }
            }
        }

        /// <summary>
        /// Follows the same restart rule as Scheduler; the restart happens even when the current
        /// scheduler ignores this value.
        /// </summary>
        public float SecondsToWait
        {
            get { return _secondsToWait; }
            set
            {
                if (_secondsToWait != value)
                {
                    _secondsToWait = value;
                    Reset();
                }
            }
        }

        public int FramesToWait
        {
            get { return _framesToWait; }
            set
            {
                if (_framesToWait != value)
                {
                    _framesToWait = value;
                    Reset();
                }
            }
        }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Start the Update scheduler.
        /// </summary>
        private void Awake()
        {
            // The coroutine uses whatever scheduler fields are set at this point, by default one
            // tick per frame.
            CreateScheduler();
        }

        /// <summary>
        /// Stop the Update scheduler.
        /// </summary>
        private void OnDestroy()
        {
            CancelScheduler();
        }

        #endregion

        #region Virtuals
        /// <summary>
        /// These hooks run only when the handler list actually changes, once per added or removed
        /// handler.
        /// </summary>
        protected virtual void OnRegister(THandler h) { }

        protected virtual void OnUnregister(THandler h) { }
        #endregion

        private void DoRegister(THandler h)
        {
            // A handler that is already present is ignored, so OnRegister never runs twice for it.
            if (!Handlers.Contains(h))
            {
                Handlers.Add(h);
                OnRegister(h);
            }
        }

        private void DoUnregister(THandler h)
        {
            // List.Remove returns false for an unknown handler, so OnUnregister runs only for
            // handlers that were registered.
            if (Handlers.Remove(h))
            {
                OnUnregister(h);
            }
        }

        /// <summary>
        /// Implement this base on your update callback semantic.
        /// </summary>
        public virtual void UpdateDispatcher()
        {
            // This default logs on every tick, so a derived class that does not override it fills
            // the log at the scheduler's rate.
            UnityEngine.Debug.LogFormat("{0} hasn't implement the UpdateDispatcher method.", GetType().Name);
        }

        /// <summary>
        /// Swap the scheduler with a new strategy.
        /// </summary>
        public void Reset()
        {
            // Cancelling first ensures that only one coroutine drives the dispatcher after a
            // setting change.
            CancelScheduler();
            CreateScheduler();
        }

        #region Private

        private void CancelScheduler()
        {
            if (_routine != null)
            {
                StopCoroutine(_routine);
            }

            _routine = null;
        }

        /// <summary>
        /// Starts a coroutine to drive the Update with the strategy that was specified.
        /// </summary>
        private void CreateScheduler()
        {
            // Negative rates are clamped to zero and written back to the fields, so the getters
            // report the clamped values afterwards.
            _framesToWait = Math.Max(0, _framesToWait);
            _secondsToWait = Math.Max(0.0f, _secondsToWait);
            // A scheduler value not handled by this switch starts no coroutine, so
            // UpdateDispatcher is never called.
            switch (_scheduler)
            {
                case SchedulerType.Frame:
                case SchedulerType.XFrames:
                    {
                        // Frame is fixed to one frame, while XFrames uses FramesToWait; the
                        // default 120 gives one UpdateDispatcher call every 120 frames.
                        var frameToWait = _scheduler == SchedulerType.Frame ? 1 : _framesToWait;
                        _routine = StartCoroutine(UpdateScheduler(new WaitForFrames(frameToWait), frameToWait));
                        break;
                    }

                case SchedulerType.XSeconds:
                    // A single WaitForSeconds is reused for every tick and follows scaled game
                    // time.
                    _routine = StartCoroutine(UpdateScheduler(new WaitForSeconds(_secondsToWait)));
                    break;

                case SchedulerType.XSecondsRealTime:
                    // Real-time waits ignore Time.timeScale, so ticks continue even when the time
                    // scale is zero.
                    _routine = StartCoroutine(UpdateScheduler(new WaitForRealtime(_secondsToWait), _secondsToWait));
                    break;
            }
        }

        private IEnumerator UpdateScheduler(WaitForFrames wait, int frames)
        {
            while (true)
            {
                // The target frame is re-armed from the current frame before each wait, so each
                // gap is measured from the end of the previous tick.
                wait.Reset(frames);
                yield return wait;
                UpdateDispatcher();
            }
        }

        private IEnumerator UpdateScheduler(WaitForSeconds wait)
        {
            while (true)
            {
                yield return wait;
                UpdateDispatcher();
            }
        }

        private IEnumerator UpdateScheduler(WaitForRealtime wait, float time)
        {
            while (true)
            {
                // Re-armed each loop from the current real time, like the frame variant.
                wait.Reset(time);
                yield return wait;
                UpdateDispatcher();
            }
        }
        #endregion
    }
}
