/*
 * Appointment contract with UTC start and end, subject, busy status, custom user properties,
 * recurrence access, save and delete, plus events for custom property changes and before deletion.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookAppointmentItem : BelletorOutlookBaseItem, IDisposable {
    DateTime EndUTC { get; set; }

    DateTime StartUTC { get; set; }

    string GlobalAppointmentID { get; }

    string Subject { get; set; }

    BelletorOutlookBusyStatus BusyStatus { get; set; }

    /// <summary>
    /// These flag and status members are write-only, so callers can set them but not read them
    /// back.
    /// </summary>
    bool ReminderSet { set; }

    bool AllDayEvent { set; }

    BelletorOutlookMeetingStatus MeetingStatus { set; }

    event EventHandler<string> CustomPropertyChange;

    event EventHandler BeforeDelete;

    BelletorOutlookUserProperties GetUserProperties();

    void Save();

    void Delete();

    BelletorOutlookRecurrencePattern GetRecurrencePattern();

    void ClearRecurrencePattern();
  }
}
