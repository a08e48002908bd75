/*
 * Attachment collection exposing only the contact picture, plus disposal.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookAttachments : IDisposable {
    BelletorOutlookAttachment ContactPicture { get; }

    void Dispose();
  }
}
