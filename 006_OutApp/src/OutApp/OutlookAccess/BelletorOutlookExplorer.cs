/*
 * Explorer contract with selection and close events, selection access and AddReference.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookExplorer : IDisposable {
    event EventHandler SelectionChange;

    event EventHandler Close;

    BelletorOutlookSelection GetSelection();

    BelletorOutlookExplorer AddReference();
  }
}
