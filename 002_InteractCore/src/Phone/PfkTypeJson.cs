/*
 * Maps one JSON object describing a phone key entry onto typed properties for serialization.
 * Because the class is a DataContract, only members marked DataMember are read or written, each
 * under the JSON key given in its Name rather than the property name.
 */
using System.Runtime.Serialization;

namespace Fensatix.Interact.Phone
{
    [DataContract]
    public class PfkTypeJson
    {
        [DataMember(Name = "type")]
        public string Type { get; set; }
        /// <summary>
        /// The JSON key "port" lands in SipPort, and the value is kept as a string, not a number.
        /// </summary>
        [DataMember(Name = "port")]
        public string SipPort { get; set; }
        /// <summary>
        /// Being nullable, LineNumber stays null when the key is absent or null, while the
        /// non-nullable ints below read as 0 in that case, so 0 there cannot be told apart from a
        /// missing key.
        /// </summary>
        [DataMember(Name = "lineNum")]
        public int? LineNumber { get; set; }
        [DataMember(Name = "primaryNumber")]
        public string PrimaryNumber { get; set; }
        [DataMember(Name = "userName")]
        public string UserName { get; set; }
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }
        [DataMember(Name = "ringType")]
        public string RingType { get; set; }
        [DataMember(Name = "description")]
        public string Description { get; set; }
        [DataMember(Name = "blfId")]
        public string BlfId { get; set; }
        /// <summary>
        /// Nullable for the same reason: null means the key was absent or null, not false.
        /// </summary>
        [DataMember(Name = "canBeChanged")]
        public bool? CanBeChanged { get; set; }
        [DataMember(Name = "index")]
        public int Index { get; set; }
        [DataMember(Name = "extension")]
        public string Extension { get; set; }
        [DataMember(Name = "linkedExtensionNo")]
        public int LinkedExtensionNo { get; set; }
        [DataMember(Name = "uid")]
        public string Uid { get; set; }
        [DataMember(Name = "wrapUpTimeSec")]
        public int WrapUpTimeSec { get; set; }
        [DataMember(Name = "loggedIn")]
        public bool LoggedIn { get; set; }
        [DataMember(Name = "audible")]
        public bool Audible { get; set; }
        [DataMember(Name = "depthAlarmState")]
        public int DepthAlarmState { get; set; }
        [DataMember(Name = "numAgents")]
        public int NumAgents { get; set; }
        [DataMember(Name = "oldestEntry")]
        public int OldestEntry { get; set; }
        [DataMember(Name = "queueAlarmState")]
        public int QueueAlarmState { get; set; }
        [DataMember(Name = "queueDepth")]
        public int QueueDepth { get; set; }
        [DataMember(Name = "timeAlarmState")]
        public int TimeAlarmState { get; set; }
        [DataMember(Name = "mode")]
        public string Mode { get; set; }
    }
}
