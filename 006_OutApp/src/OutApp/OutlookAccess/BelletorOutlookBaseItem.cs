/*
 * Common base for items: a string identifier and disposal.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookBaseItem : IDisposable {
    string ItemId { get; }
  }
}
