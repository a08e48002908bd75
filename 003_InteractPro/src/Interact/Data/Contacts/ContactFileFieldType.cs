/*
 * Lists the contact fields a CSV column can map to; values run implicitly from 0 to 17, so
 * inserting a member renumbers every member after it.
 */
namespace Fensatix.Interact.Data.Contacts
{
    public enum ContactFileFieldType
    {
        FirstName,
        MiddleName,
        LastName,
        Title,
        Suffix,
        Organization,
        Favorite,
        MobileNumber,
        MainNumber,
        HomeNumber,
        WorkNumber,
        WorkMobileNumber,
        PinNumber,
        OtherNumber,
        DefaultNumber,
        Unused,
        Nickname,
        Email
    }
}
