using System;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Reads and changes the logged-on user's picture through the user's own contact
    /// (the server keeps the picture with the contact).
    /// </summary>
    public class ContactUserImageUpdater : UserImageUpdater
    {
        private readonly ContactsMgr contactsMgr;
        private readonly User user;

        public ContactUserImageUpdater(ContactsMgr contactsMgr, User user)
        {
            this.contactsMgr = contactsMgr ?? throw new ArgumentNullException(nameof(contactsMgr));
            this.user = user;
            contactsMgr.ContactsChanged += (sender, e) => UpdateImage?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler UpdateImage;

        public void GetHasImage(Action<bool> callback)
        {
            WithContact(contact => callback(contact?.Image != null && contact.Image.HasImage));
        }

        public void GetCanSetImage(Action<bool> callback)
        {
            WithContact(contact => callback(contact != null && contact.CanSetImage));
        }

        public void GetImageBytes(Action<byte[]> callback)
        {
            WithContact(contact => callback(contact?.Image != null && contact.Image.HasImage ? contact.Image.Bytes : null));
        }

        /// <summary>
        /// Replaces the picture (an empty or null array removes it) and sends the change to the server.
        /// </summary>
        public void SetImageBytes(byte[] bytes)
        {
            WithContact(contact =>
            {
                if (contact == null || !contact.CanSetImage)
                {
                    throw new CannotChangeContactImageException(contact?.ServerUid);
                }

                if (bytes == null || bytes.Length == 0)
                {
                    contact.ClearImage();
                }
                else
                {
                    contact.AddOrReplaceImage(new ContactImageParameters { Bytes = bytes, UniqueId = Guid.NewGuid().ToString() });
                }

                contact.CommitChanges();
                UpdateImage?.Invoke(this, EventArgs.Empty);
            });
        }

        private void WithContact(Action<ContactData> action)
        {
            contactsMgr.RunWithContacts(() => action(contactsMgr.GetContactDataForLoggedInUser(user)));
        }
    }
}
