using System;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// One entry of the phone's call history: who, when, how long, and how the call ended.
    /// </summary>
    public class HistoriedCall
    {
        /// <summary>
        /// Contact uid of an entry that matches no contact
        /// </summary>
        public const string InvalidContactUid = "";

        /// <summary>
        /// How a call in the history ended, by the names older code uses
        /// </summary>
        public static class CallDisposition
        {
            public const CallStatus UNKNOWN = CallStatus.Unknown;
            public const CallStatus COMPLETED = CallStatus.Completed;
            public const CallStatus NOANSWER = CallStatus.NoAnswer;
            public const CallStatus MISSED = CallStatus.Missed;
            public const CallStatus BUSY = CallStatus.Busy;
        }

        private string originalCidName;

        /// <summary>
        /// Entry from the legacy history text (id only; the other fields are set by the reader)
        /// </summary>
        public HistoriedCall(string uniqueId)
        {
            UniqueID = uniqueId;
            ContactUid = InvalidContactUid;
        }

        /// <summary>
        /// Entry from the phone's call history JSON
        /// </summary>
        public HistoriedCall(DetailedCallHistoryJson entry) : this(entry == null ? null : entry.UniqueID)
        {
            if (entry == null)
                return;
            HistoryIndex = entry.HistoryIndex;
            CIDName = entry.Name;
            CIDNum = entry.Number;
            DNISName = entry.DnisName;
            DNISNum = entry.DnisNumber;
            CallStatus = entry.CallStatus;
            OutBound = entry.CallTypeEnum != 0;
            IsIntercom = entry.IsIntercom != 0;
            IsLineAppearance = entry.IsLineAppearance != 0;
            StartTime = entry.StartTime;
            Duration = TimeSpan.FromSeconds(entry.Duration);
            CanDial = entry.CanDial != 0;
            Orbit = entry.Orbit;
            ContactUid = entry.ContactUid ?? InvalidContactUid;
        }

        /// <summary>
        /// Entry for a call that just ended on this client
        /// </summary>
        public HistoriedCall(Call call) : this(call == null || call.ID == null ? null : call.ID.ToString())
        {
            if (call == null)
                return;
            CIDName = call.CIDName;
            CIDNum = call.CIDNum;
            DNISName = call.DNISName;
            DNISNum = call.DNISNum;
            OutBound = call.Outbound;
            IsIntercom = call.UsingIntercom;
            LineId = call.Appearance;
            CallStatus = call.WasAnswered ? CallStatus.Completed : (call.Outbound ? CallStatus.NoAnswer : CallStatus.Missed);
            ContactUid = call.HasContactUid ? call.ContactUid : InvalidContactUid;
            StartTime = DateTime.Now;
            CanDial = true;
        }

        public string UniqueID { get; set; }
        public int HistoryIndex { get; set; }
        public string CIDName
        {
            get { return cidName; }
            set
            {
                cidName = value;
                if (originalCidName == null)
                    originalCidName = value;
            }
        }
        private string cidName;
        public string CIDNum { get; set; }
        public string DNISName { get; set; }
        public string DNISNum { get; set; }
        public bool OutBound { get; set; }
        public bool IsIntercom { get; set; }
        public bool IsLineAppearance { get; set; }
        public bool CanDial { get; set; } = true;
        public bool IsSpeedDial { get; set; }
        public string Orbit { get; set; }
        public string ContactUid { get; set; }
        public object ContactInfo { get; set; }
        public object Contact
        {
            get { return ContactInfo; }
        }

        /// <summary>
        /// The kind of contact the entry matched: system, a server contact, else personal
        /// </summary>
        public Fensatix.Interact.UI.Framework.ContactAppearance ContactType
        {
            get
            {
                if (IsSystem)
                    return Fensatix.Interact.UI.Framework.ContactAppearance.System;
                return HasContactUid ? Fensatix.Interact.UI.Framework.ContactAppearance.Server : Fensatix.Interact.UI.Framework.ContactAppearance.Personal;
            }
        }
        public System.Drawing.Image ContactImage { get; set; }
        public System.Drawing.Image SmallContactImage { get; set; }
        public System.Drawing.Image LargeContactImage { get; set; }
        public bool IsSystem { get; set; }
        public bool SupportsVMXferCmd { get; set; }
        public bool Parkable { get; set; }

        public bool HasContactUid
        {
            get { return !string.IsNullOrEmpty(ContactUid) && ContactUid != InvalidContactUid; }
        }

        /// <summary>
        /// Show the caller name the phone reported again (after a contact name was shown)
        /// </summary>
        public void RestoreOriginalCidName()
        {
            cidName = originalCidName;
        }
        public CallStatus CallStatus { get; set; }
        public DateTime StartTime { get; set; }
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// A missed call the missed call count has counted
        /// </summary>
        public bool MissedAndCounted { get; set; }

        public DateTime CallStartTime
        {
            get { return StartTime; }
        }

        public TimeSpan CallDuration
        {
            get { return Duration; }
        }

        /// <summary>
        /// The number to call back: the other party's
        /// </summary>
        public string Number
        {
            get { return OutBound && !string.IsNullOrEmpty(DNISNum) ? DNISNum : CIDNum; }
        }

        /// <summary>
        /// Status of a legacy history entry ("Completed", "NoAnswer", "Missed", "Busy" or their number)
        /// </summary>
        public static CallStatus ConvertCallStatus(string status)
        {
            if (string.IsNullOrEmpty(status))
                return CallStatus.Unknown;
            int number;
            if (int.TryParse(status.Trim(), out number) && Enum.IsDefined(typeof(CallStatus), number))
                return (CallStatus)number;
            CallStatus named;
            return Enum.TryParse(status.Trim(), true, out named) ? named : CallStatus.Unknown;
        }

        /// <summary>
        /// Whether the call was answered (by anyone), went unanswered, or is not known
        /// </summary>
        public CallsetState CallsetState
        {
            get
            {
                switch (CallStatus)
                {
                    case CallStatus.Completed:
                    case CallStatus.AnsweredElsewhere:
                    case CallStatus.Parked:
                    case CallStatus.Transferred:
                        return CallsetState.Answered;
                    case CallStatus.NoAnswer:
                    case CallStatus.Missed:
                    case CallStatus.Busy:
                        return CallsetState.Unanswered;
                    default:
                        return CallsetState.Unknown;
                }
            }
        }

        public bool WasMissedCall
        {
            get { return CallStatus == CallStatus.Missed; }
        }

        public bool UnansweredCall
        {
            get { return CallStatus == CallStatus.NoAnswer; }
        }

        /// <summary>
        /// A missed call the caller left to voicemail
        /// </summary>
        public bool MissedToVoicemail { get; set; }

        public bool SystemCall
        {
            get { return IsSystem; }
        }

        public bool SupportsXfrDirCmd
        {
            get { return SupportsVMXferCmd; }
        }

        public bool CanParkCall
        {
            get { return Parkable; }
        }

        public string PhoneNumber
        {
            get { return Number; }
        }

        /// <summary>
        /// The line (appearance) the call was on, when the call ended on this client
        /// </summary>
        public string LineId { get; set; }

        public string Line
        {
            get { return LineId; }
        }

        public string CallId
        {
            get { return UniqueID; }
        }

        /// <summary>
        /// An entry from the phone's history is of an ended call; one the client made is ended once it has a status
        /// </summary>
        public bool CallEnded
        {
            get { return CallStatus != CallStatus.Unknown || Duration > TimeSpan.Zero; }
        }

        /// <summary>
        /// The other party's name: the called party's of an outgoing call, the caller's of an incoming one
        /// </summary>
        public string CallerName
        {
            get { return OutBound ? DNISName : CIDName; }
        }

        /// <summary>
        /// The other party's name, else number
        /// </summary>
        public string CallerDisplay
        {
            get
            {
                string name = CallerName;
                return string.IsNullOrEmpty(name) ? Number : name;
            }
        }

        /// <summary>
        /// Text shown instead of the caller (e.g. a contact's name); null shows the caller
        /// </summary>
        public string CallerDisplayOverride { get; set; }

        public string CalledNumber
        {
            get { return Number; }
        }

        /// <summary>
        /// Text shown instead of the number; null shows the number
        /// </summary>
        public string CalledNumberDisplayOverride { get; set; }

        public System.Drawing.Image IconImage
        {
            get { return Fensatix.Interact.UI.Framework.CallHistoryInfoProvider.GetCallStateImage(this); }
        }

        /// <summary>
        /// The caller withheld the number
        /// </summary>
        public bool Hidden
        {
            get { return string.IsNullOrEmpty(Number); }
        }

        public string ConnectedNumber
        {
            get { return Number; }
        }

        public string ConnectedDisplay
        {
            get { return CallerDisplay; }
        }

        /// <summary>
        /// The number this side presented: ours when calling out, the dialed one when called
        /// </summary>
        public string SentNumber
        {
            get { return OutBound ? CIDNum : DNISNum; }
        }

        public DateTime Commenced
        {
            get { return StartTime; }
        }

        public string TimeInitiated
        {
            get { return StartTime.ToString(); }
        }

        public string TrunkIdentifier
        {
            get { return IsLineAppearance ? LineId : null; }
        }

        public CallDirection Direction
        {
            get { return OutBound ? CallDirection.Outbound : CallDirection.Inbound; }
        }

        public CallStatus Disposition
        {
            get { return CallStatus; }
        }

        public CallStatus Reason
        {
            get { return CallStatus; }
        }

        public TimeSpan TotalDuration
        {
            get { return Duration; }
        }

        /// <summary>
        /// The transferred leg of the call, when the call was transferred
        /// </summary>
        public CallDirection TransferDirection { get; set; }
        public CallStatus TransferDisposition { get; set; }
        public CallStatus TransferReason { get; set; }
        public TimeSpan TransferDuration { get; set; }
        public TimeSpan TransferTotalDuration { get; set; }

        /// <summary>
        /// Who answered the call
        /// </summary>
        public string HandledBy { get; set; }

        /// <summary>
        /// Take the newer state of the same history entry
        /// </summary>
        public void Update(HistoriedCall call)
        {
            if (call == null || call == this)
                return;
            HistoryIndex = call.HistoryIndex;
            CIDName = call.CIDName;
            CIDNum = call.CIDNum;
            DNISName = call.DNISName;
            DNISNum = call.DNISNum;
            OutBound = call.OutBound;
            IsIntercom = call.IsIntercom;
            IsLineAppearance = call.IsLineAppearance;
            CanDial = call.CanDial;
            Orbit = call.Orbit;
            CallStatus = call.CallStatus;
            StartTime = call.StartTime;
            Duration = call.Duration;
            MissedToVoicemail = call.MissedToVoicemail;
            if (call.LineId != null)
                LineId = call.LineId;
            if (call.HasContactUid)
                ContactUid = call.ContactUid;
            TransferDirection = call.TransferDirection;
            TransferDisposition = call.TransferDisposition;
            TransferReason = call.TransferReason;
            TransferDuration = call.TransferDuration;
            TransferTotalDuration = call.TransferTotalDuration;
            HandledBy = call.HandledBy;
        }

        public override string ToString()
        {
            return UniqueID + " " + CIDName + " " + CIDNum;
        }
    }

    /// <summary>
    /// Whether a call in the history was answered
    /// </summary>
    public enum CallsetState
    {
        Unknown,
        Answered,
        Unanswered
    }

    /// <summary>
    /// Which way a call in the history went
    /// </summary>
    public enum CallDirection
    {
        Inbound,
        Outbound
    }
}
