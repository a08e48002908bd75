/*
 * Parses the JSON payload of an emergency alert function-state event into an EmergencyAlertInfo.
 * FinishProcessing runs the base step first, then deserialises _json with
 * DataContractJsonSerializer and stamps the event's PfIndex onto the result. If parsing fails, it
 * sets the data-validity flag from a ConstantTable entry and traces both the JSON and the
 * exception.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using Fensatix.Interact.Utility;
using Fensatix.Utility;

using App;

namespace Fensatix.Interact.Phone
{
    public class EmergencyAlertEvent : PhoneFunctionStateUpdateEvent
    {
        /// <summary>
        /// Null until FinishProcessing parses the JSON successfully; it can stay null after a
        /// failure.
        /// </summary>
        private EmergencyAlertInfo alertInfo;

        public EmergencyAlertEvent(Hashtable tags)
            : base(tags)
        {
        }

        public EmergencyAlertInfo AlertInfo
        {
            get { return this.alertInfo; }

            private set { this.alertInfo = value; }
        }

        protected override void FinishProcessing()
        {
            base.FinishProcessing();

            MemoryStream stream = new MemoryStream(CharacterEncoder.GetBytes(this._json));
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(EmergencyAlertInfo));
                this.AlertInfo = (EmergencyAlertInfo)serializer.ReadObject(stream);
                // PfIndex is not a data member, so the JSON never fills it and it is copied here.
                // If ReadObject returns null, this line throws and the catch handles it.
                this.AlertInfo.PfIndex = this.PfIndex;
            }
            catch (Exception e)
            {
                // Overwrites the true value set when the JSON tag arrived, using a ConstantTable
                // entry.
                this.isValidData = ConstantTable.GetInt(29079) != 0;
                Trace.Instance.TraceError(Strings.ReadString(115932) + this._json);
                Trace.Instance.TraceError(e);
            }
        }

        /// <summary>
        /// JSON keys must match the DataMember names exactly; absent keys leave the defaults of
        /// false, null or 0.
        /// </summary>
        [DataContract]
        public class EmergencyAlertInfo
        {
            private bool alertAudio;

            private string handsetDescription;

            private string handsetPort;

            private long timeOfActivation;

            private int pfIndex;

            [DataMember(Name = "alertAudio")]
            public bool AlertAudio
            {
                get { return this.alertAudio; }
                set { this.alertAudio = value; }
            }

            [DataMember(Name = "handsetDescription")]
            public string HandsetDescription
            {
                get { return this.handsetDescription; }
                set { this.handsetDescription = value; }
            }

            [DataMember(Name = "handsetPort")]
            public string HandsetPort
            {
                get { return this.handsetPort; }
                set { this.handsetPort = value; }
            }

            [DataMember(Name = "timeOfActivation")]
            public long TimeOfActivation
            {
                get { return this.timeOfActivation; }
                set { this.timeOfActivation = value; }
            }

            public int PfIndex
            {
                get { return this.pfIndex; }
                internal set { this.pfIndex = value; }
            }
        }
    }
}
