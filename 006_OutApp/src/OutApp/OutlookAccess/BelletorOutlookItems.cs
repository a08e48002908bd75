using System;
using System.Collections.Generic;

namespace OutlookAccess {
  public interface BelletorOutlookItems : IDisposable, IEnumerable<BelletorOutlookItem>, System.Collections.IEnumerable {
    int Count { get; }

    // Allows recurrances to be in collection
    // must be set prior to your first access of an item in the collection
    bool IncludeRecurrences { set; }

    event EventHandler<BelletorOutlookItem> ItemChange;

    event EventHandler<BelletorOutlookItem> ItemAdd;

    event EventHandler ItemRemove;

    BelletorOutlookItem this[int index] { get; }

    BelletorOutlookItems Restrict(string filter);

    void Sort(string property, object descending);
  }
}
