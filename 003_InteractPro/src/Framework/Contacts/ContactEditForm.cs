/*
 * Builds and runs a contact editing form whose phone-number rows can be added at runtime. Setup
 * applies fonts, texts, theme colors and combo items, wires text, link and click events, then
 * creates the first rows. Each row is a PhoneEntry kept in phoneEntries. Adding a row copies an
 * existing row style, grows the layout and form height, and hands the entry callbacks for removal,
 * validation and default selection. Text edits re-run validation, which enables saving when some
 * entry is valid, and refresh the header label. isInitialized keeps OnRowSelected from re-entering
 * while it unchecks rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Persistence;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Fensatix.Interact.UI.Controls;
using Fensatix.Interact.UI.Extensions;
using Singletons;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public partial class ContactEditForm : BrandedForm
    {
        /// <summary>
        /// Several text boxes get both OnRowTextChanged and OnInputTextChanged, so one edit both
        /// revalidates and refreshes the header. The final three calls must stay in this order:
        /// validation reads phoneEntries, which only InitializeRows fills.
        /// </summary>
        private void InitializeComponent()
        {
            titleLabel.Font = captionFont;
            photoTitleLabel.Font = FontHelper.Instance.Create((FontStyle)EmbeddedBinaryReader.ReadInt32(414328), EmbeddedBinaryReader.ReadSingle(414332));
            countryLabel.Font =
            emailLabel.Font =
            phoneLabel.Font =
            noteLabel.Font =
            addressLabel.Font =
            cancelButton.Font =
            saveButton.Font =
            addPhotoLink.Font =
            removePhotoLink.Font =
            changePhotoLink.Font =
            firstNameBox.Font =
            companyBox.Font =
            lastNameBox.Font =
            emailBox.Font =
            noteBox.Font =
            countryCombo.Font =
            prefixCombo.Font = captionFont;

            cancelButton.Text = Strings.ContactProperties.Cancel;
            saveButton.Text = Strings.ContactProperties.Save;
            removePhotoLink.Text = Strings.ContactProperties.ChangePhoto;
            changePhotoLink.Text = Strings.ContactProperties.RemovePhoto;
            titleLabel.Text = Strings.ContactProperties.Title;
            countryLabel.Text = Strings.ContactProperties.Note;
            emailLabel.Text = Strings.ContactProperties.Email;
            phoneLabel.Text = string.Empty;
            noteLabel.Text = Strings.ContactProperties.Phone;
            addressLabel.Text = UIStrings.ContactEdit_NumberType;
            photoTitleLabel.Text = string.Empty;
            addPhotoLink.Text = Strings.ContactProperties.AddNumber;
            photoDialog.Title = Strings.ContactProperties.SMS;
            Text = Strings.ContactProperties.ContactProperties;
            photoBox.Image = Strings.ContactProperties.NoPhoto;
            primaryIcon.Image = (Image)Strings.ContactProperties.Speak;
            primaryIcon.Cursor = Cursors.Hand;
            firstNameBox.WatermarkText = Strings.ContactProperties.FirstName;
            lastNameBox.WatermarkText = Strings.ContactProperties.LastName;
            companyBox.WatermarkText = Strings.ContactProperties.EmployerName;
            prefixCombo.WatermarkText = Strings.ContactProperties.Prefix;
            countryCombo.WatermarkText = Strings.ContactProperties.CountryWatermark;
            noteBox.WatermarkText = Strings.ContactProperties.Note;
            emailBox.WatermarkText = Strings.ContactProperties.Email;

            firstNameBox.WatermarkColor =
            lastNameBox.WatermarkColor =
            companyBox.WatermarkColor =
            prefixCombo.WatermarkColor =
            countryCombo.WatermarkColor =
            noteBox.WatermarkColor =
            emailBox.WatermarkColor = AppTheme.Instance.TextBoxWatermarkColorDefault;
            titleLabel.ForeColor =
            countryLabel.ForeColor =
            emailLabel.ForeColor =
            phoneLabel.ForeColor =
            noteLabel.ForeColor =
            addressLabel.ForeColor = AppTheme.Instance.ContactsTitleColor;
            photoTitleLabel.ForeColor = AppTheme.Instance.ContactsLabelColor;
            footerPanel.BackColor = AppTheme.Instance.ContactsFolderMessageBackColor;
            prefixCombo.ForeColor =
            countryCombo.ForeColor = AppTheme.Instance.TextBoxforeColorDefault;
            firstNameBox.Border.BorderColor = companyBox.Border.BorderColor = lastNameBox.Border.BorderColor = emailBox.Border.BorderColor = noteBox.Border.BorderColor = AppTheme.Instance.TextBoxBorderColorDefault;
            firstNameBox.BackColor = companyBox.BackColor = lastNameBox.BackColor = emailBox.BackColor = noteBox.BackColor = AppTheme.Instance.ContactbackColorDefault;
            firstNameBox.ForeColor = companyBox.ForeColor = lastNameBox.ForeColor = emailBox.ForeColor = noteBox.ForeColor = AppTheme.Instance.TextBoxforeColorDefault;
            countryCombo.Items.AddRange(Strings.ContactProperties.Countries.Split(new[] { (char)EmbeddedBinaryReader.ReadInt32(414344) }).Cast<object>().ToArray());
            prefixCombo.Items.AddRange(Strings.ContactProperties.Prefixes.Split(new[] { (char)EmbeddedBinaryReader.ReadInt32(414356) }).Cast<object>().ToArray());
            firstNameBox.TextChanged += OnRowTextChanged;
            lastNameBox.TextChanged += OnRowTextChanged;
            companyBox.TextChanged += OnRowTextChanged;
            noteBox.TextChanged += OnRowTextChanged;
            addPhotoLink.LinkClicked += OnAddButtonClick;
            removePhotoLink.LinkClicked += OnBrowseFileClick;
            changePhotoLink.LinkClicked += OnAddRowRequested;
            primaryIcon.Click += OnPictureClick;
            changePhotoLink.Visible = EmbeddedBinaryReader.ReadInt32(414360) != 0;
            prefixCombo.TextChanged += OnInputTextChanged;
            firstNameBox.TextChanged += OnInputTextChanged;
            lastNameBox.TextChanged += OnInputTextChanged;
            companyBox.TextChanged += OnInputTextChanged;
            countryCombo.TextChanged += OnInputTextChanged;
            noteBox.TextChanged += OnInputTextChanged;
            emailBox.TextChanged += OnInputTextChanged;
            InitializeRows();
            UpdateHeaderLabel();
            UpdateValidationState();
        }

        private void OnPictureClick(object sender, EventArgs e)
        {
            // Each click flips IsDefault between true and false.
            IsDefault = !IsDefault;
        }

        private void OnInputTextChanged(object sender, EventArgs e) => UpdateHeaderLabel();

        private void UpdateHeaderLabel()
        {
            string email = Setting.Instance.ByPathWatermark(Argument.Instance.LoadSetting(), this);
            DevComponents.DotNetBar.LabelX headerLabel = photoTitleLabel;
            string text;
            // A null or empty lookup result falls back to the NoPublicPicture text.
            if (!string.IsNullOrEmpty(email))
            {
                text = email;
            }
            else
            {
                text = Strings.ContactStrings.NoPublicPicture;
            }
            headerLabel.Text = text;
        }

        private void OnAddRowRequested(object sender, EventArgs e)
        {
            ClearPhoto();
        }

        private void OnBrowseFileClick(object sender, EventArgs e)
        {
            var response = photoDialog.ShowDialog(this);
            // Any result other than OK leaves the current photo unchanged.
            if (response == DialogResult.OK)
            {
                byte[] bitmap = Propulsive.Instance.BitmapFromFile(photoDialog.FileName);
                LoadPhoto(bitmap);
            }
        }

        private void OnRowTextChanged(object sender, EventArgs e)
        {
            UpdateValidationState();
        }

        private void UpdateValidationState()
        {
            // Any returns false on an empty list, so with no rows the save button stays disabled.
            if (!phoneEntries.Any(entry => entry.IsValid))
            {
                photoLabel.Text = Strings.OptionalResult.Optional;
                saveButton.Enabled = false;
                return;
            }
            photoLabel.Text = string.Empty;
            saveButton.Enabled = true;
        }

        private void OnAddButtonClick(object sender, EventArgs e)
        {
            AddRow();
        }

        private void InitializeRows()
        {
            // The bound is read again on every pass of the loop.
            for (int i = 0; i < EmbeddedBinaryReader.ReadInt32(414388); i++)
            {
                AddRow();
            }
        }

        private void AddRow()
        {
            // Layout is suspended while the row is inserted, so it is recalculated once rather
            // than per control.
            phoneNumbersLayout.SuspendLayout();
            AppendRowToList();
            phoneNumbersLayout.ResumeLayout(EmbeddedBinaryReader.ReadInt32(414392) != 0);
            UpdateLastEntryFlag();
            UpdateHeaderLabel();
        }

        private void AppendRowToList()
        {
            PhoneEntry entry = CreateRow();
            AddRowStyle();
            // RowCount - 1 is the row that AddRowStyle has just added, so AddRowStyle must run
            // before PlaceInLayout.
            entry.PlaceInLayout(phoneNumbersLayout.RowCount - 1, phoneNumbersLayout);
            phoneEntries.Add(entry);
            // The test is for equality, so the link hides when the count reaches exactly that
            // value.
            if (phoneEntries.Count == EmbeddedBinaryReader.ReadInt32(414400))
            {
                addPhotoLink.Visible = false;
            }
            phoneEntries[EmbeddedBinaryReader.ReadInt32(414408)].RemoveLabelVisible = EmbeddedBinaryReader.ReadInt32(414412) != 0;
        }

        private void AddRowStyle()
        {
            // The new row reuses the size type and height of an existing row, so all rows size
            // alike.
            RowStyle iRows = phoneNumbersLayout.RowStyles[EmbeddedBinaryReader.ReadInt32(414416)];
            phoneNumbersLayout.RowCount += 1;
            phoneNumbersLayout.RowStyles.Add(new RowStyle(iRows.SizeType, iRows.Height));
            ResizeForRows();
        }

        private void ResizeForRows()
        {
            phoneNumbersLayout.Height = phoneNumbersLayout.RowCount * EmbeddedBinaryReader.ReadInt32(414424);
            // The form height never drops below the first value, even with few rows.
            Height = Math.Max(EmbeddedBinaryReader.ReadInt32(414428), EmbeddedBinaryReader.ReadInt32(414432) + phoneNumbersLayout.Height);
        }

        private PhoneEntry CreateRow()
        {
            CheckBoxX checkBox = buildCheckBox();
            ComboBoxEx typeCombo = buildComboBox();
            TextBoxX numberBox = buildTextBoxName();
            ClickableLabel removeLabel = CreateRemoveLabel();
            var entry = new PhoneEntry(checkBox, typeCombo, numberBox, removeLabel);
            entry.RemoveRowAction = deletePhoneOption;
            entry.VerifyControls = UpdateValidationState;
            entry.DefaultCheckedAction = OnRowSelected;
            return entry;
        }

        private void OnRowSelected(int newMode)
        {
            // Unchecking rows below may lead back here; this flag makes those nested calls return
            // at once.
            if (isInitialized)
            {
                return;
            }

            isInitialized = true;
            // the numbers' rows follow the layout's heading rows
            for (int i = 0; i < phoneEntries.Count; i++)
            {
                // The subtraction turns a layout row into a list index. For example, with 2
                // heading rows and 3 entries, RowCount is 5. A newMode of 3 then maps to index 1,
                // so entries 0 and 2 are unchecked.
                if (i != newMode - (phoneNumbersLayout.RowCount - phoneEntries.Count))
                {
                    phoneEntries[i].IsChecked = false;
                }
            }
            isInitialized = false;
        }
    }
}
