/*
 * Turns protocol events into changes to the phone's calls, appearances, recording and transfer
 * state. New inbound or outbound call events create a Call keyed by its CallID in Calls, or update
 * the existing one. Status and ending events change or remove those calls, adjust appearance usage
 * and choose the current call. Several handlers share eventLock, while _callsLock and
 * activeCallsLock guard the call collections. Events that settle a command queued in pendingCmds
 * under the same id complete it, and a nested command can then send its follow-up command.
 */
using Fensatix.Interact.Phone;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using App;

namespace Fensatix.Interact.Phone
{
    public partial class Phone
    {
        /// <summary>
        /// Rebuilds every lookup table from Configuration by clearing it and refilling it. For each
        /// duplicate key the first entry is kept and later ones are skipped. For example, two ring
        /// appearances with the same ID leave only the first in Appearances.
        /// </summary>
        protected virtual bool configureAppearances()
        {
            // Both appearances start from the configured default; ResetAppearanceToDefault further
            // down applies it.
            DefaultAppearance = Configuration.DefaultAppearance;
            MyAppearance = Configuration.DefaultAppearance;
            Appearances.Clear();
            foreach (RingAppearance c in Configuration.Appearances)
            {
                if (c is RingAppearance && !Appearances.ContainsKey(c.ID))
                    Appearances.Add(c.ID, c);
            }
            OutsideLineAppearances.Clear();
            foreach (LineAppearance lineAppearance in Configuration.LineAppearances)
                if (!OutsideLineAppearances.ContainsKey(lineAppearance.ID))
                    OutsideLineAppearances.Add(lineAppearance.ID, lineAppearance);
            QueueAppearances.Clear();
            foreach (var qa in Configuration.QueueAppearances)
                if (!QueueAppearances.ContainsKey(qa.ID))
                    QueueAppearances.Add(qa.ID, qa);
            ACDAppearances.Clear();
            foreach (var qa in Configuration.AcdAppearances)
                if (!ACDAppearances.ContainsKey(qa.ID))
                    ACDAppearances.Add(qa.ID, qa);
            SuperviseAppearances.Clear();
            // Supervise appearances are keyed by Mode rather than ID, so only the first one for
            // each mode is kept.
            foreach (var sa in Configuration.SuperviseAppearances)
                if (!SuperviseAppearances.ContainsKey(sa.Mode))
                    SuperviseAppearances.Add(sa.Mode, sa);
            QueueAlarms.Clear();
            // Queue alarms are keyed by their PfkIndex, so the first alarm for each index wins.
            foreach (var qa in Configuration.QueueAlarms)
                if (!QueueAlarms.ContainsKey(qa.PfkIndex))
                    QueueAlarms.Add(qa.PfkIndex, qa);
            // The intercom appearance goes in after the ring appearances, under the same string
            // key that RemoveCall looks up when an intercom call ends.
            if (Parameters.AllowsIntercom)
            {
                HasIntercom = true;
                Appearances.Add(Strings.ReadString(125602), Configuration.IntercomAppearance);
            }
            // One channel less than the maximum is recorded as available: with MaxAudioChannels of
            // 4 this stores 3.
            _availableAudioChannels = MaxAudioChannels - 1;

            ResetAppearanceToDefault();

            // Establish new ping interval if we got it from configuration
            if (Parameters.KeepAliveTime != null)
            {
                Connection.SetPingTime((int)Parameters.KeepAliveTime);
                Trace.Instance.WriteLine(String.Format("KeepAliveTime {0}", Parameters.KeepAliveTime));
            }

            return true;
        }

        /// <summary>
        /// Returns false when the event is not a TimeSyncEvent. Otherwise it passes the delta to
        /// any subscriber and then re-checks automatic recording.
        /// </summary>
        private bool HandleTimeUpdate(PCPEvent pcpEvent)
        {
            TimeSyncEvent updateSet = pcpEvent as TimeSyncEvent;
            if (updateSet == null) return false;
            if (timeDeltaHandler != null) timeDeltaHandler(this, updateSet.DeltaTime);
            UpdateRecording();
            return true;
        }

