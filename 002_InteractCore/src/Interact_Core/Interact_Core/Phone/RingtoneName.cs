namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Tones the client plays; the name is the tone's sound resource
    /// </summary>
    public enum RingtoneName
    {
        None = 0,
        Dtmf0, Dtmf1, Dtmf2, Dtmf3, Dtmf4, Dtmf5, Dtmf6, Dtmf7, Dtmf8, Dtmf9, DtmfStar, DtmfPound,
        DIALPAD_NX_STYLE_0, DIALPAD_NX_STYLE_1, DIALPAD_NX_STYLE_2, DIALPAD_NX_STYLE_3, DIALPAD_NX_STYLE_4,
        DIALPAD_NX_STYLE_5, DIALPAD_NX_STYLE_6, DIALPAD_NX_STYLE_7, DIALPAD_NX_STYLE_8, DIALPAD_NX_STYLE_9,
        DIALPAD_NX_STYLE_STAR, DIALPAD_NX_STYLE_POUND,
        Click,
        Barge,
        Whisper,
        PhoneRecordTone,
        DefaultPhoneRing, Horns, NewWave, Pinplop, Starfish, Stinger, Whistle, WorxPop
    }

    /// <summary>
    /// Ring tone families offered in the notification settings
    /// </summary>
    public enum RingtoneFamilyIndex
    {
        DefaultPhoneRing = 0,
        Horns,
        NewWave,
        Pinplop,
        Starfish,
        Stinger,
        Whistle,
        WorxPop
    }
}
