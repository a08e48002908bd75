namespace Fensatix.Interact.Core.Business.Contact
{
    /// <summary>
    /// Texts of a contact's phone number types and photo link, as the contact form lists them.
    /// The type texts are the keys of ContactEditForm.TypeMap where a type has one.
    /// </summary>
    public static class Contact
    {
        public const string kFax = "Modem/Fax";
        public const string kMain = "Office";
        public const string kMobile = "Mobile";
        public const string kIPPhone = "Personal/Ext";
        public const string kPager = "Pager";
        public const string kVoicemail = "Voicemail";
        public const string kOther = "Other";
        public const string kAddPhoto = "Add photo...";
    }
}
