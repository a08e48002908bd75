/*
 * Session root: top-level and default folders, logon and logoff, and lookup of items and folders
 * by entry and store identifiers, or of address entries by card address.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookNameSpace : IDisposable {
    BelletorOutlookFolders Folders { get; }

    BelletorOutlookFolder GetDefaultFolder(BelletorOutlookDefaultFolderType folderType);

    void Logon();

    void Logoff();

    BelletorOutlookItem GetItemFromID(string entryId, string storeId);

    BelletorOutlookFolder GetFolderFromID(string entryId, string storeId);

    BelletorOutlookAddressEntry GetAddressEntryFromID(string cardAddress);
  }
}