        /// <summary>
        /// A repeated event for a known CallID only updates that Call. An unknown id creates a new
        /// Call with ShouldHistory turned off and announces it. Unlike the outbound path, the call
        /// is not made current.
        /// </summary>
        private bool HandleNewInCall(PCPEvent pcpEvent)
        {
            Call c = null;
            NewInCallEvent evt = pcpEvent as NewInCallEvent;
            if (Calls.ContainsKey(evt.UniqueID))
            {
                c = Calls[evt.UniqueID];
                c.Update(evt);
            }
            else
            {
                c = initCall(evt);
                c.ShouldHistory = false;

                OnNewCall(c);
            }

            return true;
        }

        /// <summary>
        /// Creating, selecting and announcing a new outbound call all happen under eventLock so
        /// they happen as one step. A pending command is completed only on this creation path, not
        /// when an existing call is updated.
        /// </summary>
        protected bool newOutboundCall(PCPEvent pcpEvent)
        {
            Call c = null;
            NewOutCallEvent evt = pcpEvent as NewOutCallEvent;
            if (Calls.ContainsKey(evt.UniqueID))
            {
                c = Calls[evt.UniqueID];
                c.Update(evt);
            }
            else
            {
                lock (eventLock)
                {
                    c = initCall(evt);
                    SetCurrentCall(c, Strings.ReadString(125844));
                    OnNewCall(c);
                }
                if (pendingCmds.ContainsKey(evt.UniqueID))
                    CompletePendingCommand(pcpEvent);
            }
            return true;
        }

        /// <summary>
        /// Always builds a fresh Call through initCall and makes it current only if its state is
        /// active. It raises both the new-call and the state-change notifications, and it returns
        /// true even when the event is not a CallEvent.
        /// </summary>
        private bool HandleCallEvent(PCPEvent pcpEvent)
        {
            if (pcpEvent is CallEvent)
            {
                Call c = initCall((CallEvent)pcpEvent);
                if (c.State.IsActive) SetCurrentCall(c, Strings.ReadString(125875));
                OnNewCall(c);
                CallStateChange(this, c);
            }
            return true;
        }

        public void CallStartedDialing(Call call)
        {
            if (null != callStartedDialing)
                callStartedDialing(this, call);
        }

        public void CallStoppedDialing(Call call)
        {
            if (null != callStoppedDialing)
                callStoppedDialing(this, call);
        }


        /// <summary>
        /// Lets ConferenceMgr regroup the active calls around the given call. If a conference call
        /// results, it becomes current and is returned; otherwise the method returns null.
        /// </summary>
        protected virtual Call UpdateConferenceState(Call call)
        {
            Call result = null;
            ConferenceMgr.UpdateConferenceCalls(call, ActiveCalls);
            if (ConferenceMgr.ConferenceCall != null)
            {
                SetCurrentCall(ConferenceMgr.ConferenceCall, Strings.ReadString(125892));
                result = CurrentCall;
            }

            return result;
        }

        /// <summary>
        /// The transfer partner and the pending flag are read before RemoveCall ends the call, so
        /// the checks below use their values from before the end. If the ending call is current,
        /// its pending transfer is cancelled on the partner. If the ending call is the current
        /// call's transfer target, the current call's transfer is cancelled.
        /// </summary>
        protected bool callEnded(PCPEvent pcpEvent)
        {
            lock (eventLock)
            {
                CallID id = pcpEvent.UniqueID;
                if (Calls.ContainsKey(id))
                {
                    Call call = Calls[id];
                    Call transfer = call.TransferCall;
                    bool transferPending = call.TransferPending;
                    if (CurrentCall != null)
                    {
                        if (call == CurrentCall)
                        {
                            if (transferPending && transfer != null)
                                transfer.CancelTransfer();
                        }
                        else
                        {
                            if (call == CurrentCall.TransferCall)
                            {
                                CurrentCall.CancelTransfer();
                            }
                        }
                    }

                    RemoveCall(call);

                    // Only a CallEndedEvent supplies a history id; any other ending event saves
                    // history with a null id.
                    string uniqueId = pcpEvent is CallEndedEvent ? (pcpEvent as CallEndedEvent).HistoryUniqueID : null;
                    setupCallHistory(call, uniqueId);

                    // A partner still waiting on a transfer after removal becomes the current
                    // call, and its transfer is then cancelled.
                    if (transfer != null && transfer.TransferPending)
                    {
                        SetCurrentCall(transfer, Strings.ReadString(125935));
                        CurrentCall.CancelTransfer();
                    }
                }

                // This check runs even when the CallID was not in Calls, so a command waiting on
                // an unknown call can still complete.
                if (pendingCmds.ContainsKey(id))
                    CompletePendingCommand(pcpEvent);
            }
            return true;
        }

