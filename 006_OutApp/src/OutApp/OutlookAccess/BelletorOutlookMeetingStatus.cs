/*
 * Meeting states are numbered 0 to 4, and each ol-prefixed name aliases the matching state; for
 * example, olNonMeeting equals NonMeeting, which is 4.
 */
namespace OutlookAccess {
  public enum BelletorOutlookMeetingStatus {
    Meeting,
    MeetingCanceled,
    MeetingReceived,
    MeetingReceivedAndCanceled,
    NonMeeting,
    olMeeting = Meeting,
    olMeetingCanceled = MeetingCanceled,
    olMeetingReceived = MeetingReceived,
    olMeetingReceivedAndCanceled = MeetingReceivedAndCanceled,
    olNonMeeting = NonMeeting
  }
}
