namespace OutlookAccess {
  public enum BelletorOutlookDefaultFolderType {
    Contacts,
    Calendar
  }
}
