/*
 * Builds the editor controls for a contact dialog, manages the removable phone-number rows in a
 * table layout, and turns the form's current values into a ContactParameters object. The check
 * boxes and name text boxes are wired to OnInputTextChanged, so edits flow into the form's change
 * handling. When a phone row is removed, deletePhoneOption rebuilds the row placement, shrinks the
 * table, and then refreshes the validation, last-entry and header state. GetContactData reads all
 * fields and the phone entries in one pass and attaches a photo only when photo bytes are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Drawing;
using DevComponents.DotNetBar.Controls;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Core.Business.Contact;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public partial class ContactEditForm : BrandedForm
    {
        #region UI Controls

        private CheckBoxX buildCheckBox()
        {
            var checkBox = new CheckBoxX
                {
                    Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right),
                    Size = new Size(20, 20),
                    Style = eDotNetBarStyle.Office2010,
                    BackgroundStyle = { CornerType = eCornerType.Square },
                };

            // A check box toggle goes through the same handler as text edits, so checking a number
            // counts as an edit.
            checkBox.CheckValueChanged += OnInputTextChanged;

            return checkBox;
        }

        private ComboBoxEx buildComboBox()
        {
            var items = new[] {Contact.kFax, Contact.kMain, Contact.kMobile, Contact.kIPPhone, Contact.kPager, Contact.kVoicemail, Contact.kOther};

            var comboBox = new ComboBoxEx
                {
                    Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right),
                    DisplayMember = "Text",
                    DrawMode = DrawMode.OwnerDrawFixed,
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    FocusCuesEnabled = false,
                    ForeColor = SystemColors.WindowText,
                    FormattingEnabled = true,
                    ItemHeight = 16,
                    Style = eDotNetBarStyle.Office2010,
                    MaxLength = maxPhoneTypeLength,
                };

            comboBox.Items.AddRange(items.Cast<object>().ToArray());
            // Shows the first type that IsNumberAvailable accepts, trying them in list order; if
            // it accepts none, items[1] (Contact.kMain) is used.
            comboBox.Text = items.FirstOrDefault(IsNumberAvailable) ?? items[1];

            return comboBox;
        }

        private TextBoxX buildTextBoxName()
        {
            var textBox = new TextBoxX
            {
                Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right),
                BackColor = Color.White,
                ForeColor = SystemColors.WindowText,
                PreventEnterBeep = true,
            };
            textBox.MaxLength = maxPhoneNameLength;

            // Only a 2-pixel bottom border is drawn and the other sides are zero width, so the box
            // looks like an underlined field.
            textBox.Border.BorderBottom = eStyleBorderType.Solid;
            textBox.Border.BorderBottomWidth = 2;
            textBox.Border.BorderLeft = eStyleBorderType.None;
            textBox.Border.BorderLeftWidth = 0;
            textBox.Border.BorderRight = eStyleBorderType.None;
            textBox.Border.BorderRightWidth = 0;
            textBox.Border.BorderTop = eStyleBorderType.None;
            textBox.Border.BorderTopWidth = 0;
            textBox.Border.BorderColor = SystemColors.InactiveCaption;
            textBox.Border.Class = "";
            textBox.Border.CornerType = eCornerType.Square;

            textBox.TextChanged += OnInputTextChanged;

            return textBox;
        }

        private ClickableLabel buildImageLink()
        {
            ClickableLabel label = new ClickableLabel
                {
                    Font = captionFont,
                    Anchor = (AnchorStyles)(AnchorStyles.Left|AnchorStyles.Right),
                    AutoSize = true,
                    Text = Contact.kAddPhoto
                };

            return label;
        }
        #endregion

        private void deletePhoneOption(int nIndex)
        {
            phoneNumbersLayout.SuspendLayout();
            // nIndex is a layout row, and phone entries start at row 2, so row 3 maps to entry 1.
            phoneEntries.RemoveAt(nIndex - 2);
            for (int i = 0; i < phoneEntries.Count; ++i)
            {
                // Every remaining entry is placed again at row i + 2 so the rows stay continuous
                // after the removal; for example, after removing row 3 from rows 2–4, the old
                // row-4 entry moves to row 3.
                phoneEntries[i].PlaceInLayout(i + 2, phoneNumbersLayout);
            }


            // Re-hide the last remove 
            if (phoneEntries.Count == 1)
            {
                // With one row left its remove label is hidden, so that last phone row cannot be
                // removed.
                phoneEntries[0].RemoveLabelVisible = false;
            }

            addPhotoLink.Visible = true;

            // Runs after the entries are placed again, so the row dropped here is the one left
            // empty at the bottom.
            removeLastTableRow();
            ResizeForRows();
            // Layout was suspended at the start so the removal, re-placement and resize are
            // applied in a single layout pass.
            phoneNumbersLayout.ResumeLayout();
            UpdateValidationState();
            UpdateLastEntryFlag();
            UpdateHeaderLabel();
        }

        private void removeLastTableRow()
        {
            TableLayoutPanel tlp = phoneNumbersLayout;
            int count = tlp.RowCount;
            tlp.RowCount = count - 1;
        }


        /// <summary>
        /// Returns a contact object based on the accept data
        /// </summary>
        /// <returns>A ContactParameters object</returns>
        public ContactParameters GetContactData()
        {
            ContactParameters contactParams = new ContactParameters();
            contactParams.FirstName = firstNameBox.Text;
            contactParams.LastName = lastNameBox.Text;
            contactParams.CompanyName = companyBox.Text;
            contactParams.AddressType = prefixCombo.Text;
            contactParams.MainType = countryCombo.Text;
            contactParams.MainNumber = noteBox.Text;
            // The access group is always 0 here, whatever the form shows.
            contactParams.AccessGroupId = 0;
            contactParams.IsFavorite = IsDefault;


            // Entries whose number is empty or only whitespace are skipped and are never sent.
            foreach (var entry in phoneEntries.Where(entry => !string.IsNullOrWhiteSpace(entry.Number)))
            {
                // Fill in the details of this number.
                ContactPhoneNumberParameters additionalPhoneDetail = new ContactPhoneNumberParameters(entry.SelectedType);
                additionalPhoneDetail.Label = entry.TypeText;
                additionalPhoneDetail.OriginalNumber = entry.Number;
                additionalPhoneDetail.PhoneNumber = entry.Number;

                // Append to the list of phone number if the phone has a non-empty name
                if (!string.IsNullOrEmpty(additionalPhoneDetail.Label))
                {
                    contactParams.AddPhoneNumber(additionalPhoneDetail);
                    if (entry.IsChecked)
                    {
                        // If several checked entries pass the filters, each one overwrites the
                        // last, so the last checked entry becomes the default number.
                        contactParams.DefaultNumber = additionalPhoneDetail;
                    }
                }
            }
            contactParams.AddEmailAddress(emailBox.Text);

            //
            // If we have a (new) image, add it to the params
            //
            if (photoBytes != null)
            {
                ContactImageParameters imageParams = new ContactImageParameters();
                // The description records the byte count and the local time at which this method
                // runs.
                imageParams.Bytes = photoBytes.ToArray();
                imageParams.Description = string.Format("Image {0} bytes, {1}",
                    photoBytes.Length, DateTime.Now);
                contactParams.Image = imageParams;
            }

            return contactParams;
        }


        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            // The result is set before Close so that the caller of ShowDialog gets Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }


        /// <summary>
        /// Disposes of the ContactEditForm.
        /// </summary>
        /// <param name="disposing">True if disposing, false if not.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // Disposes the container that holds the form's components before the base form
                    // cleans up.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
