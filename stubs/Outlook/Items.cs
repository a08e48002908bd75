// Stand-in for Microsoft.Office.Interop.Outlook: contact and appointment items with their user properties, attachments and
// recurrence pattern. A new item belongs to the default folder of its kind; Save() files it there (ItemAdd the first time,
// ItemChange after), Delete() raises BeforeDelete and removes it, setting a user property's value raises CustomPropertyChange,
// Display() opens an inspector on it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    internal abstract class OutlookItem : ItemEvents_10_Event
    {
        private readonly FolderClass _folder;
        private UserPropertiesClass _userProperties;

        protected OutlookItem(OutlookSession session, FolderClass folder)
        {
            Session = session;
            _folder = folder;
            EntryID = string.Empty;
        }

        public event ItemEvents_10_CustomPropertyChangeEventHandler CustomPropertyChange;

        public event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;

        protected OutlookSession Session { get; }

        /// <summary>Empty until the item is first saved.</summary>
        public string EntryID { get; private set; }

        public object Parent
        {
            get { return _folder; }
        }

        public UserProperties UserProperties
        {
            get { return _userProperties ?? (_userProperties = new UserPropertiesClass(this)); }
        }

        public void Save()
        {
            if (EntryID.Length == 0)
                EntryID = OutlookSession.NewId();
            _folder.Store(this);
        }

        public void Delete()
        {
            bool cancel = false;
            BeforeDelete?.Invoke(this, ref cancel);
            if (cancel)
                return;
            Session.Inspectors.CloseOn(this);
            Session.Explorers.Deselect(this);
            _folder.Remove(this);
        }

        public void Display(object Modal = null)
        {
            Session.Inspectors.Open(this);
        }

        internal void OnCustomPropertyChange(string name)
        {
            CustomPropertyChange?.Invoke(name);
        }
    }

    internal sealed class ContactItemClass : OutlookItem, ContactItem
    {
        private readonly AttachmentsClass _attachments = new AttachmentsClass();

        internal ContactItemClass(OutlookSession session, FolderClass folder)
            : base(session, folder)
        {
        }

        public Attachments Attachments
        {
            get { return _attachments; }
        }

        public string CompanyName { get; set; } = string.Empty;

        public string FirstName { get; set; } = string.Empty;

        public string MiddleName { get; set; } = string.Empty;

        public string LastName { get; set; } = string.Empty;

        public string Title { get; set; } = string.Empty;

        public string Suffix { get; set; } = string.Empty;

        public string NickName { get; set; } = string.Empty;

        public string PrimaryTelephoneNumber { get; set; } = string.Empty;

        public string BusinessTelephoneNumber { get; set; } = string.Empty;

        public string Business2TelephoneNumber { get; set; } = string.Empty;

        public string MobileTelephoneNumber { get; set; } = string.Empty;

        public string CompanyMainTelephoneNumber { get; set; } = string.Empty;

        public string AssistantTelephoneNumber { get; set; } = string.Empty;

        public string HomeTelephoneNumber { get; set; } = string.Empty;

        public string Home2TelephoneNumber { get; set; } = string.Empty;

        public string CarTelephoneNumber { get; set; } = string.Empty;

        public string CallbackTelephoneNumber { get; set; } = string.Empty;

        public string OtherTelephoneNumber { get; set; } = string.Empty;

        public string PagerNumber { get; set; } = string.Empty;

        public string RadioTelephoneNumber { get; set; } = string.Empty;

        public string TelexNumber { get; set; } = string.Empty;

        public string TTYTDDTelephoneNumber { get; set; } = string.Empty;

        /// <summary>Sets the contact's picture: the file becomes the attachment "ContactPicture.jpg".</summary>
        public void AddPicture(string Path)
        {
            _attachments.Put("ContactPicture.jpg", File.ReadAllBytes(Path));
        }
    }

    internal sealed class AppointmentItemClass : OutlookItem, AppointmentItem
    {
        private readonly string _globalId = OutlookSession.NewId();
        private DateTime _start;
        private DateTime _end;
        private RecurrencePatternClass _pattern;

        internal AppointmentItemClass(OutlookSession session, FolderClass folder)
            : base(session, folder)
        {
            // a new appointment starts at the next half hour and lasts half an hour
            var now = DateTime.Now;
            Start = now.Date.AddMinutes((Math.Floor(now.TimeOfDay.TotalMinutes / 30) + 1) * 30);
            End = Start.AddMinutes(30);
        }

        public string GlobalAppointmentID
        {
            get { return EntryID.Length == 0 ? string.Empty : _globalId; }
        }

        public string OutlookVersion
        {
            get { return Session.Version; }
        }

        public string Subject { get; set; } = string.Empty;

        public DateTime Start
        {
            get { return _start; }
            set { _start = DateTime.SpecifyKind(value, DateTimeKind.Local); }
        }

        public DateTime End
        {
            get { return _end; }
            set { _end = DateTime.SpecifyKind(value, DateTimeKind.Local); }
        }

        public DateTime StartUTC
        {
            get { return _start.ToUniversalTime(); }
            set { _start = DateTime.SpecifyKind(value, DateTimeKind.Utc).ToLocalTime(); }
        }

        public DateTime EndUTC
        {
            get { return _end.ToUniversalTime(); }
            set { _end = DateTime.SpecifyKind(value, DateTimeKind.Utc).ToLocalTime(); }
        }

        public OlBusyStatus BusyStatus { get; set; } = OlBusyStatus.olBusy;

        public bool ReminderSet { get; set; } = true;

        public bool AllDayEvent { get; set; }

        public OlMeetingStatus MeetingStatus { get; set; } = OlMeetingStatus.olNonMeeting;

        public bool IsRecurring
        {
            get { return _pattern != null; }
        }

        public RecurrencePattern GetRecurrencePattern()
        {
            return _pattern ?? (_pattern = new RecurrencePatternClass(_start, _end));
        }

        public void ClearRecurrencePattern()
        {
            _pattern = null;
        }
    }

    internal sealed class RecurrencePatternClass : RecurrencePattern
    {
        internal RecurrencePatternClass(DateTime start, DateTime end)
        {
            StartTime = start;
            EndTime = end;
            RecurrenceType = OlRecurrenceType.olRecursWeekly;
            DayOfWeekMask = (OlDaysOfWeek)(1 << (int)start.DayOfWeek);
            DayOfMonth = start.Day;
            MonthOfYear = start.Month;
        }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public OlRecurrenceType RecurrenceType { get; set; }

        public int Occurrences { get; set; }

        public int DayOfMonth { get; set; }

        public int MonthOfYear { get; set; }

        public OlDaysOfWeek DayOfWeekMask { get; set; }
    }

    internal sealed class UserPropertiesClass : UserProperties
    {
        private readonly OutlookItem _owner;
        private readonly List<UserPropertyClass> _properties = new List<UserPropertyClass>();

        internal UserPropertiesClass(OutlookItem owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { lock (_properties) return _properties.Count; }
        }

        public UserProperty Find(string Name, object Custom = null)
        {
            lock (_properties)
                return _properties.FirstOrDefault(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds a property; a name the item already has gives back that property.</summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            lock (_properties)
            {
                var property = (UserPropertyClass)Find(Name);
                if (property == null)
                    _properties.Add(property = new UserPropertyClass(_owner, Name, Type));
                return property;
            }
        }
    }

    internal sealed class UserPropertyClass : UserProperty
    {
        private readonly OutlookItem _owner;
        private object _value;

        internal UserPropertyClass(OutlookItem owner, string name, OlUserPropertyType type)
        {
            _owner = owner;
            Name = name;
            Type = type;
            _value = Coerce(null);
        }

        public string Name { get; }

        public OlUserPropertyType Type { get; }

        /// <summary>Holds the value in the property's type; a change raises the item's CustomPropertyChange.</summary>
        public object Value
        {
            get { return _value; }
            set
            {
                var coerced = Coerce(value);
                if (Equals(coerced, _value))
                    return;
                _value = coerced;
                _owner.OnCustomPropertyChange(Name);
            }
        }

        private object Coerce(object value)
        {
            switch (Type)
            {
                case OlUserPropertyType.olText:
                case OlUserPropertyType.olKeywords:
                    return value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
                case OlUserPropertyType.olYesNo:
                    return value != null && Convert.ToBoolean(value, CultureInfo.CurrentCulture);
                case OlUserPropertyType.olInteger:
                    return value == null ? 0 : Convert.ToInt32(value, CultureInfo.CurrentCulture);
                case OlUserPropertyType.olNumber:
                case OlUserPropertyType.olPercent:
                case OlUserPropertyType.olCurrency:
                case OlUserPropertyType.olDuration:
                    return value == null ? 0d : Convert.ToDouble(value, CultureInfo.CurrentCulture);
                case OlUserPropertyType.olDateTime:
                    // Outlook's "None" date
                    return value == null ? new DateTime(4501, 1, 1) : Convert.ToDateTime(value, CultureInfo.CurrentCulture);
                default:
                    return value;
            }
        }
    }

    internal sealed class AttachmentsClass : Attachments
    {
        private readonly List<AttachmentClass> _attachments = new List<AttachmentClass>();

        public int Count
        {
            get { lock (_attachments) return _attachments.Count; }
        }

        /// <summary>By one-based position or by file name; a file name the item lacks gives null.</summary>
        public Attachment this[object Index]
        {
            get
            {
                lock (_attachments)
                {
                    var name = Index as string;
                    if (name != null)
                        return _attachments.FirstOrDefault(a => string.Equals(a.FileName, name, StringComparison.OrdinalIgnoreCase));
                    return _attachments[ItemsClass.ToPosition(Index, _attachments.Count)];
                }
            }
        }

        internal void Put(string fileName, byte[] content)
        {
            lock (_attachments)
            {
                _attachments.RemoveAll(a => string.Equals(a.FileName, fileName, StringComparison.OrdinalIgnoreCase));
                _attachments.Add(new AttachmentClass(fileName, content));
            }
        }
    }

    internal sealed class AttachmentClass : Attachment
    {
        private readonly byte[] _content;

        internal AttachmentClass(string fileName, byte[] content)
        {
            FileName = fileName;
            _content = content;
        }

        public string FileName { get; }

        public int Size
        {
            get { return _content.Length; }
        }

        public void SaveAsFile(string Path)
        {
            File.WriteAllBytes(Path, _content);
        }
    }

    /// <summary>The address-book entry of a contact; this Outlook has no Exchange directory, so no entry is an Exchange user.</summary>
    internal sealed class AddressEntryClass : AddressEntry
    {
        private readonly ContactItemClass _contact;

        internal AddressEntryClass(ContactItemClass contact)
        {
            _contact = contact;
        }

        public string Name
        {
            get { return (_contact.FirstName + " " + _contact.LastName).Trim(); }
        }

        public OlAddressEntryUserType AddressEntryUserType
        {
            get { return OlAddressEntryUserType.olOutlookContactAddressEntry; }
        }

        public ContactItem GetContact()
        {
            return _contact;
        }

        public ExchangeUser GetExchangeUser()
        {
            return null;
        }
    }
}
