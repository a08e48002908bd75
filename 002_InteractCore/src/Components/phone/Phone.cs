using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;

using App;

using Trace = Fensatix.Utility.Trace;

#pragma warning disable 1591

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// This is the Component.Phone class used to distinguish it from other objects that may be called Phone in our 
    /// namespace.
    /// </summary>
    public partial class Phone
    {
        #region Interface

        /// <summary>
        /// Simple method to determine if the current appearance is a bluetooth call
        /// </summary>
        /// <returns></returns>
        public virtual bool IsCurrentAppearanceBluetooth()
        {
            return false;
        }

        /// <summary>
        /// Simple method to determine if the current appearance is an intercom call
        /// </summary>
        /// <returns></returns>
        public bool IsCurrentAppearanceIntercom()
        {
            bool isIntercom = false;
            // Only the flag set by ResolveAppearance is used, and the returned appearance is
            // discarded.
            Appearance app = ResolveAppearance(ref isIntercom);
            return isIntercom;
        }

        /// <summary>
        /// Determines if there is already an appearance somewhere that owns the call that we are being asked to answer.
        /// </summary>
        /// <param name="call">The call.</param>
        /// <returns></returns>
        public bool IsParkRetrieval(Call call)
        {
            // Checks the caller ID number against the server's park orbits.
            return FensatixServerInstance.IsParkOrbit(call.CIDNum);
        }

        /// <summary>
        /// Answers an incoming call.  Note: this simply selects the first call in the list of calls being
        /// managed in the Phone component.  It should be used when there is only one call to answer, otherwise
        /// it may answer one not expected at the time the api is called, as it is possible that a call could
        /// be waiting as this is called.
        /// </summary>
        public void Answer()
        {
            // answer the first call that is inbound
            Call call = Calls.Values.FirstOrDefault(c => c.IsInbound);
            // Picks the first inbound call in Calls.Values order, which may not be the one the
            // user expects when several ring.
            if (call == null)
                Trace.Instance.TraceInformation("Answer called and there are no calls waiting to be answered.");
            else
                Answer(call);
        }

        /// <summary>
        /// Answer the specified call via unsupervised pickup.
        /// </summary>
        /// <param name="call">The call.</param>
        public void Answer(Call call)
        {
            // A call not in activeCalls is ended instead of answered.
            if (ContainsCall(call))
            {
                Appearance answerAppearance;
                // call.Appearance is the key into Appearances.
                if (Appearances.TryGetValue(call.Appearance, out answerAppearance))
                {
                    var cmd = new AppearanceCallCommand(answerAppearance);
                    processCommand(cmd);
                }
                else
                    Trace.Instance.TraceError("Can't find appearance to answer call with Id:" + call.Appearance);
            }
            else
            {
                var cmd = new EndCallCmd(call);
                processCommand(cmd);
            }
        }

        private bool ContainsCall(Call call)
        {
            bool RetVal = false;
            // activeCalls is guarded by activeCallsLock. Calls is a separate collection.
            lock (activeCallsLock)
            {
                RetVal = activeCalls.Contains(call);
            }
            return RetVal;
        }

        /// <summary>
        /// Answers the call bridged to the specified pickup group.
        /// </summary>
        /// <param name="number">Call pickup group number.</param>
        public void Answer(string number)
        {
            if (!string.IsNullOrEmpty(number))
            {
                // The pickup group is reached by dialing CallPickupPrefix plus the group number
                // as-is. An empty or null number does nothing.
                string target = CallPickupPrefix + number;

                PerformOperation(CallCmdIndex.UnsupervisedPickup, target, true);
            }
        }
        public void AnswerLine(Appearance appearance)
        {
            PCPCommand cmd = null;
            // the user's held call is taken back (resumed), not ended
            List<Call> rings = HeldCalls;
            // With exactly one held call, that call is resumed. With none or several, the
            // appearance key is pressed instead.
            if (rings.Count == 1)
                cmd = new CallStateCommand2(rings[0], null);
            else
                cmd = new PfkAppearanceCommand(appearance);

            processCommand(cmd);
        }

        /// <summary>
        /// Places a call on hold.
        /// </summary>
        /// <param name="call">Call to place on hold.</param>
        /// <param name="privateHold">If <c>true</c> the hold will use the private hold button.</param>
        public void Hold(Call call, bool privateHold)
        {
            var cmd = new HoldCallCommand(call, privateHold);
            processCommand(cmd);
        }

        #region Public Call Initiators

        /// <summary>
        /// Explicitly sets the current call for the phone.
        /// </summary>
        /// <param name="call">Call to make current. May be <c>null</c>to clear the current call.</param>
        /// <param name="caller">Derived class or assembly or some other string that uniquely identifies the caller requesting the change.</param>
        protected void SetCurrentCall(Call call, string caller)
        {
            CurrentCall = call;
            // A null call is allowed; the trace then shows an empty ID.
            Trace.Instance.TraceVerbose(String.Format("Setting current call to ID: {0} by caller: {1}", call?.ID.Value, caller));
        }

        /// <summary>
        /// Ignore the specified call.
        /// </summary>
        /// <param name="call">The call.</param>
        public void Ignore(Call call)
        {
            // Cleared first so dialing returns to normal even if ending the call fails.
            SetCurrentCall(null, "Phone.Ignore"); // set current call to null, go back to normal dialing
            // A call this phone tracks is ended locally by raising callEnded. Otherwise a state
            // command goes to the server.
            if (ContainsCall(call))
            {
                callEnded(new CallEndedEvent(call.ID.Value.Value));
            }
            else
            {
                var cmd = new CallStateCommand(call);
                processCommand(cmd);
            }
        }

        /// <summary>
        /// Sends unanswered call to Voicemail...
        /// </summary>
        /// <param name="call"></param>
        public void SendUnansweredToVMail(Call call)
        {
            SetCurrentCall(null, "Phone.SendUnansweredToVMail"); // set current call to null, go back to normal dialing
            var cmd = new CallIdCommand(call);
            processCommand(cmd);
        }

        /// <summary>
        /// Looks to see if a new outbound call can be placed.
        /// </summary>
        /// <param name="call">Ignored.</param>
        /// <returns><c>true</c> if a new outbound call can be initialized.</returns>
        internal bool IsChannelAvailable(Call call)
        {
            List<Call> calls = Calls.Values.ToList();

            // look at the number of calls that have audio channels and how many are left over
            List<Call> activecalls = calls.FindAll(c => c.HasAudioChannel || c.Appearance.StartsWith(LineAppearance.BT_APP));
            if (activecalls.Count < MaxAudioChannels)
            {
                return true;
            }
            int adjust = 0;
            // An inbound call that has no audio channel yet reserves one more channel through
            // adjust.
            if (activecalls.Any(c => !c.HasAudioChannel && c.IsInbound))
            {
                adjust = 1;
            }

            // Reached only when activecalls.Count is at least MaxAudioChannels, so the result is
            // below 1. For example, with MaxAudioChannels 4, four counted calls and adjust 0, the
            // sum is 4 - 1 - 4 - 0 = -1, which gives false.
            return MaxAudioChannels - 1 - activecalls.Count - adjust < 1 ? false : true;
        }

        /// <summary>
        /// Is pcp mixing supported in the current configuration.
        /// </summary>
        /// <returns><c>true</c> if pcp mixing is supported.</returns>
        internal bool IsInConference2(Call call)
        {
            ConferenceCall conf = ActiveConference;
            if (conf == null)
            {
                return false;
            }
            return conf.IsMixerAvailableForCall(call);
        }

        /// <summary>
        /// Adds the call to the active conference mixer using the given configuration.
        /// </summary>
        /// <param name="call"></param>
        /// <param name="configuration"></param>
        /// <returns></returns>
        internal bool IsConferenceParticipant(Call call, int configuration = 2)
        {
            bool ret = false;
            if (ActiveConference != null)
            {
                ret = ActiveConference.AddCall(call, configuration);
            }
            return ret;
        }

        /// <summary>
        /// Sends the mixer removal command of the conference holding the call, if any.
        /// </summary>
        /// <param name="call">Call being removed.</param>
        internal void SendConferenceCommand(Call call)
        {
            // Only calls marked InConference look up the mixer. If the conference builds no
            // removal command, nothing is sent.
            ConferenceCall conf = call.InConference ? ActiveConference : null;
            PCPCommand c = null;
            if (conf != null)
            {
                c = conf.CreateRemoveMixerCmd();
            }
            if (c != null)
            {
                processCommand(c);
            }
        }

        /// <summary>
        /// Joins the call and the call held beside it in a conference on the phone system; the conference
        /// the phone system then reports becomes the phone's conference.
        /// </summary>
        /// <param name="call">The connected call the held call joins.</param>
        /// <param name="held">The held call that joins it; null: the first held call.</param>
        internal void ConferenceCalls(Call call, Call held = null)
        {
            ConferenceCall conf = new ConferenceCall(this, SoftwareVersion, null);
            conf.FormCallConference(call, held);
            // The conference command is sent only if FormCallConference found a held call to join.
            if (conf.HeldCalls.Count > 0)
            {
                processCommand(new ConferenceCallCmd(conf));
            }
        }

        /// <summary>
        /// Places the specified call in park.
        /// </summary>
        /// <param name="call">Call to be parked</param>
        /// <param name="destination">The destination extension for the park. If <c>null</c>, it is assumed to be an orbit</param>
        public virtual void Park(Call call, string destination = null)
        {
            if (destination == null)
            {
                // just send a park which goes to the defaults
                SendParkCommand(call, null);
            }
            else
            {
                // The configured ParkExtensionPrefix is put directly in front of destination with
                // no separator.
                string parkTarget = FensatixServerInstance.Config.GetString(ServerConfigEnums.ParkExtensionPrefix) + destination;
                Trace.Instance.TraceInformation("Park Destination:" + parkTarget);
                DialParkOrbit(call, parkTarget);
                // Set after the dial command is issued, not on a server response.
                call.ParkedForExtensionByLegacyPhone = true;
            }
        }

        /// <summary>
        /// Sends a park command to the specified extension/orbit.
        /// </summary>
        /// <param name="call">The call to be parked</param>
        /// <param name="destination">The extension/orbit if applicable</param>
        protected void SendParkCommand(Call call, string destination)
        {
            // A null destination lets the server choose its default park target.
            CallContactCommand cmd = new CallContactCommand(call) { ContactExtension = destination };

            processCommand(cmd);
        }

        /// <summary>
        /// Resumes the specified call.
        /// </summary>
        /// <param name="call">Call to resume.</param>
        public void Resume(Call call)
        {
            var cmd = new CallStateCommand2(call, null);
            processCommand(cmd);
        }

        /// <summary>
        /// Hangs up / disconnects all calls that are part of a conference
        /// </summary>
        public void ReleaseAllConferenceCalls()
        {
            PCPNestedCommand cmd = null;
            PCPNestedCommand nextcmd = null;
            // ActiveConference is dereferenced here without a check, so this needs an active
            // conference. Recording stops before any call is ended.
            if (ActiveConference.IsRecording)
            {
                Recorder.Stop(ActiveConference);
            }

            // Each conference call's end command points to the one built before it, so the chain
            // runs in reverse order of Calls.Values. When no call is InConference, cmd stays null.
            foreach (Call call in Calls.Values)
            {
                if (call.InConference)
                {
                    cmd = new EndCallCmd(call);
                    cmd.NextCommand = nextcmd;
                    nextcmd = cmd;
                }
            }

            processCommand(cmd);

            // With RespEndCallCmd set, the next PerformOperation takes the plain dialing branch.
            CommandIndex = CallCmdIndex.RespEndCallCmd;
        }

        /// <summary>
        /// Releases / Hangs up the current %Call.
        /// A call and end call command will be generated based on the Mode of the %Phone.
        /// </summary>
        public void Release()
        {
            Release(CurrentCall);
        }

        /// <summary>
        /// Releases / Hangs up the current %Call.
        /// An end call command will be generated based on the Mode of the %Phone
        /// </summary>
        /// <param name="call">The call to release</param>
        public void Release(Call call)
        {
            if (call == null)
            {
                Trace.Instance.TraceInformation("Release - no current call");
                return;
            }

            var cmd = new EndCallCmd(call);

            // The transfer partner is resumed after this call ends, and its pending transfer flag
            // is cleared before sending.
            if (call.TransferCall != null)
            {
                cmd.NextCommand = new CallStateCommand2(call.TransferCall, null);
                call.TransferCall.TransferPending = false;
            }
            processCommand(cmd);
            CommandIndex = CallCmdIndex.RespEndCallCmd;
        }

        /// <summary>
        /// Clears the call history
        /// </summary>
        public void ClearHistory()
        {
            var cmd = new ClearCallHistoryCmd();
            processCommand(cmd);
        }

        /// <summary>
        /// Deletes a history entry, with id
        /// </summary>
        /// <param name="id"></param>
        public void DeleteHistoryEntry(string id)
        {
            processCommand(new DeleteByIdCommand(id));
        }

        /// <summary>
        /// Dials the number on behalf of the specified call.
        /// </summary>
        /// <param name="call">The call.</param>
        /// <param name="number">The number.</param>
        private void DialParkOrbit(Call call, string number)
        {
            DialNumber(call, number, false);
        }

        /// <summary>
        /// Gets the call number to dial based on the Settings.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns>The number modified based on the settings.</returns>
        private string ApplyDialPlan(string number)
        {
            // The external prefix is added only when the server dial plan is off.
            if (!Parameters.UseServerDialPlan)
                return (AddExternalPrefix(number));
            else
                return (number);
        }

        /// <summary>
        /// Calls voicemail.
        /// </summary>
        public void SendToVMail(Call call)
        {
            // Voicemail prefix plus this phone's own number is dialed literally, then literal
            // dialing is turned off.
            DialLiteral = true;
            DialNumber(call, VoicemailPrefix + MyAppearance.Number, true);
            DialLiteral = false;
        }

        /// <summary>
        /// Sets up an attended transfer.
        /// </summary>
        /// <param name="call">Call to be transferred.</param>
        /// <param name="destNumber">Destination extension for xfer</param>
        public void AttendedTransfer(Call call, string destNumber)
        {
            TransferSetupCmd cmd = new TransferSetupCmd(call);

            // If no dial command is built, nothing is sent and the call is not put on hold.
            PCPNestedCommand result = BuildDialCommand(destNumber, true, null);
            if (result != null)
            {
                // Moves the second command of the dial chain into the transfer setup and links the
                // setup after the first dial command, so the transfer setup follows the dial that
                // opens the new leg.
                cmd.DialCommand = result.NextCommand;
                result.NextCommand = cmd;
                if (!call.OnPrivateHold)
                {
                    // The hold wraps the whole chain so the call goes on private hold before
                    // dialing. A call already on private hold is not held again.
                    result = new HoldCallCommand(call, true, result);
                }

                processCommand(result);
            }
        }

        /// <summary>
        /// Drops out of a transfer.
        /// </summary>
        /// <param name="call">Call to drop.</param>
        public void DropOutTransfer(Call call)
        {
            // Works only with exactly two active calls. Any other count returns without sending
            // anything.
            if (ActiveCalls.Count != 2)
            {
                return;
            }

            Call other = null;
            foreach (Call c in ActiveCalls)
            {
                // If call is not one of the two, other becomes the last active call.
                if (!call.Equals(c))
                {
                    other = c;
                }
            }
            if (other == null)
            {
                return;
            }

            // When the given call is on an ACD appearance, it is passed second and the other call
            // is passed first.
            if (call.IsAcdAppearance)
            {
                ExecuteDropOutTransfer(other, call);
            }
            else
            {
                ExecuteDropOutTransfer(call, other);
            }
        }
        private void ExecuteDropOutTransfer(Call dropCall, Call nonAcdCall)
        {
            PCPCommand cmd = new DropOutTransfer(dropCall, nonAcdCall);

            // Both calls are flagged before the command is sent, not after a response arrives.
            dropCall.DropMeOut = true;
            nonAcdCall.DropMeOut = true;
            // nonAcdCall is held only when dropCall also needed a hold. The outer hold
            // (nonAcdCall) runs first, then dropCall's hold, then DropOutTransfer.
            if (!dropCall.OnPrivateHold)
            {
                cmd = new HoldCallCommand(dropCall, true, cmd);
                if (!nonAcdCall.OnPrivateHold)
                {
                    cmd = new HoldCallCommand(nonAcdCall, true, cmd);
                }
            }

            processCommand(cmd);
            ResetCallState();
        }

        /// <summary>
        /// Drops and ends your part of a call, leaving the far end talking
        /// to an empty queue to be transferred to anywhere - park, mailbox ...
        /// </summary>
        /// <param name="call"></param>
        public void TransferToOther(Call call)
        {
            var cmd = new EndCallCmd(call);

            // Unlike Release, this neither clears TransferPending nor changes CommandIndex.
            if (call.TransferCall != null)
            {
                cmd.NextCommand = new CallStateCommand2(call.TransferCall, null);
            }
            processCommand(cmd);
        }

        /// <summary>
        /// Transfers the specified call to the third party.
        /// </summary>
        /// <param name="call">Call propagate transfer.</param>
        public void Transfer(Call call)
        {
            // call.TransferCall must be set. The call is put on private hold first unless it
            // already is.
            PCPCommand cmd = new TransferCall(call.TransferCall, call);

            if (!call.OnPrivateHold)
            {
                cmd = new HoldCallCommand(call, true, cmd);
            }

            processCommand(cmd);
        }

        /// <summary>
        /// This method can be used to set the internal state of the phone when
        /// the Phone doesn't receive the response back for the new state.
        /// </summary>
        /// <param name="cmd">The phone interface command index to set.</param>
        /// <param name="call">The currently affected call.</param>
        public void SetState(CallCmdIndex cmd, Call call)
        {
            switch (cmd)
            {
                case CallCmdIndex.Idle:
                case CallCmdIndex.CallerAssignIntercall:
                case CallCmdIndex.CalleeAssignIntercall:
                case CallCmdIndex.CalleeAssignWait:
                case CallCmdIndex.CalleeAssignReject:
                case CallCmdIndex.CallerTransfer:
                case CallCmdIndex.SuperviseCallerTransfer:
                case CallCmdIndex.BlindTransferCmdIndex:
                    CommandIndex = cmd;
                    SetCurrentCall(call, "Phone.SetState");
                    StateChanged?.Invoke(this, EventArgs.Empty);
                    break;
                // Transfer is stored as CallerTransfer and also stamps the call's transfer state.
                // It does not change the current call, and call must not be null.
                case CallCmdIndex.Transfer:
                    CommandIndex = CallCmdIndex.CallerTransfer;
                    call.SetXferState(CallCmdIndex.CallerTransfer);
                    TransferStateChanged?.Invoke(this, EventArgs.Empty);
                    break;
                case CallCmdIndex.WarmTransferCmdIndex:
                    // A warm transfer is handled the same as a supervised caller transfer.
                    SetState(CallCmdIndex.SuperviseCallerTransfer, call);
                    break;
                default:
                    // Unlisted indexes reset the call state instead of being stored.
                    ResetCallState();
                    break;
            }
        }

        /// <summary>
        /// Calls the specified number. If successful, the Phone is put into the calling state awaiting a response from the switch as to the
        /// status of the call.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="number">The target to dial.</param>
        /// <param name="dialNumAsIs">Force number to be dialed as-is, not decorated through the dial plans.</param>
        public void PerformOperation(CallCmdIndex command, string number, bool dialNumAsIs)
        {
            CommandIndex = command;
            PerformOperation(number, dialNumAsIs);
        }
        /// <summary>
        /// Used to dial a number
        /// </summary>
        /// <param name="number">The number to dial.</param>
        /// <param name="dialNumAsIs">Force this number to be sent to the backend, bypassing all dial plans.</param>
        public void PerformOperation(string number, bool dialNumAsIs, Appearance appearance = null)
        {
            // DialLiteral is reset to false, not to its prior value, so a literal dial never
            // carries over to the next dial.
            DialLiteral = dialNumAsIs;
            PerformOperation(number, appearance);
            DialLiteral = false;
        }

        public void PerformOperation(string number, bool dialNumAsIs, SuperviseMode smode)
        {
            // An unknown supervise mode silently dials nothing.
            if (!SuperviseAppearances.ContainsKey(smode)) return;
            Appearance superviseAppearance = SuperviseAppearances[smode];
            PerformOperation(number, dialNumAsIs, superviseAppearance);

        }

        /// <summary>
        /// Used to dial a number or to do a transfer a park, or ........
        /// </summary>
        /// <param name="number">The number to call a transfer to, etc..</param>
        public void PerformOperation(string number, Appearance appearance = null)
        {
            // Any pending transfer on the current call is cleared before the number is used,
            // whatever the command.
            if (CurrentCall != null)
                CurrentCall.TransferPending = false;

            // The branch depends on CommandIndex set beforehand by PerformOperation(command, ...)
            // or SetState. Indexes that are not listed dial nothing.
            switch (CommandIndex)
            {
                case CallCmdIndex.Intercom:
                    Intercom(number);
                    break;

                case CallCmdIndex.RespEndCallCmd:
                case CallCmdIndex.Idle:
                case CallCmdIndex.NoUse:
                case CallCmdIndex.Initiate:
                    DialWithLiteralRestore(number, DialLiteral, appearance);
                    break;

                case CallCmdIndex.CalleeTransfer:
                case CallCmdIndex.CallerTransfer:
                    DialNumber(CurrentCall, number, DialLiteral);
                    break;

                case CallCmdIndex.SuperviseCallerTransfer:
                case CallCmdIndex.SuperviseCalleeTransfer:
                    AttendedTransfer(CurrentCall, number);
                    break;

                case CallCmdIndex.BlindTransferCmdIndex:
                    processCommand(new global::Fensatix.Interact.Phone.Transfer(CurrentCall, number));
                    break;

                case CallCmdIndex.VMailCmd:
                    // Voicemail targets are always dialed literally. DialLiteral is left false
                    // afterwards, not restored to its earlier value.
                    DialLiteral = true;
                    DialNumber(CurrentCall, VoicemailPrefix + number, DialLiteral);
                    DialLiteral = false;
                    break;

                case CallCmdIndex.Park:
                    Park(CurrentCall);
                    break;

                case CallCmdIndex.Transfer:
                    // Under the Transfer index, number is used as a park destination extension,
                    // not dialed as a transfer.
                    Park(CurrentCall, number);
                    break;
            }

            // Runs after every branch, including indexes that match no case.
            ResetCallState();
        }

        // record

        /// <summary>
        /// Performs an operation on the recorder.
        /// </summary>
        /// <param name="cmdIndex">The command.</param>
        /// <param name="fromStart">if set to <c>true</c> the recorder is cleared before starting to record.</param>
        public void PerformRecordOperation(CallCmdIndex cmdIndex, bool fromStart = false)
        {
            if (CurrentCall == null)
            {
                Fensatix.Utility.Trace.Instance.TraceWarning("CurrentCall is null");
                return;
            }
            PerformRecordOperation(cmdIndex, CurrentCall, fromStart);
        }
        /// <summary>
        /// Performs an operation on the recorder
        /// </summary>
        /// <param name="cmdIndex"></param>
        /// <param name="call"></param>
        /// <param name="fromStart"></param>
        public void PerformRecordOperation(CallCmdIndex cmdIndex, Call call, bool fromStart = false)
        {
            PCPCommand cmd = null;
            // A call in a conference is recorded through ActiveConference. The as cast yields null
            // if that conference is not a Call.
            var giveCall = (call.InConference) ? ActiveConference as Call : call;
            switch (cmdIndex)
            {
                case CallCmdIndex.RecordStart1:
                case CallCmdIndex.RecordStart3:
                    // Without CanRecord or a Recorder, no command is sent.
                    if (CanRecord && Recorder != null)
                    {
                        AudioFile a;
                        // RecordStart1 starts a new recording (fromStart clears first), and
                        // RecordStart3 resumes one. Both then send the recorder's port and
                        // address.
                        if (cmdIndex == CallCmdIndex.RecordStart1)
                        {
                            a = Recorder.Start(giveCall, fromStart);
                        }
                        else
                        {
                            Recorder.Resume(giveCall);
                        }
                        Fensatix.Utility.Trace.Instance.TraceVerbose(String.Format("Recorder - Port:{0} Address:{1}", Recorder.Port, Recorder.Address));
                        cmd = new AddressCommand(Recorder.Port, Recorder.Address);
                    }
                    break;
                case CallCmdIndex.RecordStop:
                    // A paused recording only raises the state change locally. An active one sends
                    // CallIdCommand2 as well. With no recording on giveCall, the recorder is
                    // stopped without a call.
                    if (giveCall != null && (giveCall.IsRecording || giveCall.RecordingFlag))
                    {
                        var paused = giveCall.IsPaused;
                        Recorder.Stop(giveCall);
                        if (paused)
                        {
                            OnRecordStateChange(giveCall, false);
                        }
                        else
                        {
                            cmd = new CallIdCommand2();
                        }
                    }
                    else
                        Recorder.Stop();

                    break;
                case CallCmdIndex.RecordPause:
                    // The command is sent only on the transition into pause, but Recorder.Pause
                    // runs every time.
                    if (!giveCall.IsPaused)
                    {
                        cmd = new CallIdCommand2();
                    }
                    Recorder.Pause(giveCall, true);
                    break;
            }
            if (cmd != null)
            {
                // Goes through SendPcpCommand so derived classes can change how recorder commands
                // are sent.
                SendPcpCommand(cmd);
            }
        }

        /// <summary>
        /// You can override this method for specialized cases, such as clients that need to handle things differently,
        /// but want the rest of the pieces offered from the base peer.
        /// </summary>
        /// <param name="command"></param>
        protected virtual void SendPcpCommand(PCPCommand command)
        {
            Connection.Send(command);
        }

        /// <summary>
        /// Dials the specified number. Calls can still be redialed from the history. This uses the command LiteralNonRedialCmd so the server
        /// knows to not add it back to the history list.
        /// </summary>
        /// <param name="number">Number to call.</param>
        public void DialNonRedialable(string number)
        {
            DialWithLiteralRestore(number, true, null);
        }

        /// <summary>
        /// Dials the intercom.
        /// </summary>
        /// <param name="number">Point-to-point number, usually the assigned mailbox.</param>
        public void Intercom(string number)
        {
            // UseIntercom is set before dialing, and the number is always dialed literally.
            UseIntercom = true;
            DialWithLiteralRestore(number, true, null);
        }

        /// <summary>
        /// Seizes the line assigned to our phone.
        /// </summary>
        public void Seize()
        {
            bool isBT = false;
            Appearance app = ResolveAppearance(ref isBT);
            Seize(app);
        }

        /// <summary>
        /// Seizes the specified line appearance.
        /// </summary>
        /// <param name="appearance">Line on the phone to appearance.</param>
        public void Seize(Appearance appearance)
        {
            // Appearances that are not line appearances are ignored without a trace.
            if (appearance is LineAppearance)
            {
                PfkAppearanceCommand2 cmd = new PfkAppearanceCommand2(appearance);
                processCommand(cmd);
            }
        }

        /// <summary>
        /// Speeds the dial the specified number.
        /// </summary>
        /// <param name="number">The number.</param>
        public void SpeedDial(string number)
        {
            bool isBT = false;
            Appearance ap = ResolveAppearance(ref isBT);
            // The appearance from ResolveAppearance is dereferenced, so it must not be null.
            SpeedDial(number, ap.ID);
        }
        /// <summary>
        /// Speeds the dial using the specified number and using the SAID (appearance id)
        /// </summary>
        /// <param name="number"></param>
        /// <param name="appearance"></param>
        public void SpeedDial(string number, string appearance)
        {
            if (string.IsNullOrEmpty(number))
                return;
            // The dial is tied to the current call's ID only when CurrentCallStateMatches; a null
            // CurrentCall gives ID 0.
            DialCommand2 cmd = CurrentCallStateMatches ? new DialCommand2((uint)(CurrentCall?.ID.Value ?? 0)) : new DialCommand2();
            cmd.Number = number;

            Appearance app;
            // An empty or unknown appearance ID falls back to DefaultAppearance for both the SAID
            // and the dial plan flag.
            if (!string.IsNullOrEmpty(appearance) && Appearances.TryGetValue(appearance, out app))
            {
                cmd.SAID = appearance;
                cmd.UseServerDialPlan = app.UseServerDialPlan;
            }
            else
            {
                cmd.SAID = DefaultAppearance.ID;
                cmd.UseServerDialPlan = DefaultAppearance.UseServerDialPlan;
            }
            cmd.ContactUid = ContactDialUid;
                processCommand(cmd);

        }
        /// <summary>
        /// Allows checks to determine if the number being called is a valid target from this location.
        /// </summary>
        /// <param name="systemAllowed">If true, parked calls will always return true. If false, parked calls use the enabled option</param>
        /// <param name="number">Number to test.</param>
        /// <returns><c>true</c> if the outbound call is permitted.</returns>
        public bool CallAllowed(bool systemAllowed, string number)
        {
            // While supervising a park call, the number check applies even when systemAllowed is
            // false. Otherwise false skips the check.
            if (systemAllowed || CommandIndex == CallCmdIndex.SuperviseParkCall)
            {
                return CallAllowed(number);
            }
            return false;
        }

        /// <summary>
        /// Allows checks to determine if the number being called is a valid target from this location.
        /// </summary>
        /// <param name="number">Number to test.</param>
        /// <returns><c>true</c> if the outbound call is permitted.</returns>
        public bool CallAllowed(string number)
        {
            // Checked before the self-number test, so a number already on a call is allowed even
            // if it is this phone's own number.
            if (HasCallWithNumber(number))
            {
                return true;
            }

            if (MyAppearance != null)
            {
                if (MyAppearance.Number == number) // Disallow calling myself
                {
                    return false;
                }
            }

            return true;
        }
        private bool HasCallWithNumber(string callerNumber)
        {
            List<Call> calls = Calls.Values.ToList();

            // Exact string match on CIDNum; null matches only calls with a null CIDNum.
            Call match = calls.Find(c => c.CIDNum == callerNumber);
            return (match != null);
        }

        #endregion

        #endregion
    }

}
#pragma warning restore 1591
