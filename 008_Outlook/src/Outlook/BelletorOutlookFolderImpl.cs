/*
 * Wraps one Outlook folder, reading its paths, IDs and default item type from the live interop
 * object on each access. It also wraps the folder's subfolders and items on demand.
 */
using m = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal class BelletorOutlookFolderImpl : BelletorOutlookFolder
    {
        private readonly BelletorOutlook<m.MAPIFolder> _folder;

        public string FullFolderPath { get { return _folder.Object.FullFolderPath; } }

        public BelletorOutlookItemType DefaultItemType
        {
            get
            {
                // Routes through the enum mapper, so an interop item type missing from its table
                // surfaces here as (BelletorOutlookItemType)(-1).
                return BelletorOutlookEnumMappers.ConvertItemType(_folder.Object.DefaultItemType);
            }
        }

        public string FolderPath { get { return _folder.Object.FolderPath; } }

        public string StoreID { get { return _folder.Object.StoreID; } }

        public string EntryID { get { return _folder.Object.EntryID; } }

        /// <summary>
        /// The collection of Folder objects contained within the specified folder
        /// </summary>
        public BelletorOutlookFolders Folders
        {
            get
            {
                // A new BelletorOutlookFoldersImpl is built on every read, and callers should
                // dispose each one they get.
                m.Folders folder = _folder.Object.Folders;
                return folder == null ? null : new BelletorOutlookFoldersImpl(folder);
            }
        }

        /// <summary>
        /// The collection of all Outlook items contained in the specified folder
        /// </summary>
        public BelletorOutlookItems Items
        {
            get
            {
                // As with Folders, every read yields a fresh wrapper, or null if Outlook returns
                // no items.
                m.Items items = _folder.Object.Items;
                return items == null ? null : new BelletorOutlookItemsImpl(items);
            }
        }

        internal BelletorOutlookFolderImpl(m.MAPIFolder folder)
        {
            _folder = new BelletorOutlook<m.MAPIFolder>(folder);
        }

        public void Dispose()
        {
            try
            {
                _folder.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException) { }
        }
    }
}
