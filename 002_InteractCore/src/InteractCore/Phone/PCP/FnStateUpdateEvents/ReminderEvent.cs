/*
 * Parses the JSON payload of hold and park reminder function-state events into a ParkReminderList
 * of parked calls. FinishProcessing runs the base step, then deserialises _json with
 * DataContractJsonSerializer. On failure it sets the data-validity flag from a ConstantTable
 * entry, traces the JSON and the exception, and leaves ParkInfo unset.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using Fensatix.Interact.Utility;
using Fensatix.Utility;
using System.Collections.Generic;
using System.IO;

using App;

namespace Fensatix.Interact.Phone
{
    public class ReminderEvent : PhoneFunctionStateUpdateEvent
    {
        private ParkReminderList parkInfo;

        /// <summary>
        /// Signature for handlers that receive the parsed ParkReminderList.
        /// </summary>
        public delegate void ParkReminderEventHandler(object sender, ParkReminderList e);

        public ReminderEvent(Hashtable tags)
            : base(tags)
        {
        }

        public ParkReminderList ParkInfo
        {
            get { return this.parkInfo; }

            // Settable only here and in subclasses.
            protected set { this.parkInfo = value; }
        }

        /// <summary>
        /// Unlike EmergencyAlertEvent, nothing is copied onto the parsed object, so PfIndex has to
        /// be read from the event itself.
        /// </summary>
        protected override void FinishProcessing()
        {
            base.FinishProcessing();

            MemoryStream stream = new MemoryStream(CharacterEncoder.GetBytes(this._json));
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ParkReminderList));
                this.ParkInfo = (ParkReminderList)serializer.ReadObject(stream);
            }
            catch (Exception e)
            {
                this.isValidData = ConstantTable.GetInt(28891) != 0;
                Trace.Instance.TraceError(Strings.ReadString(115932) + this._json);
                Trace.Instance.TraceError(e);
            }
        }

        /// <summary>
        /// The top-level keys are lower camel case, while the keys inside each parked call start
        /// with capitals. The serializer matches names exactly, so a key with other casing is
        /// skipped and its property keeps its default.
        /// </summary>
        [DataContract]
        public class ParkReminderList
        {
            private string blfState;

            /// <summary>
            /// Null when the JSON has no parkedCalls key.
            /// </summary>
            private List<ParkReminderInfo> parkedCalls;

            [DataMember(Name = "blfState")]
            public string BlfState
            {
                get { return this.blfState; }
                set { this.blfState = value; }
            }

            [DataMember(Name = "parkedCalls")]
            public List<ParkReminderInfo> ParkedCalls
            {
                get { return this.parkedCalls; }
                set { this.parkedCalls = value; }
            }
        }

        /// <summary>
        /// One entry of parkedCalls; Reminding defaults to false and the strings to null when their
        /// keys are absent.
        /// </summary>
        [DataContract]
        public class ParkReminderInfo
        {
            private bool reminding;

            private string number;

            private string orbit;

            private string msmId;

            [DataMember(Name = "Reminding")]
            public bool Reminding
            {
                get { return this.reminding; }
                set { this.reminding = value; }
            }

            [DataMember(Name = "Number")]
            public string Number
            {
                get { return this.number; }
                set { this.number = value; }
            }

            [DataMember(Name = "Orbit")]
            public string Orbit
            {
                get { return this.orbit; }
                set { this.orbit = value; }
            }

            [DataMember(Name = "MsmID")]
            public string MsmID
            {
                get { return this.msmId; }
                set { this.msmId = value; }
            }
        }
    }
}
