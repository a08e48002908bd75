/*
 * Wraps an Outlook MAPI folder, reading its paths and IDs straight from the COM object and
 * converting its default item type through BelletorOutlookEnumMappers. Child folders and items
 * come back as new wrappers, created on each property read, which the caller should dispose.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal class BelletorOutlookFolderImpl : BelletorOutlookFolder, IDisposable
    {
        private readonly BelletorOutlook<Outlook.MAPIFolder> _folder;

        public string FullFolderPath
        {
            get
            {
                return _folder.Object.FullFolderPath;
            }
        }

        public BelletorOutlookItemType DefaultItemType
        {
            get
            {
                // An item type with no mapping comes back as the -1 sentinel from ConvertItemType
                // rather than throwing.
                return BelletorOutlookEnumMappers.ConvertItemType(_folder.Object.DefaultItemType);
            }
        }

        public string FolderPath => _folder.Object.FolderPath;

        public string StoreID => _folder.Object.StoreID;

        public string EntryID => _folder.Object.EntryID;

        public BelletorOutlookFolders Folders
        {
            get
            {
                var folders = _folder.Object.Folders;

                // Null from Outlook stays null. Otherwise each read makes a new
                // BelletorOutlookFoldersImpl, so reading Folders twice yields two wrappers.
                return folders != null ? new BelletorOutlookFoldersImpl(folders)
                                       : null;
            }
        }

        public BelletorOutlookItems Items
        {
            get
            {
                var items = _folder.Object.Items;

                // Same as Folders: each read wraps the items collection anew.
                return items != null ? new BelletorOutlookItemsImpl(items)
                                     : null;
            }
        }

        internal BelletorOutlookFolderImpl(Outlook.MAPIFolder folder)
        {
            this._folder = new BelletorOutlook<Outlook.MAPIFolder>(folder);
        }

        public void Dispose()
        {
            try
            {
                // COM errors raised while disposing the holder are swallowed, so Dispose does not
                // throw them.
                _folder.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
        }
    }
}
