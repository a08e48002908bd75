/*
 * Folder contract giving full and plain paths, store and entry identifiers, default item type,
 * child folders and items.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookFolder : IDisposable {
    // ReSharper disable once InconsistentNaming
    string FullFolderPath { get; }

    BelletorOutlookItemType DefaultItemType { get; }

    string FolderPath { get; }

    string StoreID { get; }

    string EntryID { get; }

    BelletorOutlookFolders Folders { get; }

    BelletorOutlookItems Items { get; }
  }
}
