/*
 * Delivers UI state reference events to registered handlers, optionally filtered per state. The
 * static Raise methods find the dispatcher instance and pass each event to every handler that
 * ShouldNotify accepts. Handlers registered through the base class alone receive every event,
 * while handlers registered through RegisterForState receive only the states they listed. Two
 * dictionaries map states to handlers and handlers to states and are updated together.
 * Unregistering a handler's last state therefore unregisters it entirely, and OnUnregister clears
 * it from both maps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// A dispatcher for UIState and UIStateReference events.
    /// </summary>
    public class StateReferenceEventDispatcher : GlobalEventDispatcherBase<StateReferenceEventDispatcher, IStateReferenceEventHandler>
    {
        #region Static Methods

        /// <summary>
        /// Adds the handler to the base handler list, then records its states, after which it only
        /// hears about the listed states. Called with no states, it is still marked as filtered, so
        /// ShouldNotify rejects every state for it.
        /// </summary>
        public static void RegisterForState(IStateReferenceEventHandler handler, params UIStateReference[] stateReferences)
        {
            Register(handler);
            HandleRegistration(handler, true, stateReferences);
        }

        /// <summary>
        /// Removes only the listed states, and the handler stays registered for any others.
        /// Example: a handler registered for A and B keeps hearing B after A is removed; removing B
        /// then empties its set and unregisters it entirely.
        /// </summary>
        public static void UnregisterForState(IStateReferenceEventHandler handler, params UIStateReference[] stateReferences)
        {
            HandleRegistration(handler, false, stateReferences);
        }

        internal static void RaiseWillShowStateReference(UIStateReference stateReference)
        {
            Raise(stateReference, (ed, sf) => ed.RaiseBeginShowImpl(sf));
        }

        internal static void RaiseStateReferenceShown(UIStateReference stateReference)
        {
            Raise(stateReference, (ed, sf) => ed.RaiseEndShowImpl(sf));
        }

        internal static void RaiseWillHideStateReference(UIStateReference stateReference)
        {
            Raise(stateReference, (ed, sf) => ed.RaiseBeginHideImpl(sf));
        }

        internal static void RaiseStateReferenceHidden(UIStateReference stateReference)
        {
            Raise(stateReference, (ed, sf) => ed.RaiseEndHideImpl(sf));
        }

        internal static void RaiseStateReferenceNoChange(UIStateReference stateReference)
        {
            Raise(stateReference, (ed, sf) => ed.RaiseNoChangeImpl(sf));
        }

        /// <summary>
        /// Does nothing when GetDispatcher yields no instance, so events raised before the
        /// dispatcher exists are dropped.
        /// </summary>
        private static void Raise(UIStateReference stateReference, Action<StateReferenceEventDispatcher, UIStateReference> action)
        {
            var dispatcher = GetDispatcher();
            if (dispatcher)
            {
                action(dispatcher, stateReference);
            }
        }
        private static void HandleRegistration(IStateReferenceEventHandler handler, bool registering, params UIStateReference[] stateReferences)
        {
            var dispatcher = GetDispatcher();
            if (dispatcher != null)
            {
                dispatcher.HandleRegistrationImpl(handler, registering, stateReferences);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks the base Handlers list by index and calls action only for the handlers
        /// ShouldNotify accepts.
        /// </summary>
        private void RaiseEvent(UIStateReference stateReference, Action<IStateReferenceEventHandler, UIStateReference> action)
        {
            for (int i = 0; i < Handlers.Count; i++)
            {
                IStateReferenceEventHandler handler = Handlers[i];

                // Check if handler is interested
                if (ShouldNotify(handler, stateReference))
                {
                    action(handler, stateReference);
                }
            }
        }

        private void RaiseBeginShowImpl(UIStateReference stateReference)
        {
            RaiseEvent(stateReference, (h, sf) => h.OnWillShow(sf));
        }

        private void RaiseEndShowImpl(UIStateReference stateReference)
        {
            RaiseEvent(stateReference, (h, sf) => h.OnShown(sf));
        }

        private void RaiseBeginHideImpl(UIStateReference stateReference)
        {
            RaiseEvent(stateReference, (h, sf) => h.OnWillHide(sf));
        }

        private void RaiseEndHideImpl(UIStateReference stateReference)
        {
            RaiseEvent(stateReference, (h, sf) => h.OnHidden(sf));
        }

        private void RaiseNoChangeImpl(UIStateReference stateReference)
        {
            RaiseEvent(stateReference, (h, sf) => h.OnNoChange(sf));
        }

        /// <summary>
        /// For each state, both maps are updated the same way. Registering adds to an existing set
        /// or creates a new one. Unregistering removes from existing sets and never creates
        /// entries, so removing a state the handler never had changes nothing.
        /// </summary>
        private void HandleRegistrationImpl(IStateReferenceEventHandler h, bool registering, params UIStateReference[] stateReferences)
        {
            for (int i = 0; i < stateReferences.Length; i++)
            {
                UIStateReference s = stateReferences[i];
                // Set all the states for which we want to be notified of
                if (_handlersPerStateReferenceMap.TryGetValue(s, out HashSet<IStateReferenceEventHandler> perStateReferenceHandlers))
                {
                    if (registering)
                    {
                        perStateReferenceHandlers.Add(h);
                    }
                    else
                    {
                        perStateReferenceHandlers.Remove(h);
                    }
                }
                else if (registering)
                {
                    _handlersPerStateReferenceMap[s] = new HashSet<IStateReferenceEventHandler> { h };
                }

                if (_stateReferencesPerHandlerMap.TryGetValue(h, out HashSet<UIStateReference> perHandlerStateReferences))
                {
                    if (registering)
                    {
                        perHandlerStateReferences.Add(s);
                    }
                    else
                    {
                        perHandlerStateReferences.Remove(s);
                    }
                }
                else if (registering)
                {
                    _stateReferencesPerHandlerMap[h] = new HashSet<UIStateReference> { s };
                }
            }

            // Registration marks the handler as filtered; an unregistration that leaves its
            // per-handler set empty calls the base Unregister.
            if (registering)
            {
                _registeredForSpecificStateReference.Add(h);
            }
            else if (_stateReferencesPerHandlerMap.TryGetValue(h, out HashSet<UIStateReference> remainingStateReferences) && remainingStateReferences.Count == 0)
            {
                Unregister(h);
            }
        }

        /// <summary>
        /// Removes the handler from every per-state set, drops its per-handler entry and clears its
        /// filtered mark, so a later plain registration receives all events again; per-state sets
        /// left empty stay in the map.
        /// </summary>
        protected override void OnUnregister(IStateReferenceEventHandler h)
        {
            // Remove from states
            foreach (HashSet<IStateReferenceEventHandler> handlers in _handlersPerStateReferenceMap.Values)
            {
                handlers.Remove(h);
            }

            // Remove from handlers
            _stateReferencesPerHandlerMap.Remove(h);
            _registeredForSpecificStateReference.Remove(h);
        }

        /// <summary>
        /// Unfiltered handlers accept every state, and filtered ones accept a state only if the
        /// per-state map lists them for it. Example: a handler registered for A alone is notified
        /// for A but not for B, since B has either no entry or a set without it.
        /// </summary>
        private bool ShouldNotify(IStateReferenceEventHandler h, UIStateReference stateReference)
        {
            // Not registered for specific state, hence we are interested in all
            if (!_registeredForSpecificStateReference.Contains(h))
                return true;

            // We are listening to the event, and is within the states that we are interested in
            if (_handlersPerStateReferenceMap.TryGetValue(stateReference, out HashSet<IStateReferenceEventHandler> handlers))
            {
                return handlers.Contains(h);
            }

            return false;
        }


        #endregion

        #region Private Fields

        // For fast lookups, we need to maintain two dictionaries/references
        // and keep them in sync:
        // 1) Key is State, Value is Handlers
        Dictionary<UIStateReference, HashSet<IStateReferenceEventHandler>> _handlersPerStateReferenceMap = new Dictionary<UIStateReference, HashSet<IStateReferenceEventHandler>>();
        // 2) Key is Handler, Value are States
        Dictionary<IStateReferenceEventHandler, HashSet<UIStateReference>> _stateReferencesPerHandlerMap = new Dictionary<IStateReferenceEventHandler, HashSet<UIStateReference>>();
        // This is so new registers to this class won't be notified when they haven't registered for a state
        HashSet<IStateReferenceEventHandler> _registeredForSpecificStateReference = new HashSet<IStateReferenceEventHandler>();

        #endregion
    }
}
