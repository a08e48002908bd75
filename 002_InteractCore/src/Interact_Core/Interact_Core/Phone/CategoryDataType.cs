namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// DataTypes that can be queued from getCategoryData
    /// </summary>
    public enum CategoryDataType : uint
    {
        CallHistory = 0,
        Voicemail,
        VoicemailRecipientList,
        ParkedCalls,
        Contacts
    }
}
