/*
 * Inspector contract with one member returning its current generic item.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookInspector : IDisposable {
    BelletorOutlookItem GetCurrentItem();
  }
}