        /// <summary>
        /// Ends the call, removes it from _calls and activeCalls, and lowers the usage count of its
        /// appearance. It then chooses a new current call and raises OnLastCallEnded when no calls
        /// remain.
        /// </summary>
        private void RemoveCall(Call call)
        {
            CallID id = call.ID;
            call.End();
            lock (_callsLock)
            {
                // An id that is already gone is logged only as a warning, and the rest of the
                // cleanup still runs.
                if (_calls.ContainsKey(id))
                    _calls.Remove(id);
                else
                    Trace.Instance.TraceWarning(String.Format(Strings.ReadString(125986), id.Value));
            }

            RemoveRetiredCall(call);

            // Intercom calls give back usage on the intercom appearance and clear IntercomInUse.
            // Other calls look up their own appearance name, and a missing appearance is logged
            // without stopping the cleanup.
            if (call.UsingIntercom)
            {
                IntercomInUse = false;
                Appearance app;
                if (Appearances.TryGetValue(Strings.ReadString(125602), out app))
                    app.DecrementUsage();
                else
                    Trace.Instance.TraceError("end call: intercom appearance not available");
            }
            else
            {
                Appearance app;
                if (Appearances.TryGetValue(call.Appearance, out app))
                    app.DecrementUsage();
                else
                    Trace.Instance.TraceError("end call: Appearance not available for " + call.Appearance + Strings.ReadString(126163));
            }

            if (CurrentCall != null)
            {
                // A pending transfer on the current call is set up again rather than clearing the
                // current call.
                if (CurrentCall.TransferPending)
                {
                    CurrentCall.SetTransferAgain();
                }
                else if (call == CurrentCall)
                    SetCurrentCall(null, "CallEnded: was current call");
            }
            // a held call transferred away leaves the one call still talked on in hand
            List<Call> active = ActiveCalls;
            if (CurrentCall == null && active.Count == 1)
                SetCurrentCall(active[0], "CallEnded: only one active call");
            else
                CurrentCallUpdated?.Invoke(this, CurrentCall);   // the calls left show the buttons for what is left

            // The count is read under _callsLock, but the event is raised outside it, so handlers
            // do not run while holding the lock.
            bool lastCall;
            lock (_callsLock)
                lastCall = _calls.Count == 0;
            if (lastCall)
                OnLastCallEnded?.Invoke(this, call);
        }

        private void RemoveRetiredCall(Call c)
        {
            lock (activeCallsLock)
            {
                if (activeCalls.Contains(c))
                    activeCalls.Remove(c);
            }
        }

        /// <summary>
        /// Only logs the error id and result value; returns false if the event is not a
        /// CallErrorEvent.
        /// </summary>
        private bool HandleCallError(PCPEvent pcpEvent)
        {
            CallErrorEvent evt = pcpEvent as CallErrorEvent;
            if (evt == null) return false;
            Trace.Instance.TraceError(String.Format(Data.DebugStrings.CallError, evt.ID, evt.Result.Value));

            return true;
        }

        /// <summary>
        /// Any exception from saving history is discarded so that callEnded continues to the
        /// pending-command check.
        /// </summary>
        protected virtual void setupCallHistory(Call call, string uniqueID)
        {
            try
            {
                SaveCallHistory(call);
            }
            catch (Exception) { };
        }

