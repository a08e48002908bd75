/*
 * Shows one contact source account as a row in a WinForms list: its name, type text, a status
 * label, a "from device" line and edit and share links. Setting Account refills the labels on the
 * UI thread through UpdateValues. Clicks on the two links raise EditClicked or ShareFromClicked
 * with the account's Id, so Account must be set before the row can be clicked. AccountProvider
 * subscribes the control to the provider's OutlookStatusChanged event, and the Disposed handler
 * removes that subscription. Subclasses change behaviour by overriding IsForeign,
 * UpdateFromDeviceItemVisibility and OnOutlookStatusChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Singletons;

// ReSharper disable once CheckNamespace
namespace Fensatix.Interact.UI
{
    public class ForeignAccountListingControl : UserControl
    {
        #region Event Declarations

        /// <summary>
        /// Carries Account.Id, not the row's position in the list; ShareFromClicked passes the same
        /// value.
        /// </summary>
        public event EventHandler<int> EditClicked;
        public event EventHandler<int> ShareFromClicked;

        #endregion Event Declarations

        #region Private Members

        private ReadonlySourceAccountData _account;
        private ContactSourceAccountProvider _outlookProvider;

        private IContainer components;
        private DevComponents.DotNetBar.LabelX labelXAccountName;
        private TableLayoutPanel tableLayoutPanelMain;
        private DevComponents.DotNetBar.LabelX labelXAccountType;
        private DevComponents.DotNetBar.LabelX labelXAccountStatus;
        private ClickableLabel linkLabelXEditDetails;
        protected ClickableLabel btnShareFrom;
        protected DevComponents.DotNetBar.LabelX lblFromDevice;
        private Panel panelBottom;
        private SettingsSeparator settingsSeparatorTop;
        private Panel panelTop;
        private Panel panelAccountType;
        private Panel panelSpacer;
        private TableLayoutPanel tableLayoutPanelAvailability;
        private PictureBox pictureBoxAvailability;
        protected Panel panelAvailabilityInfo;
        protected DevComponents.DotNetBar.LabelX lblAvailabilityInfo;

        #endregion Private Members

        #region Construction

        public ForeignAccountListingControl()
        {
            InitializeComponent();
            // Height follows panelBottom.Top, so the control ends where the bottom panel starts;
            // this handler keeps that true after later relayouts, and the assignment just below
            // sets it once now.
            panelBottom.LocationChanged += HandlePanelBottomLocationChanged;
            // Whenever the type text changes width, the status label is moved so it keeps
            // following the type label.
            labelXAccountType.SizeChanged += HandleLabelXForeignUserSizeChanged;

            // mmm heights
            Height = panelBottom.Top;
            labelXAccountName.ForeColor = ThemeSupport.LabelTextColor;
            labelXAccountType.ForeColor = ThemeSupport.LabelTextColor;
            lblFromDevice.ForeColor = ThemeSupport.GRAY_80;
            labelXAccountStatus.ForeColor = ThemeSupport.FensatixRed;

            // mmm fonts
            var commonFont = FontHelper.Instance.CreateFont(
                (FontStyle)EmbeddedBinaryReader.ReadInt32(884), EmbeddedBinaryReader.ReadSingle(888));

            labelXAccountName.Font = FontHelper.Instance.CreateFont(
                (FontStyle)EmbeddedBinaryReader.ReadInt32(892), EmbeddedBinaryReader.ReadSingle(896));

            labelXAccountType.Font = commonFont;
            labelXAccountStatus.Font = commonFont;

            lblFromDevice.Font = FontHelper.Instance.CreateFont(
                (FontStyle)EmbeddedBinaryReader.ReadInt32(900), EmbeddedBinaryReader.ReadSingle(904));

            // The edit and share links share one font instance with the type and status labels.
            linkLabelXEditDetails.Font = commonFont;
            btnShareFrom.Font = commonFont;

            // mmm text content
            linkLabelXEditDetails.Text = Language.strMenuBool_Edit;
            // Only a default; UpdateValues replaces the edit link's text once an account is set.
            btnShareFrom.Text = Language.EditDetailsDialog_share_from_other_device;
            labelXAccountStatus.Text = Language.strError;
            Helper.HandleMouse(linkLabelXEditDetails, OnLinkLabelXEditDetailsLinkClicked);
            Helper.HandleMouse(btnShareFrom, BtnShareFromOnClick);
            // Removes the provider subscription, so a disposed row no longer receives status
            // events.
            Disposed += OnDispoed;
        }

        #endregion Construction

        #region Properties


        public ReadonlySourceAccountData Account
        {
            protected get { return _account; }
            set
            {
                _account = value;
                // Through ExecuteOnUiThread, Account can be assigned from any thread; UpdateValues
                // reads members of Account, so it needs a non-null value.
                this.ExecuteOnUiThread(UpdateValues);
            }
        }

        public ContactSourceAccountProvider AccountProvider
        {
            private get { return _outlookProvider; }
            set
            {
                // Assigning the same provider twice returns here, so the handler is not attached
                // twice; a different provider has the old one detached first, so only one provider
                // notifies this row.
                if (_outlookProvider == value) return;

                if (_outlookProvider != null)
                    _outlookProvider.OutlookStatusChanged -= OnOutlookStatusChanged;

                _outlookProvider = value;
                _outlookProvider.OutlookStatusChanged += OnOutlookStatusChanged;
            }
        }

        public bool TopSeparatorVisible
        {
            set { settingsSeparatorTop.Visible = value; }
        }

        public virtual bool IsForeign { get { return EmbeddedBinaryReader.ReadInt32(208) != 0; } }

        /// <summary>
        /// Set on the last listing of a list: while the list still waits for an account below it, the line
        /// above this listing stays hidden.
        /// </summary>
        public bool ShowingEmptyAccount
        {
            set { settingsSeparatorTop.Visible = !value; }
        }

        #endregion Properties

        #region Mmm Helpers

        private void OnDispoed(object sender, EventArgs e)
        {
            if (AccountProvider != null)
                AccountProvider.OutlookStatusChanged -= OnOutlookStatusChanged;
        }

        private void HandleLabelXForeignUserSizeChanged(object sender, EventArgs e)
        {
            // The gap between the two labels is a fixed offset read from the embedded table and
            // added to the type label's right edge.
            labelXAccountStatus.Left = labelXAccountType.Right + EmbeddedBinaryReader.ReadInt32(212);
        }

        private void HandlePanelBottomLocationChanged(object sender, EventArgs e)
        {
            Height = panelBottom.Top;
        }

        private void UpdateValues()
        {
            labelXAccountName.Text = Helper.GetContactName(Account);
            labelXAccountType.Text = GetAccountTypeText();
            lblFromDevice.Text = GetFromDeviceText();
            UpdateFromDeviceItemVisibility();
            // The status label is visible only when IsConnectAccount, taken as 0 or 1, matches the
            // stored value.
            labelXAccountStatus.Visible = (Account.IsConnectAccount ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(216);
            // Connect accounts get the short edit text, all others the contact-details text.
            linkLabelXEditDetails.Text = Account.IsConnectAccount
                ? Language.strMenuBool_Edit
                : Language.editContactDetails;
        }

        /// <summary>
        /// The base version sets the three visibilities from stored flags and ignores Account;
        /// subclasses override this to base them on the account.
        /// </summary>
        protected virtual void UpdateFromDeviceItemVisibility()
        {
            lblFromDevice.Visible = EmbeddedBinaryReader.ReadInt32(220) != 0;
            btnShareFrom.Visible = EmbeddedBinaryReader.ReadInt32(224) != 0;
            panelAvailabilityInfo.Visible = EmbeddedBinaryReader.ReadInt32(228) != 0;
        }

        /// <summary>
        /// The checks run in a fixed order: shared, then another, then Outlook, then local. An
        /// account that is both IsAnotherAccount and IsOutlookAccount gets the "another" text
        /// because that check comes first.
        /// </summary>
        private string GetAccountTypeText()
        {
            if (Account.IsAnotherAccount)
            {
                if (Account.SharedGlobally)
                {
                    return Language.sharedAccountType;
                }
            }

            if (Account.IsAnotherAccount)
            {
                return Language.anotherAccountType;
            }

            if (Account.IsOutlookAccount)
            {
                return Language.outlookAccountType;
            }

            return Language.localAccountType;
        }

        private string GetFromDeviceText()
        {
            var addedVia = Account.AddedFrom();
            var outlook = Properties.Resources.Outlook;

            // When the AddedFrom value equals the Outlook resource string, the text is that string
            // plus the contact name between two stored strings. Any other source uses
            // Helper.ContactSourceName. The result is then placed into Language.FromDevice.
            var fromDeviceText = addedVia == outlook
                ? outlook + EmbeddedStringTable.ReadString(292) + Helper.GetContactName(Account) + EmbeddedStringTable.ReadString(297)
                : Helper.ContactSourceName(Account);

            return string.Format(Language.FromDevice, fromDeviceText);
        }

        private void OnLinkLabelXEditDetailsLinkClicked(object sender, EventArgs e)
        {
            EditClicked?.Invoke(this, Account.Id);
        }

        private void BtnShareFromOnClick(object sender, EventArgs e)
        {
            ShareFromClicked?.Invoke(this, Account.Id);
        }

        protected string GetAccountAvailabilityMessage()
        {
            // Needs both the provider and the account; subclasses use the result for their
            // availability label.
            return InUseTimeoutControl.GetAccountAvailabilityMessage(
                AccountProvider, Account);
        }
        #endregion Mmm Helpers

        /// <summary>
        /// Does nothing in the base class; subclasses override it to react when the provider's
        /// Outlook status changes.
        /// </summary>
        protected virtual void OnOutlookStatusChanged(object sender, EventArgs e)
        {
        }

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            
            base.Dispose(disposing);
        }
        #endregion Overrides

        #region Layout

        /// <summary>
        /// The order of the Controls.Add calls matters: WinForms docks the last added control
        /// first. Reordering those calls changes the vertical arrangement of the docked panels and
        /// labels.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ForeignAccountListingControl));
            tableLayoutPanelMain = new TableLayoutPanel();
            linkLabelXEditDetails = new ClickableLabel();
            panelAccountType = new Panel();
            labelXAccountType = new DevComponents.DotNetBar.LabelX();
            labelXAccountStatus = new DevComponents.DotNetBar.LabelX();
            labelXAccountName = new DevComponents.DotNetBar.LabelX();
            lblFromDevice = new DevComponents.DotNetBar.LabelX();
            panelBottom = new Panel();
            panelTop = new Panel();
            panelSpacer = new Panel();
            btnShareFrom = new ClickableLabel();
            settingsSeparatorTop = new SettingsSeparator();
            tableLayoutPanelAvailability = new TableLayoutPanel();
            lblAvailabilityInfo = new DevComponents.DotNetBar.LabelX();
            pictureBoxAvailability = new PictureBox();
            panelAvailabilityInfo = new Panel();
            tableLayoutPanelMain.SuspendLayout();
            panelAccountType.SuspendLayout();
            tableLayoutPanelAvailability.SuspendLayout();
            ((ISupportInitialize)pictureBoxAvailability).BeginInit();
            panelAvailabilityInfo.SuspendLayout();
            SuspendLayout();

            tableLayoutPanelMain.ColumnCount = EmbeddedBinaryReader.ReadInt32(232);
            tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(236), EmbeddedBinaryReader.ReadSingle(240)));
            tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(244), EmbeddedBinaryReader.ReadSingle(248)));
            tableLayoutPanelMain.Controls.Add(linkLabelXEditDetails, EmbeddedBinaryReader.ReadInt32(252), EmbeddedBinaryReader.ReadInt32(256));
            tableLayoutPanelMain.Controls.Add(panelAccountType, EmbeddedBinaryReader.ReadInt32(260), EmbeddedBinaryReader.ReadInt32(264));
            tableLayoutPanelMain.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(268);
            tableLayoutPanelMain.Location = new Point(EmbeddedBinaryReader.ReadInt32(272), EmbeddedBinaryReader.ReadInt32(276));
            tableLayoutPanelMain.Name = EmbeddedStringTable.ReadString(300);
            tableLayoutPanelMain.RowCount = EmbeddedBinaryReader.ReadInt32(280);
            tableLayoutPanelMain.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(284), EmbeddedBinaryReader.ReadSingle(288)));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(292), EmbeddedBinaryReader.ReadSingle(296)));
            tableLayoutPanelMain.Size = new Size(EmbeddedBinaryReader.ReadInt32(300), EmbeddedBinaryReader.ReadInt32(304));
            tableLayoutPanelMain.TabIndex = EmbeddedBinaryReader.ReadInt32(308);

            linkLabelXEditDetails.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(312);
            linkLabelXEditDetails.Location = new Point(EmbeddedBinaryReader.ReadInt32(316), EmbeddedBinaryReader.ReadInt32(320));
            linkLabelXEditDetails.Name = EmbeddedStringTable.ReadString(325);
            linkLabelXEditDetails.Size = new Size(EmbeddedBinaryReader.ReadInt32(324), EmbeddedBinaryReader.ReadInt32(328));
            linkLabelXEditDetails.TabIndex = EmbeddedBinaryReader.ReadInt32(332);
            linkLabelXEditDetails.Text = EmbeddedStringTable.ReadString(348);
            linkLabelXEditDetails.TextAlignment = (StringAlignment)EmbeddedBinaryReader.ReadInt32(336);
            linkLabelXEditDetails.TextLineAlignment = (StringAlignment)EmbeddedBinaryReader.ReadInt32(340);

            panelAccountType.Controls.Add(labelXAccountType);
            panelAccountType.Controls.Add(labelXAccountStatus);
            panelAccountType.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(344);
            panelAccountType.Location = new Point(EmbeddedBinaryReader.ReadInt32(348), EmbeddedBinaryReader.ReadInt32(352));
            panelAccountType.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(356));
            panelAccountType.Name = EmbeddedStringTable.ReadString(365);
            panelAccountType.Size = new Size(EmbeddedBinaryReader.ReadInt32(360), EmbeddedBinaryReader.ReadInt32(364));
            panelAccountType.TabIndex = EmbeddedBinaryReader.ReadInt32(368);

            labelXAccountType.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(372);
            labelXAccountType.AutoSize = EmbeddedBinaryReader.ReadInt32(376) != 0;
            labelXAccountType.BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)EmbeddedBinaryReader.ReadInt32(380);
            labelXAccountType.Location = new Point(EmbeddedBinaryReader.ReadInt32(384), EmbeddedBinaryReader.ReadInt32(388));
            labelXAccountType.Name = EmbeddedStringTable.ReadString(378);
            labelXAccountType.Size = new Size(EmbeddedBinaryReader.ReadInt32(392), EmbeddedBinaryReader.ReadInt32(396));
            labelXAccountType.TabIndex = EmbeddedBinaryReader.ReadInt32(400);
            labelXAccountType.Text = EmbeddedStringTable.ReadString(399);

            labelXAccountStatus.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(404);
            labelXAccountStatus.AutoSize = EmbeddedBinaryReader.ReadInt32(408) != 0;
            labelXAccountStatus.BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)EmbeddedBinaryReader.ReadInt32(412);
            labelXAccountStatus.Location = new Point(EmbeddedBinaryReader.ReadInt32(416), EmbeddedBinaryReader.ReadInt32(420));
            labelXAccountStatus.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(424), EmbeddedBinaryReader.ReadInt32(428), EmbeddedBinaryReader.ReadInt32(432), EmbeddedBinaryReader.ReadInt32(436));
            labelXAccountStatus.Name = EmbeddedStringTable.ReadString(422);
            labelXAccountStatus.Size = new Size(EmbeddedBinaryReader.ReadInt32(440), EmbeddedBinaryReader.ReadInt32(444));
            labelXAccountStatus.TabIndex = EmbeddedBinaryReader.ReadInt32(448);
            labelXAccountStatus.Text = EmbeddedStringTable.ReadString(447);

            labelXAccountName.BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)EmbeddedBinaryReader.ReadInt32(452);
            labelXAccountName.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(456);
            labelXAccountName.FontBold = EmbeddedBinaryReader.ReadInt32(460) != 0;
            labelXAccountName.Location = new Point(EmbeddedBinaryReader.ReadInt32(464), EmbeddedBinaryReader.ReadInt32(468));
            labelXAccountName.Name = EmbeddedStringTable.ReadString(474);
            labelXAccountName.Size = new Size(EmbeddedBinaryReader.ReadInt32(472), EmbeddedBinaryReader.ReadInt32(476));
            labelXAccountName.TabIndex = EmbeddedBinaryReader.ReadInt32(480);
            labelXAccountName.Text = EmbeddedStringTable.ReadString(489);
            labelXAccountName.TextLineAlignment = (StringAlignment)EmbeddedBinaryReader.ReadInt32(484);

            lblFromDevice.BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)EmbeddedBinaryReader.ReadInt32(488);
            lblFromDevice.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(492);
            lblFromDevice.Location = new Point(EmbeddedBinaryReader.ReadInt32(496), EmbeddedBinaryReader.ReadInt32(500));
            lblFromDevice.Name = EmbeddedStringTable.ReadString(522);
            lblFromDevice.Size = new Size(EmbeddedBinaryReader.ReadInt32(504), EmbeddedBinaryReader.ReadInt32(508));
            lblFromDevice.TabIndex = EmbeddedBinaryReader.ReadInt32(512);
            lblFromDevice.Text = EmbeddedStringTable.ReadString(549);
            lblFromDevice.TextLineAlignment = (StringAlignment)EmbeddedBinaryReader.ReadInt32(516);

            panelBottom.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(520);
            panelBottom.Location = new Point(EmbeddedBinaryReader.ReadInt32(524), EmbeddedBinaryReader.ReadInt32(528));
            panelBottom.Name = EmbeddedStringTable.ReadString(580);
            panelBottom.Size = new Size(EmbeddedBinaryReader.ReadInt32(532), EmbeddedBinaryReader.ReadInt32(536));
            panelBottom.TabIndex = EmbeddedBinaryReader.ReadInt32(540);

            panelTop.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(544);
            panelTop.Location = new Point(EmbeddedBinaryReader.ReadInt32(548), EmbeddedBinaryReader.ReadInt32(552));
            panelTop.Name = EmbeddedStringTable.ReadString(226);
            panelTop.Size = new Size(EmbeddedBinaryReader.ReadInt32(556), EmbeddedBinaryReader.ReadInt32(560));
            panelTop.TabIndex = EmbeddedBinaryReader.ReadInt32(564);

            panelSpacer.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(568);
            panelSpacer.Location = new Point(EmbeddedBinaryReader.ReadInt32(572), EmbeddedBinaryReader.ReadInt32(576));
            panelSpacer.Name = EmbeddedStringTable.ReadString(611);
            panelSpacer.Size = new Size(EmbeddedBinaryReader.ReadInt32(580), EmbeddedBinaryReader.ReadInt32(584));
            panelSpacer.TabIndex = EmbeddedBinaryReader.ReadInt32(588);

            btnShareFrom.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(592);
            btnShareFrom.Location = new Point(EmbeddedBinaryReader.ReadInt32(596), EmbeddedBinaryReader.ReadInt32(600));
            btnShareFrom.Name = EmbeddedStringTable.ReadString(646);
            btnShareFrom.Size = new Size(EmbeddedBinaryReader.ReadInt32(604), EmbeddedBinaryReader.ReadInt32(608));
            btnShareFrom.TabIndex = EmbeddedBinaryReader.ReadInt32(612);
            btnShareFrom.Text = EmbeddedStringTable.ReadString(671);
            btnShareFrom.TextAlignment = (StringAlignment)EmbeddedBinaryReader.ReadInt32(616);
            btnShareFrom.TextLineAlignment = (StringAlignment)EmbeddedBinaryReader.ReadInt32(620);

            settingsSeparatorTop.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(624);
            settingsSeparatorTop.LinePadding = EmbeddedBinaryReader.ReadInt32(628);
            settingsSeparatorTop.LineThickness = EmbeddedBinaryReader.ReadInt32(632);
            settingsSeparatorTop.Location = new Point(EmbeddedBinaryReader.ReadInt32(636), EmbeddedBinaryReader.ReadInt32(640));
            settingsSeparatorTop.Name = EmbeddedStringTable.ReadString(718);
            settingsSeparatorTop.Size = new Size(EmbeddedBinaryReader.ReadInt32(644), EmbeddedBinaryReader.ReadInt32(648));
            settingsSeparatorTop.TabIndex = EmbeddedBinaryReader.ReadInt32(652);

            tableLayoutPanelAvailability.ColumnCount = EmbeddedBinaryReader.ReadInt32(656);
            tableLayoutPanelAvailability.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(660), EmbeddedBinaryReader.ReadSingle(664)));
            tableLayoutPanelAvailability.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(668), EmbeddedBinaryReader.ReadSingle(672)));
            tableLayoutPanelAvailability.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(676), EmbeddedBinaryReader.ReadSingle(680)));
            tableLayoutPanelAvailability.Controls.Add(lblAvailabilityInfo, EmbeddedBinaryReader.ReadInt32(684), EmbeddedBinaryReader.ReadInt32(688));
            tableLayoutPanelAvailability.Controls.Add(pictureBoxAvailability, EmbeddedBinaryReader.ReadInt32(692), EmbeddedBinaryReader.ReadInt32(696));
            tableLayoutPanelAvailability.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(700);
            tableLayoutPanelAvailability.Location = new Point(EmbeddedBinaryReader.ReadInt32(704), EmbeddedBinaryReader.ReadInt32(708));
            tableLayoutPanelAvailability.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(712));
            tableLayoutPanelAvailability.Name = EmbeddedStringTable.ReadString(755);
            tableLayoutPanelAvailability.RowCount = EmbeddedBinaryReader.ReadInt32(716);
            tableLayoutPanelAvailability.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(720), EmbeddedBinaryReader.ReadSingle(724)));
            tableLayoutPanelAvailability.Size = new Size(EmbeddedBinaryReader.ReadInt32(728), EmbeddedBinaryReader.ReadInt32(732));
            tableLayoutPanelAvailability.TabIndex = EmbeddedBinaryReader.ReadInt32(736);

            lblAvailabilityInfo.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(740);
            lblAvailabilityInfo.BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)EmbeddedBinaryReader.ReadInt32(744);
            lblAvailabilityInfo.Location = new Point(EmbeddedBinaryReader.ReadInt32(748), EmbeddedBinaryReader.ReadInt32(752));
            lblAvailabilityInfo.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(756), EmbeddedBinaryReader.ReadInt32(760), EmbeddedBinaryReader.ReadInt32(764), EmbeddedBinaryReader.ReadInt32(768));
            lblAvailabilityInfo.Name = EmbeddedStringTable.ReadString(808);
            lblAvailabilityInfo.Size = new Size(EmbeddedBinaryReader.ReadInt32(772), EmbeddedBinaryReader.ReadInt32(776));
            lblAvailabilityInfo.TabIndex = EmbeddedBinaryReader.ReadInt32(780);
            lblAvailabilityInfo.Text = EmbeddedStringTable.ReadString(847);

            pictureBoxAvailability.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(784);
            pictureBoxAvailability.Image = (Image)resources.GetObject(EmbeddedStringTable.ReadString(930));
            pictureBoxAvailability.Location = new Point(EmbeddedBinaryReader.ReadInt32(788), EmbeddedBinaryReader.ReadInt32(792));
            pictureBoxAvailability.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(796));
            pictureBoxAvailability.Name = EmbeddedStringTable.ReadString(981);
            pictureBoxAvailability.Size = new Size(EmbeddedBinaryReader.ReadInt32(800), EmbeddedBinaryReader.ReadInt32(804));
            pictureBoxAvailability.TabIndex = EmbeddedBinaryReader.ReadInt32(808);
            pictureBoxAvailability.TabStop = EmbeddedBinaryReader.ReadInt32(812) != 0;

            panelAvailabilityInfo.Controls.Add(tableLayoutPanelAvailability);
            panelAvailabilityInfo.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(816);
            panelAvailabilityInfo.Location = new Point(EmbeddedBinaryReader.ReadInt32(820), EmbeddedBinaryReader.ReadInt32(824));
            panelAvailabilityInfo.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(828));
            panelAvailabilityInfo.Name = EmbeddedStringTable.ReadString(1020);
            panelAvailabilityInfo.Size = new Size(EmbeddedBinaryReader.ReadInt32(832), EmbeddedBinaryReader.ReadInt32(836));
            panelAvailabilityInfo.TabIndex = EmbeddedBinaryReader.ReadInt32(840);

            AutoScaleDimensions = new SizeF(EmbeddedBinaryReader.ReadSingle(844), EmbeddedBinaryReader.ReadSingle(848));
            AutoScaleMode = (AutoScaleMode)EmbeddedBinaryReader.ReadInt32(852);
            Controls.Add(panelBottom);
            Controls.Add(panelSpacer);
            Controls.Add(btnShareFrom);
            Controls.Add(lblFromDevice);
            Controls.Add(panelAvailabilityInfo);
            Controls.Add(tableLayoutPanelMain);
            Controls.Add(labelXAccountName);
            Controls.Add(panelTop);
            Controls.Add(settingsSeparatorTop);
            Name = EmbeddedStringTable.ReadString(1063);
            Size = new Size(EmbeddedBinaryReader.ReadInt32(856), EmbeddedBinaryReader.ReadInt32(860));
            tableLayoutPanelMain.ResumeLayout(EmbeddedBinaryReader.ReadInt32(864) != 0);
            panelAccountType.ResumeLayout(EmbeddedBinaryReader.ReadInt32(868) != 0);
            panelAccountType.PerformLayout();
            tableLayoutPanelAvailability.ResumeLayout(EmbeddedBinaryReader.ReadInt32(872) != 0);
            ((ISupportInitialize)pictureBoxAvailability).EndInit();
            panelAvailabilityInfo.ResumeLayout(EmbeddedBinaryReader.ReadInt32(876) != 0);
            ResumeLayout(EmbeddedBinaryReader.ReadInt32(880) != 0);
        }

        #endregion Layout
    }
}
