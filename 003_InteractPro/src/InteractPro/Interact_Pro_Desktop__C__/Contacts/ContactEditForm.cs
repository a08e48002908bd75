/*
 * Sets up a contact editing form and fills it from a CommonContactFormat. PopulateFrom copies the
 * text fields and the favorite flag, then rebuilds one phone row per number except SIP addresses,
 * then shows either the contact's photo or a placeholder. The IsDefault setter keeps the primary
 * icon in step with the flag. The photo helpers keep photoBytes in step with the picture shown:
 * null for no photo, otherwise a copy of the loaded bytes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Utility;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public partial class ContactEditForm : BrandedForm
    {
        private const int ContentWidth = 345;
        private const int ContentHeight = 295;
        private const int PhotoSize = 25;
        private readonly Font captionFont;
        private bool isInitialized;
        private byte[] photoBytes;
        private bool isPrimary;
        private IContainer components;
        private TableLayoutPanel mainLayout;
        private LabelX titleLabel;
        private TextBoxX firstNameBox;
        private TextBoxX lastNameBox;
        private TextBoxX companyBox;
        private ComboBoxEx countryCombo;
        private LabelX countryLabel;
        private TextBoxX emailBox;
        private LabelX emailLabel;
        private TextBoxX noteBox;
        private TableLayoutPanel phoneNumbersLayout;
        private Panel footerPanel;
        private MetroUIButtonX saveButton;
        private MetroUIButtonX cancelButton;
        private LabelX phoneLabel;
        private LabelX addressLabel;
        private LabelX noteLabel;
        private LabelX photoLabel;
        private PictureBox photoBox;
        private OpenFileDialog photoDialog;
        private ComboBoxEx prefixCombo;
        private TableLayoutPanel addressLayout;
        private Panel addressPanel;
        private SettingsSeparator nameSeparator;
        private TableLayoutPanel detailsLayout;
        private Panel detailsPanel;
        private Panel notepanel;
        private SettingsSeparator phoneSeparator;
        private SettingsSeparator addressSeparator;
        private TableLayoutPanel photoLayout;
        private LabelX photoTitleLabel;
        private PictureBox primaryIcon;
        private Panel photoPanel;
        private ClickableLabel removePhotoLink;
        private ClickableLabel addPhotoLink;
        private ClickableLabel changePhotoLink;
        /// <summary>
        /// One entry per phone row currently shown. ClearPhoneNumbers disposes each entry's
        /// controls before emptying the list, so rows are not leaked when the form is filled again.
        /// </summary>
        private readonly List<PhoneEntry> phoneEntries = new List<PhoneEntry>();
        /// <summary>
        /// Maps the phone type labels to PhoneNumberType values. Several keys differ from the enum
        /// names, for example "Office" maps to OfficeNumber.
        /// </summary>
        public static readonly Dictionary<string, PhoneNumberType> TypeMap = new Dictionary<string, PhoneNumberType>
            {
                { "Office", PhoneNumberType.OfficeNumber },
                { "Mobile", PhoneNumberType.Mobile },
                { "Home", PhoneNumberType.Home },
                { "Modem/Fax", PhoneNumberType.Modem },
                { "Personal/Ext", PhoneNumberType.Extension },
                { "Pager", PhoneNumberType.Pager },
                { "Voicemail", PhoneNumberType.Voicemail },
                { "Other", PhoneNumberType.Other }
            };

        public ContactEditForm()
        {
            captionFont = new Font(FontHelper.Instance, 15.0F, FontStyle.Bold);
            InitializeComponent2();
            // ApplyMaxLengths runs after both initializers because it sets properties on the text
            // boxes and combos they create.
            InitializeComponent();
            ApplyMaxLengths();
        }

        private bool IsDefault
        {
            get
            {
                return isPrimary;
            }
            set
            {
                // Returns early when the value is unchanged, so the icon image is only replaced on
                // a real change. Since isPrimary starts false, setting false on a new form leaves
                // the icon as it was.
                if (isPrimary == value)
                {
                    return;
                }
                isPrimary = value;
                primaryIcon.Image = isPrimary ? Resources._CHECKED : Resources._UNCHECKED;
            }
        }


        private void ApplyMaxLengths()
        {
            firstNameBox.MaxLength = ContactUtils.MaxNameFieldLength;
            lastNameBox.MaxLength = ContactUtils.MaxNameFieldLength;
            companyBox.MaxLength = ContactUtils.MaxNameFieldLength;
            emailBox.MaxLength = ContactUtils.MaxNameFieldLength;
            noteBox.MaxLength = ContactUtils.MaxNameFieldLength;
            // The prefix uses its own shorter-field limit; every other field gets the name-field
            // limit.
            prefixCombo.MaxLength = ContactUtils.MaxPrefixSuffixFieldLength;
            countryCombo.MaxLength = ContactUtils.MaxNameFieldLength;
        }

        public void PopulateFrom( CommonContactFormat contact )
        {
            prefixCombo.Text = contact.Prefix;
            firstNameBox.Text = contact.FirstName;
            lastNameBox.Text = contact.LastName;
            companyBox.Text = contact.Organization;
            countryCombo.Text = contact.Location();
            noteBox.Text = contact.Note();
            emailBox.Text = contact.Email();
            IsDefault = contact.IsFavorite;

            // Removes any rows left from an earlier call so the numbers are not appended twice.
            ClearPhoneNumbers();
            var personalNum = contact.DefaultNumber;
            // Layout is suspended while rows are added so the table is not laid out again for each
            // row. ResumeLayout(false) ends the suspension without forcing an immediate layout
            // pass.
            phoneNumbersLayout.SuspendLayout();
            foreach (var number in contact.PhoneNumbers.Where(n => n.Type != PhoneNumberType.SipAddress))
            {
                AppendRowToList();
                var lastRow = phoneEntries.Last();
                // The row is checked when it matches the contact's DefaultNumber, so a duplicate
                // of that number would check more than one row.
                lastRow.IsChecked = ContactPhoneNumberUtils.SameNumber(personalNum, number);
                lastRow.Number = number.PhoneNumber;
                // Only Other uses the contact's own label. Other types show the enum name, for
                // example Mobile shows "Mobile".
                lastRow.TypeText = number.Type == PhoneNumberType.Other ? number.Label : number.Type.ToString();
            }

            UpdateHeaderLabel();
            UpdateLastEntryFlag();
            ResizeForRows();
            phoneNumbersLayout.ResumeLayout(false);


            // A null Image or null Bytes becomes an empty array, so a contact without a picture
            // takes the ClearPhoto branch.
            var bytes = (contact.Image?.Bytes ?? new byte[0]).ToArray();

            if (!bytes.Any())
            {
                ClearPhoto();
            }
            else
            {
                LoadPhoto( bytes );
            }
        }


        private void ClearPhoneNumbers()
        {
            foreach ( var row in phoneEntries )
            {
                row.DisposeControls();
            }

            phoneEntries.Clear();

            //remove extra controls if they aren't gone already
            while ( phoneNumbersLayout.RowCount > PhotoSize )
            {
                var tlp = phoneNumbersLayout;
                tlp.RowCount--;
            }
        }

        private void UpdateLastEntryFlag()
        {
            var change = phoneEntries.FirstOrDefault();
            if (change == null)
            {
                return;
            }

            // Only the first entry is updated. Its remove label is shown only when there are two
            // or more rows, so a single remaining row cannot be removed.
            change.RemoveLabelVisible = phoneEntries.Count > 1;
        }

        private void ClearPhoto()
        {
            photoBox.Image = Resources.Contact_media;
            removePhotoLink.Text = "Choose picture...";
            changePhotoLink.Visible = true;
            // A null photoBytes means no photo is stored.
            photoBytes = null;
        }

        private void LoadPhoto( byte[] bytes )
        {
            try
            {
                // If the bytes cannot be converted, the failure is only traced and the previous
                // image stays in photoBox.
                photoBox.Image = (Bitmap)new ImageConverter().ConvertFrom( bytes );
            }
            catch ( Exception )
            {
                Trace.Instance.Out( "An error occurred while trying to view your personal contact." );
            }

            removePhotoLink.Text = "Change picture...";
            changePhotoLink.Visible = true;

            // Runs even when conversion failed. ToArray stores a copy, so later changes to the
            // caller's array do not affect the saved photo.
            photoBytes = bytes.ToArray();
        }
    }
}
