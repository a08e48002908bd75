/*
 * Contacts is 0 and Calendar 1; the other names alias those values.
 */
namespace OutlookAccess {
  public enum BelletorOutlookDefaultFolderType {
    Contacts,
    Calendar,
    CalendarFolder = Calendar,
    olFolderContacts = Contacts,
    olFolderCalendar = Calendar
  }
}
