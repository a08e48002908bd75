/*
 * Parses a call-history reply into a list of HistoriedCall records. processTag sends a Boolean tag
 * to Cleared and a String tag to ParseHistory. ParseHistory checks the reply's framing and header
 * counts, then hands each semicolon-separated entry to AddCall. ValidData accepts the event only
 * after a Cleared value has arrived and the header parsed as OK, so a malformed string leaves
 * OKStatus null and the event invalid.
 */
namespace App
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Fensatix.Interact.Phone;
    using Fensatix.Interact.Server;

    internal class CallHistoryEvent : PCPEvent
    {
        private const string CallHistoryPrefix = "CALL_HISTORY ";
        private const string OkStatusText = "OK";
        private const string OutboundText = "Out";
        private const string CompletedText = "Completed";
        private const int SupportedFormat = 0x1;
        private const int FieldCount = 0xb;
        private bool? cleared;
        private bool? okStatus;
        private List<HistoriedCall> calls;

        public CallHistoryEvent(Hashtable properties) : base(PhoneEvent.ReturnCallHistory, properties, 1)
        {
        }

        public bool? Cleared
        {
            get
            {
                return this.cleared;
            }
            set
            {
                this.cleared = value;
            }
        }

        private bool? OKStatus
        {
            get
            {
                return this.okStatus;
            }
            set
            {
                this.okStatus = value;
            }
        }

        public List<HistoriedCall> Calls
        {
            get
            {
                return this.calls;
            }
            set
            {
                this.calls = value;
            }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return phoneEvent == PhoneEvent.ReturnCallHistory;
        }

        protected override bool ValidData
        {
            get
            {
                // Both nullables must be set and OKStatus must be true; OKStatus is only ever set
                // to true, so a null value means the header never matched.
                return (this.Cleared.HasValue && this.OKStatus.HasValue) && this.OKStatus.Value;
            }
        }

        protected override void processTag(PCPTag tag)
        {
            switch (tag.Type)
            {
                case Tag.Boolean:
                    this.Cleared = new bool?(tag.Boolean);
                    break;

                case Tag.String:
                    this.ParseHistory(tag.String);
                    break;
            }
        }

        private void ParseHistory(string data)
        {
            // The payload must split on NUL into exactly 11 fields; any other count is ignored
            // without error.
            string[] array = data.Split(new char[] { '\0' });
            if (array.Length == 11)
            {
                if (array[1].StartsWith(Strings.ReadString(123511)))
                {
                    // After the prefix, the header must hold four space-separated tokens: a status
                    // word matching the string read for 12314, two counts and a format number;
                    // int.Parse throws on a non-numeric token.
                    string[] strArray = array[1].Substring(Strings.ReadString(123511).Length).Split(new char[] { ' ' });
                    if ((strArray.Length == 4) && strArray[0].Equals(Strings.ReadString(12314)))
                    {
                        this.OKStatus = new bool?(true);
                        int num = int.Parse(strArray[1]);
                        int num2 = int.Parse(strArray[2]);
                        int format = int.Parse(strArray[3]);
                        // Calls is created only when the two counts agree, so counts of 0 and 0
                        // give an empty list, and unequal counts leave Calls null even though
                        // OKStatus is already true.
                        if (num2 == num)
                        {
                            this.Calls = new List<HistoriedCall>();
                            string[] s = array[2].Split(new char[] { ';' });
                            // A trailing ';' yields an empty last segment, which is skipped: with
                            // counts 2 and "a;b;", three segments pass the length check and two
                            // entries reach AddCall.
                            if (num2 > 0 && s.Length >= num2)
                            {
                                foreach (string entry in s)
                                {
                                    if (!string.IsNullOrEmpty(entry))
                                    {
                                        this.AddCall(format, entry);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AddCall(int format, string entry)
        {
            string[] array = entry.Split(new char[] { ',' });
            // An entry is dropped silently unless the format is 1 and it has exactly seven
            // comma-separated fields.
            if (format == 1 && array.Length == 7)
            {
                // Field 0 goes to the constructor, and field 3 marks the call outbound when it
                // equals the string read for 123538. Fields 5 and 6 are whole seconds: the first
                // is converted from a server-time offset to local time, and the second becomes the
                // duration, so "90" gives 1 min 30 s.
                this.Calls.Add(new HistoriedCall(array[0]) {
                    CIDName = array[1],
                    CIDNum = array[2],
                    OutBound = array[3].Equals(Strings.ReadString(123538)),
                    CallStatus = HistoriedCall.ConvertCallStatus(array[4]),
                    StartTime = ServerTimeExpert.Instance.ServerTimeOffsetToLocalTime(new TimeSpan(0, 0, int.Parse(array[5]))),
                    Duration = new TimeSpan(0, 0, int.Parse(array[6]))
                });
            }
        }
    }
}
