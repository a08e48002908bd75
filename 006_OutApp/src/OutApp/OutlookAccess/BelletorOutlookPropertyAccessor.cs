/*
 * Reads several properties at once; names and results are untyped objects.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookPropertyAccessor : IDisposable {
    object GetProperties(object schemaNames);
  }
}
