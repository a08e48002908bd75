/*
 * Indexed, counted explorer collection whose NewExplorer event passes the explorer as its
 * argument.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookExplorers : IDisposable {
    event EventHandler<BelletorOutlookExplorer> NewExplorer;

    int Count { get; }

    BelletorOutlookExplorer this[int index] { get; }
  }
}
