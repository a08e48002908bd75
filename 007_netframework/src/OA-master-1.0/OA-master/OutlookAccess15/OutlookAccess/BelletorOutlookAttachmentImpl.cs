using System;
using System.Runtime.InteropServices;
using Attachment = Microsoft.Office.Interop.Outlook.Attachment;

namespace OutlookAccess
{
    /// <summary>
    /// Represents an Outlook Attachment object.
    /// </summary>
    /// <remarks>An Attachment can represent a file, text, an embedded message, or an OLE object that is embedded or linked.</remarks>
    class BelletorOutlookAttachmentImpl : BelletorOutlookAttachment
    {
        private readonly BelletorOutlook<Attachment> _attachment;

        /// <summary>
        /// Gets size of each object in a collection.
        /// </summary>
        /// <remarks>Returns a relative value that shows the size of the attachment representation of the object in terms of the kilobytes (K).</remarks>
        public int Size => _attachment.Object.Size;

        internal BelletorOutlookAttachmentImpl(Attachment attachment)
        {
            _attachment = new BelletorOutlook<Attachment>(attachment);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _attachment.Dispose();
            }
            catch (COMException)
            {
                // ignored
            }
        }

        /// <summary>
        /// Saves an attachment object to a file. 
        /// </summary>
        /// <param name="fileName">The full file system path of the file to save.</param>
        public void SaveAsFile(string fileName)
        {
            _attachment.Object.SaveAsFile(fileName);
        }
    }
}
