/*
 * Tracks a phone's calls and the work each call state change sets off: nested command preparation,
 * a single detached Bluetooth call, recording updates and contact lookups that enrich live calls,
 * call history entries and parking orbits. Call state changes go through CallStateChange, which
 * updates conference state, then recording state, then resets the current call when it goes idle.
 * Contact lookups are asynchronous: each takes a callback that ContactInfoSource invokes with a
 * match or null. Missed call counting keeps a running total, marking each history entry once so
 * that repeated updates for it are not counted again.
 */
using Fensatix.Interact.AppCenter;
using Fensatix.Interact.Data;
using Fensatix.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using static Fensatix.Interact.Phone.CategoryDataChangedEvent;

namespace Fensatix.Interact.Phone
{
    public partial class Phone
    {
        /// <summary>
        /// Prepares the command chained after a nested command and returns true when its type is
        /// one handled here, false when there is no next command or the type is unknown. Conference
        /// commands only receive the nested command's ID and the conference call while that call is
        /// on hold; otherwise they pass through unchanged but still count as handled.
        /// </summary>
        private bool ProcessNestedCommand(PCPNestedCommand nestedCommand)
        {
            bool handled = false;
            PCPCommand nextCommand = nestedCommand.NextCommand;
            if (nextCommand != null)
            {
                handled = true;
                Command cmd = nextCommand.Command;
                switch (cmd)
                {
                    case Command.CONFERENCE_BEGIN_CMD:
                    case Command.ADD_TO_CONF_CMD:                    
                    case Command.MERGE_PRIVATE_CMD:
                    case Command.MERGE_HOLD_CMD:
                    case Command.MERGE_CONSULT_CMD:
                        if (this.ConferenceMgr.ConferenceCall.OnHold)
                        {
                            ConferenceCallCmd confCmd = nextCommand as ConferenceCallCmd;
                            confCmd.ID = nestedCommand.ID;
                            confCmd.ConfCall = this.ConferenceMgr.ConferenceCall;
                        }
                        break;
                    // Plain dial commands get their appearance and intercom flag from
                    // ResolveAppearance; any other command of this type keeps the values it
                    // already carries.
                    case Command.MAKE_CALL_CMD:
                        App.DialCommand makeCall = nextCommand as App.DialCommand;
                        if (makeCall != null) // a seize's digits (DialCommand2) already name their appearance
                        {
                            bool intercom = false;
                            Appearance sa = ResolveAppearance(ref intercom);
                            makeCall.SAID = sa.ID;
                            makeCall.Intercom = intercom;
                        }
                        break;
                    // Marks the call to transfer on the current call before the setup's own dial
                    // command is processed, so that dial runs with the transfer already set.
                    case Command.SET_TRANSFER_CALL_CMD:
                    case Command.cmdXferSetup:
                        TransferSetupCmd cmdSetup = nextCommand as TransferSetupCmd;
                        CurrentCall.SetTransferCall(cmdSetup.CallToTransfer);
                        processCommand(cmdSetup.DialCommand);
                        break;
                    case Command.NewOutCall:        // the seize of a consult call, after the held call
                    case Command.cmdCallTransfer:   // a transfer, after its calls are held
                        break;
                    // Unknown commands report false so the caller can deal with them.
                    default:
                        handled = false;
                        break;
                }
            }

            return handled;
        }

        /// <summary>
        /// True only for a Bluetooth call while the detached unanswered Bluetooth entry is still in
        /// Calls.
        /// </summary>
        private bool IsBluetoothCallActive(CallImpl call)
        {
            if (call.IsBluetoooth)
            {
                return Calls.ContainsKey(CallID.BluetoothUnansweredCallId);
            }

            return false;
        }

        /// <summary>
        /// Registers an idle Bluetooth call under the fixed unanswered Bluetooth ID, so only one
        /// detached Bluetooth call can be held in the map at a time. The appearance usage count
        /// raised here is lowered again in RemoveDetachedBluetoothCall, and state changes are
        /// routed through CallStateChange like any other call.
        /// </summary>
        protected Call AddDetachedBluetoothCall(string callerId)
        {
            CallImpl call = new CallImpl(CallID.BluetoothUnansweredCallId, this)
            {
                IsBluetoooth = true,
                Appearance = BluetoothAppearance.ID,
                State = new CallState(CallState.State.Idle),
                CIDNum = callerId
            };

            lock (_callsLock)
            {
                _calls.Add(CallID.BluetoothUnansweredCallId, call);
            }

            BluetoothAppearance.IncrementUsage();

            call.StateChange += CallStateChange;
            // Starts an asynchronous contact lookup for the caller ID; its result arrives later
            // through UpdateCallContact.
            LookUpContactInfo(call);

            return call;
        }

