/*
 * Weekday bit values combine with OR; for example, Monday|Friday is 34.
 */
namespace OutlookAccess {
  public enum BelletorOutlookDaysOfWeek {
    Sunday = 1,
    Monday = 2,
    Tuesday = 4,
    Wednesday = 8,
    Thursday = 16,
    Friday = 32,
    Saturday = 64
  }
}
