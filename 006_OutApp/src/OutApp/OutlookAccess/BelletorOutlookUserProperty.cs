/*
 * Custom property whose value is read and written as a string.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookUserProperty : IDisposable {
    string ValueAsString { get; set; }
  }
}
