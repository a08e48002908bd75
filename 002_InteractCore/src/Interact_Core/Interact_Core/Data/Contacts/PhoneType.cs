namespace Fensatix.Interact.Data.Contacts
{
    public enum PhoneNumberType
    {
        Mobile,
        Main,
        Home,
        Other,
        Work,
        WorkMobile,
        Custom,
        DialUnmodified
    }
}
