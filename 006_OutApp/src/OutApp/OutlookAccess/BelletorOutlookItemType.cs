/*
 * Item kinds are numbered from Appointment as 0 to Task as 7. Each later name is an alias with the
 * same value, so AppointmentItem, BelletorOlAppointmentItem and Appointment all equal 0.
 */
namespace OutlookAccess {
  public enum BelletorOutlookItemType {
    Appointment,
    Contact,
    DistributionList,
    Journal,
    Mail,
    Note,
    Post,
    Task,
    AppointmentItem = Appointment,
    ContactItem = Contact,
    DistributionListItem = DistributionList,
    JournalItem = Journal,
    MailItem = Mail,
    NoteItem = Note,
    PostItem = Post,
    TaskItem = Task,
    olContactItem = Contact,
    BelletorOlAppointmentItem = Appointment,
    BelletorOlContactItem = Contact
  }
}
