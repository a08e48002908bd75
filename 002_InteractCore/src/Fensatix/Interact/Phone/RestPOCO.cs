/*
 * Defines data contracts for JSON payloads: one for an audio device event and one for a detailed
 * call history entry. Each keeps the raw deserialized values in private fields behind get/set
 * properties marked with DataMember. Read-only properties turn some raw ints into AudioDevice,
 * CallStatus or a local DateTime. Those converting properties have no DataMember attribute, so
 * DataContract serialization skips them and they are computed on each read.
 */
using System;
using System.Runtime.Serialization;
using App;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Payload for one audio device. Its keys are lower camel case, set explicitly through
    /// DataMember names because the property names differ in case.
    /// </summary>
    [DataContract]
    public class AudioEventJson
    {
        /// <summary>
        /// When a key is missing from incoming data, its field keeps the default value, 0 or false.
        /// </summary>
        private int      deviceId;
        private bool     devicePresent;
        private int      level;
        private int      minLevel;
        private int      maxLevel;

        /// <summary>
        /// Bound to the "deviceId" key and kept as an int so that any number deserializes; DeviceId
        /// does the enum conversion.
        /// </summary>
        [DataMember(Name = "deviceId")]
        public int DeserializedDeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }
        /// <summary>
        /// A plain cast with no range check. A number not defined in AudioDevice still comes
        /// through as that value; for example, an unknown 42 becomes (AudioDevice)42 rather than an
        /// error.
        /// </summary>
        public AudioDevice DeviceId
        {
            get { return (AudioDevice) DeserializedDeviceId; }
        }
        [DataMember(Name = "devicePresent")]
        public bool DevicePresent
        {
            get { return devicePresent; }
            set { devicePresent = value; }
        }
        /// <summary>
        /// Level, MinLevel and MaxLevel are stored as received, and nothing here checks that Level
        /// lies between the other two.
        /// </summary>
        [DataMember(Name = "level")]
        public int Level
        {
            get { return level; }
            set { level = value; }
        }
        [DataMember(Name = "minLevel")]
        public int MinLevel
        {
            get { return minLevel; }
            set { minLevel = value; }
        }
        [DataMember(Name = "maxLevel")]
        public int MaxLevel
        {
            get { return maxLevel; }
            set { maxLevel = value; }
        }
    }

    /// <summary>
    /// Payload for one call history entry. A bare DataMember uses the property name as the key, for
    /// example "UniqueID" and "DnisNumber", so renaming a property changes the expected JSON unless
    /// a Name is added.
    /// </summary>
    [DataContract]
    public class DetailedCallHistoryJson
    {
        private int      historyIndex;
        private string   uniqueId;
        private string   name;
        private string   number;
        private string   dnisName;
        private string   dnisNumber;
        private string   callType;
        /// <summary>
        /// Kept as raw ints. Only callStatusEnum gets a typed view, through CallStatus.
        /// </summary>
        private int      callTypeEnum;
        private int      callStatusEnum;
        private int      isIntercom;
        private int      isLineAppearance;
        /// <summary>
        /// The seconds value that StartTime turns into a TimeSpan.
        /// </summary>
        private int      startTime;
        private int      duration;
        private int      canDial;
        private string   orbit;
        private int      jitter;
        private int      remoteJitter;
        private int      avgStationJitter;
        private int      packetLoss;
        private int      remotePacketLoss;
        private int      avgPacketLoss;
        private int      packetsTx;
        private int      remotePacketsTx;
        private int      packetsRx;
        private int      remotePacketsRx;
        private int      packetsMissed;
        private int      remotePacketsMissed;
        private string   contactUid;

        [DataMember]
        public int HistoryIndex
        {
            get { return historyIndex; }
            set { historyIndex = value; }
        }
        [DataMember]
        public string UniqueID
        {
            get { return uniqueId; }
            set { uniqueId = value; }
        }
        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        [DataMember]
        public string Number
        {
            get { return number; }
            set { number = value; }
        }
        [DataMember]
        public string DnisName
        {
            get { return dnisName; }
            set { dnisName = value; }
        }
        [DataMember]
        public string DnisNumber
        {
            get { return dnisNumber; }
            set { dnisNumber = value; }
        }
        /// <summary>
        /// The text CallType and the numeric CallTypeEnum are separate members filled
        /// independently, and nothing keeps them consistent.
        /// </summary>
        [DataMember]
        public string CallType
        {
            get { return callType; }
            set { callType = value; }
        }
        [DataMember]
        public int CallTypeEnum
        {
            get { return callTypeEnum; }
            set { callTypeEnum = value; }
        }
        /// <summary>
        /// The key "CallStatusEnum" is set explicitly because the property name has a Deserialized
        /// prefix. CallStatus casts this value without a range check.
        /// </summary>
        [DataMember(Name = "CallStatusEnum")]
        public int DeserializedCallStatusEnum
        {
            get { return callStatusEnum; }
            set { callStatusEnum = value; }
        }
        public CallStatus CallStatus
        {
            get { return (CallStatus) DeserializedCallStatusEnum; }
        }
        [DataMember]
        public int IsIntercom
        {
            get { return isIntercom; }
            set { isIntercom = value; }
        }
        [DataMember]
        public int IsLineAppearance
        {
            get { return isLineAppearance; }
            set { isLineAppearance = value; }
        }
        /// <summary>
        /// Keyed "StartTime" so that the converted DateTime property can keep the plain name
        /// without clashing with it.
        /// </summary>
        [DataMember(Name = "StartTime")]
        public int DeserializedStartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }
        /// <summary>
        /// Built on every read. The raw value is the seconds argument of TimeSpan(hours, minutes,
        /// seconds), with hours and minutes taken from the constant table. TimeSpan carries the
        /// overflow, so if both constants were zero, 3725 seconds would give 1:02:05. The server
        /// time service then maps that offset to a local DateTime.
        /// </summary>
        public DateTime StartTime
        {
            get { return Server.ServerTimeExpert.Instance.ServerTimeOffsetToLocalTime(new TimeSpan(ConstantTable.GetValue(37257), ConstantTable.GetValue(37261), DeserializedStartTime)); }
        }
        /// <summary>
        /// Stored as received, with no unit conversion here.
        /// </summary>
        [DataMember]
        public int Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        [DataMember]
        public int CanDial
        {
            get { return canDial; }
            set { canDial = value; }
        }
        [DataMember]
        public string Orbit
        {
            get { return orbit; }
            set { orbit = value; }
        }
        /// <summary>
        /// The local, remote and average jitter and packet figures are passed through untouched,
        /// and no totals or ratios are derived from them in this class.
        /// </summary>
        [DataMember]
        public int Jitter
        {
            get { return jitter; }
            set { jitter = value; }
        }
        [DataMember]
        public int RemoteJitter
        {
            get { return remoteJitter; }
            set { remoteJitter = value; }
        }
        [DataMember]
        public int AvgStationJitter
        {
            get { return avgStationJitter; }
            set { avgStationJitter = value; }
        }
        [DataMember]
        public int PacketLoss
        {
            get { return packetLoss; }
            set { packetLoss = value; }
        }
        [DataMember]
        public int RemotePacketLoss
        {
            get { return remotePacketLoss; }
            set { remotePacketLoss = value; }
        }
        [DataMember]
        public int AvgPacketLoss
        {
            get { return avgPacketLoss; }
            set { avgPacketLoss = value; }
        }
        [DataMember]
        public int PacketsTx
        {
            get { return packetsTx; }
            set { packetsTx = value; }
        }
        [DataMember]
        public int RemotePacketsTx
        {
            get { return remotePacketsTx; }
            set { remotePacketsTx = value; }
        }
        [DataMember]
        public int PacketsRx
        {
            get { return packetsRx; }
            set { packetsRx = value; }
        }
        [DataMember]
        public int RemotePacketsRx
        {
            get { return remotePacketsRx; }
            set { remotePacketsRx = value; }
        }
        [DataMember]
        public int PacketsMissed
        {
            get { return packetsMissed; }
            set { packetsMissed = value; }
        }
        [DataMember]
        public int RemotePacketsMissed
        {
            get { return remotePacketsMissed; }
            set { remotePacketsMissed = value; }
        }
        /// <summary>
        /// Stays null when the key is absent.
        /// </summary>
        [DataMember]
        public string ContactUid
        {
            get { return contactUid; }
            set { contactUid = value; }
        }


    }
}
