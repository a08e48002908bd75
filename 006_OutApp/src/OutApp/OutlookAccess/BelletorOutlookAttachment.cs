/*
 * Attachment contract: reports its size and saves content to a file.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookAttachment : IDisposable {
    int Size { get; }

    void SaveAsFile(string fileName);
  }
}
