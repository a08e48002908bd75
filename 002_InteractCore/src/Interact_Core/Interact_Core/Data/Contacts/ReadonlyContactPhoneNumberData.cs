namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Read-only phone number of a contact
    /// </summary>
    public interface ReadonlyContactPhoneNumberData : CommonPhoneNumberFormat
    {
    }
}
