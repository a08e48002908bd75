/*
 * Turns phone call activity into one of two activity states for Lync presence. Start hooks the
 * system's new-call event and runs each existing call through the same handler, which subscribes
 * to that call's state-change and end events. Each state change re-evaluates all current calls,
 * while an ending call re-evaluates only the other calls. Both paths classify the list as Active
 * or NoCalls. The result is kept in m_activityState and reported only when it changes: through
 * CallActivityStateChanged when connected to Lync, otherwise through LyncStatus.StatusCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Logic.Sync.Implementation;
using static Fensatix.Interact.Phone.CallState;
using Microsoft.Lync.Model;

namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// Carries the newly chosen state to CallActivityStateChanged subscribers.
    /// </summary>
    public class CallActivityStateChangedEventArgs : EventArgs
    {
        public CallActivityStateChangedEventArgs(CallActivityState state)
        {
            State = state;
        }

        public CallActivityState State { get; private set; }
    }

    public class CallStateToLyncAvailabilitySynchronizerImpl : CallStateToLyncAvailabilitySynchronizer
    {
        private readonly FensatixSystemFacade m_system;

        public CallStateToLyncAvailabilitySynchronizerImpl(FensatixSystemFacade system)
        {
            m_system = system;
        }

        /// <summary>
        /// States that count as activity only while the call's AnsweredCallActive flag is set, as
        /// checked in CallIsOnAnsweredCall.
        /// </summary>
        private static readonly List<State> UnansweredCallStates =
            new List<State>
            {
                State.TransferringOut,
                State.RING_SRC,
                State.STATE_ALERTING,
                State.RING,
                State.STATE_DIALING,
                State.RECEIVED,
                State.Initiated,
                State.Monitor,
                State.RING_SRC
            };

        /// <summary>
        /// States that count as activity for a call whose CallAnswered flag is set.
        /// </summary>
        private static readonly List<State> OnCallStates =
            new List<State>
            {
                State.STATE_ACTIVE,
                State.STATE_CONNECTED,
                State.STATE_ONHOLD_LINECONSULT
            };

        public event CallActivityStateChangedEventHandler CallActivityStateChanged;

        public UserSelectableLyncAvailability GetUserSelectedAvailabilityFor(CallActivityState state)
        {
            return m_system.GetUserSelectedAvailabilityFor(state);
        }

        /// <summary>
        /// Repeated calls do nothing until Stop. Calls that already exist go through the same
        /// handler as new ones, so they are subscribed and classified too.
        /// </summary>
        public void Start()
        {
            if (m_started)
            {
                return;
            }
            m_started = true;

            m_system.NewCall += NewCallEventHandler;
            foreach (CallAdapter current in m_system.GetCalls()) NewCallEventHandler(current);
        }

        public void Stop()
        {
            if (!m_started)
            {
                return;
            }
            m_started = false;

            // Only calls still returned by GetCalls are detached here. Resetting the flag lets
            // Start subscribe again later.
            foreach (CallAdapter current in m_system.GetCalls()) { current.CallStateChanged -= OnCallStateChanged; current.CallEnded -= OnCallEnded; }
            m_system.NewCall -= NewCallEventHandler;
        }

        /// <summary>
        /// A new call can raise the state to Active but never lowers it; lowering happens on later
        /// state changes or when a call ends.
        /// </summary>
        private void NewCallEventHandler(CallAdapter call)
        {
            call.CallStateChanged += OnCallStateChanged;
            call.CallEnded += OnCallEnded;

            if (CallIsOnAnsweredCall(call))
            {
                SetCallActivityState(CallActivityState.Active);
            }
        }

        /// <summary>
        /// The ended call is unsubscribed and left out of the evaluation, so it cannot keep the
        /// state Active.
        /// </summary>
        private void OnCallEnded(CallAdapter call)
        {
            call.CallStateChanged -= OnCallStateChanged;
            call.CallEnded -= OnCallEnded;

            CalculateCallActivityState(call);
        }

        /// <summary>
        /// The changed call and its new state are not used directly; every call from GetCalls is
        /// re-evaluated, including this one.
        /// </summary>
        private void OnCallStateChanged(
            CallAdapter call,
            State newState)
        {
            ActivateCallActivityState(
                (from all in m_system.GetCalls()
                    select all).ToList());
        }

        private void CalculateCallActivityState(CallAdapter call)
        {
            IEnumerable<CallAdapter> calls = GetAllOtherCalls(call);
            List<CallAdapter> callList = calls.ToList();
            ActivateCallActivityState(callList);
        }

        /// <summary>
        /// Active if any call counts as answered or any is CONFERENCED; otherwise, including for an
        /// empty list, NoCalls.
        /// </summary>
        private void ActivateCallActivityState(List<CallAdapter> callList)
        {
            if (callList.Any(CallIsOnAnsweredCall))
            {
                SetCallActivityState(CallActivityState.Active);
            }
            else if (callList.Any(ai => ai.State == State.CONFERENCED))
            {
                SetCallActivityState(CallActivityState.Active);
            }
            else
            {
                SetCallActivityState(CallActivityState.NoCalls);
            }
        }

        private IEnumerable<CallAdapter> GetAllOtherCalls(CallAdapter call)
        {
            var id = call.Id;
            // Lazy query that matches calls by Id; the caller materializes it with ToList.
            return from all in m_system.GetCalls()
                where (all.Id.Equals(id) == false)
                select all;
        }

        /// <summary>
        /// Example: a call with AnsweredCallActive set in RING counts. One with only CallAnswered
        /// set in RING does not, since RING is not in OnCallStates. A call with neither flag never
        /// counts.
        /// </summary>
        private bool CallIsOnAnsweredCall(CallAdapter call)
        {
            var result = false;
            if (call.AnsweredCallActive &&
                UnansweredCallStates.Contains(call.State))
            {
                result = true;
            }
            else if (call.CallAnswered)
            {
                result = OnCallStates.Contains(call.State);
            }

            return result;
        }

        private void SetCallActivityState(CallActivityState state)
        {
            // m_activityState starts as null, so the first call always stores and reports its
            // state. Setting Active twice returns early the second time.
            CallActivityState? current = m_activityState;
            if (current == state)
            {
                return;
            }

            // The state is stored before the subscriber check, so a change made while nobody is
            // subscribed is not reported later.
            m_activityState = state;
            if (CallActivityStateChanged == null)
            {
                return;
            }

            if (m_system.ConnectedToLync)
            {
                CallActivityStateChanged(this, new CallActivityStateChangedEventArgs(state));
            }
            else
            {
                // When not connected to Lync, the event is not raised and a new
                // StatusChangedEventArgs is passed to the status callback instead.
                LyncStatus.StatusCallback(new StatusChangedEventArgs());
            }
        }

        private bool m_started;
        /// <summary>
        /// Null until the first evaluation; all handlers read and write it through
        /// SetCallActivityState.
        /// </summary>
        private CallActivityState? m_activityState;
    }
}
