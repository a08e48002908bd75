// Stand-in for Microsoft.Office.Interop.Outlook: the object-model interfaces OutlookAccess calls, plus the few members
// (Save, Delete, Display, AddToSelection, Close, Quit...) by which a program or a user drives the stand-in Outlook.
using System;

namespace Microsoft.Office.Interop.Outlook
{
    public interface Application : ApplicationEvents_11_Event
    {
        string Version { get; }

        NameSpace Session { get; }

        Explorers Explorers { get; }

        Inspectors Inspectors { get; }

        NameSpace GetNamespace(string Type);

        Explorer ActiveExplorer();

        Inspector ActiveInspector();

        object ActiveWindow();

        object CreateItem(OlItemType ItemType);

        void Quit();
    }

    public interface NameSpace
    {
        Folders Folders { get; }

        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);

        void Logon(object Profile, object Password, object ShowDialog, object NewSession);

        void Logoff();

        object GetItemFromID(string EntryIDItem, object EntryIDStore);

        MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore);

        AddressEntry GetAddressEntryFromID(object ID);
    }

    public interface MAPIFolder
    {
        string Name { get; }

        string FullFolderPath { get; }

        string FolderPath { get; }

        OlItemType DefaultItemType { get; }

        string StoreID { get; }

        string EntryID { get; }

        Folders Folders { get; }

        Items Items { get; }

        void Display();
    }

    public interface Folders
    {
        int Count { get; }

        MAPIFolder this[object Index] { get; }

        MAPIFolder GetFirst();

        MAPIFolder GetNext();
    }

    public interface Items : ItemsEvents_Event
    {
        int Count { get; }

        bool IncludeRecurrences { get; set; }

        object this[object Index] { get; }

        object GetFirst();

        object GetNext();

        Items Restrict(string Filter);

        void Sort(string Property, object Descending = null);
    }

    public interface ContactItem : ItemEvents_10_Event
    {
        string EntryID { get; }

        object Parent { get; }

        Attachments Attachments { get; }

        UserProperties UserProperties { get; }

        string CompanyName { get; set; }

        string FirstName { get; set; }

        string MiddleName { get; set; }

        string LastName { get; set; }

        string Title { get; set; }

        string Suffix { get; set; }

        string NickName { get; set; }

        string PrimaryTelephoneNumber { get; set; }

        string BusinessTelephoneNumber { get; set; }

        string Business2TelephoneNumber { get; set; }

        string MobileTelephoneNumber { get; set; }

        string CompanyMainTelephoneNumber { get; set; }

        string AssistantTelephoneNumber { get; set; }

        string HomeTelephoneNumber { get; set; }

        string Home2TelephoneNumber { get; set; }

        string CarTelephoneNumber { get; set; }

        string CallbackTelephoneNumber { get; set; }

        string OtherTelephoneNumber { get; set; }

        string PagerNumber { get; set; }

        string RadioTelephoneNumber { get; set; }

        string TelexNumber { get; set; }

        string TTYTDDTelephoneNumber { get; set; }

        void AddPicture(string Path);

        void Save();

        void Delete();

        void Display(object Modal = null);
    }

    public interface AppointmentItem : ItemEvents_10_Event
    {
        string EntryID { get; }

        object Parent { get; }

        string GlobalAppointmentID { get; }

        string OutlookVersion { get; }

        UserProperties UserProperties { get; }

        string Subject { get; set; }

        DateTime Start { get; set; }

        DateTime End { get; set; }

        DateTime StartUTC { get; set; }

        DateTime EndUTC { get; set; }

        OlBusyStatus BusyStatus { get; set; }

        bool ReminderSet { get; set; }

        bool AllDayEvent { get; set; }

        OlMeetingStatus MeetingStatus { get; set; }

        bool IsRecurring { get; }

        RecurrencePattern GetRecurrencePattern();

        void ClearRecurrencePattern();

        void Save();

        void Delete();

        void Display(object Modal = null);
    }

    public interface RecurrencePattern
    {
        DateTime StartTime { get; set; }

        DateTime EndTime { get; set; }

        OlRecurrenceType RecurrenceType { get; set; }

        int Occurrences { get; set; }

        int DayOfMonth { get; set; }

        int MonthOfYear { get; set; }

        OlDaysOfWeek DayOfWeekMask { get; set; }
    }

    public interface UserProperties
    {
        int Count { get; }

        UserProperty Find(string Name, object Custom = null);

        UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null);
    }

    public interface UserProperty
    {
        string Name { get; }

        OlUserPropertyType Type { get; }

        object Value { get; set; }
    }

    public interface Attachments
    {
        int Count { get; }

        Attachment this[object Index] { get; }
    }

    public interface Attachment
    {
        string FileName { get; }

        int Size { get; }

        void SaveAsFile(string Path);
    }

    public interface AddressEntry
    {
        string Name { get; }

        OlAddressEntryUserType AddressEntryUserType { get; }

        ContactItem GetContact();

        ExchangeUser GetExchangeUser();
    }

    public interface ExchangeUser
    {
        PropertyAccessor PropertyAccessor { get; }
    }

    public interface PropertyAccessor
    {
        object GetProperties(object SchemaNames);
    }

    public interface Explorer : ExplorerEvents_10_Event
    {
        MAPIFolder CurrentFolder { get; }

        Selection Selection { get; }

        void AddToSelection(object Item);

        void ClearSelection();

        void Activate();

        void Close();
    }

    public interface Explorers : ExplorersEvents_Event
    {
        int Count { get; }

        Explorer this[object Index] { get; }
    }

    public interface Inspector
    {
        object CurrentItem { get; }

        void Activate();

        void Close(OlInspectorClose SaveMode);
    }

    public interface Inspectors : InspectorsEvents_Event
    {
        int Count { get; }

        Inspector this[object Index] { get; }
    }

    public interface Selection
    {
        int Count { get; }

        object this[object Index] { get; }
    }
}
