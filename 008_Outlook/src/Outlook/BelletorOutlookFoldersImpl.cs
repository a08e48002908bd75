/*
 * Enumerates an Outlook folder collection as library folder wrappers, walking it with the
 * collection's own GetFirst and GetNext calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using m = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass",
                     Justification = "This is an implmentation detail")]
    public class BelletorOutlookFoldersImpl : BelletorOutlookFolders
    {
        private readonly BelletorOutlook<m.Folders> _folders;

        internal BelletorOutlookFoldersImpl(m.Folders folders)
        {
            _folders = new BelletorOutlook<m.Folders>(folders);
        }

        public void Dispose()
        {
            try
            {
                _folders.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException) { }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<BelletorOutlookFolder> GetEnumerator()
        {
            // The loop stops at the first entry that is not a MAPIFolder, since the as cast gives
            // null. The position lives in the Outlook collection, not in this iterator.
            for (var belletorFolder = _folders.Object.GetFirst() as m.MAPIFolder; belletorFolder != null; belletorFolder = _folders.Object.GetNext() as m.MAPIFolder)
            {
                // The using spans the yield, so each folder is disposed when the consumer moves on
                // or leaves the loop. Keep no reference to it past that step.
                using (var folder = new BelletorOutlookFolderImpl(belletorFolder))
                    yield return folder;
            }
        }
    }
}
