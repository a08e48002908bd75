/*
 * Generic item that reports whether it is a contact or an appointment and converts itself to
 * either one or to the base-item contract.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookItem : IDisposable {
    bool IsContactItem { get; }

    bool IsAppointmentItem { get; }

    BelletorOutlookAppointmentItem ToAppointmentItem();

    BelletorOutlookContactItem ToContactItem();

    BelletorOutlookBaseItem ToBelletorOutlookBaseItem();

    string GetAppointmentItemDebugInfoForCase41414();
  }
}
