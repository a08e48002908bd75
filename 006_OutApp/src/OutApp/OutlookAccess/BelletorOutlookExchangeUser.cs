/*
 * User contract exposing only a property accessor for reading values.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookExchangeUser : IDisposable {
    BelletorOutlookPropertyAccessor PropertyAccessor { get; }
  }
}
