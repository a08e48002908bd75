// Stand-in of the Fensatix phone-system server (PBX): the PCP wire numbers and framing it speaks.
// Command numbers are the client's own Command enum; event, tag and call-state numbers are this
// stand-in's choice (the client reads them through tables whose data is missing) and must be used
// by the client's re-created enums as well.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PbxServer
{
    /// <summary>Command codes (client enum Command; names in comments are the client's aliases).</summary>
    internal enum Cmd : byte
    {
        AuthResponse = 0,
        AnswerLine = 1,      // PickupCall
        SiezeLine = 2,       // PfkAppearanceCommand2 (seize an appearance)
        Dial = 3,            // CREATE_CALL, CREATE_RINGINGCALL, DialCommand2
        Ignore = 4,          // SWITCH_CALL
        SpeedDial = 5,
        EndCall = 6,         // END_CALL
        Resume = 7,          // NewOutCall (CallStateCommand2)
        AnswerCall = 8,
        Transfer = 9,        // cmdCallTransfer, BLIND_TRANSFER
        Hold = 10,           // HOLD_CALL, SEMI_TRANSFER
        ConferenceCall = 11, // CONF_CALL
        ParkCall = 12,       // CallContact
        QueueLogin = 13,     // HoldButton (SaidCommand)
        QueueLogout = 14,    // OffHold (SaidTextCommand)
        RecordStart = 15,
        RecordStop = 16,
        GetPhoneState = 17,  // BASIC
        SetPhoneState = 18,  // SetStation
        CallControl = 19,    // Mute
        CallHistory = 20,
        ClearCallHistory = 21,
        ConferenceCreate = 22,     // CONFERENCE_BEGIN_CMD
        ConferenceLegControl = 23, // ADD_TO_CONF_CALL, ADD_TO_CONF_CMD
        EndConference = 24,        // DELETE_CONF_CMD
        ConferenceControl = 25,    // RECONF_CALL
        RebootPhone = 26,          // COMMAND_REBOOT_PHONE
        ACDLogin = 32,
        BusyReason = 33,           // SetBusyReason
        AudioControl = 35,
        EnableBlfOverPcp = 59,     // ENABLE_BLFS_OVER_PCP
        Ping = 62,                 // CPCP
        TransferSetup = 224,       // cmdXferSetup
    }

    /// <summary>Event codes (client enum PhoneEvent; the first byte of an event payload).</summary>
    internal enum Evt : byte
    {
        PCPN_AUTH = 1,          // AuthChallenge
        PCPN_PAYLOAD = 2,       // welcome (HashtableEventPayload01)
        PCPN_CALLERR = 3,       // callError
        PCPN_CALLENDED = 4,     // callEnded
        PCPN_CALLERID = 5,      // callerId
        PCPN_CALL_STATUS = 6,   // CallStateNotification
        PCPN_NEWINCALL = 7,
        PCPN_NEWINCALL2 = 8,    // InCallNotification
        PCPN_NEWOUTCALL = 9,
        PCPN_CALL_HISTORY = 10, // ReturnCallHistory
        PCPN_MSGUPD = 11,
        PCPN_PHONE_STATE = 12,
        PCPN_TIME_SYNC = 13,
        PCPN_CONF_UPDATE = 14,
        PCPN_CONF_CREATED = 15,
        PCPN_CONF = 16,         // ReturnConfMemberList
        PCPN_CONF_SETUP = 17,
        PCPN_ACD_LOGIN = 18,    // kPCPEventPcpAcdLogin
        PCPN_ACD_BUSY_STATE = 19, // kPCPEventPcpAcdMemberStatus
        PCPN_PHONE_PARAMS = 20, // kPCPEventPcpPbxInfo
        PCPN_USER_UPDATE = 22,
        PCPN_RAW_DATA = 24,
        PCPN_PHONE_ERROR = 28,
        PCPN_FUNCTION_STATE = 29,
    }

    /// <summary>Tag ids (client enum Tag). Aliases of the client are given in comments.</summary>
    internal enum Tag : byte
    {
        StationAppearance = 0,   // SAID, SsAID, STA_ID (and ECB_HEADER_EVENT_NUMBER = 0 as a payload index)
        CallID = 1,              // UniqueID, xUiCallId, CALL_ID, CallCmdCallID, TransferCallId
        CallState = 2,
        LegacyCallerIDNum = 3,
        LegacyCallerIDName = 4,
        DialedPhoneNumber = 5,   // DTMF, TelephoneNumber
        PhysicalPFK = 6,         // REQ_PFK
        IntercomSemantics = 7,   // INTERCOM; conference id of ConferenceIdEvent
        CallSecondsSince = 8,
        RecordingPort = 9,       // RecordPort
        CallIDTransferDest = 10, // TransferDstCallId
        CallIDAddToConf = 11,    // CONF_CALLID
        PingData = 12,
        ErrorReason = 13,        // Result
        PCCommand = 14,
        MD5Hash = 15,
        PCPVersion = 16,
        PhoneMACAddress = 17,    // PhoneMac, kPCPTagIpPhoneMac
        PhoneSWVersion = 18,
        LimitedAccessFlag = 19,
        NumNewMessages = 20,
        TotalMessages = 21,
        Time = 22,
        CallerIDNum = 23,        // CallerNumber
        CallerIDName = 24,       // CallerName
        DNISCallerIDNum = 25,    // DialedDigits, DNISNumber
        DNISCallerIDName = 26,   // DialedName, DNISName
        PresenceSettings = 27,   // BxPresenceStatusIndex
        DNDSettings = 28,        // BxPresenceDnd
        CallStateFlags = 29,     // HoldUnknownParty, CallFlags
        CallHistory = 30,        // String
        CallHistoryIndex = 31,
        StationClearedCallHistory = 32, // Boolean
        HoldType = 33,           // HoldState, INT
        CallMute = 34,           // SetBool
        ConferenceCallID = 35,   // ConferenceID
        ConferenceState = 36,
        ConferenceCallLegAction = 37, // CONF_TYPE
        ConferenceLegInfo = 38,
        BlfPacketData = 39,
        ApplicationID = 40,
        IPAddrAndPort = 41,      // EventPort
        RTPPayloadType = 42,
        EnableBlfOverPcp = 43,   // PCP_TAG_ENABLE_BLFS_FOR_PCP
        UserName = 44,
        UserDeviceListChanged = 45,
        UserContactListChanged = 46,
        PfkIndex = 47,           // LineIndex, INDEX, PCP_TAG_PF_INDEX
        QueueIndex = 48,
        RingType = 49,
        ContactId = 50,          // CONTACT_UID
        ContactExt = 51,
        Nonce = 52,
        Salt = 53,
        EncodingType = 54,
        CallId = 55,             // call-history id string of CallEndedEvent
        UseServerDialPlan = 56,  // USEDIALPLAN
        IsRedialable = 57,       // ISREDIALABLE
        Str = 58,                // STR
        kPCPTagExtension = 59,
        kPCPTagStatus = 60,
        kPCPTagMask = 61,
        ACDLoginData = 62,
        ACDLoginMask = 63,
        BusyReason = 64,
        AcdState = 65,           // ACDBusyStateEvent: State, Index, Status (consecutive)
        AcdIndex = 66,
        AcdStatus = 67,
        PCP_PFUNC_TYPE_TAG = 68,
        PCP_PFUNC_INDEX_TAG = 69,
        PCP_PFUNC_JSON_DATA = 70,
        LegacyAppearanceConfiguration = 90, // welcome fields
        LoginSipUserId = 91,
        Parameters = 92,
        PfkConfiguration = 93,
    }

    /// <summary>Call states carried in Tag.CallState (client CallState.State; aliases in comments).</summary>
    internal enum CallSt : uint
    {
        Idle = 0,       // INI, STATE_INIT, STATE_UNKNOWN
        Dialing = 1,    // STATE_DIALING, OUT
        Ringing = 2,    // remote party alerted: STATE_ALERTING, RING_SRC
        Connected = 3,  // STATE_CONNECTED, STATE_ACTIVE, INCALL, OFFERED, Active
        Held = 4,       // HELD, HELD_LOCAL, STATE_HELD, Hold
        Offered = 5,    // incoming call ringing here: RING, RECEIVED, Ringing
        Conferenced = 6,// CONFERENCED
        Parked = 7,     // STATE_PARKED
        Ended = 8,      // STATE_ENDED
    }

    internal static class Pcp
    {
        public const byte Version = 1;
        public static readonly byte[] Trailer = { 0xBA, 0xBA, 0xBE, 0xBE };
        public const uint LocalHold = 0x10, RemoteHold = 0x20;

        /// <summary>2-byte header, big endian: high nibble = version 1, low 12 bits = payload length.</summary>
        public static byte[] Header(int payloadLength) =>
            new[] { (byte)((Version << 4) | ((payloadLength >> 8) & 0x0F)), (byte)(payloadLength & 0xFF) };

        public static bool IsHeaderStart(byte b) => (b >> 4) == Version;

        /// <summary>One frame: header, [code][tags][0x00], trailer.</summary>
        public static byte[] Frame(byte code, IEnumerable<byte[]> tags)
        {
            var body = new MemoryStream();
            body.WriteByte(code);
            foreach (var t in tags) body.Write(t, 0, t.Length);
            body.WriteByte(0);
            if (body.Length > 0xFFF) throw new InvalidDataException("PCP payload longer than 4095 bytes");
            var frame = new MemoryStream();
            frame.Write(Header((int)body.Length), 0, 2);
            body.WriteTo(frame);
            frame.Write(Trailer, 0, 4);
            return frame.ToArray();
        }

        public static byte[] TagBytes(Tag tag, byte[] value)
        {
            var b = new byte[3 + value.Length];
            b[0] = (byte)tag; b[1] = (byte)(value.Length >> 8); b[2] = (byte)value.Length;
            Array.Copy(value, 0, b, 3, value.Length);
            return b;
        }
        public static byte[] U32(Tag tag, uint v) => TagBytes(tag, new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        public static byte[] Str(Tag tag, string s) => TagBytes(tag, Encoding.UTF8.GetBytes((s ?? "") + "\0"));
        public static byte[] Bool(Tag tag, bool v) => TagBytes(tag, new[] { (byte)(v ? 1 : 0) });

        /// <summary>Reads the tags of a command payload ([code][tags][pad]); later tags of the same id win.</summary>
        public static Dictionary<Tag, byte[]> ParseTags(byte[] payload)
        {
            var tags = new Dictionary<Tag, byte[]>();
            int off = 1;
            while (off + 3 <= payload.Length)
            {
                int len = (payload[off + 1] << 8) | payload[off + 2];
                if (off + 3 + len > payload.Length) break;
                var v = new byte[len];
                Array.Copy(payload, off + 3, v, 0, len);
                tags[(Tag)payload[off]] = v;
                off += 3 + len;
            }
            return tags;
        }

        public static uint? GetU32(this Dictionary<Tag, byte[]> tags, params Tag[] ids)
        {
            foreach (var id in ids)
                if (tags.TryGetValue(id, out var v) && v.Length > 0 && v.Length <= 4)
                {
                    uint r = 0;
                    foreach (var b in v) r = (r << 8) | b;
                    return r;
                }
            return null;
        }
        public static string GetStr(this Dictionary<Tag, byte[]> tags, params Tag[] ids)
        {
            foreach (var id in ids)
                if (tags.TryGetValue(id, out var v)) return Encoding.UTF8.GetString(v).TrimEnd('\0');
            return null;
        }
        public static bool? GetBool(this Dictionary<Tag, byte[]> tags, Tag id) =>
            tags.TryGetValue(id, out var v) ? Array.Exists(v, b => b != 0) : (bool?)null;
    }
}
