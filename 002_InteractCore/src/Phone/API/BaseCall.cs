/*
 * Holds the per-call state a phone line tracks: caller ID, appearance, start and state timestamps,
 * hold, mute and recording flags. State and PreviousState are backed by separate fields, and
 * IsFirstRecordOpportunity compares the two to spot a call that is active now after being
 * unanswered before. Recording runs through the RecordFile property. Assigning a different file
 * raises RecordFileChanged and copies the phone's UsingSpoofPort onto the new file. The pause,
 * resume and close methods forward to that file and keep the IsPaused, UserPaused and IsRecording
 * flags in step with it.
 */
using System;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.Phone
{
    public class BaseCall
    {
        /// <summary>
        /// Backs PreviousState and starts at INI. It is separate from _CallState, which backs State
        /// and every State-derived property.
        /// </summary>
        private CallState _State = new CallState(CallState.State.INI);
        private AudioFile _RecordFile;
        private CallID _ID;
        private CallState _CallState;
        private Phone _Phone;
        private string _Appearance;
        private bool _IsSharedAppearance;
        private bool _IsAcdAppearance;
        private bool _IsContactName;
        private string _CIDName;
        private string _CIDNum;
        private DateTime _DateBeg;
        private DateTime _DateState;
        /// <summary>
        /// This field is not what OnPrivateHold checks; that property reads State.HoldType.
        /// </summary>
        private HoldState _HoldType;
        private bool _Mute;
        private bool _SupervisedCall;
        private bool _DelayedRecordStart;
        private bool _RecordingRequested;
        private bool _RecordingFlag;
        private bool _IsRecording;
        private bool _isPaused;
        private bool _userPaused;

        public event EventHandler<RecordFileReplacementEventArgs> RecordFileChanged;

        /// <summary>
        /// Creates a fresh CallID and hands off to the two-argument constructor.
        /// </summary>
        public BaseCall(Phone phone)
            : this(new CallID(), phone)
        {
        }

        public BaseCall(CallID id, Phone phone)
        {
            ID = id;
            Phone = phone;
        }

        public CallID ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public CallState PreviousState
        {
            get { return _State; }
            protected set { _State = value; }
        }

        public CallState State
        {
            get { return _CallState; }
            set { _CallState = value; }
        }

        public bool IsActive => State.IsActive;

        /// <summary>
        /// Both RING and RING_SRC count as ringing, judged by EffectiveState rather than the raw
        /// state.
        /// </summary>
        public bool IsRinging => (State.EffectiveState == CallState.State.RING) || (State.EffectiveState == CallState.State.RING_SRC);

        public bool IsActiveOrDialing => State.IsActive || (State.EffectiveState == CallState.State.OUT);

        /// <summary>
        /// False once the call has ended or while it is still ringing.
        /// </summary>
        public bool HasAudioChannel => !Ended && !IsRinging;

        public string CurrApr => Appearance;

        public Phone Phone
        {
            get { return _Phone; }
            private set { _Phone = value; }
        }

        public string Appearance
        {
            get { return _Appearance; }
            set { _Appearance = value; }
        }

        public bool IsSharedAppearance
        {
            get { return _IsSharedAppearance; }
            set { _IsSharedAppearance = value; }
        }

        public bool IsAcdAppearance
        {
            get { return _IsAcdAppearance; }
            set { _IsAcdAppearance = value; }
        }

        public bool IsContactName
        {
            get { return _IsContactName; }
            set { _IsContactName = value; }
        }

        /// <summary>
        /// Write-only. It stores the value as CIDName and sets IsContactName, so readers can tell
        /// this name was not assigned through CIDName directly.
        /// </summary>
        public virtual string ContactName
        {
            set
            {
                CIDName = value;
                IsContactName = true;
            }
        }

        public string CIDName
        {
            get { return _CIDName; }
            set { _CIDName = value; }
        }

        public string CIDNum
        {
            get { return _CIDNum; }
            set { _CIDNum = value; }
        }

        public DateTime StartTime
        {
            get { return _DateBeg; }
            set { _DateBeg = value; }
        }

        public DateTime OtherStateTime
        {
            get { return _DateState; }
            set { _DateState = value; }
        }

        public bool Ended => State.Ended;

        public bool OnHold => State.IsOnHold;

        public bool OnPrivateHold => State.IsOnHold && (State.HoldType == HoldState.PRIVATE);

        public virtual bool CanTransfer => true;

        public HoldState HoldType
        {
            get { return _HoldType; }
            set { _HoldType = value; }
        }

        public bool Mute
        {
            get { return _Mute; }
            set { _Mute = value; }
        }

        public bool SupervisedCall
        {
            get { return _SupervisedCall; }
            set { _SupervisedCall = value; }
        }

        public bool DelayedRecordStart
        {
            get { return _DelayedRecordStart; }
            set { _DelayedRecordStart = value; }
        }

        public bool RecordingRequested
        {
            get { return _RecordingRequested; }
            set { _RecordingRequested = value; }
        }

        public virtual AudioFile RecordFile
        {
            get { return _RecordFile; }
            set
            {
                // The comparison is by reference. Reassigning the same instance raises no event
                // and does not reapply the proxy flag, while a distinct but equal file still
                // counts as a change.
                if (!ReferenceEquals(_RecordFile, value))
                {
                    AudioFile oldRecordFile = _RecordFile;
                    _RecordFile = value;
                    // The event fires after the field is updated, so handlers that read RecordFile
                    // see the new file. Either argument may be null; CloseRecording, for example,
                    // passes the old file and null.
                    RecordFileChanged?.Invoke(this, new RecordFileReplacementEventArgs(oldRecordFile, value));
                    if (_RecordFile != null)
                    {
                        // Phone is dereferenced here, so a call built with no phone cannot take a
                        // file.
                        _RecordFile.NetworkConnectionProxied = Phone.UsingSpoofPort;
                    }
                }
            }
        }

        public bool HasRecordingFile => RecordFile != null;

        public bool RecordingFlag
        {
            get { return _RecordingFlag; }
            set { _RecordingFlag = value; }
        }

        public virtual bool IsRecording
        {
            get { return _IsRecording; }
            set { _IsRecording = value; }
        }

        public bool IsFirstRecordOpportunity
        {
            get
            {
                // Both conditions must hold. An unanswered previous state with an active current
                // state gives true, while an active call whose previous state was also answered
                // gives false.
                if (IsActive)
                {
                    return PreviousState.IsUnanswered;
                }
                return false;
            }
        }

        public virtual bool UserPaused
        {
            get { return _userPaused; }
            set { _userPaused = value; }
        }

        public virtual bool IsPaused
        {
            get { return _isPaused; }
            set { _isPaused = value; }
        }

        public bool CanAutoPause => IsRecording && !IsPaused;

        /// <summary>
        /// PauseRecording(false) sets IsPaused true and UserPaused false, so IsAutoPaused becomes
        /// true and CanAutoPause false. PauseRecording(true) leaves IsAutoPaused false.
        /// </summary>
        public bool IsAutoPaused => IsPaused && !UserPaused;

        public void ResumeRecording()
        {
            // The flags are cleared even when there is no file to resume.
            RecordFile?.Resume();
            IsPaused = false;
            UserPaused = false;
        }

        public void PauseRecording(bool userPaused)
        {
            RecordFile?.Pause();
            IsPaused = true;
            UserPaused = userPaused;
        }

        public void CloseRecording()
        {
            // The file is closed before the field is cleared; setting RecordFile to null then
            // raises RecordFileChanged. UserPaused is not reset here.
            RecordFile?.Close();
            IsRecording = false;
            IsPaused = false;
            RecordFile = null;
        }

        /// <summary>
        /// Copies IsRecording and UserPaused from the given call. The file's Paused value is copied
        /// only when both calls have a file, and a null call leaves this one unchanged.
        /// </summary>
        public void SetRecordingState(Call call)
        {
            if (call != null)
            {
                IsRecording = call.IsRecording;
                UserPaused = call.UserPaused;
                if (RecordFile != null && call.RecordFile != null)
                {
                    RecordFile.Paused = call.RecordFile.Paused;
                }
            }
        }

        /// <summary>
        /// The base version does nothing; derived types may override it to act on the command.
        /// </summary>
        public virtual void PhoneCmd(CallCmdIndex cmd)
        {
        }
    }
}
