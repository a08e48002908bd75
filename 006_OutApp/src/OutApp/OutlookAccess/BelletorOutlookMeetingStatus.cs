namespace OutlookAccess {
  public enum BelletorOutlookMeetingStatus {
    Meeting,
    MeetingCanceled,
    MeetingReceived,
    MeetingReceivedAndCanceled,
    NonMeeting
  }
}
