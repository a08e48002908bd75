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
        CELL = Mobile, HOME = Home, WORK = Work, FAX = Fax, PAGER = Pager, PRIMARY = Main, PHONE = Other, OtherLabel = Custom,
        Primary = Main, Work2 = Work
    }
}
