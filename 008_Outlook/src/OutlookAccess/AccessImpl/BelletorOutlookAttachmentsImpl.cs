/*
 * Looks up the attachment whose file name is ContactPicture.jpg in a wrapped Outlook attachments
 * collection, and disposes that collection. The property scans the collection, passes each
 * non-matching item to ComUtils.ReleaseRemoteObject and hands the match to a new attachment
 * wrapper.
 */
using System;
using System.Runtime.InteropServices;
using OaOutlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal class BelletorOutlookAttachmentsImpl : BelletorOutlookAttachments, IDisposable
    {
        private readonly BelletorOutlook<OaOutlook.Attachments> _attachments;

        internal BelletorOutlookAttachmentsImpl(OaOutlook.Attachments attachments)
        {
            _attachments = new BelletorOutlook<OaOutlook.Attachments>(attachments);
        }

        public BelletorOutlookAttachment ContactPicture
        {
            get
            {
                OaOutlook.Attachment attachment = null;
                // Outlook collections start at index 1, so the loop runs from 1 through Count
                // inclusive.
                for (int i = 1; i <= _attachments.Object.Count; i++)
                {
                    var candidate = _attachments.Object[i];
                    if (candidate.FileName == "ContactPicture.jpg")
                    {
                        // The match is not released here, because the returned wrapper takes it.
                        attachment = candidate;
                        break;
                    }
                    ComUtils.ReleaseRemoteObject(candidate);
                }
                if (attachment != null)
                {
                    return new BelletorOutlookAttachmentImpl(attachment);
                }
                // The comparison is an ordinal, case-sensitive string match, so a name differing
                // only in case yields null.
                return null;
            }
        }

        public void Dispose()
        {
            try
            {
                // A COMException raised while disposing is swallowed, so Dispose does not throw
                // it.
                _attachments.Dispose();
            }
            catch (COMException)
            {
            }
        }
    }
}
