/*
 * Exposes an Outlook contact through the BelletorOutlookContactItem and BelletorOutlookBaseItem
 * interfaces. Each name, company and telephone property reads its value straight from the
 * underlying COM ContactItem on every access, with nothing cached here. The COM object sits in a
 * BelletorOutlook<object> wrapper, and the private Object property casts it back to ContactItem.
 * Attachments and the parent folder come back as new wrapper instances that the caller then holds,
 * or null when Outlook returns none. AddReference creates a second wrapper over the same contact,
 * and Dispose disposes only this instance's wrapper.
 */
using System;
using OaOutlook = Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;

namespace OutlookAccess
{
    internal class BelletorOutlookContactItemImpl : BelletorOutlookContactItem, BelletorOutlookBaseItem, IDisposable
    {
        /// <summary>
        /// Typed as object rather than ContactItem, but both constructors end in the one that takes
        /// a ContactItem, so the cast in Object always succeeds.
        /// </summary>
        private readonly BelletorOutlook<object> _item;

        /// <summary>
        /// Unwraps and casts again on every call, so each property below goes to the live COM
        /// object instead of a local copy.
        /// </summary>
        private OaOutlook.ContactItem Object
        {
            get
            {
                return (OaOutlook.ContactItem)_item.Object;
            }
        }

        public string EntryID
        {
            get
            {
                return Object.EntryID;
            }
        }

        public string CompanyName
        {
            get
            {
                return Object.CompanyName;
            }
        }

        public string FirstName
        {
            get
            {
                return Object.FirstName;
            }
        }

        public string MiddleName
        {
            get
            {
                return Object.MiddleName;
            }
        }

        public string LastName
        {
            get
            {
                return Object.LastName;
            }
        }

        public string Title
        {
            get
            {
                return Object.Title;
            }
        }

        public string Suffix
        {
            get
            {
                return Object.Suffix;
            }
        }

        public string NickName
        {
            get
            {
                return Object.NickName;
            }
        }

        public string PrimaryTelephoneNumber
        {
            get
            {
                return Object.PrimaryTelephoneNumber;
            }
        }

        public string BusinessTelephoneNumber
        {
            get
            {
                return Object.BusinessTelephoneNumber;
            }
        }

        public string Business2TelephoneNumber
        {
            get
            {
                return Object.Business2TelephoneNumber;
            }
        }

        public string MobileTelephoneNumber
        {
            get
            {
                return Object.MobileTelephoneNumber;
            }
        }

        public string CompanyMainTelephoneNumber
        {
            get
            {
                return Object.CompanyMainTelephoneNumber;
            }
        }

        public string AssistantTelephoneNumber
        {
            get
            {
                return Object.AssistantTelephoneNumber;
            }
        }

        public string HomeTelephoneNumber
        {
            get
            {
                return Object.HomeTelephoneNumber;
            }
        }

        public string Home2TelephoneNumber
        {
            get
            {
                return Object.Home2TelephoneNumber;
            }
        }

        public string CarTelephoneNumber
        {
            get
            {
                return Object.CarTelephoneNumber;
            }
        }

        public string CallbackTelephoneNumber
        {
            get
            {
                return Object.CallbackTelephoneNumber;
            }
        }

        public string OtherTelephoneNumber
        {
            get
            {
                return Object.OtherTelephoneNumber;
            }
        }

        public string PagerNumber
        {
            get
            {
                return Object.PagerNumber;
            }
        }

        public string RadioTelephoneNumber
        {
            get
            {
                return Object.RadioTelephoneNumber;
            }
        }

        public string TelexNumber
        {
            get
            {
                return Object.TelexNumber;
            }
        }

        public string TtyTddTelephoneNumber
        {
            get
            {
                // The interop name is TTYTDDTelephoneNumber; only the casing of the exposed name
                // differs.
                return Object.TTYTDDTelephoneNumber;
            }
        }

        /// <summary>
        /// Contacts use their EntryID as the BelletorOutlookBaseItem identity, while appointments
        /// use GlobalAppointmentID.
        /// </summary>
        public string ItemId
        {
            get { return EntryID; }
        }

        internal BelletorOutlookContactItemImpl(OaOutlook.ContactItem item)
        {
            _item = new BelletorOutlook<object>(item);
        }

        /// <summary>
        /// Used by AddReference: it chains to the internal constructor with the same COM contact,
        /// so the copy gets its own wrapper, separate from the source's.
        /// </summary>
        private BelletorOutlookContactItemImpl(BelletorOutlookContactItemImpl item)
            : this(item.Object)
        {
        }

        /// <summary>
        /// Each call builds a new attachments wrapper around the collection Outlook returns; null
        /// is returned only when that collection is null.
        /// </summary>
        public BelletorOutlookAttachments GetAttachments()
        {
            var attachments = Object.Attachments;
            if (attachments != null)
            {
                return new BelletorOutlookAttachmentsImpl(attachments);
            }
            return null;
        }

        public BelletorOutlookFolder GetParentFolder()
        {
            // Parent need not be a folder; the as cast turns any other parent into null, so the
            // method returns null instead of throwing.
            var parent = Object.Parent as OaOutlook.MAPIFolder;
            if (parent != null)
            {
                return new BelletorOutlookFolderImpl(parent);
            }
            return null;
        }

        /// <summary>
        /// Each call yields a separate instance over the same contact, each with its own wrapper
        /// that must be disposed on its own.
        /// </summary>
        public BelletorOutlookContactItem AddReference()
        {
            return new BelletorOutlookContactItemImpl(this);
        }

        public void Dispose()
        {
            try
            {
                // A COMException raised while disposing the wrapper is swallowed so it does not
                // leave Dispose; any other exception type still propagates.
                _item.Dispose();
            }
            catch (COMException)
            {
            }
        }

    }
}
