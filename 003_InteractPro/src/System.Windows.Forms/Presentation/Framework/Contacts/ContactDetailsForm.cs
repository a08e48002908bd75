/*
 * Shows one contact in a dialog: its name, a favorite image toggled by clicking, a
 * notify-when-parked checkbox and a table of phone numbers in which each row has a default
 * checkbox. The constructor creates the fonts, then the designer controls, then restyles them in
 * InitializeUI, and only then fills them from the contact, because each step uses what the earlier
 * ones created. Each phone row is a ContactRow whose checkbox change calls back into
 * DefaultCheckedChanged. That method records the row's number in NumberToUse and unchecks every
 * other row. After the dialog closes, callers read NumberToUse, IsFavoriteSet, IsNotifyMeOnParkSet
 * and EditClicked.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// Shows a ContactControlProxy as a floating window with multiple numbers/types, plus editing buttons 
    /// </summary>
    public partial class ContactDetailsForm : BrandedForm
    {
        /// <summary>
        /// The width of the Contact Name label.
        /// </summary>
        private const int NameWidth = 337;
        /// <summary>
        /// The width of each phone number and type block in the form.
        /// </summary>
        private const int NumberWidth = 237;
        /// <summary>
        /// The height of each phone number and type block in the form.
        /// </summary>
        private const int NumberHeight = 25;

        #region Fonts 

        /// <summary>
        /// All four fonts are created in the constructor before InitializeComponent runs.
        /// InitializeUI then puts them on the designer controls in place of the designer fonts, and
        /// CreateLabel gives numberFont to every number-row label.
        /// </summary>
        private readonly Font buttonFont;
        private readonly Font contactNameFont;
        private readonly Font numberFont;
        private readonly Font typeFont;

        #endregion // Fonts 

        #region Contact Details

        /// <summary>
        /// Phone numbers in the same order as numberRows. DefaultCheckedChanged reads both lists at
        /// rowIndex - 1, so entry i here must be the number shown in numberRows[i].
        /// </summary>
        private List<ReadonlyContactPhoneNumberData> allNumbers;

        /// <summary>
        /// Re-entrancy guard for DefaultCheckedChanged. While it unchecks other rows, their own
        /// change events arrive there too and must be ignored, so that they don't overwrite
        /// NumberToUse.
        /// </summary>
        private bool updatingRadioButtons;

        /// <summary>
        /// Backing field for IsFavorite; IsFavoriteSet reads it directly.
        /// </summary>
        private bool isFavorite;

        /// <summary>
        /// Read only when a row checkbox is created, so changing it afterwards doesn't enable or
        /// disable rows that already exist.
        /// </summary>
        private bool isReadOnly;
        /// <summary>
        /// Data rows in table order: numberRows[i] sits in table row i + 1, because row 0 of
        /// OptionsFlowLayoutPanel holds the headings.
        /// </summary>
        private readonly List<ContactRow> numberRows = new List<ContactRow>();
        /// <summary>
        /// Passed to PhoneNumberFormatter.FormatNumber whenever a number is turned into display
        /// text.
        /// </summary>
        private readonly string externalPrefix;

        #endregion // Contact Details

        #region Constructor

        /// <summary>
        /// Creates a new ContactDetailsForm from the given contact.
        /// </summary>
        /// <param name="proxy">The contact to create this form from.</param>
        /// <param name="externalPrefix">The prefsix necessary to make an external call.</param>
        public ContactDetailsForm(ContactControlProxy proxy, string externalPrefix)
        {
            this.externalPrefix = externalPrefix;
            this.buttonFont = FontHelper.Instance.CreateFont(FontStyle.Bold | FontStyle.Regular, 14);
            this.contactNameFont = FontHelper.Instance.CreateFont(FontStyle.Bold | FontStyle.Regular, 16);
            this.numberFont = FontHelper.Instance.CreateFont(FontStyle.Bold | FontStyle.Regular, 12);
            this.typeFont = FontHelper.Instance.CreateFont(FontStyle.Bold | FontStyle.Regular, 13);

            // Controls must exist before InitializeUI styles them, and both steps must finish
            // before the contact is loaded into those controls.
            this.InitializeComponent();
            this.InitializeUI();
            this.PopulateUIUsingContact(proxy);
        }

        #endregion // Constructor

        /// <summary>
        /// The number of number/type rows needed to display this contact.
        /// </summary>
        private int NumberRowCount => this.numberRows.Count + 1;

        /// <summary>
        /// The number to use when calling this Contact.
        /// </summary>
        public ReadonlyContactPhoneNumberData NumberToUse { get; private set; }

        /// <summary>
        /// If the contact is marked as a favorite.
        /// </summary>
        public bool IsFavoriteSet => this.isFavorite;

        /// <summary>
        /// If Notify Me when parked is checked or not.
        /// </summary>
        public bool IsNotifyMeOnParkSet => this.IsNotifyMeOnPark;
        /// <summary>
        /// If the Edit button was clicked to edit the contact.
        /// </summary>
        public bool EditClicked { get; private set; }

        /// <summary>
        /// Setting this both stores the flag and swaps the picture box image. Equal values return
        /// early, so the image isn't reassigned.
        /// </summary>
        private bool IsFavorite
        {
            get { return this.isFavorite; }
            set
            {
                if (this.isFavorite == value)
                {
                    return;
                }

                this.isFavorite = value;
                this.favoiteImagePicBox.Image = this.isFavorite ? Resources.FavoriteSelected : Resources.FavoriteNotSelected;
            }
        }

        /// <summary>
        /// If Notify Me when parked is checked or not.
        /// </summary>
        private bool IsNotifyMeOnPark
        {
            // There is no separate field: the value lives only in the NotifyMe checkbox, so
            // IsNotifyMeOnParkSet reports whatever the user left checked.
            get { return this.NotifyMe.Checked; }
            set { this.NotifyMe.Checked = value; }
        }

        /// <summary>
        /// Builds one display string for a number. With no phone number, only the formatted label
        /// is returned. Otherwise the raw label is followed by a slash and the formatted number in
        /// parentheses, e.g. label "Home" gives "Home/(" + formatted number + ")".
        /// </summary>
        private string ConvertNumberToNameText(ReadonlyContactPhoneNumberData number)
        {
            if (string.IsNullOrEmpty(number.PhoneNumber))
            {
                return PhoneNumberFormatter.FormatName(number.Label);
            }

            return number.Label + "/(" + PhoneNumberFormatter.FormatNumber(number.PhoneNumber, this.externalPrefix) + ")";
        }

        /// <summary>
        /// Runs once after InitializeComponent. It replaces designer fonts and literal texts with
        /// the shared fonts and Strings values, sets colors and images, and wires the edit and
        /// favorite click handlers.
        /// </summary>
        private void InitializeUI()
        {
            this.ContactNameLabel.Font = this.contactNameFont;
            this.FavoriteLabel.Font = this.typeFont;
            this.labelX1.Font = this.numberFont;
            this.typeLabel.Font = this.typeFont;
            this.numberLabel.Font = this.typeFont;
            this.defaultLabel.Font = this.typeFont;
            this.NotifyMeActionLabel.Font = this.typeFont;

            this.editContactButton.Font = this.buttonFont;
            this.cancelButton.Font = this.buttonFont;
            this.editContactButton.Font = this.buttonFont;

            this.editContactButton.Text = Strings.Edit;
            this.cancelButton.Text = Strings.Cancel;
            this.FavoriteLabel.Text = Strings.Favorite;
            this.typeLabel.Text = Strings.Type;
            this.numberLabel.Text = Strings.Number;
            this.defaultLabel.Text = Strings.Default;
            this.NotifyMeActionLabel.Text = Strings.NotifyMeWhenParked;

            this.favoiteImagePicBox.Image = Resources.FavoriteNotSelected;
            this.favoiteImagePicBox.Cursor = Cursors.Hand;

            this.NotifyMePictureBox.Image = Resources.EditButton;

            this.Text = Strings.ContactDetailsTitle;

            this.buttonFlowLayoutPanel.BackColor = Colors.FormBackground;
            this.BackColor = Colors.ControlAccent;

            this.ContactNameLabel.ForeColor = Colors.FormForeground;
            this.FavoriteLabel.ForeColor = this.labelX1.ForeColor =
                this.typeLabel.ForeColor = this.numberLabel.ForeColor = this.defaultLabel.ForeColor = Colors.MetroGray;

            this.NotifyMeActionLabel.ForeColor = Colors.MetroGray;

            this.editContactButton.Click += this.EditButtonClickHandler;
            this.favoiteImagePicBox.Click += this.FavoriteClickHandler;
        }

        void FavoriteClickHandler(object sender, EventArgs e)
        {
            // Toggles through the IsFavorite setter so the image follows the new value.
            this.IsFavorite = !this.IsFavorite;
        }
        #region Number rows

        /// <summary>
        /// The row is placed at NumberRowCount before it joins numberRows, so it lands one past the
        /// last data row. With an empty list NumberRowCount is 1, so the first number goes to table
        /// row 1, under the headings.
        /// </summary>
        private void AddNumberRow()
        {
            var row = this.CreateNumberRow();
            row.AddToTable(this.NumberRowCount, this.OptionsFlowLayoutPanel);
            this.numberRows.Add(row);
        }

        /// <summary>
        /// Resizes the tables and the form to fit the current rows. With three numbers
        /// NumberRowCount is 4, so the options table needs 4 * 25 = 100 px. From the designer
        /// height of 27 the growth is 73, and the outer table grows by the same 73.
        /// </summary>
        private void EnsureTableHeight()
        {
            // one row of NumberHeight per number (and the headings), the table below the brand strip, the buttons below the table
            int growth = this.NumberRowCount * NumberHeight - this.OptionsFlowLayoutPanel.Height;
            this.OptionsFlowLayoutPanel.RowCount = this.NumberRowCount;
            // The first column is widened when needed to fit the Default heading plus its margins,
            // but is never narrowed.
            this.OptionsFlowLayoutPanel.ColumnStyles[0].Width = Math.Max(this.OptionsFlowLayoutPanel.ColumnStyles[0].Width, this.defaultLabel.GetPreferredSize(Size.Empty).Width + this.defaultLabel.Margin.Horizontal);
            this.OptionsFlowLayoutPanel.Height += growth;
            this.TableLayoutPanel.Height += growth;
            // Placed directly below the branding panel, whatever its designer location was.
            this.TableLayoutPanel.Top = this.brandingPanel.Bottom;
            // wide enough for the longest type or number (their columns take 40% and 60% of the table)
            int wider = Math.Max(0, this.OptionsFlowLayoutPanel.Controls.OfType<LabelX>().Max(l => l.PreferredWidth - l.Width) * 5 / 2);
            this.TableLayoutPanel.Width += wider;
            this.OptionsFlowLayoutPanel.Width += wider;
            // The height is the table bottom plus the button panel, but never less than 256; the
            // width grows by the same amount as the tables.
            this.ClientSize = new Size(this.ClientSize.Width + wider, Math.Max(256, this.TableLayoutPanel.Bottom + this.buttonFlowLayoutPanel.Height));
        }

        /// <summary>
        /// Creates a row's three controls and points its checkbox callback at
        /// DefaultCheckedChanged. The row isn't in the table until AddToTable runs.
        /// </summary>
        private ContactRow CreateNumberRow()
        {
            var control = this.CreateRadioButtonForRow();
            var phoneNumberLabel = this.CreateLabel();
            var phoneTypeLabel = this.CreateLabel();

            var row = new ContactRow(control, phoneNumberLabel, phoneTypeLabel);

            row.DefaultCheckedAction = this.DefaultCheckedChanged;

            return row;
        }

        /// <summary>
        /// Receives the 1-based table row whose checkbox changed, so rowIndex must be at least 1.
        /// Checking a row makes its number NumberToUse; unchecking it sets NumberToUse to null.
        /// Either way every other row is then unchecked, and the flag makes the events raised by
        /// those unchecks return at once.
        /// </summary>
        private void DefaultCheckedChanged(int rowIndex)
        {
            if (this.updatingRadioButtons)
            {
                return;
            }

            this.updatingRadioButtons = true;

            this.NumberToUse = this.numberRows[rowIndex - 1].Checked ? this.allNumbers[rowIndex- 1] : null;

            this.UpdateDefaultRadioButtonsFrom(rowIndex);

            this.updatingRadioButtons = false;
        }

        /// <summary>
        /// Unchecks every row except the one at rowIndex - 1. It runs with updatingRadioButtons
        /// set, so the unchecks don't re-enter DefaultCheckedChanged.
        /// </summary>
        private void UpdateDefaultRadioButtonsFrom(int rowIndex)
        {
            for (int counter = 0; counter < this.numberRows.Count; counter++)
            {
                if (counter == rowIndex - 1)
                {
                    continue; // the current one is updated already, so skip it
                }

                this.numberRows[counter].Checked = false; // all the other rows must be unchecked to be sure
            }
        }

        /// <summary>
        /// A checkbox that acts as one member of a radio-like group. The single-selection rule
        /// comes from DefaultCheckedChanged, not from the control.
        /// </summary>
        private CheckBoxX CreateRadioButtonForRow()
        {
            return new CheckBoxX
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Size = new Size(16, 16),
                Style = eDotNetBarStyle.VS2005,
                Enabled = !this.isReadOnly,
                BackgroundStyle =
                {
                    CornerType = eCornerType.Rectangular,
                },
            };
        }

        /// <summary>
        /// Every row label gets the number font and the same gray as the headings.
        /// </summary>
        private LabelX CreateLabel()
        {
            return new LabelX
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Font = this.numberFont,
                Style = eDotNetBarStyle.VS2005,
                ForeColor = Colors.MetroGray,
                AutoSize = true,
                TextLineAlignment = StringAlignment.Center,
                FontBold = true,
            };
        }

        #endregion // Number rows

        #region Dialog appearance

        /// <summary>
        /// Closes the dialog with OK and leaves EditClicked as it is.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        private void EditButtonClickHandler(object sender, EventArgs e)
        {
            // Only this handler sets EditClicked, which lets a caller tell an edit request apart
            // from other OK results.
            this.EditClicked = true;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        #endregion // Dialog appearance

        #region Initial configuration
        /// <summary>
        /// Disposes the designer container when called through Dispose(); the base class handles
        /// the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the designer layout. The outer table has three columns and seven rows.
        /// OptionsFlowLayoutPanel has four columns (default checkbox, a 40% column, a 60% column,
        /// 20 px spare) and sixteen equal rows. Its headings sit in row 0, and data rows are added
        /// from row 1 by ContactRow.AddToTable.
        /// </summary>
        private void InitializeComponent()
        {
            this.TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.NotifyMePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.NotifyMe = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.NotifyMePictureBox = new System.Windows.Forms.PictureBox();
            this.NotifyMeActionLabel = new System.Windows.Forms.Label();
            this.FavoriteSeparator = new SettingsSeparator();
            this.OptionsFlowLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.numberLabel = new DevComponents.DotNetBar.LabelX();
            this.typeLabel = new DevComponents.DotNetBar.LabelX();
            this.defaultLabel = new DevComponents.DotNetBar.LabelX();
            this.FavoriteLabel = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.ContactNameLabel = new DevComponents.DotNetBar.LabelX();
            this.favoiteImagePicBox = new System.Windows.Forms.PictureBox();
            this.EditContactPictureBox = new ContactAvatar();
            this.buttonFlowLayoutPanel = new System.Windows.Forms.Panel();
            this.editContactButton = new MetroUIButtonX();
            this.cancelButton = new MetroUIButtonX();
            this.TableLayoutPanel.SuspendLayout();
            this.NotifyMePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NotifyMePictureBox)).BeginInit();
            this.OptionsFlowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.favoiteImagePicBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EditContactPictureBox)).BeginInit();
            this.buttonFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // brandingPanel
            // 
            this.brandingPanel.Size = new System.Drawing.Size(352, 70);
            // 
            // TableLayoutPanel
            // 
            this.TableLayoutPanel.ColumnCount = 3;
            this.TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.TableLayoutPanel.Controls.Add(this.NotifyMePanel, 0, 6);
            this.TableLayoutPanel.Controls.Add(this.FavoriteSeparator, 0, 3);
            this.TableLayoutPanel.Controls.Add(this.OptionsFlowLayoutPanel, 0, 5);
            this.TableLayoutPanel.Controls.Add(this.FavoriteLabel, 0, 2);
            this.TableLayoutPanel.Controls.Add(this.labelX1, 0, 4);
            this.TableLayoutPanel.Controls.Add(this.ContactNameLabel, 0, 0);
            this.TableLayoutPanel.Controls.Add(this.favoiteImagePicBox, 2, 2);
            this.TableLayoutPanel.Controls.Add(this.EditContactPictureBox, 1, 0);
            this.TableLayoutPanel.Location = new System.Drawing.Point(12, 10);
            this.TableLayoutPanel.Name = "TableLayoutPanel";
            this.TableLayoutPanel.RowCount = 7;
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 28F));
            this.TableLayoutPanel.Size = new System.Drawing.Size(326, 326);
            this.TableLayoutPanel.TabIndex = 0;
            // 
            // NotifyMePanel
            // 
            this.TableLayoutPanel.SetColumnSpan(this.NotifyMePanel, 3);
            this.NotifyMePanel.Controls.Add(this.NotifyMe);
            this.NotifyMePanel.Controls.Add(this.NotifyMePictureBox);
            this.NotifyMePanel.Controls.Add(this.NotifyMeActionLabel);
            this.NotifyMePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.NotifyMePanel.Location = new System.Drawing.Point(3, 258);
            this.NotifyMePanel.Name = "NotifyMePanel";
            this.NotifyMePanel.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.NotifyMePanel.Size = new System.Drawing.Size(320, 23);
            this.NotifyMePanel.TabIndex = 43;
            // 
            // NotifyMe
            // 
            this.NotifyMe.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.NotifyMe.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.NotifyMe.FocusCuesEnabled = false;
            this.NotifyMe.ForeColor = System.Drawing.Color.Black;
            this.NotifyMe.Location = new System.Drawing.Point(8, 8);
            this.NotifyMe.Name = "NotifyMe";
            this.NotifyMe.Size = new System.Drawing.Size(16, 16);
            this.NotifyMe.TabIndex = 0;
            // 
            // NotifyMePictureBox
            // 
            this.NotifyMePictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.NotifyMePictureBox.Location = new System.Drawing.Point(30, 5);
            this.NotifyMePictureBox.Name = "NotifyMePictureBox";
            this.NotifyMePictureBox.Size = new System.Drawing.Size(16, 16);
            this.NotifyMePictureBox.TabIndex = 1;
            this.NotifyMePictureBox.TabStop = false;
            // 
            // NotifyMeActionLabel
            // 
            this.NotifyMeActionLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.NotifyMeActionLabel.AutoSize = true;
            this.NotifyMeActionLabel.Location = new System.Drawing.Point(52, 6);
            this.NotifyMeActionLabel.Name = "NotifyMeActionLabel";
            this.NotifyMeActionLabel.Size = new System.Drawing.Size(107, 13);
            this.NotifyMeActionLabel.TabIndex = 2;
            this.NotifyMeActionLabel.Text = "Notify me when parked";
            this.NotifyMeActionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FavoriteSeparator
            // 
            this.FavoriteSeparator.BackColor = System.Drawing.Color.Transparent;
            this.TableLayoutPanel.SetColumnSpan(this.FavoriteSeparator, 3);
            this.FavoriteSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FavoriteSeparator.LinePadding = 5;
            this.FavoriteSeparator.LineThickness = 1;
            this.FavoriteSeparator.Location = new System.Drawing.Point(3, 116);
            this.FavoriteSeparator.Name = "FavoriteSeparator";
            this.FavoriteSeparator.Size = new System.Drawing.Size(320, 33);
            this.FavoriteSeparator.TabIndex = 40;
            // 
            // OptionsFlowLayoutPanel
            // 
            this.OptionsFlowLayoutPanel.ColumnCount = 4;
            this.TableLayoutPanel.SetColumnSpan(this.OptionsFlowLayoutPanel, 3);
            this.OptionsFlowLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.OptionsFlowLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.OptionsFlowLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.OptionsFlowLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.OptionsFlowLayoutPanel.Controls.Add(this.numberLabel, 2, 0);
            this.OptionsFlowLayoutPanel.Controls.Add(this.typeLabel, 1, 0);
            this.OptionsFlowLayoutPanel.Controls.Add(this.defaultLabel, 0, 0);
            this.OptionsFlowLayoutPanel.Location = new System.Drawing.Point(3, 58);
            this.OptionsFlowLayoutPanel.Name = "OptionsFlowLayoutPanel";
            this.OptionsFlowLayoutPanel.RowCount = 16;
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.25F));
            this.OptionsFlowLayoutPanel.Size = new System.Drawing.Size(320, 27);
            this.OptionsFlowLayoutPanel.TabIndex = 21;
            // 
            // numberLabel
            // 
            this.numberLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.numberLabel.AutoSize = true;
            this.numberLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.numberLabel.Location = new System.Drawing.Point(110, 23);
            this.numberLabel.Name = "numberLabel";
            this.numberLabel.Size = new System.Drawing.Size(47, 20);
            this.numberLabel.TabIndex = 24;
            this.numberLabel.Text = "Number";
            // 
            // typeLabel
            // 
            this.typeLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.typeLabel.AutoSize = true;
            this.typeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.typeLabel.Location = new System.Drawing.Point(46, 0);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(25, 20);
            this.typeLabel.TabIndex = 25;
            this.typeLabel.Text = "Type";
            // 
            // defaultLabel
            // 
            this.defaultLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.defaultLabel.AutoSize = true;
            this.defaultLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.defaultLabel.Location = new System.Drawing.Point(3, 2);
            this.defaultLabel.Name = "defaultLabel";
            this.defaultLabel.Size = new System.Drawing.Size(44, 21);
            this.defaultLabel.TabIndex = 26;
            this.defaultLabel.Text = "Default";
            // 
            // FavoriteLabel
            // 
            this.FavoriteLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.TableLayoutPanel.SetColumnSpan(this.FavoriteLabel, 2);
            this.FavoriteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FavoriteLabel.Location = new System.Drawing.Point(3, 91);
            this.FavoriteLabel.Name = "FavoriteLabel";
            this.FavoriteLabel.Size = new System.Drawing.Size(320, 22);
            this.FavoriteLabel.TabIndex = 35;
            this.FavoriteLabel.Text = "Favorite:";
            this.FavoriteLabel.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.TableLayoutPanel.SetColumnSpan(this.labelX1, 3);
            this.labelX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelX1.FontBold = true;
            this.labelX1.Location = new System.Drawing.Point(3, 27);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(320, 25);
            this.labelX1.TabIndex = 27;
            this.labelX1.Text = "Phone Options";
            this.labelX1.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // ContactNameLabel
            // 
            this.ContactNameLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.ContactNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContactNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ContactNameLabel.FontBold = true;
            this.ContactNameLabel.Location = new System.Drawing.Point(3, 6);
            this.ContactNameLabel.Name = "ContactNameLabel";
            this.ContactNameLabel.Size = new System.Drawing.Size(320, 26);
            this.ContactNameLabel.TabIndex = 29;
            this.ContactNameLabel.Text = "Contact Name";
            this.ContactNameLabel.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // favoiteImagePicBox
            // 
            this.favoiteImagePicBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.favoiteImagePicBox.Location = new System.Drawing.Point(159, 89);
            this.favoiteImagePicBox.Name = "favoiteImagePicBox";
            this.favoiteImagePicBox.Size = new System.Drawing.Size(24, 24);
            this.favoiteImagePicBox.TabIndex = 36;
            this.favoiteImagePicBox.TabStop = false;
            // 
            // EditContactPictureBox
            // 
            this.EditContactPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EditContactPictureBox.Location = new System.Drawing.Point(289, 119);
            this.EditContactPictureBox.Name = "EditContactPictureBox";
            this.TableLayoutPanel.SetRowSpan(this.EditContactPictureBox, 2);
            this.EditContactPictureBox.Size = new System.Drawing.Size(24, 22);
            this.EditContactPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.EditContactPictureBox.TabIndex = 39;
            this.EditContactPictureBox.TabStop = false;
            // 
            // buttonFlowLayoutPanel
            // 
            this.buttonFlowLayoutPanel.Controls.Add(this.editContactButton);
            this.buttonFlowLayoutPanel.Controls.Add(this.cancelButton);
            this.buttonFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonFlowLayoutPanel.Location = new System.Drawing.Point(0, 394);
            this.buttonFlowLayoutPanel.Name = "buttonFlowLayoutPanel";
            this.buttonFlowLayoutPanel.Size = new System.Drawing.Size(350, 58);
            this.buttonFlowLayoutPanel.TabIndex = 43;
            // 
            // editContactButton
            // 
            this.editContactButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.editContactButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.editContactButton.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.editContactButton.FocusCuesEnabled = false;
            this.editContactButton.Font = new System.Drawing.Font("Segoe UI", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.editContactButton.ImageFixedSize = new System.Drawing.Size(32, 32);
            this.editContactButton.Location = new System.Drawing.Point(180, 12);
            this.editContactButton.Name = "editContactButton";
            this.editContactButton.Size = new System.Drawing.Size(150, 33);
            this.editContactButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Visio2007;
            this.editContactButton.TabIndex = 10;
            this.editContactButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FocusCuesEnabled = false;
            this.cancelButton.Font = new System.Drawing.Font("Segoe UI", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.ImageFixedSize = new System.Drawing.Size(32, 32);
            this.cancelButton.Location = new System.Drawing.Point(24, 12);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(150, 33);
            this.cancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Visio2007;
            this.cancelButton.TabIndex = 9;
            // 
            // ContactDetailsForm
            // 
            this.AcceptButton = this.cancelButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.ClientSize = new System.Drawing.Size(350, 326);
            this.ControlBox = true;
            this.Controls.Add(this.buttonFlowLayoutPanel);
            this.Controls.Add(this.TableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ContactDetailsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Contact Details";
            this.Controls.SetChildIndex(this.TableLayoutPanel, 0);
            this.Controls.SetChildIndex(this.buttonFlowLayoutPanel, 0);
            this.Controls.SetChildIndex(this.brandingPanel, 0);
            this.TableLayoutPanel.ResumeLayout(false);
            this.NotifyMePanel.ResumeLayout(false);
            this.NotifyMePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NotifyMePictureBox)).EndInit();
            this.OptionsFlowLayoutPanel.ResumeLayout(false);
            this.OptionsFlowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.favoiteImagePicBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EditContactPictureBox)).EndInit();
            this.buttonFlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel;
        private LabelX defaultLabel;
        private System.Windows.Forms.TableLayoutPanel OptionsFlowLayoutPanel;
        private LabelX numberLabel;
        private LabelX typeLabel;
        private LabelX labelX1;
        private LabelX ContactNameLabel;
        private SettingsSeparator FavoriteSeparator;
        private LabelX FavoriteLabel;
        private System.Windows.Forms.PictureBox favoiteImagePicBox;
        private ContactAvatar EditContactPictureBox;

        private System.Windows.Forms.FlowLayoutPanel NotifyMePanel;
        private CheckBoxX NotifyMe;
        private System.Windows.Forms.PictureBox NotifyMePictureBox;
        private System.Windows.Forms.Label NotifyMeActionLabel;
        private System.Windows.Forms.Panel buttonFlowLayoutPanel;
        private MetroUIButtonX cancelButton;
        private MetroUIButtonX editContactButton;

        #endregion // Initial configuration

        /// <summary>
        /// One phone row: a default checkbox plus two labels. It remembers the table row it
        /// occupies, so it can report that row on check changes and be moved rather than added
        /// twice.
        /// </summary>
        private class ContactRow
        {
            private readonly CheckBoxX checkBox;
            private readonly LabelX typeControl;
            private readonly LabelX numberControl;
            /// <summary>
            /// 0 means the row is not yet placed, since data rows start at 1. Until AddToTable
            /// runs, the callback would receive 0, which DefaultCheckedChanged can't use, so rows
            /// must be placed before their checkbox changes.
            /// </summary>
            private int rowIndex;
            private Action<int> defaultCheckedAction;

            public ContactRow(CheckBoxX checkBox, LabelX typeControl, LabelX numberControl)
            {
                this.checkBox = checkBox;
                this.typeControl = typeControl;
                this.numberControl = numberControl;

                // Subscribed once here, so each checkbox change passes the current rowIndex to the
                // callback.
                this.checkBox.CheckValueChanged += this.CheckBox_CheckedChanged;
            }

            public bool Checked
            {
                get
                {
                    return this.checkBox.Checked;
                }

                set
                {
                    this.checkBox.Checked = value;
                }
            }

            public string Type
            {
                set
                {
                    // Shows the key of the first ContactEditForm.TypeMap entry whose value prints
                    // as the given text. With no match, the text is shown as is.
                    this.typeControl.Text = ContactEditForm.TypeMap.Any(kv => kv.Value.ToString() == value)
                        ? ContactEditForm.TypeMap.First(kv => kv.Value.ToString() == value).Key
                        : value;
                }
            }

            public string Number
            {
                set
                {
                    this.numberControl.Text = value;
                }
            }

            public Action<int> DefaultCheckedAction
            {
                private get
                {
                    return this.defaultCheckedAction;
                }

                set
                {
                    this.defaultCheckedAction = value;
                }
            }

            private void CheckBox_CheckedChanged(object sender, EventArgs e)
            {
                // With no callback set, the change is ignored.
                this.defaultCheckedAction?.Invoke(this.rowIndex);
            }

            /// <summary>
            /// Places the row's three controls in columns 0 to 2 of rowCount, the 1-based table
            /// row. A row already at that position is left alone. A row placed elsewhere is moved
            /// with SetCellPosition, so its controls aren't added to the table twice; e.g. a row at
            /// 2 asked for 3 moves all three controls to row 3.
            /// </summary>
            public void AddToTable(int rowCount, TableLayoutPanel tableLayoutPanel)
            {
                if (this.rowIndex == rowCount)
                {
                    return; // already been added
                }

                // if this row has ever been set before, move it instead of adding it again
                if (this.rowIndex > 0)
                {
                    tableLayoutPanel.SetCellPosition(this.checkBox, new TableLayoutPanelCellPosition(0, rowCount));
                    tableLayoutPanel.SetCellPosition(this.typeControl, new TableLayoutPanelCellPosition(1, rowCount));
                    tableLayoutPanel.SetCellPosition(this.numberControl, new TableLayoutPanelCellPosition(2, rowCount));
                }
                else
                {
                    tableLayoutPanel.Controls.Add(this.checkBox, 0, rowCount);
                    tableLayoutPanel.Controls.Add(this.typeControl, 1, rowCount);
                    tableLayoutPanel.Controls.Add(this.numberControl, 2, rowCount);
                }

                this.rowIndex = rowCount;
            }
        }
    }
}