        /// <summary>
        /// A contact lookup runs only when Update reports that the caller ID changed the call.
        /// </summary>
        private bool HandleCallerId(PCPEvent pcpEvent)
        {
            lock (eventLock)
                if (Calls.ContainsKey(pcpEvent.UniqueID))
                {
                    Call call = Calls[pcpEvent.UniqueID];
                    if (call.Update(pcpEvent as CallerIDEvent)) FindContactForCall(call);
                }

            return true;
        }

        protected bool stateUpdate(PCPEvent pcpEvent)
        {
            CallID id;
            // The state is applied under eventLock, but the pending-command check runs after the
            // lock is released.
            lock (eventLock)
                SetCallState(pcpEvent as CallStatusEvent);

            id = pcpEvent.UniqueID;

            if (pendingCmds.ContainsKey(id))
                CompletePendingCommand(pcpEvent);

            return true;
        }

        /// <summary>
        /// DND and presence are compared first, so their change handlers fire only when a value
        /// actually differs.
        /// </summary>
        private bool HandlePhoneState(PCPEvent pcpEvent)
        {
            PhoneStateEvent e = pcpEvent as PhoneStateEvent;
            if (e != null)
            {
              if (DNDState != e.DND.Value) OnDNDChange(e.DND.Value);
                if (UserPresence != e.PresenceIdx.Value)
                    OnPresenceChange(e.PresenceIdx.Value);
            }

            return true;
        }

        public void OnVoicemailCountUpdate(object sender, int numMessages, int numNew, bool voicemailFull)
        {
            voicemailCountHandler?.Invoke(this, numMessages, numNew, voicemailFull);
        }

        /// <summary>
        /// A cleared history takes precedence. Otherwise a non-empty call list gets contact details
        /// resolved, with NotifyCallHistory as the callback.
        /// </summary>
        private bool HandleCallHistoryClear(PCPEvent pcpEvent)
        {
            CallHistoryEvent ev = pcpEvent as CallHistoryEvent;
            if (ev != null && ev.Valid)
            {

                if (ev.Cleared == true)
                {
                    OnCallHistoryClear(); //Notify any visual components to clear selected items
                }
                else if (ev.Calls.Count > 0)
                {
                    ContactInfoUpdate(ev.Calls, NotifyCallHistory);
                }
            }
            return true;
        }

        /// <summary>
        /// With record-all on, starts recording on each call in InactiveCalls whose IsActive is
        /// true. CanRecord is checked again for each call, so the loop can stop starting recordings
        /// partway through. All calls in a conference share one conference recording: for example,
        /// two conference calls and one lone call give one conference start and one call start.
        /// </summary>
        private void UpdateRecording()
        {
            List<Call> callsToRecord = InactiveCalls;
            if (IsRecordAll)
            {
                if (callsToRecord.Count > 0)
                {
                    if (CanRecord)
                    {
                        bool conferenceRecordStarted = false;
                        foreach (Call call in callsToRecord)
                        {
                            if (call.IsActive && CanRecord)
                            {
                                if (call.InConference)
                                {
                                    if (!conferenceRecordStarted)
                                    {
                                        FeatureUsageTracker.Instance.LogFeatureUse("Debug.Feature.RecordingStartbyMethod." + RecordAllSource);
                                        PerformRecordOperation(CallCmdIndex.cci_ConfRecordStart, ConferenceMgr.ConferenceCall, true);
                                        conferenceRecordStarted = true;
                                    }
                                }
                                else
                                {
                                    FeatureUsageTracker.Instance.LogFeatureUse("Debug.Feature.RecordingStartbyMethod." + RecordAllSource);
                                    PerformRecordOperation(CallCmdIndex.cci_CallRecordStart, call);
                                }
                            }
                        }
                    }
                    else
                        Recorder.OnRecordingNotify(RecordingCaptureState.overAllowance);
                }
            }
            // The delayed-start flag is cleared on these calls whether or not record-all is on.
            foreach (Call call in InactiveCalls)
                call.DelayedRecordStart = false;
        }

