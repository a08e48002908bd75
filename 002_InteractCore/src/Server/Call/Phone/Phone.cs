/*
 * Reacts to call state changes by deciding when automatic record-all recording starts, when the
 * recorder stops or closes a call's recording, and which active call becomes the phone's current
 * call. HandleCallStateChanged filters out states that leave recording alone, sends ringing calls
 * through TraceCallState and answered calls through TryStartRecording, which checks a chain of
 * conditions before issuing a record-start command. UpdateCurrentCallRecording closes the
 * recording for a call and falls back to the first remaining active call. The file also declares a
 * voicemail count delegate and an immutable holder for matched contact details.
 */
namespace Fensatix.Interact.Phone {
    using System;
    using System.Linq;
    using Fensatix.Interact.Data;
    using Fensatix.Interact.ServerSearch;
    using Fensatix.Interact.Server;
    using Fensatix.Interact.Utility;
    using Fensatix.ServerSDK.Manager;
    using Fensatix.ServerSDK.Data;
    using Fensatix.Utility;

    /// <summary>
    /// Manages the state and operation of calls for a phone.
    /// </summary>
    public partial class Phone {
        /// <summary>
        /// Called when the voicemail counts of the phone have changed.
        /// </summary>
        /// <param name="sender">The Phone whose state has changed.</param>
        /// <param name="numMessages">The number of voicemails the person has.</param>
        /// <param name="numNew">The number of new voicemails the person has.</param>
        /// <param name="voicemailFull">If voicemailFull, the voicemail inbox is full.</param>
        public delegate void VoicemailCountUpdateHandler(object sender, int numMessages, int numNew, bool voicemailFull);

        private partial class RecordingCallHandler {
            
            /// <summary>
            /// If the recorder is running and no active calls remain, recording is stopped for c;
            /// otherwise only c's own recording is closed, so other calls keep recording. For
            /// example, with remaining calls [B, C], B becomes the current call and the
            /// WorkingCall.
            /// </summary>
            private void UpdateCurrentCallRecording(Call c) {                
                if(owner.Recorder.IsRecording) {
                    if(owner.ActiveCalls.Count == 0) {
                        owner.Recorder.Stop(c);
                    } else if(c.IsRecording) {
                        owner.Recorder.CloseCall(c);
                    }
                } else {
                    c.CloseRecording();
                }

                if(owner.ActiveCalls.Count == 0) {
                    owner.SetCurrentCall(null, "Updating Current Call to be null because of there are no calls left");
                } else {
                    owner.SetCurrentCall(owner.ActiveCalls[0], "Updating Current Call said no call was the current call; going with the first call in the list");
                    
                    // WorkingCall is read back from owner.CurrentCall after SetCurrentCall, so it
                    // matches whatever call that method settled on.
                    WorkingCall = owner.CurrentCall;
                }
            }

            //start recording or stop recording if it is enabled and setup
            private void HandleCallStateChanged(Call c) {
		
                switch(c.State.EffectiveState) {
		
                // A local hold ends handling here unless the call is a shared appearance that is
                // not on private hold; that case falls through to the recording checks below.
                case CallState.State.HELD_LOCAL:
                    if(!c.IsSharedAppearance || c.OnPrivateHold) {
                        return;
                    }
                    break;

                case CallState.State.Ringing:
                    TraceCallState(c);
                    return;

                // These states return before any recording check, so they neither start nor stop a
                // recording.
                case CallState.State.HELD_LOCAL_MOH:
                case CallState.State.Initiated:
                case CallState.State.Retrieving:
                    return;
                }

                // the call was just answered: record-all starts its recording
                if(c.IsFirstRecordOpportunity) {
                    TryStartRecording(c);
                    return;
                }

                // Past the first record opportunity, a running recorder is stopped only when c is
                // the current call, and Enabled is cleared. When the recorder is idle, a recording
                // file left on c is closed instead.
                if(owner.Recorder.IsRecording) {
                    if(c == owner.CurrentCall) {
                        owner.Recorder.Stop(c);
                        Enabled = false;
                    }
                } else if(c.HasRecordingFile) {
                  owner.Recorder.CloseCall(c);
                }
            }
		
