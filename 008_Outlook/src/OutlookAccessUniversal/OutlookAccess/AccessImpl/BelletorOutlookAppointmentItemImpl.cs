/*
 * Exposes an Outlook appointment through the BelletorOutlookAppointmentItem interface. Reads and
 * writes of times, subject and status go straight to the COM AppointmentItem. Busy and meeting
 * status are converted by BelletorOutlookEnumMappers. User properties and the recurrence pattern
 * come back as new wrappers, or null. The private OnCustomPropertyChange and OnBeforeDelete
 * methods have the shape of Outlook item event callbacks and raise CustomPropertyChange and
 * BeforeDelete with this wrapper as the sender.
 */
using System;
using OaOutlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal partial class BelletorOutlookAppointmentItemImpl : BelletorOutlookAppointmentItem, BelletorOutlookBaseItem, IDisposable
    {
        /// <summary>
        /// Held as object and cast to AppointmentItem by the Object property on every access.
        /// </summary>
        private readonly BelletorOutlook<object> _item;

        private OaOutlook.AppointmentItem Object
        {
            get
            {
                return (OaOutlook.AppointmentItem)_item.Object;
            }
        }

        public event EventHandler<string> CustomPropertyChange;
        public event EventHandler BeforeDelete;

        private void OnCustomPropertyChange(string name)
        {
            var handler = CustomPropertyChange;
            // The name of the changed user property becomes the event argument.
            if (handler != null) handler(this, name);
        }

        /// <summary>
        /// Neither item nor cancel is passed on: subscribers get EventArgs.Empty, and cancel keeps
        /// the value it arrived with, so handlers cannot stop the delete.
        /// </summary>
        private void OnBeforeDelete(object item, ref bool cancel)
        {
            var handler = BeforeDelete;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public BelletorOutlookUserProperties GetUserProperties()
        {
            var properties = Object.UserProperties;
            if (properties != null)
            {
                return new BelletorOutlookUserPropertiesImpl(properties);
            }
            return null;
        }

        /// <summary>
        /// Reads and writes UTC values directly, so this wrapper does no local-time conversion;
        /// StartUTC works the same way.
        /// </summary>
        public DateTime EndUTC
        {
            get
            {
                return Object.EndUTC;
            }
            set
            {
                Object.EndUTC = value;
            }
        }

        public DateTime StartUTC
        {
            get
            {
                return Object.StartUTC;
            }
            set
            {
                Object.StartUTC = value;
            }
        }

        public string GlobalAppointmentID
        {
            get
            {
                return Object.GlobalAppointmentID;
            }
        }

        public string Subject
        {
            get
            {
                return Object.Subject;
            }
            set
            {
                Object.Subject = value;
            }
        }

        public BelletorOutlookBusyStatus BusyStatus
        {
            get
            {
                // Converted from the interop enum when read and back when written, so the mapper
                // has to cover every value in both directions.
                return BelletorOutlookEnumMappers.ConvertBusyStatus(Object.BusyStatus);
            }
            set
            {
                Object.BusyStatus = BelletorOutlookEnumMappers.ConvertBusyStatus(value);
            }
        }

        /// <summary>
        /// Write-only, like AllDayEvent and MeetingStatus; this interface offers no way to read
        /// these values back.
        /// </summary>
        public bool ReminderSet
        {
            set
            {
                Object.ReminderSet = value;
            }
        }

        public bool AllDayEvent
        {
            set
            {
                Object.AllDayEvent = value;
            }
        }

        public BelletorOutlookMeetingStatus MeetingStatus
        {
            set
            {
                Object.MeetingStatus = BelletorOutlookEnumMappers.ConvertMeetingStatus(value);
            }
        }

        public void Save()
        {
            Object.Save();
        }

        public void Delete()
        {
            Object.Delete();
        }

        /// <summary>
        /// Returns a new wrapper each call, or null if Outlook returns no pattern.
        /// </summary>
        public BelletorOutlookRecurrencePattern GetRecurrencePattern()
        {
            var pattern = Object.GetRecurrencePattern();
            if (pattern != null)
            {
                return new BelletorOutlookRecurrencePatternImpl(pattern);
            }
            return null;
        }

        public void ClearRecurrencePattern()
        {
            Object.ClearRecurrencePattern();
        }

        /// <summary>
        /// Appointments are identified by GlobalAppointmentID, not by EntryID as contacts are.
        /// </summary>
        public string ItemId
        {
            get { return GlobalAppointmentID; }
        }
    }
}
