/*
 * Decodes the JSON payload of two phone-function state update events into typed info objects once
 * base processing has finished. Each event overrides FinishProcessing and calls the base first. It
 * then encodes _json to bytes with CharacterEncoder and reads them with DataContractJsonSerializer
 * into its nested DataContract class. If anything throws, the event clears its isValidData flag
 * and traces the raw JSON and the exception, and the info property is not assigned.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Phone
{
    public class BlfPfUpdate : PhoneFunctionStateUpdateEvent
    {
        public BlfPfUpdate(Hashtable tags) : base(tags)
        {
        }

        public BlfPfInfo PfInfo { get; protected set; }

        protected override void FinishProcessing()
        {
            // The base step runs before decoding, so the JSON is read only after the base handling
            // of the tags is complete.
            base.FinishProcessing();

            var stream = new MemoryStream(CharacterEncoder.GetBytes(_json));

            try
            {
                var js = new DataContractJsonSerializer(typeof(BlfPfInfo));
                PfInfo = (BlfPfInfo)js.ReadObject(stream);
            }
            catch (Exception e)
            {
                // A failed decode marks the event invalid instead of rethrowing. Consumers should
                // check the validity flag before reading PfInfo.
                isValidData = false;
                Trace.Instance.TraceError("Could not deseiralize json Blf data: " + _json);
                Trace.Instance.TraceError(e);
            }
        }

        [DataContract]
        public class BlfPfInfo
        {
            [DataMember(Name = "callsInQueue")]
            public int CallsInQueue { get; set; }
            [DataMember(Name = "dnd")]
            public bool Dnd { get; set; }
            /// <summary>
            /// The value is an int, so a JSON number outside the Int32 range makes ReadObject
            /// throw, and that lands in the catch above.
            /// </summary>
            [DataMember(Name = "qEndedUtcTs")]
            public int QueueEndedUtcTs { get; set; }
        }
    }

    public class QueueAgentLoginChangedEvent : PhoneFunctionStateUpdateEvent
    {
        public QueueAgentLoginChangedEvent(Hashtable tags) : base(tags)
        {
        }

        public QueueAgentLoginInfo AgentLoginInfo { get; protected set; }

        protected override void FinishProcessing()
        {
            base.FinishProcessing();

            var stream = new MemoryStream(CharacterEncoder.GetBytes(_json));

            try
            {
                var js = new DataContractJsonSerializer(typeof(QueueAgentLoginInfo));
                AgentLoginInfo = (QueueAgentLoginInfo)js.ReadObject(stream);
            }
            catch (Exception e)
            {
                // This is the same failure handling as the BLF event: the exception is swallowed,
                // the event is flagged invalid, and AgentLoginInfo keeps its previous value.
                isValidData = false;
                Trace.Instance.TraceError("Could not deseiralize json Blf data: " + _json);
                Trace.Instance.TraceError(e);
            }
        }

        [DataContract]
        public class QueueAgentLoginInfo
        {
            [DataMember(Name = "loggedIn")]
            public bool LoggedIn { get; set; }
            [DataMember(Name = "qEndedUtcTs")]
            public int QueueEndedUtcTs { get; set; }
        }
    }
}
