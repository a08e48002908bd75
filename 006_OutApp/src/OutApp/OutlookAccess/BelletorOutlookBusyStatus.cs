/*
 * Busy states counted from zero; Unset is -1, outside that range.
 */
namespace OutlookAccess {
  public enum BelletorOutlookBusyStatus {
    Busy,
    Free,
    OutOfOffice,
    Tentative,
    WorkingElsewhere,
    WithoutStatus,
    Unset = -1
  }
}