        /// <summary>
        /// Does nothing when no detached Bluetooth call exists, so the usage count is only lowered
        /// for a call that was added. The call is ended before it is taken out of the map.
        /// </summary>
        protected void RemoveDetachedBluetoothCall()
        {
            if (!Calls.ContainsKey(CallID.BluetoothUnansweredCallId))
            {
                return;
            }

            Calls[CallID.BluetoothUnansweredCallId].End();

            lock (_callsLock)
            {
                bool removed = _calls.Remove(CallID.BluetoothUnansweredCallId);
            }

            lock (_callsLock)
            {
                if (_calls.ContainsKey(CallID.BluetoothUnansweredCallId))
                {
                    bool removed = _calls.Remove(CallID.BluetoothUnansweredCallId);
                }
                else
                {
                    Trace.Instance.TraceWarning("No in progress detached Bluetooth call found to remove");
                }
            }
            BluetoothAppearance.DecrementUsage();
        }

        /// <summary>
        /// Base phones never treat a call as being on the Bluetooth appearance; derived phones can
        /// override this.
        /// </summary>
        protected virtual bool IsCallOnBluetoothAppearance(Call call)
        {
            return false;
        }

        /// <summary>
        /// Conference state is updated first because its result is passed to the recording update.
        /// Listeners to MuteUpdate get true when more than one call is active.
        /// </summary>
        protected void CallStateChange(Object sender, Call call)
        {
            Call conferenceCall = UpdateConferenceState(call);
            UpdateRecordingState(call, conferenceCall);

            MuteUpdate?.Invoke(this, ActiveCalls.Count > 1);

            if (call.State.EffectiveState == CallState.State.Idle)
            {
                if (call == CurrentCall)
                {
                    ResetCallState();
                }
            }
        }

        /// <summary>
        /// Does nothing for a null call. With exactly one active call, that call becomes the
        /// current call before the record state check below. The record state event is raised only
        /// when the handler's working call is the current call, is in a conference, or there is no
        /// current call.
        /// </summary>
        protected void UpdateRecordingState(Call call, Call confCall)
        {
            if (call == null) { return; }

            ApplyRecordingTransition(call);

            RecordingCallHandler handler = new RecordingCallHandler(this);
            handler.UpdateWorkingCall(call, confCall);

            if (ActiveCalls.Count == 1)
            {
                if (ActiveCalls[0] != CurrentCall)
                {
                    SetCurrentCall(ActiveCalls[0], "Only one active call.");
                }
            }

            if ((CurrentCall == handler.WorkingCall) || handler.WorkingCall.InConference || CurrentCall == null)
            {
                OnRecordStateChange(handler.WorkingCall, handler.Enabled);
            }
        }

        /// <summary>
        /// Decides from the previous and new effective state whether the recorder must be
        /// refreshed. Examples: Dialing to Connected refreshes, Hold or Consult to Monitor
        /// refreshes, any state except PendingReject, PendingSilence or Hold to Idle refreshes, and
        /// leaving Connected or Monitor for another state (such as Connected to Hold) refreshes.
        /// Hold to Idle does not.
        /// </summary>
        private void ApplyRecordingTransition(Call call)
        {
            bool pending = false;
            CallState.State prevState = call.PreviousState.EffectiveState;
            CallState.State state = call.State.EffectiveState;

            switch (state)
            {
                case CallState.State.Connected:
                    if (prevState == CallState.State.Dialing)
                    {
                        pending = true;
                    }
                    break;
                case CallState.State.Monitor:
                    if ((prevState == CallState.State.Hold) ||
                        (prevState == CallState.State.Consult))
                    {
                        UpdateRecorder();
                    }
                    break;
                case CallState.State.Idle:
                    if ((prevState != CallState.State.PendingReject) &&
                        (prevState != CallState.State.PendingSilence) &&
                        (prevState != CallState.State.Hold))
                    {
                        UpdateRecorder();
                    }
                    break;
                default:
                    if ((prevState == CallState.State.Connected) ||
                        (prevState == CallState.State.Monitor))
                    {
                        UpdateRecorder();
                    }
                    break;
            }

            if (pending)
            {
                UpdateRecorder();
            }
        }

