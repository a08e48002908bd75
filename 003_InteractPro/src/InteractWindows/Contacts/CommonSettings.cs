
namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// Choices of the contact list that the voicemail entries follow.
    /// </summary>
    public static class CommonSettings
    {
        /// <summary>Whether the caller of a voicemail can be edited as a contact</summary>
        public static bool InboundVoicemailContactEditingEnabled { get; set; } = true;

        /// <summary>The simple mode: a voicemail's caller is treated as a system contact</summary>
        public static bool LowIqMode { get; set; }
    }
}
