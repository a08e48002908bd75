/*
 * Tracks which calls are active for each phone appearance and routes reminder, queue alarm, queue
 * agent login and BLF PCP events to their handlers. Queue status updates are buffered in
 * pendingQueueUpdates and delivered only when a QueueStatusUpdate subscriber exists and
 * HaveAudioDevices is true; adding a subscriber flushes the backlog. Call start and end events add
 * calls to and remove them from activeCalls, always under activeCallsLock. The nested
 * RecordingCallHandler reacts to each working-call change: it first restarts deferred recordings,
 * then recomputes Enabled, then starts, pauses or resumes recording, or opens the recorder
 * firewall, depending on the call's current and previous state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.Phone
{
    public partial class Phone
    {
        #region Classes
        /// <summary>
        /// Holds identity, priority and selection, monitor and hold flags for one call; the two
        /// setters only assign fields, and each instance gets its own empty Flags dictionary.
        /// </summary>
        private class PendingCallInfo
        {
            public string DisplayName;
            public string Number;
            public uint CallId;
            public int Priority;
            internal bool IsSelected;
            internal bool IsMonitored;
            internal bool IsHeld;
            internal Dictionary<string, bool> Flags = new Dictionary<string, bool>();

            public void SetIdentity(string displayName, string number, uint callId)
            {
                DisplayName = displayName;
                Number = number;
                CallId = callId;
            }

            public void SetPriority(int priority)
            {
                Priority = priority;
            }
        }
        /// <summary>
        /// Returns the tracked call that compares equal to the appearance's Call, or null when that
        /// call is not in activeCalls; the lookup runs under activeCallsLock.
        /// </summary>
        private Call FindCallForAppearance(Appearance appr)
        {
            lock (activeCallsLock)
            {
                return activeCalls.FirstOrDefault(x => x == appr.Call);
            }
        }
        #endregion Classes

        #region Call Tracking
        /// <summary>
        /// The event is handled before the lookup, so the lookup sees Calls as it stands after
        /// HandleNewInCall returns; it matches a call whose CurrApr equals the appearance ID.
        /// </summary>
        private void TrackNewInCall(NoRingPfkStatusNode newState, Appearance appearance)
        {
            var callEvent = new NewInCallEvent(newState, appearance);
            HandleNewInCall(callEvent);

            var call = Calls.Values.FirstOrDefault(x => x.CurrApr == appearance.ID);
            // With no matching call the error is logged and nothing is added to activeCalls, so a
            // later end event for this appearance will not find a call.
            if (call == null)
            {
                Fensatix.Utility.Trace.Instance.TraceError(
                    String.Format("Call in call event but appearance {0} not found.", callEvent.ID));
                return;
            }
            lock (activeCallsLock)
            {
                activeCalls.Add(call);
            }
        }

        /// <summary>
        /// Raises callEnded with the call's ID first and removes the call from activeCalls
        /// afterwards; if no call or no ID is found, it logs and leaves activeCalls untouched.
        /// </summary>
        private void HandleCallEnded(Appearance appearance)
        {
            var call = FindCallForAppearance(appearance);
            // The null-conditional chain yields null when either the call or its ID is missing,
            // and both cases take the same error path.
            var id = call?.ID?.Value;
            if (!id.HasValue)
            {
                Fensatix.Utility.Trace.Instance.TraceError("Call not found in the call ended event. " + appearance.ID);
                return;
            }
            callEnded(new CallEndedEvent(id.Value));
            lock (activeCallsLock)
            {
                activeCalls.Remove(call);
            }
        }

        /// <summary>
        /// Uses the same equality test as FindCallForAppearance; the lock covers only the single
        /// return statement.
        /// </summary>
        private bool HasCallForAppearance(Appearance appearance)
        {
            lock(activeCallsLock)
            return activeCalls.Any(x => x == appearance.Call);
        }

        #endregion Call Tracking

        #region Public/Protected Methods

        /// <summary>
        /// Used to determine which appearance the given status report belongs to.
        /// </summary>
        /// <param name="statusRpt">The properties from a NoRing RPT</param>
        private Appearance FindAppearanceForStatus(NoRingPfkStatusNode statusRpt)
        {
            // Returns the first appearance whose ID equals the report's Id, or null when none
            // matches.
            return Appearances.Values.FirstOrDefault(x => x.ID == statusRpt.Id);
        }

        /// <summary>
        /// Creates a BLF connection that runs over the PCP connection
        /// </summary>
        public Fensatix.Interact.BLF.BlfConnection CreateBlfOverPcpConnection()
        {
            return new Fensatix.Interact.BLF.BlfOverPcpConnection(Connection);
        }

        public void RetrieveParkedCall(Interact.Data.ParkedEntity entity)
        {
            // The dial string is the orbit extension followed directly by the multisite ID, so
            // extension "701" with ID "2" dials "7012".
            DialWithLiteralRestore($"{entity.ParkingOrbitExtension}{entity.ParkingOrbitMultisiteId}", false, DefaultAppearance);
        }

        /// <summary>
        /// Fires an event stating that the count changed.
        /// </summary>
        private void RaiseCountChanged(object sender, int count)
        {
            // The sender argument is ignored; subscribers always receive this phone as the sender.
            countChangedHandler?.Invoke(this, count);
        }
        

        /// <summary>
        /// Handles a reminder event
        /// </summary>
        protected void OnReminderEventReceived(ReminderEvent ev)
        {
            // A call on the reminder's PF key index gets its reminder flag set; with no such call,
            // the reminder is treated as a park reminder and its ParkInfo goes to
            // parkReminderHandler.
            Call call = FindCallByPfkIndex(ev.PfIndex);
            if (call != null)
            {
                call.SetHasReminder(true);
            }
            else
            {
                parkReminderHandler?.Invoke(this, ev.ParkInfo);
            }
        }

        private Call FindCallByPfkIndex(int pfkIndex)
        {
            // Linear scan under _callsLock, a separate lock from activeCallsLock; it returns the
            // first call with a matching PfkIndex, or null.
            Call found = null;
            lock (_callsLock)
            {
                foreach (Call call in _calls.Values)
                {
                    if (call.PfkIndex == pfkIndex)
                    {
                        found = call;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Handles the events that deal with QueueBasedalarms
        /// </summary>
        protected bool OnQueueAlarmUpdateEvent(PCPEvent pcpEvent)
        {
            // Returning false tells the caller the event was not of this type; a matching event is
            // wrapped and buffered.
            QueueAlarmUpdate evt = pcpEvent as QueueAlarmUpdate;
            if (evt == null)
                return false;
            QueuePfkInfo info = new QueuePfkInfo();
            info.evQueueAlarmUpdate = evt;
            EnqueueQueueStatus(info);
            return true;
        }

        /// <summary>
        /// Subscribing flushes any buffered updates while queueStatusLock is held, so a late
        /// subscriber still receives updates that arrived before it attached; removing a handler
        /// does not flush.
        /// </summary>
        public event QueuePfkInfoHandler QueueStatusUpdate
        {
            add
            {
                lock (queueStatusLock)
                {
                    queueStatusHandler += value;

                    ProcessQueueStatusUpdates();
                }
            }
            remove
            {
                lock (queueStatusLock)
                {
                    queueStatusHandler -= value;
                }
            }
        }

        #endregion Public/Protected Methods

        #region Event methods

        /// <summary>
        /// Handles the events that deal with Queue agent login/out changed Events
        /// </summary>
        protected bool OnQueueAgentLoginChangedEventReceived(PCPEvent pcpEvent)
        {
            // Returns true once the type matches, even when no queue appearance has the event's PF
            // index.
            QueueAgentLoginChangedEvent evt = pcpEvent as QueueAgentLoginChangedEvent;
            if (evt == null)
                return false;
            foreach(RingAppearance appr in QueueAppearances.Values)
            {
                // Only the first QueueAppearance on the matching PF key gets the update; the break
                // stops the search there.
                if(appr.PfkIndex == evt.PfIndex && appr is QueueAppearance)
                {
                    QueuePfkInfo info = new QueuePfkInfo();
                    info.evLoginChanged = evt;
                    info.QueueAppr = appr as QueueAppearance;
                    EnqueueQueueStatus(info);
                    // Mirrors the agent's logged-in state into the port flag for that appearance.
                    SetPortFlag(info.QueueAppr.ID, info.evLoginChanged.AgentLoginInfo.LoggedIn);
                    break;
                }
            }
            return true;
        }


        /// <summary>
        /// Handles the events that deal with BLF Pf Update events
        /// </summary>
        protected bool OnBlfPfUpdateEvent(PCPEvent pcpEvent)
        {
            // Same routing as the login event, except that no port flag is set.
            BlfPfUpdate evt = pcpEvent as BlfPfUpdate;
            if (evt == null)
                return false;
            foreach (RingAppearance appr in QueueAppearances.Values)
            {
                if (appr.PfkIndex == evt.PfIndex && appr is QueueAppearance)
                {
                    QueuePfkInfo info = new QueuePfkInfo();
                    info.evBlfPfUpdate = evt;
                    info.QueueAppr = appr as QueueAppearance;
                    EnqueueQueueStatus(info);
                    break;
                }
            }
            return true;
        }

        #endregion Event methods

        #region Add To List or Process list
        private void EnqueueQueueStatus(QueuePfkInfo queuePfkInfo)
        {
            // Items stay buffered when the flush below cannot deliver them yet.
            pendingQueueUpdates.Add(queuePfkInfo);
            ProcessQueueStatusUpdates();
        }
        protected void ProcessQueueStatusUpdates()
        {
            // Delivery waits until there is both a subscriber and audio devices; updates are kept,
            // not dropped, in the meantime.
            if (queueStatusHandler == null || !HaveAudioDevices)
                return;
            // Iterates a snapshot so each item can be removed from the live list inside the loop;
            // an item is removed only after its handler returns, so if a handler throws, that item
            // and any later ones stay buffered.
            foreach (QueuePfkInfo info in pendingQueueUpdates.ToList())
            {
                queueStatusHandler?.Invoke(this, info);
                pendingQueueUpdates.Remove(info);
            }
        }
        #endregion Add To List or Process list

        #region CallHistory

        private void NotifyCallHistory(List<HistoriedCall> affectedCalls)
        {
            // A batch of calls is sent as a Refresh, while a single new entry below is sent as an
            // Add.
            OnCallHistoryUpdate(affectedCalls, CategoryDataChangedEvent.CategoryAction.Refresh);
        }

        private void NotifyCallHistoryEntry(HistoriedCall call)
        {
            OnCallHistoryUpdate(new List<HistoriedCall>() { call }, CategoryDataChangedEvent.CategoryAction.Add);
        }

        #endregion CallHistory
        
        private partial class RecordingCallHandler
        {
            private readonly Phone owner;
            /// <summary>
            /// Set in UpdateWorkingCall from whether a new state call was passed; when it is true,
            /// HandleAnsweredCall does not make the answered call current.
            /// </summary>
            private bool hasSecondaryCall;
            private Call workingCall;
            private bool enabled;

            public RecordingCallHandler(Phone phone)
            {
                owner = phone;
            }

            #region Properties

            public Call WorkingCall
            {
                get
                {
                    return workingCall;
                }
                private set
                {
                    workingCall = value;
                }
            }
            public bool Enabled
            {
                get
                {
                    return enabled;
                }
                private set
                {
                    enabled = value;
                }
            }
            
            #endregion Properties
            
            /// <summary>
            /// The working call becomes newState when one is given, otherwise priorWorkingCall;
            /// priorWorkingCall must not be null because it is dereferenced below. Deferred
            /// recordings are restarted before Enabled is recomputed, and the state dispatch runs
            /// last.
            /// </summary>
            public void UpdateWorkingCall(Call priorWorkingCall, Call newState)
            {
                hasSecondaryCall = newState != null;
                WorkingCall = hasSecondaryCall ? newState : priorWorkingCall;
                Fensatix.Utility.Trace.Instance.TraceVerbose(String.Format("Call state changed from {0} to {1}",
                    priorWorkingCall.PreviousState.EffectiveState, priorWorkingCall.State.EffectiveState));

                ApplyPendingRecording(priorWorkingCall);
                // Example: with CanRecord true, two active calls and MaxAudioChannels 4, the test
                // is 2 > 0 and 3 < 4, so Enabled is true; with three active calls, 4 < 4 fails and
                // Enabled is false.
                Enabled = priorWorkingCall.CanRecord && owner.ActiveCalls.Count > 0 && owner.ActiveCalls.Count + 1 < owner.MaxAudioChannels;
                if (priorWorkingCall.IsRecording)
                {
                    HandleRecordingState(priorWorkingCall);
                    return;
                }
                HandleCallStateChanged(priorWorkingCall);
            }

            /// <summary>
            /// Runs only while the owner has a pending recording and the prior call can record. It
            /// sends the sta command to every active call that can record, marks each as requested,
            /// and then clears the pending flag so this happens once.
            /// </summary>
            private void ApplyPendingRecording(Call priorWorkingCall)
            {
                if (!owner.PendingRecording || !priorWorkingCall.CanRecord)
                    return;

                foreach (Call callNeedingRecordingRestarted in owner.ActiveCalls
                    .FindAll(call => call.CanRecord))
                {
                    owner.PerformRecordOperation(CallCmdIndex.sta, callNeedingRecordingRestarted, true);
                    callNeedingRecordingRestarted.RecordingRequested = true;
                }

                owner.PendingRecording = false;
            }

            /// <summary>
            /// Only recording calls reach this method; HELD, RECEIVED and CONFERENCED get their own
            /// handling, and any other state updates the current call's recording.
            /// </summary>
            private void HandleRecordingState(Call call)
            {
                switch (call.State.EffectiveState)
                {
                    case CallState.State.HELD:
                        ResumeOrPauseRecording(call);
                        break;
                    case CallState.State.RECEIVED:
                        HandleAnsweredCall(call);
                        break;
                    case CallState.State.CONFERENCED:
                        OpenRecorderFirewall();
                        break;
                    default:
                        UpdateCurrentCallRecording(call);
                        break;
                }
            }

            /// <summary>
            /// The previous state decides the action. Coming from HELD or RECEIVED, it tries to
            /// resume an auto-paused recording. Coming from CONFERENCED, it pauses an auto-pausable
            /// call that is not already paused. From any other state, Enabled is cleared when the
            /// recorder is already recording.
            /// </summary>
            private void HandleAnsweredCall(Call call)
            {
                if (!hasSecondaryCall)
                {
                    owner.SetCurrentCall(call, "Start");
                }
                Fensatix.Utility.Trace.Instance.TraceVerbose(String.Format("PrevReq:{0}, *:{1}, {2}-{3}",
                    Enabled, owner.ActiveCalls.Count, owner.MaxAudioChannels,
                    owner.Recorder.IsRecording));
                switch (call.PreviousState.EffectiveState)
                {
                    case CallState.State.HELD:
                    case CallState.State.RECEIVED:
                        TryResumeAutoPaused(call);
                        break;
                    case CallState.State.CONFERENCED:
                        if (call.CanAutoPause && !call.IsPaused)
                        {
                            FeatureUsageTracker.Instance.LogFeatureUse("Pause Recording");
                            owner.Recorder.Pause(call, false);
                        }
                        break;
                    default:
                        Enabled = Enabled && !owner.Recorder.IsRecording;
                        break;
                }
            }

            /// <summary>
            /// The resume acts on WorkingCall, not on the call passed in. When the owner cannot
            /// record yet, the passed call is marked requested and PendingRecording is set, so
            /// ApplyPendingRecording restarts it on a later update. Exceptions are logged and not
            /// rethrown.
            /// </summary>
            private void TryResumeAutoPaused(Call call)
            {
                try
                {
                    if (WorkingCall.IsAutoPaused)
                    {
                        if (owner.CanRecord)
                        {
                            FeatureUsageTracker.Instance.LogFeatureUse("AutoResume Recording");
                            Enabled = true;
                            owner.PerformRecordOperation(CallCmdIndex.sta, WorkingCall, true);
                        }
                        else
                        {
                            call.RecordingRequested = true;
                            owner.PendingRecording = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Fensatix.Utility.Trace.Instance.TraceError(ex);
                }
            }

            /// <summary>
            /// For a held call that is recording, not paused and auto-pausable: if the first active
            /// call is in a conference, the conference becomes the working call and recording is
            /// not paused; otherwise the held call is paused and the first active call becomes the
            /// working call. With no active calls, the working call is paused through the Recorder
            /// instead.
            /// </summary>
            private void ResumeOrPauseRecording(Call call)
            {
                if (call.IsRecording && !call.IsPaused && call.CanAutoPause)
                {
                    if (owner.ActiveCalls.Count > 0)
                    {
                        if (owner.IsInConference2(
                            owner.ActiveCalls[0]))
                        {
                            WorkingCall = owner.ActiveConference;
                            return;
                        }
                        FeatureUsageTracker.Instance.LogFeatureUse("Pause Recording");
                        call.PauseRecording(false);
                        WorkingCall = owner.ActiveCalls[0];
                        WorkingCall.Update();
                        return;
                    }
                    owner.Recorder.Pause(WorkingCall, false);
                    return;
                }
                // A held call that does not meet the pause conditions only moves the working call
                // to the first active call, if there is one.
                if (owner.ActiveCalls.Count > 0)
                {
                    WorkingCall = owner.ActiveCalls[0];
                }
            }
            
            private void OpenRecorderFirewall()
            {

                // A port of 0 is treated as unknown; the firewall is opened only when a Recorder
                // exists and the port is non-zero, and otherwise the failure is logged.
                int port = GetFirstRecordPort();
                if (owner.Recorder != null && port != 0)
                {
                    owner.Recorder.OpenFirewall(owner.PhoneIPAddress, port);
                    return;
                }
                Fensatix.Utility.Trace.Instance.TraceInformation("Failed to determine recording port databaseValue.", new object[0]);
            }
        }
    }
}
