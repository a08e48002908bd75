/*
 * Custom property collection: find one by name, or add one of a given type.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookUserProperties : IDisposable {
    BelletorOutlookUserProperty Find(string propertyName);

    BelletorOutlookUserProperty Add(string name, BelletorOutlookUserPropertyType type);
  }
}
