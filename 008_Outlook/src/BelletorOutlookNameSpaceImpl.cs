/*
 * Wraps the Outlook NameSpace as the entry point for logging on and off, reaching the top-level
 * folders and default folders, and looking up items, folders and address entries by ID. Each
 * lookup returns a new wrapper or null when Outlook returns null. Dispose swallows COM failures
 * raised when the namespace is no longer valid.
 */
#region Using Directives

using System;
using Microsoft.Office.Interop.Outlook;

#endregion

namespace OutlookAccess
{
    public class BelletorOutlookNameSpaceImpl : BelletorOutlookNameSpace, IDisposable
    {
        #region Data

        private readonly BelletorOutlook<NameSpace> _nameSpace;

        #endregion

        #region Properties

        public BelletorOutlookFolders Folders
        {
            get
            {
                Microsoft.Office.Interop.Outlook.Folders folders = _nameSpace.Object.Folders;
                // A new folders wrapper is created on every read of this property.
                return (folders != null) ? new BelletorOutlookFoldersImpl(folders) : null;
            }
        }

        #endregion

        #region Constructor

        internal BelletorOutlookNameSpaceImpl(NameSpace nameSpace)
        {
            _nameSpace = new BelletorOutlook<NameSpace>(nameSpace);
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            try
            {
                _nameSpace.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                /* do not pass this exception if the namespace is not valid anymore
                   because of invalid kind of sequence of calls. this happens often on linux
                   platforms and do no real harm for the system.
                 */
            }
        }

        public BelletorOutlookFolder GetDefaultFolder(BelletorOutlookDefaultFolderType folderType)
        {
            // Only CalendarFolder maps to the calendar; any other value, including unrecognized
            // ones, selects the contacts folder.
            OlDefaultFolders folder = (folderType == BelletorOutlookDefaultFolderType.CalendarFolder)
                ? OlDefaultFolders.olFolderCalendar
                : OlDefaultFolders.olFolderContacts;

            MAPIFolder olFolder =
                _nameSpace.Object.GetDefaultFolder(folder);

            return (olFolder != null) ? new BelletorOutlookFolderImpl(olFolder) : null;
        }

        public void Logon()
        {
            // Passes no profile or password and asks for neither a logon dialog nor a new session,
            // so an existing session is used when Outlook already has one.
            _nameSpace.Object.Logon(null, null, false, false);
        }

        public void Logoff()
        {
           // The null-conditional guards only the wrapper field; the wrapped Object itself is not
           // checked.
           _nameSpace?.Object.Logoff();
        }

        public BelletorOutlookItem GetItemFromID(string entryId, string storeId)
        {
            // The result is an untyped item; callers use the item wrapper's ToContactItem or
            // ToAppointmentItem to reach the concrete kind.
            object item = _nameSpace.Object.GetItemFromID(entryId, storeId);
            return item != null ? new BelletorOutlookItemImpl(item) : null;
        }

        public BelletorOutlookFolder GetFolderFromID(string entryId, string storeId)
        {
            MAPIFolder folder = _nameSpace.Object.GetFolderFromID(entryId, storeId);
            return folder != null ? new BelletorOutlookFolderImpl(folder) : null;
        }

        public BelletorOutlookAddressEntry GetAddressEntryFromID(string cardAddress)
        {
            // The cardAddress argument is passed to Outlook as the address entry ID.
            AddressEntry addressEntry = _nameSpace.Object.GetAddressEntryFromID(cardAddress);
            return addressEntry != null ? new BelletorOutlookAddressEntryImpl(addressEntry) : null;
        }

        #endregion
    }
}
