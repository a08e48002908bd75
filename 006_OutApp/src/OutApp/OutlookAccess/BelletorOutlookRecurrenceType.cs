/*
 * Recurrence kinds numbered from Daily as 0 to YearNth as 5.
 */
namespace OutlookAccess {
  public enum BelletorOutlookRecurrenceType {
    Daily,
    Monthly,
    MonthNth,
    Weekly,
    Yearly,
    YearNth
  }
}
