namespace OutlookAccess {
  public enum BelletorOutlookItemType {
    Appointment,
    Contact,
    DistributionList,
    Journal,
    Mail,
    Note,
    Post,
    Task
  }
}
