using System;
using Microsoft.Office.Interop.Outlook;
using _AppointmentItem = Microsoft.Office.Interop.Outlook._AppointmentItem;

namespace OutlookAccess
{
    class BelletorOutlookAppointmentItemImpl : BelletorOutlookAppointmentItem
    {
        private readonly BelletorOutlook<object> _item;

        private AppointmentItem Object => (AppointmentItem) _item.Object;

        /// <summary>
        /// Gets or sets an Outlook.AppointmentItem object's ending time, expressed in Coordinated Universal Time (UTC).
        /// </summary>
        public DateTime EndUTC
        {
            get { return ((_AppointmentItem) Object).EndUTC; }
            set { ((_AppointmentItem) Object).EndUTC = value; }
        }

        /// <summary>
        /// Gets or sets an Outlook.AppointmentItem object's starting time, expressed in Coordinated Universal Time (UTC).
        /// </summary>
        public DateTime StartUTC
        {
            get { return ((_AppointmentItem) Object).StartUTC; }
            set { ((_AppointmentItem) Object).StartUTC = value; }
        }

        /// <summary>
        /// Gets a string that is the same for each occurrence of a meeting. Read-only.
        /// </summary>
        public string GlobalAppointmentID => ((_AppointmentItem) Object).GlobalAppointmentID;

        /// <summary>
        /// Gets or sets a brief description of a item. 
        /// </summary>
        public string Subject
        {
            get { return ((_AppointmentItem) Object).Subject; }
            set { ((_AppointmentItem) Object).Subject = value; }
        }

        /// <summary>
        /// Gets or sets the display setting that specifies a free/busy status for an Outlook.AppointmentItem or Outlook.MeetingRequest object.
        /// </summary>
        public BelletorOutlookBusyStatus BusyStatus
        {
            get { return BelletorOutlookEnumMappers.ConvertBusyStatus(((_AppointmentItem)Object).BusyStatus); }
            set { ((_AppointmentItem)Object).BusyStatus = BelletorOutlookEnumMappers.ConvertBusyStatus(value); }
        }

        /// <summary>
        /// When true, Microsoft Outlook will display a reminder for an Outlook.AppointmentItem or Outlook.TaskItem. Outlook initializes this property to false in the meeting organizer's copy of an Outlook.MeetingItem.
        /// </summary>
        public bool ReminderSet
        {
            set { ((_AppointmentItem) Object).ReminderSet = value; }
        }

        /// <summary>
        /// True indicates an all-day event.
        /// </summary>
        public bool AllDayEvent
        {
            set { ((_AppointmentItem) Object).AllDayEvent = value; }
        }

        /// <summary>
        /// A single meeting status for the Outlook.AppointmentItem, Outlook.MeetingItem, or Outlook.MeetingRequest object.
        /// </summary>
        public BelletorOutlookMeetingStatus MeetingStatus
        {
            set { ((_AppointmentItem)Object).MeetingStatus = BelletorOutlookEnumMappers.ConvertMeetingStatus(value); }
        }

        public string ItemId => GlobalAppointmentID;

        public event EventHandler<string> CustomPropertyChange;
        public event EventHandler BeforeDelete;

        private void OnCustomPropertyChange(string name)
        {
            CustomPropertyChange?.Invoke(this, name);
        }

        private void OnBeforeDelete(object item, ref bool cancel)
        {
            BeforeDelete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns the Outlook.UserProperties collection of an object
        /// </summary>
        /// <returns></returns>
        public BelletorOutlookUserProperties GetUserProperties()
        {
            var userProp = ((_AppointmentItem) Object).UserProperties;
            return userProp != null ? new BelletorOutlookUserPropertiesImpl(userProp) : null;
        }

        /// <summary>
        /// Saves the item.
        /// </summary>
        public void Save()
        {
            ((_AppointmentItem) Object).Save();
        }

        /// <summary>
        /// Deletes the item.
        /// </summary>
        public void Delete()
        {
            ((_AppointmentItem) Object).Delete();
        }

        public BelletorOutlookRecurrencePattern GetRecurrencePattern()
        {
            var recurrencePattern = ((_AppointmentItem) Object).GetRecurrencePattern();
            return recurrencePattern != null ? new BelletorOutlookRecurrencePatternImpl(recurrencePattern) : null;
        }

        public void ClearRecurrencePattern()
        {
            ((_AppointmentItem) Object).ClearRecurrencePattern();
        }
    }
}
