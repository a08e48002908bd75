using System;
using System.Windows.Forms;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public partial class ContactEditForm : BrandedForm
    {
        /// <summary>Longest phone number label (type) the server stores.</summary>
        private const int maxPhoneTypeLength = ContactUtils.MaxPhoneNumberLabelFieldLength;

        /// <summary>Longest phone number the server stores.</summary>
        private const int maxPhoneNameLength = ContactUtils.MaxPhoneNumberFieldLength;

        /// <summary>
        /// The name typed into the form (first and last name), which the contacts list filters by
        /// once the new contact is saved.
        /// </summary>
        public string ResultingFilterString => EnteredName(" ");

        internal string EnteredName(string separator)
        {
            string[] parts = { firstNameBox.Text, lastNameBox.Text };
            return string.Join(separator, System.Array.FindAll(parts, part => !string.IsNullOrWhiteSpace(part))).Trim();
        }

        /// <summary>
        /// Asks for a picture of the contact, as its "change photo" link does.
        /// </summary>
        internal void ChoosePicture()
        {
            OnBrowseFileClick(removePhotoLink, EventArgs.Empty);
        }

        /// <summary>
        /// The "remove" link at the end of a phone number row.
        /// </summary>
        private ClickableLabel CreateRemoveLabel()
        {
            ClickableLabel label = new ClickableLabel
                {
                    Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right),
                    AutoSize = true,
                    Text = UIStrings.ContactEdit_Remove
                };

            return label;
        }
    }
}
