/*
 * Wraps an Outlook folders collection and enumerates it with Outlook's GetFirst and GetNext,
 * yielding each child folder as a Belletor wrapper.
 */
using System;
using System.Collections.Generic;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    public class BelletorOutlookFoldersImpl : BelletorOutlookFolders, IDisposable, IEnumerable<BelletorOutlookFolder>
    {
        private readonly BelletorOutlook<Outlook.Folders> _folders;

        internal BelletorOutlookFoldersImpl(Outlook.Folders folders)
        {
            this._folders = new BelletorOutlook<Outlook.Folders>(folders);
        }

        public void Dispose()
        {
            try
            {
                _folders.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<BelletorOutlookFolder> GetEnumerator()
        {
            // An empty collection, or a first element that is not a MAPIFolder, gives an empty
            // sequence.
            if (_folders.Object.GetFirst() is Outlook.MAPIFolder outFolder)
            {
                do
                {
                    // Each yielded wrapper is disposed when the consumer moves to the next folder
                    // or stops enumerating, so it must not be kept past that point.
                    using(var belletorFolder = new BelletorOutlookFolderImpl(outFolder))
                    {
                        yield return belletorFolder;
                    }
                    // GetNext continues from the position that GetFirst set on the Outlook
                    // collection. The loop ends when GetNext returns null after the last folder.
                    outFolder = _folders.Object.GetNext();
                }
                while (outFolder != null);
            }
        }
    }
}
