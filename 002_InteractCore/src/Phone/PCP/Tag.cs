namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// PC/P tag identifiers (one byte on the wire: id, 2 byte big-endian length, value).
    /// Several names stand for the same id: the event and command code use different
    /// spellings for one tag. Ids 0 (StationAppearance) .. 62 (UserContactListChanged)
    /// form the classic range that PcpTagReader types by name; ids above it are typed
    /// by range. Groups read as "first id + n" are kept consecutive.
    /// </summary>
    public enum Tag
    {
        // byte 0 of an event payload holds the event number
        ECB_HEADER_EVENT_NUMBER = 0,

        // station appearance id (SAID), string
        StationAppearance = 0,
        SAID = StationAppearance,
        STA_ID = StationAppearance,
        SsAID = StationAppearance,

        // call / command id, number
        UniqueID = 1,
        CallID = UniqueID,
        CALL_ID = UniqueID,
        CallCmdCallID = UniqueID,
        xUiCallId = UniqueID,

        Result = 2,
        CallState = 3,
        CallSecondsSince = 4,
        RecordingPort = 5,
        RecordPort = RecordingPort,
        CallIDTransferDest = 6,
        TransferDstCallId = CallIDTransferDest,
        CallIDAddToConf = 7,
        CONF_CALLID = CallIDAddToConf,
        PingData = 8,
        ErrorReason = 9,
        PCCommand = 10,
        NumNewMessages = 11,
        TotalMessages = 12,
        Time = 13,
        PresenceSettings = 14,
        BxPresenceStatusIndex = PresenceSettings,
        CallStateFlags = 15,
        CallFlags = CallStateFlags,
        HoldUnknownParty = CallStateFlags,
        CallHistoryIndex = 16,
        HoldType = 17,
        HoldState = HoldType,
        INT = HoldType,

        // strings
        LegacyCallerIDNum = 18,
        LegacyCallerIDName = 19,
        DialedPhoneNumber = 20,
        DTMF = DialedPhoneNumber,
        TelephoneNumber = DialedPhoneNumber,
        PhoneSWVersion = 21,
        // caller number, caller name, dnis number, dnis name: consecutive
        CallerIDNum = 22,
        CallerNumber = CallerIDNum,
        CallerIDName = 23,
        CallerName = CallerIDName,
        STR = CallerIDName,
        DNISCallerIDNum = 24,
        DNISNumber = DNISCallerIDNum,
        DialedDigits = DNISCallerIDNum,
        DNISCallerIDName = 25,
        DNISName = DNISCallerIDName,
        DialedName = DNISCallerIDName,
        CallHistory = 26,
        String = CallHistory,

        // bytes / booleans
        PhysicalPFK = 27,
        REQ_PFK = PhysicalPFK,
        IntercomSemantics = 28,
        INTERCOM = IntercomSemantics,
        MD5Hash = 29,
        PCPVersion = 30,
        PhoneMACAddress = 31,
        PhoneMac = PhoneMACAddress,
        kPCPTagIpPhoneMac = PhoneMACAddress,
        LimitedAccessFlag = 32,
        DNDSettings = 33,
        BxPresenceDnd = DNDSettings,
        StationClearedCallHistory = 34,
        Boolean = StationClearedCallHistory,
        CallMute = 35,
        SetBool = CallMute,
        ConferenceCallID = 36,
        ConferenceID = ConferenceCallID,
        ConferenceState = 37,
        ConferenceCallLegAction = 38,
        ConferenceLegInfo = 39,
        BlfPacketData = 40,

        // raw
        ApplicationID = 41,
        IPAddrAndPort = 42,
        EventPort = IPAddrAndPort,
        RTPPayloadType = 43,
        EnableBlfOverPcp = 44,
        PCP_TAG_ENABLE_BLFS_FOR_PCP = EnableBlfOverPcp,

        // authentication challenge / response
        Nonce = 45,
        Salt = 46,
        EncodingType = 47,
        ECB_HEADER_FUNCTION = 48,
        LOGIN_RESPONSE = 49,
        VM_AUTH_RESPONSE = 50,

        // call commands
        ContactExt = 51,
        LineIndex = 52,
        INDEX = LineIndex,
        UseServerDialPlan = 53,
        USEDIALPLAN = UseServerDialPlan,
        ISREDIALABLE = 54,
        ContactId = 55,
        CONTACT_UID = ContactId,
        TransferCallId = 56,
        CONF_TYPE = 57,
        CallId = 58,        // call history id (string) of an ended call

        // user update: name, device list changed, contact list changed: consecutive, last of the classic range
        UserName = 60,
        UserDeviceListChanged = 61,
        UserContactListChanged = 62,

        // extended range
        kPCPTagHuntgroupInfo = 64,
        kPCPTagExtension = 65,
        kPCPTagStatus = 66,
        kPCPTagMask = 67,
        kPCPTagBluetoothOperationType = 68,
        kPCPTagBluetoothJson = 69,
        ACDLoginData = 70,
        ACDLoginMask = 71,
        BusyReason = 72,
        AudioActivity = 73,
        AudioControlPath = 74,
        AudioControlDataType = 75,
        AudioControlData = 76,
        WispDeviceType = 77,
        WispDeviceSelectionType = 78,
        WispDeviceSelection = 79,
        PCP_PFUNC_TYPE_TAG = 80,
        PCP_PFUNC_INDEX_TAG = 81,
        PCP_PFUNC_JSON_DATA = 82,
        PCP_TAG_PF_INDEX = 83,
        PCP_TAG_REBOOT_WAIT_FOR_IDLE = 84,
        // pfk index, queue index, ring type: consecutive
        PfkIndex = 85,
        QueueIndex = 86,
        RingType = 87,
        // ACD busy state, index, status: consecutive
        AcdBusyState = 88,
        AcdBusyIndex = 89,
        AcdBusyStatus = 90,
        // volume device, volume, default path, headset busy: consecutive
        VolumeDevice = 91,
        Volume = 92,
        DefaultAudioPath = 93,
        HeadsetBusy = 94,
        // category data: category, transaction id, completed, json, action
        Category = 95,
        TransactionId = 96,
        Completed = 97,
        JsonData = 98,
        CategoryAction = 99,
        Seconds = 100,
        PhoneMode = 101,
        ValidityData = 102,
        PhoneErrorCode = 103,
        Payload = 104,
        // welcome (PCPN_PAYLOAD): legacy appearance text, PFK JSON, phone parameters text, SIP user id (strings)
        WelcomeLegacyConfig = 105,
        WelcomePfkConfig = 106,
        WelcomeParameters = 107,
        LoginSipUserId = 108,

        // an unknown tag byte is read as this and dropped
        Invalid = 255
    }

    /// <summary>
    /// Value of the ECB_HEADER_FUNCTION tag
    /// </summary>
    public enum Ecb
    {
        Login = 1,
        VoiceMailLogin = 2
    }
}

namespace Fensatix.Interact.IO
{
    // the PC/P command files name this namespace; the tag types they use are in Fensatix.Interact.Phone
}