            private void TraceCallState(Call c) {
                Trace.Instance.TraceVerbose(string.Format(
                    "CallStateUpdater- OnNewCallStarted: enabled: {0}; calls count: {1}; max audio channels: {2}; is recording: {3}",
                    Enabled, owner.ActiveCalls.Count, owner.MaxAudioChannels, owner.Recorder.IsRecording));
                // Merely having a new call come in should not affect our current call. Only update the current call
                // if this is the first call of the phone.
                if(!hasSecondaryCall) {
                    owner.SetCurrentCall(c, "Updating Current Call to the new call");
                }

                // Calls whose previous state was an outgoing or completed transfer skip the
                // recording attempt.
                if((c.PreviousState.EffectiveState != CallState.State.TransferringOut) &&
                    (c.PreviousState.EffectiveState != CallState.State.TransferComplete)) {

                        // Handle recording.
                    TryStartRecording(c);
                }
            }

	        /// <summary>
	        /// The checks run in order and the first one that fails ends the attempt. For example,
	        /// a call that can record but is in a conference sends InSimultRecConference and never
	        /// reaches the start command. When recording is not allowed, Enabled is cleared. On a
	        /// later opportunity, Enabled stays set only while the recorder is running.
	        /// </summary>
	        private void TryStartRecording(Call c) {
                if(c.DelayedRecordStart) {
                    return;
                }

                
                if(!owner.RecordingAllowed) {
                    Enabled = false;                   
                    return;
                }
		    
		        if(!c.IsFirstRecordOpportunity) {
                    Enabled = Enabled && owner.Recorder.IsRecording;
                    return;
                }

                if(!owner.IsRecordAll) {
                    return;
                }

                if(!c.CanRecord) {
                    owner.Recorder.OnRecordingNotify(RecordingCaptureState.RecordingUnavailable);
                    return;
                }
		    
                if(c.InConference) {
                    owner.Recorder.OnRecordingNotify(RecordingCaptureState.InSimultRecConference);
                    return;
                }

                FeatureUsageTracker.Instance.LogFeatureUse("Record_AutoRecordStart" + owner.RecordAllSource);
                Enabled = true;
                // The second argument is true when the previous state comes after Initiated in the
                // enum's order.
                owner.PerformRecordOperation(CallCmdIndex.RECORD_START, c.PreviousState.EffectiveState > CallState.State.Initiated);
            }


	        private int GetFirstRecordPort() 
            {
                // Returns the first nonzero record port among active calls in list order, or 0
                // when no call has one.
                return owner.ActiveCalls.Select(c => c.RecordPort).FirstOrDefault(p => p != 0);
            }
        }
    }

    /// <summary>
    /// Provides miscellaneous info about matching server contacts.
    /// </summary>
    public class MatchedContactInfo {
        /// <summary>
        /// All fields are readonly and set only by the constructor, so an instance cannot change
        /// after it is built.
        /// </summary>
        public readonly string Name;
        public readonly System.Drawing.Image SmallImage;
        public readonly System.Drawing.Image LargeImage;
        public readonly bool IsSystemContact;
        public readonly bool IsSpeedDial;
        public readonly bool SupportsVMXferCmd;
        public readonly bool Parkable;

        public MatchedContactInfo(string name, System.Drawing.Image smallImage, System.Drawing.Image largeImage, bool isSystemContact, bool isSpeedDial, bool supportsVMXferCmd, bool parkable) {
            Name = name;
            SmallImage = smallImage;
            LargeImage = largeImage;
            IsSystemContact = isSystemContact;
            IsSpeedDial = isSpeedDial;
            SupportsVMXferCmd = supportsVMXferCmd;
            Parkable = parkable;
        }
    }
}
