/*
 * Counted, indexed view of selected items, each one a generic item.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookSelection : IDisposable {
    int Count { get; }

    BelletorOutlookItem this[int index] { get; }
  }
}
