using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    /// <summary>
    /// Implementation of BelletorOutlookNameSpace to wrap the Microsoft.Office.Interop.Outlook.NameSpace interface
    /// </summary>
    public class BelletorOutlookNameSpaceImpl : BelletorOutlookNameSpace, IDisposable
    {
        /// <summary>
        /// The Outlook NameSpace object
        /// </summary>
        private readonly BelletorOutlook<NameSpace> _nameSpace;

        /// <summary>
        /// Getter. May return null!
        /// </summary>
        public BelletorOutlookFolders Folders
        {
            get
            {
                var folders = _nameSpace.Object.Folders;

                return folders == null ? null : new BelletorOutlookFoldersImpl(folders);
            }
        }

        #region Construction / Destruction

        /// <summary>
        /// Creates this object as a wrapper of the passed Outlook NameSpace Object
        /// </summary>
        internal BelletorOutlookNameSpaceImpl(NameSpace nameSpace)
        {
            _nameSpace = new BelletorOutlook<NameSpace>(nameSpace);
        }

        /// <summary>
        /// Clean up the resources we received from Outlook
        /// </summary>
        public void Dispose()
        {
            try
            {
                _nameSpace.Dispose();
            }
            catch (COMException)
            {
                // ignore that
            }
        }

        #endregion Construction / Destruction

        #region Operations

        /// <summary>
        /// May return null!
        /// </summary>
        public BelletorOutlookFolder GetDefaultFolder(BelletorOutlookDefaultFolderType folderType)
        {
            // unfortunately the belletor types are a subset of the ms-types.
            // so we need to map them
            OlDefaultFolders outlookFolderType = OlDefaultFolders.olFolderContacts;

            switch (folderType)
            {
                case BelletorOutlookDefaultFolderType.Calendar:
                    outlookFolderType = OlDefaultFolders.olFolderCalendar;
                    break;
                case BelletorOutlookDefaultFolderType.Contacts:
                    outlookFolderType = OlDefaultFolders.olFolderContacts;
                    break;
            }

            MAPIFolder folder = _nameSpace.Object.GetDefaultFolder(outlookFolderType);

            // it is not clear whether this returns null or throws
            // an exception. For now we allow both
            return folder == null ? null : new BelletorOutlookFolderImpl(folder);
        }

        public void Logon()
        {
            _nameSpace.Object.Logon(null, null, false, false);
        }

        public void Logoff()
        {
            _nameSpace?.Object.Logoff();
        }

        /// <summary>
        /// May return null!
        /// </summary>
        public BelletorOutlookItem GetItemFromID(string entryId, string storeId)
        {
            object item = _nameSpace.Object.GetItemFromID(entryId, storeId);

            return item == null ? null : new BelletorOutlookItemImpl(item);
        }

        /// <summary>
        /// May return null!
        /// </summary>
        public BelletorOutlookFolder GetFolderFromID(string entryId, string storeId)
        {
            MAPIFolder folder = _nameSpace.Object.GetFolderFromID(entryId, storeId);

            return folder == null ? null : new BelletorOutlookFolderImpl(folder);
        }

        /// <summary>
        /// May return null!
        /// </summary>
        public BelletorOutlookAddressEntry GetAddressEntryFromID(string cardAddress)
        {
            // we specifically don't pass any store ID to ensure we use the default email store
            AddressEntry result = _nameSpace.Object.GetAddressEntryFromID(cardAddress);

            return result == null ? null : new BelletorOutlookAddressEntryImpl(result);
        }

        #endregion Operations
    }
}
