/*
 * Custom property value types numbered from Combination as 0 to YesNo as 13.
 */
namespace OutlookAccess {
  public enum BelletorOutlookUserPropertyType {
    Combination,
    Currency,
    DateTime,
    Duration,
    Enumeration,
    Formula,
    Integer,
    Keywords,
    Number,
    OutlookInternal,
    Percent,
    SmartFrom,
    Text,
    YesNo
  }
}
