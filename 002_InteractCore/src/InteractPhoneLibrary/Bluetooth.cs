/*
 * Decodes several phone event messages. Each class accepts only its own event kind through
 * isValidEvent, picks the tags it needs in processTag, and reports through ValidData whether the
 * result is usable. BluetoothStateEvent goes further: it collects an operation code and a JSON
 * string from tags. In FinishProcessing it then deserializes that JSON into one of the four data
 * contract classes at the end of the file, chosen by the operation code. Only the property that
 * matches the operation is filled, and the others stay null.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using Analytics;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace App
{
    /// <summary>
    /// Has no fields of its own. It is recognised only by its event kind and is never rejected on
    /// its data.
    /// </summary>
    internal class PhoneStateEvent2 : PCPEvent
    {
        public PhoneStateEvent2(Hashtable tags)
            : base(PhoneEvent.kPCPEventPcpAcdMemberStatus, tags,
            Tag.kPCPTagIpPhoneMac)
        { }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return (phoneEvent == PhoneEvent.kPCPEventPcpAcdMemberStatus);
        }

        protected override bool ValidData
        {
            get { return true; }
        }
    }
    /// <summary>
    /// Same shape as PhoneStateEvent2 but bound to the ACD timer event kind. It always reports its
    /// data as valid.
    /// </summary>
    internal class PhoneModeEvent : PCPEvent
    {
        public PhoneModeEvent(Hashtable tags)
            : base(PhoneEvent.kPCPEventPcpAcdTimer, tags,
            Tag.kPCPTagIpPhoneMac)
        { }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return (phoneEvent == PhoneEvent.kPCPEventPcpAcdTimer);
        }

        protected override bool ValidData
        {
            get { return true; }
        }
    }



    internal class PhoneParametersEvent : PCPEvent
    {
        private string m_parameters;

        public PhoneParametersEvent(Hashtable tags)
            : base(PhoneEvent.kPCPEventPcpPbxInfo, tags,
            Tag.kPCPTagIpPhoneMac)
        { }

        public string Parameters
        {
            get { return m_parameters; }
            private set { m_parameters = value; }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return (phoneEvent == PhoneEvent.kPCPEventPcpPbxInfo);
        }

        /// <summary>
        /// Valid only once a non-empty hunt group info string has arrived. A missing tag and an
        /// empty string both leave the event invalid.
        /// </summary>
        protected override bool ValidData
        {
            get { return (string.IsNullOrEmpty(Parameters) == false); }
        }

        protected override void processTag(PCPTag tag)
        {
            Tag tagType = tag.Type;
            switch (tagType)
            {
                // The parameters text comes only from the hunt group info tag. If that tag
                // repeats, the last value wins.
                case Tag.kPCPTagHuntgroupInfo:
                    Parameters = tag.String;
                    break;
                default:
            break;
            }
        }
    }



    /// <summary>
    /// The JSON payload is not parsed while tags arrive. processTag only stores the operation code
    /// and raw text, and FinishProcessing does the parsing once both are known.
    /// </summary>
    internal class BluetoothStateEvent : PCPEvent
    {
        /// <summary>
        /// Raw JSON text kept between processTag and FinishProcessing. It is null until the JSON
        /// tag is seen.
        /// </summary>
        private string m_jsonData;
        private ResetCommand.StatusCode m_operationType;

        private List<BluetoothDeviceJson> m_deviceList;

        private BluetoothConnectionJson m_connectionInfo;

        private BluetoothEnabledJson m_enableInfo;

        private BluetoothActiveCallJson m_activeCallInfo;

        public BluetoothStateEvent(Hashtable tags)
            : base(PhoneEvent.kPCPEventPcpBluetoothStatus, tags,
            Tag.kPCPTagIpPhoneMac)
        { }

        public ResetCommand.StatusCode OperationType
        {
            get { return m_operationType; }
            private set { m_operationType = value; }
        }
        public List<BluetoothDeviceJson> DeviceList
        {
            get { return m_deviceList; }
            private set { m_deviceList = value; }
        }
        public BluetoothConnectionJson ConnectionInfo
        {
            get { return m_connectionInfo; }
            private set { m_connectionInfo = value; }
        }
        public BluetoothEnabledJson EnabledInfo
        {
            get { return m_enableInfo; }
            private set { m_enableInfo = value; }
        }
        public BluetoothActiveCallJson ActiveCallInfo
        {
            get { return m_activeCallInfo; }
            private set { m_activeCallInfo = value; }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return (phoneEvent == PhoneEvent.kPCPEventPcpBluetoothStatus);
        }

        protected override bool ValidData
        {
            // Data is always reported valid. An event whose JSON failed to parse still passes this
            // check, with every payload property null.
            get { return true; }
        }

        protected override void processTag(PCPTag tag)
        {
            Tag tagType = tag.Type;
            switch (tagType)
            {
                case Tag.kPCPTagBluetoothOperationType:
                    // The unsigned tag value is cast straight to the enum. A code with no named
                    // member is kept as it is and later falls through to the default branch of
                    // FinishProcessing.
                    OperationType = (ResetCommand.StatusCode)tag.UInt;
                    break;
                case Tag.kPCPTagBluetoothJson:
                    m_jsonData = tag.String;
                    break;
                default:
                    break;
            }
        }

        protected override void FinishProcessing()
        {
            // Logs the code and raw JSON before decoding, so the input is on record even when
            // parsing fails.
            Trace.Instance.TraceVerbose("Operation Type:" + OperationType + "  Json:" + m_jsonData);
            // All four branches read from this one stream. Only one branch runs, so the stream is
            // read at most once.
            MemoryStream mStream = new MemoryStream(CharacterEncoder.GetBytes(m_jsonData));
            try
            {
                // The operation code chooses the target type: SEARCH yields a device list, CONNECT
                // a connection record, ENABLE an enabled/failed record and ACTIVE_CALL_INFO an
                // active call record. Any other code leaves all four null.
                switch (OperationType)
                {
                    case ResetCommand.StatusCode.SEARCH:
                        {
                            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(List<BluetoothDeviceJson>));
                            DeviceList = (List<BluetoothDeviceJson>)ser.ReadObject(mStream);
                        }
                        break;
                    case ResetCommand.StatusCode.CONNECT:
                        {
                            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BluetoothConnectionJson));
                            ConnectionInfo = (BluetoothConnectionJson)ser.ReadObject(mStream);
                        }
                        break;
                    case ResetCommand.StatusCode.ENABLE:
                        {
                            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BluetoothEnabledJson));
                            EnabledInfo = (BluetoothEnabledJson)ser.ReadObject(mStream);
                        }
                        break;
                    case ResetCommand.StatusCode.ACTIVE_CALL_INFO:
                        {
                            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BluetoothActiveCallJson));
                            ActiveCallInfo = (BluetoothActiveCallJson)ser.ReadObject(mStream);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Parsing errors are logged and swallowed, so a malformed payload leaves the
                // matching property null instead of throwing to the caller.
                Trace.Instance.TraceError("!!!!!!Failure to decode the JSON:" + m_jsonData);
                Trace.Instance.TraceError(e);
            }
        }
    }
}

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// The data contract classes below map JSON keys to properties through their DataMember names.
    /// DataContractJsonSerializer matches those keys exactly, and a key absent from the payload
    /// leaves the property at its default, false or null. This class is one entry of the SEARCH
    /// result list.
    /// </summary>
    [DataContract]
    public class BluetoothDeviceJson
    {
        private string m_name;
        ///<summary>
        /// Display name
        ///</summary>
        [DataMember(Name = "name")]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        private string m_address;
        /// <summary>
        /// Mac Address
        /// </summary>       
        [DataMember(Name = "address")]
        public string Address
        {
            get { return m_address; }
            set { m_address = value; }
        }

        private bool m_isHeadset;
        ///<summary>
        /// Does the device support the HEADSET protocol
        ///</summary>
        [DataMember(Name = "headset")]
        public bool Headset
        {
            get { return m_isHeadset; }
            set { m_isHeadset = value; }
        }

        private bool m_isHandsFree;
        ///<summary>
        /// Does the device support the HANDSFREE protocol
        ///</summary>
        [DataMember(Name = "handsfree")]
        public bool Handsfree
        {
            get { return m_isHandsFree; }
            set { m_isHandsFree = value; }
        }

        private bool m_isConnected;
        ///<summary>
        /// Is device connected one of the above profiles
        ///</summary>
        [DataMember(Name = "connected")]
        public bool Connected
        {
            get { return m_isConnected; }
            set { m_isConnected = value; }
        }
        /// <summary>
        /// Paired and Connected are read from separate keys, so the payload can report either one
        /// without the other.
        /// </summary>
        private bool m_isPaired;
        [DataMember(Name = "paired")]
        public bool Paired
        {
            get { return m_isPaired; }
            set { m_isPaired = value; }
        }

    }

    /// <summary>
    /// Decoded from the payload of a CONNECT operation. It pairs a device address with its
    /// connected flag.
    /// </summary>
    [DataContract]
    public class BluetoothConnectionJson
    {
        private string m_address;
        /// <summary>
        /// Mac Address
        /// </summary>       
        [DataMember(Name = "address")]
        public string Address
        {
            get { return m_address; }
            set { m_address = value; }
        }

        private bool m_isConnected;
        [DataMember(Name = "connected")]
        public bool Connected
        {
            get { return m_isConnected; }
            set { m_isConnected = value; }
        }
    }

    /// <summary>
    /// Decoded from the payload of an ENABLE operation. Enabled and Failed come from separate keys,
    /// and the code does not tie them together.
    /// </summary>
    [DataContract]
    public class BluetoothEnabledJson
    {
        bool m_isEnabled;
        [DataMember(Name = "enabled")]
        public bool Enabled
        {
            get { return m_isEnabled; }
            set { m_isEnabled = value; }
        }

        private bool m_isFailed;
        [DataMember(Name = "failed")]
        public bool Failed
        {
            get { return m_isFailed; }
            set { m_isFailed = value; }
        }
    }

    /// <summary>
    /// Decoded from an ACTIVE_CALL_INFO payload. The C# name IsActive maps to the callActive key,
    /// so renaming the property does not change the wire format.
    /// </summary>
    [DataContract]
    public class BluetoothActiveCallJson
    {
        private bool m_isCallActive;
        [DataMember(Name = "callActive")]
        public bool IsActive
        {
            get { return m_isCallActive; }
            set { m_isCallActive = value; }
        }
        private string m_callerId;

        [DataMember(Name = "callerId")]
        public string CallerId
        {
            get { return m_callerId; }
            set { m_callerId = value; }
        }
    }
}
