/*
 * Raises NewInspector, passing the inspector as the event argument.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookInspectors : IDisposable {
    event EventHandler<BelletorOutlookInspector> NewInspector;
  }
}
