/*
 * Wraps one Outlook attachment, reports its size, and writes its content to a file through
 * Outlook's SaveAsFile.
 */
using System;
using System.Runtime.InteropServices;
using OaOutlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal class BelletorOutlookAttachmentImpl : BelletorOutlookAttachment, IDisposable
    {
        private readonly BelletorOutlook<OaOutlook.Attachment> _attachment;

        internal BelletorOutlookAttachmentImpl(OaOutlook.Attachment attachment)
        {
            _attachment = new BelletorOutlook<OaOutlook.Attachment>(attachment);
        }

        public void SaveAsFile(string fileName)
        {
            // fileName goes to Outlook exactly as given; this method adds no path handling.
            _attachment.Object.SaveAsFile(fileName);
        }

        public int Size
        {
            // Read from the COM attachment on every access.
            get { return _attachment.Object.Size; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                // A COMException is swallowed so that Dispose does not throw on COM failures;
                // other exceptions still propagate.
                _attachment.Dispose();
            }
            catch (COMException)
            {
            }
        }

        #endregion
    }
}
