/*
 * Shows one entry per call, keyed by call ID, and picks a ringtone from the combined state of all
 * shown calls. AddCall and RemoveCall run their work through InvokeAction or BeginInvokeAction.
 * They change DisplayedCalls under DisplayedCallsLock, then attach or detach the entry's mouse and
 * cursor events and the call's update handlers. Each call update stores that call's phone and
 * scans every shown call for the highest-priority condition, then starts, switches or stops
 * playback. The playingRingtone and playingDevice fields record what is playing, so repeated
 * updates do not restart the same tone.
 */
namespace Fensatix.Interact.UI
{
    using Fensatix.Interact.Phone;
    using Fensatix.Utility;
    using NAudio.Wave;
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public sealed class FrameworkCallDisplayMgr : CallDisplayMgr
    {
        /// <summary>
        /// Ordered levels, because DetermineSeverity compares them numerically. Low and Medium send
        /// the tone to the handset and every higher level sends it to the internal device.
        /// </summary>
        private enum CallPriority
        {
            None = 0,
            Low = 1,
            Medium = 2,
            High = 3,
            Urgent = 4,
            Critical = 5
        }

        private MouseEventHandler specialMouseClickHandler;
        private EventHandler specialMouseEnter;
        private CursorChangeHandler cursorChangeRequest;
        /// <summary>
        /// Replaced on each OnCallUpdate by the updating call's phone. While it is null,
        /// CheckForRingtone finds nothing and StopPlayingRingtone cannot stop playback.
        /// </summary>
        private VergePhone localphone;
        /// <summary>
        /// Compared with RingtoneName.None to decide whether anything is playing.
        /// </summary>
        private RingtoneName playingRingtone;
        /// <summary>
        /// Stored together with playingRingtone, so a change of device alone stops the tone and
        /// starts it again.
        /// </summary>
        private WispDeviceType playingDevice;

        internal MouseEventHandler SpecialMouseClickHandler
        {
            get { return this.specialMouseClickHandler; }
            set { this.specialMouseClickHandler = value; }
        }

        internal EventHandler SpecialMouseEnter
        {
            get { return this.specialMouseEnter; }
            set { this.specialMouseEnter = value; }
        }

        internal CursorChangeHandler CursorChangeRequest
        {
            get { return this.cursorChangeRequest; }
            set { this.cursorChangeRequest = value; }
        }

        public FrameworkCallDisplayMgr()
        {
            AllowDrop = DragAndDrop.AsBoolean;
            FlowDirection = DisplayLayout.AsFlowDirection;
            // Width comes from the DisplayWidth setting, while height keeps the control's current
            // Height.
            Size = new Size(DisplayWidth.AsInteger, Height);
            if (ShowGrip != 0)
            {
                AddGrip = GripLocation.AsHorizontalBarCaption;
            }
        }

        /// <summary>
        /// If you've got a call and we don't display it than add it to the display, and we've determined its a call display we manage then go for it.
        /// </summary>
        /// <param name="call"></param>
        public override void AddCall(Call call)
        {
            // If the ID is already shown, the method returns before any handler is attached, so
            // adding the same call twice never subscribes twice.
            InvokeAction(() =>
                {
                    FrameworkCallEntry entry;

                    lock (DisplayedCallsLock)
                    {
                        if (DisplayedCalls.ContainsKey(call.GetID()))
                        {
                            Trace.Instance.Trace(String.Format("Already added call id: {0}", call.GetID()));
                            return;
                        }
                        else
                        {
                            // Runs before the new entry is inserted and may queue removal of one
                            // matching ended entry.
                            AddPhantombarCallIfNeeded(call);
                            entry = new FrameworkCallEntry(call);
                            DisplayedCalls.Add(call.GetID(), entry);
                            entry.AddToDisplay(this);
                        }
                    } // lock (DisplayedCallsLock)
                    // Subscriptions happen outside the lock. RemoveCall detaches each of them, so
                    // it must mirror any handler added here.
                    CallUpdateHandler(entry.OnCallEntryUpdated);
                    entry.GotSpecialMouseClick += SpecialMouseClickHandler;
                    entry.GotSpecialMouseEnter += SpecialMouseEnter;
                    entry.CursorChangeRequest += CursorChangeRequest;
                    call.AddCallUpdateHandler(CallEndUpdate);
                    call.AddCallUpdateHandler(OnCallUpdate);
                    call.AddCallStateUpdateHandler(OnCallUpdate);
                    Updated(this, null, call);
                });
        }

        private void AddPhantombarCallIfNeeded(Call call)
        {
            // Cleanup only happens when an inbound call is connecting.
            if ((call.GetPhoneCallState() == PhoneCallStateName.Connecting) && (call.GetCallDirection() == CallDirectionName.Inbound))
            {
                // FirstOrDefault picks at most one ended entry. It is chosen only if it differs
                // from the new call in direction, phone state, SIP state or hold flag. For
                // example, an ended inbound Connecting call with the same SIP state and hold flag
                // is kept.
                CallEntry phantomEntry = DisplayedCalls.Values.FirstOrDefault(entry => entry.Call.Ended && ShouldAddPhantombarCall(entry.Call, call));
                if (phantomEntry != null)
                {
                    RemoveCallInNewThread(phantomEntry.Call);
                }
            }
        }

        /// <summary>
        /// Returns true when newCall is an inbound Connecting call and oldCall is null or differs
        /// in any of the four compared properties. Returns false when all four match, or when
        /// newCall is null or not an inbound Connecting call.
        /// </summary>
        private bool ShouldAddPhantombarCall(Call oldCall, Call newCall)
        {
            // if the new call is connecting AND its inbound AND there is no call still displayed with that same state
            if (((newCall != null) && (newCall.GetPhoneCallState() == PhoneCallStateName.Connecting) && (newCall.GetCallDirection() == CallDirectionName.Inbound)))
            {
                if ((oldCall != null) && (oldCall.GetCallDirection() == newCall.GetCallDirection()))
                {
                    if (oldCall.GetPhoneCallState() == newCall.GetPhoneCallState())
                    {
                        if (oldCall.GetSipCallState() == newCall.GetSipCallState())
                        {
                            if (oldCall.GetIsOnHold() == newCall.GetIsOnHold())
                                return false;
                        }
                    }
                }
                return true;
            }
            // otherwise we don't need to (for any particular reason)
            return false;
        }

        /// <summary>
        /// In the event there is a need to remove a call from a display.  Typically use for controllers.
        /// </summary>
        /// <param name="call"></param>
        public override void RemoveCall(Call call)
        {
            // A null or unknown call is traced and ignored, so removing the same call twice is
            // harmless.
            BeginInvokeAction(() =>
                {
                    CallEntry entry = null;

                    lock (DisplayedCallsLock)
                    {
                        if ((call != null) && DisplayedCalls.ContainsKey(call.GetID())) // If the display contains the call
                        {
                            entry = DisplayedCalls[call.GetID()];
                            DisplayedCalls.Remove(call.GetID());
                            // OnCallUpdate is detached inside the lock, so no new ringtone check
                            // for this call is queued after it leaves DisplayedCalls.
                            call.RemoveCallUpdateHandler(OnCallUpdate);
                            call.RemoveCallStateUpdateHandler(OnCallUpdate);
                        } // if(DisplayedCalls.ContainsKey(call.GetID()))
                            else
                        {
                            Trace.Instance.Trace(String.Format("No such call ID in DisplayedCalls: {0}", call == null ? null : call.GetID()));
                            return;
                        }
                    } // lock(DisplayedCallsLock)

                    entry.ExtendedCallRemoval(); 
                    call.RemoveCallUpdateHandler(CallEndUpdate); // Determine whether the call end update handle is still added, and remove it if so.
                    entry.GotSpecialMouseClick -= SpecialMouseClickHandler;
                    entry.GotSpecialMouseEnter -= SpecialMouseEnter;
                    entry.CursorChangeRequest -= CursorChangeRequest;
                    entry.RemoveFromDisplay(this);

                    // After removal, tells a visible CurrentCallsBar grandparent to update its
                    // auto-hide. Any exception from that step is discarded.
                    if ((Parent != null) && (Parent.Parent != null) && (Parent.Parent is CurrentCallsBar))
                    {
                        try
                        {
                            CurrentCallsBar parent = (CurrentCallsBar)Parent.Parent;
                            if (parent.Visible)
                                parent.UpdateAutoHide();
                        }
                        catch (Exception) { }
                    }
                }
                );
        }

        protected void OnCallUpdate(object sender, Call call)
        {
            if (call == null)
            {
                return;
            }

            BeginInvokeAction(() =>
            {
                try
                {
                    // Becomes null if the call's phone is not a VergePhone. CheckForRingtone then
                    // treats the phone as idle and stops any playing tone.
                    this.localphone = call.GetPhone() as VergePhone;
                    this.CheckForRingtone();
                }
                catch (Exception ex)
                {
                    // On any failure, playback stops rather than being left playing.
                    Trace.Instance.Trace("[OnCallUpdate] " + ex.ToString());
                    this.StopPlayingRingtone();
                }
            });
        }

        private void CheckForRingtone()
        {
            // Every priority level uses the configured tone, and the level only picks the device.
            // No call contributes unless the phone is off hook.
            RingtoneName rn = Program.Config.Ringtone;
            CallPriority worstSeverity = CallPriority.None;

            if (this.localphone != null && this.localphone.OffHook)
            {
                foreach (Call call in this.DisplayedCalls.Values.Select(fce => fce.Call))
                {
                    // Held calls never count toward the priority.
                    if (call.IsOnHold())
                    {
                        continue;
                    }

                    if (call.PhoneCallState == PhoneCallStateName.Ringing)
                    {
                        // A ringing call is ignored while the phone is already on a call.
                        if (this.localphone.IsOnCall())
                        {
                            continue;
                        }
                    }

                    // Example: one inbound ringing call gives Low, so the tone plays on the
                    // handset. A second call in ExtHolding that has not yet played raises the
                    // level to High, which moves the tone to the internal device.
                    DetermineSeverity(ref worstSeverity, CallPriority.Low, (call.CallDirection == CallDirectionName.Inbound && call.PhoneCallState == PhoneCallStateName.Ringing));
                    DetermineSeverity(ref worstSeverity, CallPriority.Medium, (call.PhoneCallState == PhoneCallStateName.Held && call.FensatixCallState == FensatixCallStateName.Established));
                    // The flag is set only when this check actually raises the level. After that,
                    // the call's external hold stops counting as High. If the level is already
                    // High or above, the flag stays unset and the hold can count on a later scan.
                    if (DetermineSeverity(ref worstSeverity, CallPriority.High, ((call.PhoneCallState == PhoneCallStateName.ExtHolding || call.CallConferenceState == CallConferenceStateName.ConfExtHolding) && !call.GetHasPlayedHoldRingtone())))
                    {
                        call.SetHasPlayedHoldRingtone(true);
                    }
                    // For an active consult transfer, the consult-transferring state counts.
                    // Otherwise the conference-transferring state counts.
                    DetermineSeverity(ref worstSeverity, CallPriority.Urgent, (!call.IsActiveConsultTransfer() ? call.CallConferenceState == CallConferenceStateName.ConfTransferring : call.FensatixCallState == FensatixCallStateName.ConsultXferering));
                    DetermineSeverity(ref worstSeverity, CallPriority.Critical, (call.FensatixCallState == FensatixCallStateName.ConsultXferered || call.SipCallState == SipCallStateName.ConsultXferered));
                }
            }

            // If nothing qualified, including when the phone is on hook or null, any playing tone
            // is stopped.
            if (worstSeverity != CallPriority.None)
            {
                this.ChangeRingtone(rn, (worstSeverity == CallPriority.Low || worstSeverity == CallPriority.Medium ? WispDeviceType.Handset : WispDeviceType.Internal));
            }
            else
            {
                this.StopPlayingRingtone();
            }
        }

        /// <summary>
        /// Assigns the passed value to the original severity if the boolean expression is true and
        /// returns true if the boolean expression is true; false otherwise.
        /// </summary>
        /// <param name="severity">The original severity value.</param>
        /// <param name="newSeverity">The new severity value.</param>
        /// <param name="check">The boolean test value.</param>
        /// <returns>If the test value is true the result is true; false otherwise.</returns>
        private static bool DetermineSeverity(ref CallPriority severity, CallPriority newSeverity, bool check)
        {
            // The level only rises. An equal level returns false, which matters for the hold flag
            // at the High check.
            if (check && newSeverity > severity)
            {
                severity = newSeverity;
                return true;
            }
            return false;
        }

        private void ChangeRingtone(RingtoneName ringtone, WispDeviceType type)
        {
            // When the configured ringtone is None, nothing plays and nothing already playing is
            // stopped.
            if (ringtone == RingtoneName.None)
            {
                return;
            }

            // If the same tone is already playing on the same device, the method returns, so
            // repeated updates do not restart playback.
            if (ringtone == this.playingRingtone && type == this.playingDevice)
            {
                return;
            }

            if (this.playingRingtone != RingtoneName.None)
            {
                this.StopPlayingRingtone();
            }

            this.playingRingtone = ringtone;
            this.playingDevice = type;
            // Whisper and Barge play once and every other tone repeats until stopped.
            var repeat = !(ringtone == RingtoneName.Whisper || ringtone == RingtoneName.Barge) ? Repeat.Forever : Repeat.Once;
            // The stop callback clears playingRingtone when playback ends, so a one-shot tone can
            // play again on a later update.
            this.localphone.PlayRingtone(type, repeat, ringtone, this.Rt_PlaybackStopped);
        }

        private void StopPlayingRingtone()
        {
            if (this.playingRingtone == RingtoneName.None)
            {
                return;
            }

            // Without a phone the tone cannot be stopped, and playingRingtone keeps its value.
            if (this.localphone == null)
            {
                return;
            }

            this.localphone.StopRingtone();
            this.playingRingtone = RingtoneName.None;
        }

        private void Rt_PlaybackStopped(object sender, StoppedEventArgs e)
        {
            // Clears the recorded state when playback ends. The next update can then start the
            // tone again instead of treating it as still playing.
            this.StopPlayingRingtone();
        }
    }
}
