using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    class BelletorOutlookContactItemImpl : BelletorOutlookContactItem
    {
        private readonly BelletorOutlook<object> _item;

        private ContactItem Object => (ContactItem)_item.Object;

        /// <summary>
        /// Gets the persistent unique identifier of an Outlook.Folder, Outlook.Call, Outlook.MailItem, or Outlook.Outlook.ContactItem object.
        /// </summary>
        public string EntryID => Object.EntryID;

        /// <summary>
        /// Gets a contact's company name.
        /// </summary>
        public string CompanyName => Object.CompanyName;

        /// <summary>
        /// Gets a contact's first name.
        /// </summary>
        public string FirstName => Object.FirstName;

        /// <summary>
        /// Gets a contact's middle name.
        /// </summary>
        public string MiddleName => Object.MiddleName;

        /// <summary>
        /// Gets a contact's last name.
        /// </summary>
        public string LastName => Object.LastName;

        /// <summary>
        /// Gets an item's title.
        /// </summary>
        public string Title => Object.Title;

        /// <summary>
        /// Gets the suffix to a contact's name.
        /// </summary>
        public string Suffix => Object.Suffix;

        /// <summary>
        /// Returns the nickname for the person represented by a contact.
        /// </summary>
        public string NickName => Object.NickName;

        /// <summary>
        /// Gets a contact's primary telephone number as a string. 
        /// </summary>
        public string PrimaryTelephoneNumber => Object.PrimaryTelephoneNumber;

        /// <summary>
        /// Gets a contact's business telephone number as a string. 
        /// </summary>
        public string BusinessTelephoneNumber => Object.BusinessTelephoneNumber;

        /// <summary>
        /// Gets a contact's second business telephone number as a string. 
        /// </summary>
        public string Business2TelephoneNumber => Object.Business2TelephoneNumber;

        /// <summary>
        /// Gets a contact's mobile telephone number as a string. 
        /// </summary>
        public string MobileTelephoneNumber => Object.MobileTelephoneNumber;

        /// <summary>
        /// Gets a contact's company main telephone number as a string. 
        /// </summary>
        public string CompanyMainTelephoneNumber => Object.CompanyMainTelephoneNumber;

        /// <summary>
        /// Gets a contact's assistant's telephone number as a string. 
        /// </summary>
        public string AssistantTelephoneNumber => Object.AssistantTelephoneNumber;

        /// <summary>
        /// Gets a contact's home telephone number as a string.
        /// </summary>
        public string HomeTelephoneNumber => Object.HomeTelephoneNumber;

        /// <summary>
        /// Gets a contact's second home telephone number as a string. 
        /// </summary>
        public string Home2TelephoneNumber => Object.Home2TelephoneNumber;

        /// <summary>
        /// Gets a contact's car telephone number as a string. 
        /// </summary>
        public string CarTelephoneNumber => Object.CarTelephoneNumber;

        /// <summary>
        /// Gets a contact's callback telephone number as a string. 
        /// </summary>
        public string CallbackTelephoneNumber => Object.CallbackTelephoneNumber;

        /// <summary>
        /// Gets a contact's telephone number that doesn't correspond with any of the other phone number properties in a contact item. 
        /// </summary>
        public string OtherTelephoneNumber => Object.OtherTelephoneNumber;

        /// <summary>
        /// Gets a contact's pager number as a string.
        /// </summary>
        public string PagerNumber => Object.PagerNumber;

        /// <summary>
        /// Gets a contact's radiophone number as a string.
        /// </summary>
        public string RadioTelephoneNumber => Object.RadioTelephoneNumber;

        /// <summary>
        /// Gets the telex number for a contact.
        /// </summary>
        public string TelexNumber => Object.TelexNumber;

        /// <summary>
        /// Gets a contact's TTY/TDD telephone number as a string.
        /// </summary>
        public string TtyTddTelephoneNumber => Object.TTYTDDTelephoneNumber;

        public string ItemId => EntryID;

        internal BelletorOutlookContactItemImpl(ContactItem item)
        {
            _item = new BelletorOutlook<object>(item);
        }

        private BelletorOutlookContactItemImpl(BelletorOutlookContactItemImpl item)
            : this(item.Object)
        {
        }

        /// <summary>
        /// Returns the Outlook.Attachments collection of an item.
        /// </summary>
        /// <returns>An Outlook.Attachments collection representing the attachments for a Microsoft Outlook item.</returns>
        public BelletorOutlookAttachments GetAttachments()
        {
            var attachments = Object.Attachments;
            return attachments != null ? new BelletorOutlookAttachmentsImpl(attachments) : null;
        }

        /// <summary>
        /// Returns the folder that contains the item.
        /// </summary>
        /// <returns>An Outlook.Folder object representing the parent folder for a Microsoft Outlook item.</returns>
        public BelletorOutlookFolder GetParentFolder()
        {
            var folder = Object.Parent as MAPIFolder;
            return folder != null ? new BelletorOutlookFolderImpl(folder) : null;
        }

        /// <summary>
        /// Creates another wrapper sharing this COM object.
        /// </summary>
        /// <returns>A new BelletorOutlookContactItem for the same item.</returns>
        public BelletorOutlookContactItem AddReference()
        {
            return new BelletorOutlookContactItemImpl(this);
        }

        public void Dispose()
        {
            try
            {
                _item.Dispose();
            }
            catch (COMException)
            {
                // ignored
            }
        }
    }
}
