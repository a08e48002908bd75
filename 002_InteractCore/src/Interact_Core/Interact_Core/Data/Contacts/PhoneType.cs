/*
 * Phone number kinds. Mobile through Voicemail number 0 to 20 by declaration order.
 */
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
        DialUnmodified,
        FaxWork,
        FaxHome,
        Fax,
        Pager,
        Voip,
        Text,
        Video,
        Unknown,
        DIRECT,
        ATM,
        Assistant, Extension, Voicemail,
        /// <summary>
        /// Each name from here on is an alias that shares a value with a member above. For example,
        /// parsing "Cellular" gives Mobile (0), and Modem gives Fax (10). ToString on a shared
        /// value can return any of its names.
        /// </summary>
        CELL = Mobile, HOME = Home, WORK = Work, FAX = Fax, PAGER = Pager, PRIMARY = Main, PHONE = Other, OtherLabel = Custom,
        Primary = Main, Work2 = Work,
        Business = Work, Office = Work, OfficeNumber = Work, WorkPhone = Work, Cellular = Mobile, WorkCellular = WorkMobile,
        MainNumber = Main, HomePhone = Home, Telephone = Other, Direct = DIRECT, Modem = Fax, SipAddress = Voip
    }
}
