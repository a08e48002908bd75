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
        public object ContactImage { get; set; }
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

        public override string ToString()
        {
            return UniqueID + " " + CIDName + " " + CIDNum;
        }
    }
}