        private void RaiseContactInfoChanged()
        {
            ContactInfoChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnNewCall(Call call)
        {
            NewCall2?.Invoke(this, call);
        }

        /// <summary>
        /// Refreshes the recorder before reading the call's recording and paused flags, so the
        /// event carries the values after that refresh.
        /// </summary>
        public void OnRecordStateChange(Call call, bool enabled = true)
        {
            UpdateRecorder();
            RecordStateChanged?.Invoke(this, new RecordStateEventArgs(call.IsRecording, call.IsPaused, enabled));
        }

        private void RaiseAppearanceUsageChanged(string appearanceId)
        {
            AppearanceUsageChanged?.Invoke(this, appearanceId);
        }

        /// <summary>
        /// Walks a copy of the call list so that changes to Calls during the loop do not break the
        /// enumeration; calls that already have a contact name skip the lookup but are still
        /// updated.
        /// </summary>
        public void UpdateCurrentCallContacts(Object sender, EventArgs e)
        {
            foreach (Call call in Calls.Values.ToList())
            {
                LookUpContactInfo(call);
                call.Update();
            }
        }

        /// <summary>
        /// Calls flagged as not for history are skipped; the rest are matched to a contact and then
        /// passed to NotifyCallHistoryEntry.
        /// </summary>
        private void SaveCallHistory(Call call)
        {
            if (!call.ShouldHistory)
            {
                return;
            }

            HistoriedCall historyCall = new HistoriedCall(call);
            FindContactForHistory(historyCall, NotifyCallHistoryEntry);
        }

        /// <summary>
        /// Batches contact resolution for many history entries: empty caller numbers and the
        /// invalid contact UID are left out, and duplicates collapse in the sets, so each number or
        /// UID is looked up once. The callback receives all entries, with matches applied.
        /// </summary>
        public void ContactInfoUpdate(List<HistoriedCall> calls, Action<List<HistoriedCall>> callback)
        {
            // Get distinct cidnums that need contact resolution.
            HashSet<string> cidNumsNeedingResolution = new HashSet<string>();
            cidNumsNeedingResolution.UnionWith(
                calls.Select(c => c.CIDNum).Where(c => !string.IsNullOrEmpty(c)));

            // Get distinct contact uids that need contact resolution.
            HashSet<string> contactUidsNeedingResolution = new HashSet<string>();
            contactUidsNeedingResolution.UnionWith(
                calls.Select(c => c.ContactUid).Where(c => !HistoriedCall.InvalidContactUid.Equals(c)));

            ContactInfoSource.FindMatchingInfoInContacts(contactUidsNeedingResolution, cidNumsNeedingResolution, LocalAreaCode, (uidResolved, cidResolved) =>
            {
                callback(ApplyContactMatches(calls, uidResolved, cidResolved).ToList());
            });
        }

        /// <summary>
        /// Example: a batch of three entries where two are missed and one of those was already
        /// counted raises the count by one. Entries are marked as counted so a later update for the
        /// same call adds nothing.
        /// </summary>
        private void CountMissedCalls(List<HistoriedCall> calls)
        {
            int missedAddend = 0;
            foreach (HistoriedCall call in calls)
            {
                if (call is HistoriedCall hCall)
                {
                    // Since missed call updates can come in more than once, we need to manage the MissedAndCounted state in hCall so we
                    // don't count the same missed call multiple times.
                    if (hCall.CallStatus == HistoriedCall.CallDisposition.MISSED && hCall.MissedAndCounted == false)
                    {
                        missedAddend += 1;
                        hCall.MissedAndCounted = true;
                        Trace.Instance.TraceVerbose($"Updating missed call count in process by {missedAddend}");
                    }
                }
            }

            if (missedAddend != 0)
            {
                SetMissedCallCount(missedCallCount + missedAddend);
            }
        }

        /// <summary>
        /// Listeners are only notified when the count actually changes.
        /// </summary>
        private void SetMissedCallCount(int count)
        {
            if (missedCallCount == count)
            {
                return;
            }

            missedCallCount = count;
            Trace.Instance.TraceVerbose($"Updated _missedCallCountInThisProcess to {missedCallCount}");
            MissedCallCountChanged?.Invoke(this, missedCallCount);
        }

        /// <summary>
        /// A caller number match wins over a contact UID match when both exist; entries with
        /// neither are returned as they are.
        /// </summary>
        private static IEnumerable<HistoriedCall> ApplyContactMatches(
            IEnumerable<HistoriedCall> calls,
            IReadOnlyDictionary<string, MatchedContactInfo> uidResolved,
            IReadOnlyDictionary<string, MatchedContactInfo> cidResolved)
        {
            return from c in calls
                   let hasMatch = (cidResolved.ContainsKey(c.CIDNum) || uidResolved.ContainsKey(c.ContactUid))
                   let info = hasMatch ? (cidResolved.ContainsKey(c.CIDNum) ? cidResolved[c.CIDNum] : uidResolved[c.ContactUid]) : null
                   select hasMatch ? ApplyContactInfo(c, info) : c;
        }

        /// <summary>
        /// A stored contact UID is preferred; otherwise the caller number is matched using the
        /// local area code. The callback gets the entry either way, enriched when a contact was
        /// found.
        /// </summary>
        private void FindContactForHistory(HistoriedCall call, Action<HistoriedCall> callback)
        {
            if (call.HasContactUid)
            {
                ContactInfoSource.FindMatchingInfoInContactsByUid(call.ContactUid, (info) =>
                {
                    if (info != null)
                    {
                        callback(ApplyContactInfo(call, info));
                    }
                    else
                    {
                        callback(call);
                    }
                });
            }
            else
            {
                ContactInfoSource.FindMatchingInfoInContacts(call.CIDNum, LocalAreaCode, (info) =>
                {
                    if (info != null)
                    {
                        callback(ApplyContactInfo(call, info));
                    }
                    else
                    {
                        callback(call);
                    }
                });
            }
        }

        /// <summary>
        /// The caller number is used as the name unless the matched contact has a non-empty name.
        /// </summary>
        public void UpdateContactInfoForParkingOrbit(ParkingOrbit orbit, Action<ParkingOrbit> callback)
        {
            ContactInfoSource.FindMatchingInfoInContacts(orbit.CidNumber, LocalAreaCode, (info) =>
            {
                orbit.CidName = orbit.CidNumber; // Set a default name.
                if (info != null && !string.IsNullOrEmpty(info.Name))
                {
                    orbit.CidName = info.Name;
                }

                callback(orbit);
            });
        }

        /// <summary>
        /// An orbit with no parked-for extension returns at once and its callback is never invoked.
        /// Otherwise the destination name falls back to the extension number when no named contact
        /// matches.
        /// </summary>
        public void UpdateDestinationInfoForParkingOrbit(ParkingOrbit orbit, Action<ParkingOrbit> callback)
        {
            if (string.IsNullOrEmpty(orbit.ParkedForExtension))
            {
                return;
            }

            ContactInfoSource.FindMatchingInfoInContacts(orbit.ParkedForExtension, LocalAreaCode, (info) =>
            {
                String dest = orbit.ParkedForExtension; // Set the default name to use for the destination party - i.e., the extension number.
                if ((info != null) && !string.IsNullOrEmpty(info.Name))
                {
                    dest = info.Name;
                }

                orbit.ParkedAtName = dest;

                callback(orbit);
            });
        }

        /// <summary>
        /// A non-empty contact name goes to the dialed party name for outbound calls and to the
        /// caller name for inbound ones; an empty name restores the original caller name. Images
        /// and contact flags are overwritten from the match in every non-null case, even when they
        /// are empty.
        /// </summary>
        private static HistoriedCall ApplyContactInfo(HistoriedCall call, MatchedContactInfo info)
        {
            if (info == null)
            {
                return call;
            }

            if (!string.IsNullOrEmpty(info.Name) && call.OutBound)
            {
                call.DNISName = info.Name;
            }
            else if (!string.IsNullOrEmpty(info.Name))
            {
                call.CIDName = info.Name;
            }
            else
            {
                call.RestoreOriginalCidName();
            }

            call.SmallContactImage = info.SmallImage;
            call.LargeContactImage = info.LargeImage;
            call.IsSystem = info.IsSystemContact;
            call.IsSpeedDial = info.IsSpeedDial;
            call.SupportsVMXferCmd = info.SupportsVMXferCmd;
            call.Parkable = info.Parkable;

            return call;
        }

        /// <summary>
        /// Calls that already show a contact name are not looked up again.
        /// </summary>
        private void LookUpContactInfo(Call call)
        {
            if (call.IsContactName)
            {
                return;
            }

            FindContactForCall(call);
        }

        /// <summary>
        /// Uses the contact UID when present, otherwise the caller number; with no
        /// ContactInfoSource nothing is looked up.
        /// </summary>
        private void FindContactForCall(Call call)
        {
            if (call.HasContactUid)
            {
                ContactInfoSource?.FindMatchingInfoInContactsByUid(call.ContactUid, info =>
                {
                    UpdateCallContact(call, info);
                });
            }
            else
            {
                ContactInfoSource?.FindMatchingInfoInContacts(call.CIDNum, LocalAreaCode, (info) =>
                {
                    UpdateCallContact(call, info);
                });
            }
        }

        /// <summary>
        /// A null match leaves the call's existing contact details unchanged.
        /// </summary>
        private static void UpdateCallContact(Call call, MatchedContactInfo info)
        {
            if (info == null)
            {
                return;
            }

            call.UpdateContactInfo(info);
        }

        /// <summary>
        /// Empty lists raise no event. Only added entries feed the missed call count, and actions
        /// other than Added, Modified and Deleted are ignored.
        /// </summary>
        protected void OnCallHistoryUpdate(List<HistoriedCall> calls, CategoryAction action)
        {
            if (!calls.Any()) { return; }

            switch (action)
            {
                case CategoryAction.Added:
                    CallHistoryAdded?.Invoke(this, calls);
                    CountMissedCalls(calls);
                    break;
                case CategoryAction.Modified:
                    CallHistoryModified?.Invoke(this, calls);
                    break;
                case CategoryAction.Deleted:
                    CallHistoryDeleted?.Invoke(this, calls);
                    break;
            }
        }

        /// <summary>
        /// Clearing history also resets the missed call count to zero, which notifies listeners if
        /// it was not already zero.
        /// </summary>
        protected void OnCallHistoryClear()
        {
            CallHistoryCleared?.Invoke(this, EventArgs.Empty);
            SetMissedCallCount(0);
        }

        internal void TransferRecording(Call call)
        {
            bool success = Recorder.Transfer(call);
        }

        public void AddToConferenceRecording(Call call)
        {
            Recorder.AddToConference(call);
        }

        /// <summary>
        /// Bluetooth analytics are logged after every appearance change notification.
        /// </summary>
        protected void RaiseAppearancesChangedEvent()
        {
            AppearancesChanged2?.Invoke(this, EventArgs.Empty);
            LogBluetoothAnalytics();
        }

        /// <summary>
        /// Only this phone's own handset is checked; it counts as in use by another user when its
        /// owner differs from the signed-in user's UID. Any other handset gives false.
        /// </summary>
        public bool IsMyHandsetInUseByAnotherUser(Handset handset)
        {
            if (handset.ID.ID == HandsetId)
            {
                return handset.Owner != User.Name.Uid;
            }
            return false;
        }

        /// <summary>
        /// Drives incoming call tracking from NoRingPfk BLF status: ON with no call on the
        /// appearance starts tracking a new incoming call, and a repeated ON for an appearance that
        /// already has a call does nothing. OFF ends the appearance's call, or only logs a warning
        /// when there is none. Updates with no status node or no matching appearance are logged and
        /// dropped.
        /// </summary>
        public void NoRingPfkUpdate(object sender, BLFStatusEventArgs args)
        {
            NoRingPfkStatusNode noRingPfkNode = args.Nodes.OfType<NoRingPfkStatusNode>().FirstOrDefault();
            if (noRingPfkNode == null)
            {
                Trace.Instance.TraceError("Recieved NoRingPfk BLF with no status node");
                return;
            }
            
            Appearance appearance = FindAppearanceForStatus(noRingPfkNode);
            if (appearance == null)
            {
                Trace.Instance.TraceError($"Recieved NoRingPfk BLF for appearance {noRingPfkNode.ID.ID} but has none that match.");
                return;
            }

            if (noRingPfkNode.State == PfkStatusNode.PFK_STATE.ON)
            {
                if (!HasCallForAppearance(appearance))
                {
                    TrackNewInCall(noRingPfkNode, appearance);
                    return;
                }
                return;
            }

            if (HasCallForAppearance(appearance))
            {
                HandleCallEnded(appearance);
            }
            else
            {
                Trace.Instance.TraceWarning("Recieved NoRingPfk BLF with off state, but no appearance has ON state.");
            }
        }
    }
}
