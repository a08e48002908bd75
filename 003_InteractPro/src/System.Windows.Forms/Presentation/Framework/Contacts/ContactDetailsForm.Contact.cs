using System.Linq;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public partial class ContactDetailsForm
    {
        /// <summary>
        /// Fills the form from the contact: its name and picture, favorite and park settings, and one row per number
        /// with the contact's default number checked.
        /// </summary>
        /// <param name="proxy">The contact to show.</param>
        private void PopulateUIUsingContact(ContactControlProxy proxy)
        {
            ReadonlyContactData contact = proxy.Contact;

            this.isReadOnly = proxy.IsReadOnlyContact || !contact.CanEdit;
            this.editContactButton.Visible = !this.isReadOnly;
            this.ContactNameLabel.Text = contact.FullName;
            this.EditContactPictureBox.Image = proxy.LargeImage;
            this.IsFavorite = proxy.IsFavorite;
            this.IsNotifyMeOnPark = proxy.NotifyOnPark;
            this.NotifyMePanel.Visible = proxy.Parkable;

            // the numbers to call (the e-mail address kept with them is not one)
            this.allNumbers = contact.PhoneNumbers.Where(n => n.Type != PhoneNumberType.SipAddress).ToList();
            this.OptionsFlowLayoutPanel.SuspendLayout();
            foreach (ReadonlyContactPhoneNumberData number in this.allNumbers)
            {
                this.AddNumberRow();
                ContactRow row = this.numberRows.Last();
                row.Type = number.Type == PhoneNumberType.Other ? number.Label : number.Type.ToString();
                row.Number = this.ConvertNumberToNameText(number);
                row.Checked = contact.DefaultNumber != null && ContactPhoneNumberUtils.SameNumber(number, contact.DefaultNumber);
            }
            this.OptionsFlowLayoutPanel.ResumeLayout(true);

            this.EnsureTableHeight();
        }
    }
}