        /// <summary>
        /// Returns false when there is no current call, or when the current call is a conference
        /// and no ActiveConference exists.
        /// </summary>
        private bool CanRecordCurrentCall()
        {
            if (CurrentCall == null)
                return false;
            else if (CurrentCall is ConferenceCall)
            {
                if (ActiveConference == null)
                    return false;
            }
            return true;
        }

        private bool HandleMessageUpdate(PCPEvent pcpEvent)
        {
            if (pcpEvent != null && pcpEvent is MessageUpdateEvent)
            {
                // The new-message count is stored before subscribers are told, so handlers read
                // the updated count.
                this.NewMessagesCount = (pcpEvent as MessageUpdateEvent).NewMsgs;
                messageUpdateHandler?.Invoke(this, pcpEvent as MessageUpdateEvent);
            }
            return true;
        }

        /// <summary>
        /// Takes copies of the calls and appearances while holding eventLock. For each node
        /// reported as parked with a ParkedBy orbit, it finds the first matching appearance and
        /// then the first matching call, and copies the orbit's extension and multisite id onto
        /// that call.
        /// </summary>
        public void monitorParkUpdate(object sender, BLFStatusEventArgs e)
        {
            lock (eventLock)
            {
                if (Calls.Count <= 0)
                    return;
                List<Call> calls = Calls.Values.ToList();
                List<Appearance> appearances = Appearances.Values.ToList();
                foreach (StatusNode node in e.Nodes)
                {
                    // A fresh context per node makes the matching predicates read only that node's
                    // orbit.
                    ParkUpdateContext context = new ParkUpdateContext();
                    if ((context.parkStatusNode = node as ParkStatusNode) != null && context.parkStatusNode.State == ParkStatus.Parked)
                    {
                        if (context.parkStatusNode.Orbit.ParkedBy != null)
                        {
                            context.appearance = appearances.FirstOrDefault(context.IsParkedByOrbit);
                            if (context.appearance != null)
                            {
                                context.parkedCall = calls.FirstOrDefault(context.IsMatchingParkedCall);
                                if (context.parkedCall != null)
                                {
                                    context.parkedCall.ParkingOrbitExtension = context.parkStatusNode.Orbit.Extension;
                                    context.parkedCall.ParkingOrbitMultisiteId = context.parkStatusNode.Orbit.ParkingOrbitMultisiteId;
                                    // Destination details are fetched only when the orbit names
                                    // the extension the call was parked for.
                                    if (!string.IsNullOrEmpty(context.parkStatusNode.Orbit.ParkedForExtension))
                                        UpdateDestinationInfoForParkingOrbit(context.parkStatusNode.Orbit, context.SetParkedInfo);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In the base class the only command refused is a null one.
        /// </summary>
        protected virtual bool isCommandAllowed(PCPCommand command)
        {
            return command != null;
        }

        private void ResetCallState()
        {
            // The transfer flag is read before the current call is cleared, and
            // TransferStateChanged fires only if a transfer was active beforehand.
            bool wasTransferring = IsXferActive;
            CommandIndex = CallCmdIndex.cci_None;
            SetCurrentCall(null, "transfer end");

            if (wasTransferring)
            {
                if (TransferStateChanged != null)
                    TransferStateChanged(this, EventArgs.Empty);
            }
        }

        private void CompletePendingCommand(PCPEvent pcpEvent)
        {
            // Conference id events are matched by their ConferenceID, and all other events by
            // their UniqueID.
            CallID Id = null;
            if (pcpEvent is ConferenceIdEvent)
                Id = (pcpEvent as ConferenceIdEvent).ConferenceID;
            else
                Id = pcpEvent.UniqueID;

            PCPCommand cmd = pendingCmds[Id];

            // A command whose event does not match stays in pendingCmds. A matched nested command
            // sends its NextCommand only when ProcessNestedCommand returns true.
            if (cmd.MatchesEvent(pcpEvent))
            {
                pendingCmds.Remove(Id);
                if (cmd is PCPNestedCommand)
                {
                    PCPNestedCommand nested = cmd as PCPNestedCommand;
                    if (ProcessNestedCommand(nested))
                        this.processCommand(nested.NextCommand);
                }
            }
        }
    }
}
