/*
 * Wraps an Outlook Attachments collection in a BelletorOutlook<Attachments> holder and looks up a
 * contact photo by its fixed attachment name. Dispose releases that holder.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    class BelletorOutlookAttachmentsImpl : BelletorOutlookAttachments
    {
        private readonly BelletorOutlook<Attachments> _attachments;

        internal BelletorOutlookAttachmentsImpl(Attachments attachments)
        {
            _attachments = new BelletorOutlook<Attachments>(attachments);
        }

        /// <summary>
        /// A saved contact photo within a contact item
        /// </summary>
        public BelletorOutlookAttachment ContactPicture
        {
            get
            {
                Attachment attachment;
                try
                {
                    // Looks the attachment up by name; a COMException here, such as when no
                    // attachment has that name, becomes null, so callers get null rather than an
                    // exception.
                    attachment = _attachments.Object["ContactPicture.jpg"];
                }
                catch (COMException)
                {
                    attachment = null;
                }
                // Each call builds a new attachment wrapper.
                return attachment != null ? new BelletorOutlookAttachmentImpl(attachment) : null;
            }
        }

        public void Dispose()
        {
            // Any COMException during release is swallowed, so Dispose does not throw for it.
            try
            {
                _attachments.Dispose();
            }
            catch (COMException)
            {
                // ignored
            }
        }
    }

}
