/*
 * Shows one SyncConfigurationElement as radio-style check boxes and three presence combo boxes,
 * and writes each user change back into that element. The constructor builds the controls, applies
 * localized texts, fonts and colors, fills the combos from three text-to-Presence dictionaries,
 * and only then attaches the handlers. SetControlsFromConfigurationElement binds the element once
 * and copies its values into the controls. From then on, each handler writes a single property
 * back and, for most toggles, refreshes enabled states. The section's height follows the footer
 * panel's position inside the content panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Fensatix.Interact.Data;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace Fensatix.Interact.UI {
    public partial class SyncPresence : ExpandableSettingsSection {

        /// <summary>
        /// The configuration this section edits. It stays null until the first
        /// SetControlsFromConfigurationElement call, and every handler below dereferences it, so
        /// binding must happen before SetEnabled or any user change.
        /// </summary>
        private SyncConfigurationElement _element = null;

        private System.ComponentModel.IContainer components = null;
        private ComboBoxEx cmbOfflineAway;
        private AutoSizingRichTextLabel mrtSyncCallStatusHeader;
        private CheckBoxX chbSyncCallStatusUnlocked;
        private CheckBoxX chbSyncCallStatusBusy;
        private ComboBoxEx cmbBusyAway;
        private AutoSizingRichTextLabel mrtSyncStatusHeader;
        private CheckBoxX chbSyncStatusUnlocked;
        private CheckBoxX chbSyncStatusBusy;
        private ComboBoxEx cmbOfficeAway;
        private AutoSizingRichTextLabel mrtSyncOfficeHeader;
        private CheckBoxX chbSyncOfficeUnlocked;
        private CheckBoxX chbSyncOfficeBusy;
        private AutoSizingRichTextLabel mrtSyncPresenceHeader;
        private CheckBoxX chbSyncBusy;
        private CheckBoxX chbSyncBusyAvailable;
        private CheckBoxX chbSyncPresence;
        private System.Windows.Forms.Panel panelFooter;
        private System.Windows.Forms.TableLayoutPanel tblSyncBusy;
        private System.Windows.Forms.TableLayoutPanel tblSyncOffice;
        private System.Windows.Forms.TableLayoutPanel tblSyncCallStatus;
        private System.Windows.Forms.TableLayoutPanel tblSyncStatus;
        private System.Windows.Forms.TableLayoutPanel tblHeader;

        /// <summary>
        /// Maps localized display text to Presence for cmbBusyAway. The keys are also the combo
        /// items, so two resource strings that resolve to the same text would make this initializer
        /// throw on the duplicate key when the control is built.
        /// </summary>
        private readonly Dictionary<string, Presence> _availableDayPresences = new Dictionary<string, Presence>() {
            { Strings.Instance.Get("SYNC_PRESENCE_AVAILABLE"), Presence.Available },
            { Strings.Instance.Get("SYNC_PRESENCE_DO_NOT_DISTURB"), Presence.DoNotDisturb },
        };

        /// <summary>
        /// Same mapping for cmbOfficeAway, with InACall added.
        /// </summary>
        private readonly Dictionary<string, Presence> _availableNightPresences = new Dictionary<string, Presence>() {
            { Strings.Instance.Get("SYNC_PRESENCE_AVAILABLE"), Presence.Available },
            { Strings.Instance.Get("SYNC_PRESENCE_DO_NOT_DISTURB"), Presence.DoNotDisturb },
            { Strings.Instance.Get("SYNC_PRESENCE_IN_A_CALL"), Presence.InACall },
        };

        /// <summary>
        /// The widest set, used by cmbOfflineAway; it adds OutOfOffice to the set above.
        /// </summary>
        private readonly Dictionary<string, Presence> _availableAwayPresences = new Dictionary<string, Presence>() {
            { Strings.Instance.Get("SYNC_PRESENCE_AVAILABLE"), Presence.Available },
            { Strings.Instance.Get("SYNC_PRESENCE_DO_NOT_DISTURB"), Presence.DoNotDisturb },
            { Strings.Instance.Get("SYNC_PRESENCE_IN_A_CALL"), Presence.InACall },
            { Strings.Instance.Get("SYNC_PRESENCE_OUT_OF_OFFICE"), Presence.OutOfOffice },
        };

        public SyncPresence() {
            InitializeComponent();
            SetTexts();
            // Handlers are attached only after InitializeComponent, so the designer's default
            // Checked values don't run handlers while _element is still null.
            InitializeEventHandlers();
        }

        protected override string SectionId {
            get { return "SYNC_PRESENCE_OPTIONS"; }
        }

        #region UI Initialization
        private void SetTexts() {
            //Text
            chbSyncPresence.Text = Strings.Instance.Get("SYNC_PRESENCE_SYNC");
            mrtSyncPresenceHeader.Text = Strings.Instance.Get("SYNC_PRESENCE_DESCRIPTION");
            chbSyncBusy.Text = Strings.Instance.Get("SYNC_OPTION_BUSY");
            chbSyncBusyAvailable.Text = Strings.Instance.Get("SYNC_OPTION_OFFLINE_DESCRIPTION");
            // The three group headers take Rtf rather than Text, so their resource strings must be
            // RTF documents.
            mrtSyncOfficeHeader.Rtf = Strings.Instance.Get("SYNC_OPTION_OFFICE_HEADER");
            chbSyncOfficeUnlocked.Text = Strings.Instance.Get("STRING_LOCKS_UNLOCK");
            chbSyncOfficeBusy.Text = Strings.Instance.Get("SYNC_OPTION_BUSY");
            mrtSyncStatusHeader.Rtf = Strings.Instance.Get("SYNC_OPTION_STATUS_HEADER");
            chbSyncStatusUnlocked.Text = Strings.Instance.Get("STRING_LOCKS_UNLOCK");
            chbSyncStatusBusy.Text = Strings.Instance.Get("SYNC_OPTION_BUSY");
            mrtSyncCallStatusHeader.Rtf = Strings.Instance.Get("SYNC_OPTION_CALL_STATUS_HEADER");
            chbSyncCallStatusUnlocked.Text = Strings.Instance.Get("STRING_LOCKS_UNLOCK");
            chbSyncCallStatusBusy.Text = Strings.Instance.Get("SYNC_OPTION_BUSY");

            //Font & ForeColors
            var baseFont = FontHelper.Instance.GetFont(FontStyle.Regular, Constants.DefaultFontSize);
            // Replaces the fixed font the designer gave each text control with the shared regular
            // font; the master check box gets the bold variant below.
            mrtSyncPresenceHeader.Font = baseFont;
            chbSyncBusy.Font = baseFont;
            chbSyncBusyAvailable.Font = baseFont;
            mrtSyncOfficeHeader.Font = baseFont;
            chbSyncOfficeUnlocked.Font = baseFont;
            chbSyncOfficeBusy.Font = baseFont;
            cmbOfficeAway.Font = baseFont;
            mrtSyncStatusHeader.Font = baseFont;
            chbSyncStatusUnlocked.Font = baseFont;
            chbSyncStatusBusy.Font = baseFont;
            cmbBusyAway.Font = baseFont;
            mrtSyncCallStatusHeader.Font = baseFont;
            chbSyncCallStatusUnlocked.Font = baseFont;
            chbSyncCallStatusBusy.Font = baseFont;
            cmbOfflineAway.Font = baseFont;

            chbSyncPresence.Font = FontHelper.Instance.GetFont(FontStyle.Bold, Constants.DefaultFontSize);

            mrtSyncPresenceHeader.ForeColor = Constants.DescriptionTextColor;
            mrtSyncOfficeHeader.ForeColor = Constants.DescriptionTextColor;
            mrtSyncStatusHeader.ForeColor = Constants.DescriptionTextColor;
            mrtSyncCallStatusHeader.ForeColor = Constants.DescriptionTextColor;

            chbSyncOfficeBusy.TextColor = Constants.InstructionTextColor;
            chbSyncOfficeUnlocked.TextColor = Constants.InstructionTextColor;
            chbSyncStatusBusy.TextColor = Constants.InstructionTextColor;
            chbSyncStatusUnlocked.TextColor = Constants.InstructionTextColor;
            chbSyncCallStatusBusy.TextColor = Constants.InstructionTextColor;
            chbSyncCallStatusUnlocked.TextColor = Constants.InstructionTextColor;
            chbSyncBusy.TextColor = Constants.InstructionTextColor;

            cmbOfficeAway.ForeColor = Constants.MemberTextColor;
            cmbOfficeAway.BackColor = Constants.ComboBoxBackgroundColor;
            cmbBusyAway.ForeColor = Constants.MemberTextColor;
            cmbBusyAway.BackColor = Constants.ComboBoxBackgroundColor;
            cmbOfflineAway.ForeColor = Constants.MemberTextColor;
            cmbOfflineAway.BackColor = Constants.ComboBoxBackgroundColor;
            chbSyncBusyAvailable.TextColor = Constants.InstructionTextColor;

            //Other settings
            BackColor = Constants.BackgroundColor;
            // The combo items are the dictionary keys themselves, so a selected Text can be looked
            // up directly in the same dictionary in the SelectedIndexChanged handlers.
            cmbOfficeAway.Items.AddRange(_availableNightPresences.Keys.Cast<object>().ToArray());
            cmbBusyAway.Items.AddRange(_availableDayPresences.Keys.Cast<object>().ToArray());
            cmbOfflineAway.Items.AddRange(_availableAwayPresences.Keys.Cast<object>().ToArray());
            // Runs after the texts are set, because the auto-sizing labels above the footer may
            // have changed size.
            UpdateHeight();
        }

        private void InitializeEventHandlers() {
            chbSyncPresence.CheckedChanged += ChbSyncPresenceOnCheckedChanged;
            chbSyncBusy.CheckedChanged += ChbSyncBusyOnCheckedChanged;
            chbSyncOfficeUnlocked.CheckedChanged += ChbSyncOfficeUnlockedOnCheckedChanged;
            cmbOfficeAway.SelectedIndexChanged += CmbOfficeAwayOnSelectedIndexChanged;
            chbSyncStatusUnlocked.CheckedChanged += ChbSyncStatusUnlockedOnCheckedChanged;
            cmbBusyAway.SelectedIndexChanged += CmbBusyAwayOnSelectedIndexChanged;
            chbSyncCallStatusUnlocked.CheckedChanged += ChbSyncCallStatusUnlockedOnCheckedChanged;
            cmbOfflineAway.SelectedIndexChanged += CmbOfflineAwayOnSelectedIndexChanged;
            // Row panels and labels are docked to the top, so any growth pushes panelFooter down;
            // tracking that move keeps the section height matched to its content.
            panelFooter.LocationChanged += (sender, e) => UpdateHeight();
        }

        private void UpdateHeight() {
            // The footer's Top inside panelContent marks where the content ends, so adding
            // panelContent.Top gives the full height; for example, content at 30 and a footer at
            // 366 give 396.
            Common.SetHeight(this, panelContent.Top + panelFooter.Top);
        }
        #endregion

        #region Metadata Update/Get
        /// <summary>
        /// Only the first element passed is bound; later calls ignore config and reload from the
        /// element already held. Each Checked or Text assignment below can raise the handlers,
        /// which write the value back into _element.
        /// </summary>
        public void SetControlsFromConfigurationElement(SyncConfigurationElement config) {
            if (_element == null) {
                _element = config;
                _element.SubscribeToAndDeliverPropertyChangedEvents(new EventHandler(PresenceSyncConfigurationElement_PropertyChanged));
            }

            chbSyncPresence.Checked = _element.SyncPresence;
            chbSyncBusy.Checked = _element.IndicateBusy;
            // Each pair is set to opposite values, so one option of every pair ends up checked
            // whatever the element holds.
            chbSyncBusyAvailable.Checked = !_element.IndicateBusy;
            chbSyncOfficeBusy.Checked = _element.OfficeBusy;
            chbSyncOfficeUnlocked.Checked = !_element.OfficeBusy;
            // A Presence outside this combo's set becomes an empty string.
            cmbOfficeAway.Text = GetNightPresenceString(_element.OfficeNightStatus);
            chbSyncStatusBusy.Checked = _element.StatusBusy;
            // The busy option is set before its unlocked partner. When StatusBusy and
            // IndicateOffice are both true, clearing chbSyncStatusUnlocked can run its handler,
            // which checks it again, shows the conflict message and stores StatusBusy as false.
            chbSyncStatusUnlocked.Checked = !_element.StatusBusy;
            cmbBusyAway.Text = GetDayPresenceString(_element.BusyAwayStatus);
            chbSyncCallStatusBusy.Checked = _element.CallStatusBusy;
            chbSyncCallStatusUnlocked.Checked = !_element.CallStatusBusy;
            cmbOfflineAway.Text = GetAwayPresenceString(_element.OfflineAwayStatus);

            UpdateEnabledStates();
        }

        /// <summary>
        /// Runs on property changes the element reports. If a busy option is selected in the
        /// call-status or status group while IndicateOffice is set, it moves that group back to its
        /// unlocked option and shows the matching conflict text.
        /// </summary>
        private void PresenceSyncConfigurationElement_PropertyChanged(object sender, EventArgs e) {
            if (chbSyncCallStatusBusy.Checked) {
                if (_element.IndicateOffice) {
                    chbSyncCallStatusUnlocked.Checked = true;
                    new MessageForm().ShowMessage(MessageForm.DisplayType.ConfirmPresenceRule, ValidationManager.GetRewrittenValidationTextFromError(Validation.State.ApplicationSyncPresenceRule, ErrorCode.SyncConflictBusy), ParentForm);
                }
            }
            if (chbSyncStatusBusy.Checked) {
                if (_element.IndicateOffice) {
                    chbSyncStatusUnlocked.Checked = true;
                    new MessageForm().ShowMessage(MessageForm.DisplayType.ConfirmPresenceRule, ValidationManager.GetRewrittenValidationTextFromError(Validation.State.ApplicationSyncPresenceRule, ErrorCode.SyncConflictBusy2), ParentForm);
                }
            }
        }

        private void SyncSettingsChanged(object sender, EventArgs e) {
            // A freshly built delegate still removes the earlier subscription, because delegates
            // with the same target and method compare equal, so this handler runs once per
            // subscription.
            SyncConfigurationElement.UnsubscribeToPropertyChangedEvents(new EventHandler(SyncSettingsChanged));
            UpdateEnabledStates();
        }

        /// <summary>
        /// Reverse lookup from Presence to display text by scanning the keys. It returns empty when
        /// the value isn't offered; for example, InACall gives "" here because the day set lacks
        /// it. Each value appears once, so First picks the only match.
        /// </summary>
        private string GetDayPresenceString(Presence presence) {
            if (!_availableDayPresences.ContainsValue(presence)) {
                return string.Empty;
            }
            return _availableDayPresences.Keys.First(k => _availableDayPresences[k] == presence);
        }

        /// <summary>
        /// Same reverse lookup over the widest set, which holds all four presences.
        /// </summary>
        private string GetAwayPresenceString(Presence presence) {
            if (!_availableAwayPresences.ContainsValue(presence)) {
                return string.Empty;
            }
            return _availableAwayPresences.Keys.First(k => _availableAwayPresences[k] == presence);
        }

        private string GetNightPresenceString(Presence presence) {
            if (!_availableNightPresences.ContainsValue(presence)) {
                return string.Empty;
            }
            return _availableNightPresences.Keys.First(k => _availableNightPresences[k] == presence);
        }
        #endregion

        #region Sync Toggle Management
        private void ChbSyncPresenceOnCheckedChanged(object sender, EventArgs e) {
            // The value is written before the refresh, so UpdateEnabledStates sees the new
            // SyncPresence value.
            _element.SyncPresence = chbSyncPresence.Checked;
            UpdateEnabledStates();
        }

        private void ChbSyncBusyOnCheckedChanged(object sender, EventArgs e) {
            // Only stores the value; unlike the other toggles, enabled states are not refreshed
            // for this pair.
            _element.IndicateBusy = chbSyncBusy.Checked;
        }

        private void ChbSyncOfficeUnlockedOnCheckedChanged(object sender, EventArgs e) {
            // The element stores the busy flag, so it is the inverse of the unlocked option.
            _element.OfficeBusy = !chbSyncOfficeUnlocked.Checked;

            UpdateEnabledStates();
        }

        private void ChbSyncStatusUnlockedOnCheckedChanged(object sender, EventArgs e) {
            // While IndicateOffice is set, the busy status option is refused. The unlocked option
            // is forced back on, which raises this handler again nested when the value changes,
            // and the conflict message is shown in a disposed dialog owned by ParentForm.
            if (chbSyncStatusBusy.Checked) {
                if (_element.IndicateOffice) {
                    chbSyncStatusUnlocked.Checked = true;
                    using (var messageForm = new MessageForm()) {
                        messageForm.ShowMessage(MessageForm.DisplayType.ConfirmPresenceRule, ValidationManager.GetRewrittenValidationTextFromError(Validation.State.ApplicationSyncPresenceRule, ErrorCode.SyncConflictOffice), ParentForm);
                    }
                }
            }
            // Read after the guard, so a refused change stores StatusBusy as false.
            _element.StatusBusy = !chbSyncStatusUnlocked.Checked;

            UpdateEnabledStates();
        }

        private void ChbSyncCallStatusUnlockedOnCheckedChanged(object sender, EventArgs e) {
            // Same guard for the call-status group, with the same error code.
            if (chbSyncCallStatusBusy.Checked) {
                if (_element.IndicateOffice) {
                    chbSyncCallStatusUnlocked.Checked = true;
                    using (var messageForm = new MessageForm()) {
                        messageForm.ShowMessage(MessageForm.DisplayType.ConfirmPresenceRule, ValidationManager.GetRewrittenValidationTextFromError(Validation.State.ApplicationSyncPresenceRule, ErrorCode.SyncConflictOffice), ParentForm);
                    }
                }
            }
            // Stored after the guard, so a refused change stores CallStatusBusy as false.
            _element.CallStatusBusy = !chbSyncCallStatusUnlocked.Checked;

            UpdateEnabledStates();
        }

        #endregion

        #region Value Get
        /// <summary>
        /// Drives the master check box. Its CheckedChanged handler then stores SyncPresence, so an
        /// element must already be bound.
        /// </summary>
        public void SetEnabled(bool enabled) {
            chbSyncPresence.Checked = enabled;
        }
        #endregion

        #region Option Control Changes/Updating
        #region Event Handlers
        private void CmbBusyAwayOnSelectedIndexChanged(object sender, EventArgs e) {
            // The combo is a drop-down list, so Text is one of the day-set keys added in SetTexts.
            _element.BusyAwayStatus = _availableDayPresences[cmbBusyAway.Text];
        }

        private void CmbOfflineAwayOnSelectedIndexChanged(object sender, EventArgs e) {
            // The call-status group's combo takes its value from the widest set.
            _element.OfflineAwayStatus = _availableAwayPresences[cmbOfflineAway.Text];
        }

        private void CmbOfficeAwayOnSelectedIndexChanged(object sender, EventArgs e) {
            // The office group's combo takes its value from the set that includes InACall.
            _element.OfficeNightStatus = _availableNightPresences[cmbOfficeAway.Text];
        }
        #endregion
        #endregion

        #region IDisposable Support
        protected override void Dispose(bool disposing) {
            // Designer components are released only on explicit disposal; the base call then
            // disposes the child controls.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Controls docked to the top of panelContent stack in reverse of the order they were
        /// added. So mrtSyncPresenceHeader, added last, sits at y 0, and panelFooter, added first,
        /// ends at y 366; new rows must be added in that reversed order. Each of the three groups
        /// uses a two-column table: the unlocked option spans both columns in row 0, and the busy
        /// option sits beside its combo in row 1.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncPresence));
            panelFooter = new System.Windows.Forms.Panel();
            cmbOfflineAway = new ComboBoxEx();
            mrtSyncCallStatusHeader = new AutoSizingRichTextLabel();
            chbSyncCallStatusUnlocked = new CheckBoxX();
            chbSyncCallStatusBusy = new CheckBoxX();
            cmbBusyAway = new ComboBoxEx();
            mrtSyncStatusHeader = new AutoSizingRichTextLabel();
            chbSyncStatusUnlocked = new CheckBoxX();
            chbSyncStatusBusy = new CheckBoxX();
            mrtSyncOfficeHeader = new AutoSizingRichTextLabel();
            cmbOfficeAway = new ComboBoxEx();
            chbSyncOfficeUnlocked = new CheckBoxX();
            chbSyncOfficeBusy = new CheckBoxX();
            tblSyncBusy = new System.Windows.Forms.TableLayoutPanel();
            chbSyncBusy = new CheckBoxX();
            chbSyncBusyAvailable = new CheckBoxX();
            mrtSyncPresenceHeader = new AutoSizingRichTextLabel();
            chbSyncPresence = new CheckBoxX();
            tblSyncOffice = new System.Windows.Forms.TableLayoutPanel();
            tblSyncStatus = new System.Windows.Forms.TableLayoutPanel();
            tblSyncCallStatus = new System.Windows.Forms.TableLayoutPanel();
            tblHeader = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)pctTriangle).BeginInit();
            panelHeader.SuspendLayout();
            panelContent.SuspendLayout();
            panelHeaderDock.SuspendLayout();
            tblSyncBusy.SuspendLayout();
            tblSyncOffice.SuspendLayout();
            tblSyncStatus.SuspendLayout();
            tblSyncCallStatus.SuspendLayout();
            tblHeader.SuspendLayout();
            SuspendLayout();
            //
            // pctTriangle
            //
            pctTriangle.Image = (Image)resources.GetObject("pctTriangle.Image");
            //
            // panelContent
            //
            panelContent.Controls.Add(panelFooter);
            panelContent.Controls.Add(tblSyncCallStatus);
            panelContent.Controls.Add(mrtSyncCallStatusHeader);
            panelContent.Controls.Add(tblSyncStatus);
            panelContent.Controls.Add(mrtSyncStatusHeader);
            panelContent.Controls.Add(tblSyncOffice);
            panelContent.Controls.Add(mrtSyncOfficeHeader);
            panelContent.Controls.Add(tblSyncBusy);
            panelContent.Controls.Add(mrtSyncPresenceHeader);
            panelContent.Padding = new System.Windows.Forms.Padding(22, 0, 10, 0);
            panelContent.Size = new Size(400, 370);
            //
            // panelHeaderDock
            //
            panelHeaderDock.Controls.Add(tblHeader);
            panelHeaderDock.Size = new Size(400, 30);
            panelHeaderDock.Controls.SetChildIndex(panelHeader, 0);
            panelHeaderDock.Controls.SetChildIndex(tblHeader, 0);
            //
            // panelFooter
            //
            panelFooter.Dock = System.Windows.Forms.DockStyle.Top;
            panelFooter.Location = new Point(22, 366);
            panelFooter.Name = "panelFooter";
            panelFooter.Size = new Size(368, 4);
            panelFooter.TabIndex = 8;
            //
            // cmbOfflineAway
            //
            cmbOfflineAway.Anchor = System.Windows.Forms.AnchorStyles.Left;
            cmbOfflineAway.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cmbOfflineAway.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbOfflineAway.ForeColor = System.Drawing.Color.Black;
            cmbOfflineAway.FormattingEnabled = true;
            cmbOfflineAway.ItemHeight = 14;
            cmbOfflineAway.Location = new Point(129, 27);
            cmbOfflineAway.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            cmbOfflineAway.Name = "cmbOfflineAway";
            cmbOfflineAway.Size = new Size(160, 20);
            cmbOfflineAway.Style = eDotNetBarStyle.StyleManagerControlled;
            cmbOfflineAway.TabIndex = 2;
            //
            // mrtSyncCallStatusHeader
            //
            mrtSyncCallStatusHeader.BackColor = Constants.BackgroundColor;
            mrtSyncCallStatusHeader.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mrtSyncCallStatusHeader.Dock = System.Windows.Forms.DockStyle.Top;
            mrtSyncCallStatusHeader.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            mrtSyncCallStatusHeader.ForeColor = System.Drawing.Color.Silver;
            mrtSyncCallStatusHeader.Location = new Point(22, 274);
            mrtSyncCallStatusHeader.Name = "mrtSyncCallStatusHeader";
            mrtSyncCallStatusHeader.ReadOnly = true;
            mrtSyncCallStatusHeader.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            mrtSyncCallStatusHeader.Size = new Size(368, 30);
            mrtSyncCallStatusHeader.TabIndex = 6;
            mrtSyncCallStatusHeader.Text = "mrtSyncCallStatusHeader";
            //
            // chbSyncCallStatusUnlocked
            //
            chbSyncCallStatusUnlocked.AutoSize = true;
            chbSyncCallStatusUnlocked.BackgroundStyle.CornerType = eCornerType.Square;
            chbSyncCallStatusUnlocked.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            chbSyncCallStatusUnlocked.Checked = true;
            chbSyncCallStatusUnlocked.CheckState = System.Windows.Forms.CheckState.Checked;
            chbSyncCallStatusUnlocked.CheckValue = "Y";
            tblSyncCallStatus.SetColumnSpan(chbSyncCallStatusUnlocked, 2);
            chbSyncCallStatusUnlocked.ForeColor = System.Drawing.Color.Silver;
            chbSyncCallStatusUnlocked.Location = new Point(3, 5);
            chbSyncCallStatusUnlocked.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            chbSyncCallStatusUnlocked.Name = "chbSyncCallStatusUnlocked";
            chbSyncCallStatusUnlocked.Size = new Size(120, 16);
            chbSyncCallStatusUnlocked.Style = eDotNetBarStyle.StyleManagerControlled;
            chbSyncCallStatusUnlocked.TabIndex = 0;
            chbSyncCallStatusUnlocked.Text = "chbSyncCallStatusUnlocked";
            //
            // chbSyncCallStatusBusy
            //
            chbSyncCallStatusBusy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            chbSyncCallStatusBusy.AutoSize = true;
            chbSyncCallStatusBusy.BackgroundStyle.CornerType = eCornerType.Square;
            chbSyncCallStatusBusy.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            chbSyncCallStatusBusy.ForeColor = System.Drawing.Color.Silver;
            chbSyncCallStatusBusy.Location = new Point(3, 29);
            chbSyncCallStatusBusy.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            chbSyncCallStatusBusy.Name = "chbSyncCallStatusBusy";
            chbSyncCallStatusBusy.Size = new Size(120, 16);
            chbSyncCallStatusBusy.Style = eDotNetBarStyle.StyleManagerControlled;
            chbSyncCallStatusBusy.TabIndex = 1;
            chbSyncCallStatusBusy.Text = "chbSyncCallStatusBusy";
            //
            // cmbBusyAway
            //
            cmbBusyAway.Anchor = System.Windows.Forms.AnchorStyles.Left;
            cmbBusyAway.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cmbBusyAway.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbBusyAway.ForeColor = System.Drawing.Color.Black;
            cmbBusyAway.FormattingEnabled = true;
            cmbBusyAway.ItemHeight = 14;
            cmbBusyAway.Location = new Point(129, 27);
            cmbBusyAway.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            cmbBusyAway.Name = "cmbBusyAway";
            cmbBusyAway.Size = new Size(160, 20);
            cmbBusyAway.Style = eDotNetBarStyle.StyleManagerControlled;
            cmbBusyAway.TabIndex = 2;
            //
            // mrtSyncStatusHeader
            //
            mrtSyncStatusHeader.BackColor = Constants.BackgroundColor;
            mrtSyncStatusHeader.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mrtSyncStatusHeader.Dock = System.Windows.Forms.DockStyle.Top;
            mrtSyncStatusHeader.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            mrtSyncStatusHeader.ForeColor = System.Drawing.Color.Silver;
            mrtSyncStatusHeader.Location = new Point(22, 182);
            mrtSyncStatusHeader.Name = "mrtSyncStatusHeader";
            mrtSyncStatusHeader.ReadOnly = true;
            mrtSyncStatusHeader.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            mrtSyncStatusHeader.Size = new Size(368, 30);
            mrtSyncStatusHeader.TabIndex = 4;
            mrtSyncStatusHeader.Text = "mrtSyncStatusHeader";
            //
            // chbSyncStatusUnlocked
            //
            chbSyncStatusUnlocked.AutoSize = true;
            chbSyncStatusUnlocked.BackgroundStyle.CornerType = eCornerType.Square;
            chbSyncStatusUnlocked.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            chbSyncStatusUnlocked.Checked = true;
            chbSyncStatusUnlocked.CheckState = System.Windows.Forms.CheckState.Checked;
            chbSyncStatusUnlocked.CheckValue = "Y";
            tblSyncStatus.SetColumnSpan(chbSyncStatusUnlocked, 2);
            chbSyncStatusUnlocked.ForeColor = System.Drawing.Color.Silver;
            chbSyncStatusUnlocked.Location = new Point(3, 5);
            chbSyncStatusUnlocked.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            chbSyncStatusUnlocked.Name = "chbSyncStatusUnlocked";
            chbSyncStatusUnlocked.Size = new Size(120, 16);
            chbSyncStatusUnlocked.Style = eDotNetBarStyle.StyleManagerControlled;
            chbSyncStatusUnlocked.TabIndex = 0;
            chbSyncStatusUnlocked.Text = "chbSyncCallStatusUnlocked";
            //
            // chbSyncStatusBusy
            //
            chbSyncStatusBusy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            chbSyncStatusBusy.AutoSize = true;
            chbSyncStatusBusy.BackgroundStyle.CornerType = eCornerType.Square;
            chbSyncStatusBusy.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            chbSyncStatusBusy.ForeColor = System.Drawing.Color.Silver;
            chbSyncStatusBusy.Location = new Point(3, 29);
            chbSyncStatusBusy.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            chbSyncStatusBusy.Name = "chbSyncStatusBusy";
            chbSyncStatusBusy.Size = new Size(120, 16);
            chbSyncStatusBusy.Style = eDotNetBarStyle.StyleManagerControlled;
            chbSyncStatusBusy.TabIndex = 1;
            chbSyncStatusBusy.Text = "chbSyncCallStatusBusy";
            //
            // mrtSyncOfficeHeader
            //
            mrtSyncOfficeHeader.BackColor = Constants.BackgroundColor;
            mrtSyncOfficeHeader.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mrtSyncOfficeHeader.Dock = System.Windows.Forms.DockStyle.Top;
            mrtSyncOfficeHeader.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            mrtSyncOfficeHeader.ForeColor = System.Drawing.Color.Silver;
            mrtSyncOfficeHeader.Location = new Point(22, 90);
            mrtSyncOfficeHeader.Name = "mrtSyncOfficeHeader";
            mrtSyncOfficeHeader.ReadOnly = true;
            mrtSyncOfficeHeader.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            mrtSyncOfficeHeader.Size = new Size(368, 30);
            mrtSyncOfficeHeader.TabIndex = 2;
            mrtSyncOfficeHeader.Text = "mrtSyncOfficeHeader";
            //
            // cmbOfficeAway
            //
            cmbOfficeAway.Anchor = System.Windows.Forms.AnchorStyles.Left;
            cmbOfficeAway.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cmbOfficeAway.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbOfficeAway.ForeColor = System.Drawing.Color.Black;
            cmbOfficeAway.FormattingEnabled = true;
            cmbOfficeAway.ItemHeight = 14;
            cmbOfficeAway.Location = new Point(129, 27);
            cmbOfficeAway.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            cmbOfficeAway.Name = "cmbOfficeAway";
            cmbOfficeAway.Size = new Size(160, 20);
            cmbOfficeAway.Style = eDotNetBarStyle.StyleManagerControlled;
            cmbOfficeAway.TabIndex = 2;
            //
            // chbSyncOfficeUnlocked
            //
            chbSyncOfficeUnlocked.AutoSize = true;
            chbSyncOfficeUnlocked.BackgroundStyle.CornerType = eCornerType.Square;
            chbSyncOfficeUnlocked.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            chbSyncOfficeUnlocked.Checked = true;
            chbSyncOfficeUnlocked.CheckState = System.Windows.Forms.CheckState.Checked;
            chbSyncOfficeUnlocked.CheckValue = "Y";
            tblSyncOffice.SetColumnSpan(chbSyncOfficeUnlocked, 2);
            chbSyncOfficeUnlocked.ForeColor = System.Drawing.Color.Silver;
            chbSyncOfficeUnlocked.Location = new Point(3, 5);
            chbSyncOfficeUnlocked.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            chbSyncOfficeUnlocked.Name = "chbSyncOfficeUnlocked";
            chbSyncOfficeUnlocked.Size = new Size(120, 16);
            chbSyncOfficeUnlocked.Style = eDotNetBarStyle.StyleManagerControlled;
            chbSyncOfficeUnlocked.TabIndex = 0;
            chbSyncOfficeUnlocked.Text = "chbSyncCallStatusUnlocked";
            //
            // chbSyncOfficeBusy
            //
            chbSyncOfficeBusy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            chbSyncOfficeBusy.AutoSize = true;
            chbSyncOfficeBusy.BackgroundStyle.CornerType = eCornerType.Square;
            chbSyncOfficeBusy.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            chbSyncOfficeBusy.ForeColor = System.Drawing.Color.Silver;
            chbSyncOfficeBusy.Location = new Point(3, 29);
            chbSyncOfficeBusy.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            chbSyncOfficeBusy.Name = "chbSyncOfficeBusy";
            chbSyncOfficeBusy.Size = new Size(120, 16);
            chbSyncOfficeBusy.Style = eDotNetBarStyle.StyleManagerControlled;
            chbSyncOfficeBusy.TabIndex = 1;
            chbSyncOfficeBusy.Text = "chbSyncCallStatusBusy";
            //
            // tblSyncBusy
            //
            tblSyncBusy.AutoSize = true;
            tblSyncBusy.ColumnCount = 1;
            tblSyncBusy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblSyncBusy.Controls.Add(chbSyncBusy, 0, 0);
            tblSyncBusy.Controls.Add(chbSyncBusyAvailable, 0, 1);
            tblSyncBusy.Dock = System.Windows.Forms.DockStyle.Top;
            tblSyncBusy.Location = new Point(22, 30);
            tblSyncBusy.Name = "tblSyncBusy";
            tblSyncBusy.Padding = new System.Windows.Forms.Padding(0, 2, 0, 6);
            tblSyncBusy.RowCount = 2;
            tblSyncBusy.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblSyncBusy.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblSyncBusy.Size = new Size(368, 60);
            tblSyncBusy.TabIndex = 1;
            //
            // chbSyncBusy
            //
            chbSyncBusy.AutoSize = true;
            chbSyncBusy.BackgroundStyle.CornerType = eCornerType.Square;
            chbSyncBusy.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            chbSyncBusy.ForeColor = System.Drawing.Color.Silver;
            chbSyncBusy.Location = new Point(3, 5);
            chbSyncBusy.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            chbSyncBusy.Name = "chbSyncBusy";
            chbSyncBusy.Size = new Size(120, 16);
            chbSyncBusy.TabIndex = 0;
            chbSyncBusy.Text = "chbSyncBusy";
            //
            // chbSyncBusyAvailable
            //
            chbSyncBusyAvailable.AutoSize = true;
            chbSyncBusyAvailable.BackgroundStyle.CornerType = eCornerType.Square;
            chbSyncBusyAvailable.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            chbSyncBusyAvailable.Checked = true;
            chbSyncBusyAvailable.CheckState = System.Windows.Forms.CheckState.Checked;
            chbSyncBusyAvailable.CheckValue = "Y";
            chbSyncBusyAvailable.ForeColor = System.Drawing.Color.Silver;
            chbSyncBusyAvailable.Location = new Point(3, 27);
            chbSyncBusyAvailable.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            chbSyncBusyAvailable.Name = "chbSyncBusyAvailable";
            chbSyncBusyAvailable.Size = new Size(120, 16);
            chbSyncBusyAvailable.TabIndex = 1;
            chbSyncBusyAvailable.Text = "chbSyncBusyAvailable";
            //
            // mrtSyncPresenceHeader
            //
            mrtSyncPresenceHeader.AutoSize = true;
            mrtSyncPresenceHeader.BackColor = Constants.BackgroundColor;
            mrtSyncPresenceHeader.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mrtSyncPresenceHeader.Dock = System.Windows.Forms.DockStyle.Top;
            mrtSyncPresenceHeader.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            mrtSyncPresenceHeader.ForeColor = System.Drawing.Color.Silver;
            mrtSyncPresenceHeader.Location = new Point(22, 0);
            mrtSyncPresenceHeader.Name = "mrtSyncPresenceHeader";
            mrtSyncPresenceHeader.ReadOnly = true;
            mrtSyncPresenceHeader.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            mrtSyncPresenceHeader.Size = new Size(368, 30);
            mrtSyncPresenceHeader.TabIndex = 0;
            mrtSyncPresenceHeader.Text = "mrtSyncPresenceHeader";
            //
            // chbSyncPresence
            //
            chbSyncPresence.Anchor = System.Windows.Forms.AnchorStyles.Left;
            chbSyncPresence.AutoSize = true;
            chbSyncPresence.BackgroundStyle.CornerType = eCornerType.Square;
            chbSyncPresence.FocusCuesEnabled = false;
            chbSyncPresence.ForeColor = System.Drawing.Color.Black;
            chbSyncPresence.Location = new Point(3, 6);
            chbSyncPresence.Name = "chbSyncPresence";
            chbSyncPresence.Size = new Size(100, 17);
            chbSyncPresence.TabIndex = 0;
            chbSyncPresence.Text = "chbSyncPresence";
            //
            // tblSyncOffice
            //
            tblSyncOffice.AutoSize = true;
            tblSyncOffice.ColumnCount = 2;
            tblSyncOffice.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblSyncOffice.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblSyncOffice.Controls.Add(chbSyncOfficeUnlocked, 0, 0);
            tblSyncOffice.Controls.Add(chbSyncOfficeBusy, 0, 1);
            tblSyncOffice.Controls.Add(cmbOfficeAway, 1, 1);
            tblSyncOffice.Dock = System.Windows.Forms.DockStyle.Top;
            tblSyncOffice.Location = new Point(22, 120);
            tblSyncOffice.Name = "tblSyncOffice";
            tblSyncOffice.Padding = new System.Windows.Forms.Padding(0, 2, 0, 6);
            tblSyncOffice.RowCount = 2;
            tblSyncOffice.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblSyncOffice.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblSyncOffice.Size = new Size(368, 62);
            tblSyncOffice.TabIndex = 3;
            //
            // tblSyncStatus
            //
            tblSyncStatus.AutoSize = true;
            tblSyncStatus.ColumnCount = 2;
            tblSyncStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblSyncStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblSyncStatus.Controls.Add(chbSyncStatusUnlocked, 0, 0);
            tblSyncStatus.Controls.Add(cmbBusyAway, 1, 1);
            tblSyncStatus.Controls.Add(chbSyncStatusBusy, 0, 1);
            tblSyncStatus.Dock = System.Windows.Forms.DockStyle.Top;
            tblSyncStatus.Location = new Point(22, 212);
            tblSyncStatus.Name = "tblSyncStatus";
            tblSyncStatus.Padding = new System.Windows.Forms.Padding(0, 2, 0, 6);
            tblSyncStatus.RowCount = 2;
            tblSyncStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblSyncStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblSyncStatus.Size = new Size(368, 62);
            tblSyncStatus.TabIndex = 5;
            //
            // tblSyncCallStatus
            //
            tblSyncCallStatus.AutoSize = true;
            tblSyncCallStatus.ColumnCount = 2;
            tblSyncCallStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblSyncCallStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblSyncCallStatus.Controls.Add(cmbOfflineAway, 1, 1);
            tblSyncCallStatus.Controls.Add(chbSyncCallStatusUnlocked, 0, 0);
            tblSyncCallStatus.Controls.Add(chbSyncCallStatusBusy, 0, 1);
            tblSyncCallStatus.Dock = System.Windows.Forms.DockStyle.Top;
            tblSyncCallStatus.Location = new Point(22, 304);
            tblSyncCallStatus.Name = "tblSyncCallStatus";
            tblSyncCallStatus.Padding = new System.Windows.Forms.Padding(0, 2, 0, 6);
            tblSyncCallStatus.RowCount = 2;
            tblSyncCallStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblSyncCallStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblSyncCallStatus.Size = new Size(368, 62);
            tblSyncCallStatus.TabIndex = 7;
            //
            // tblHeader
            //
            tblHeader.ColumnCount = 2;
            tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblHeader.Controls.Add(chbSyncPresence, 0, 0);
            tblHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            tblHeader.Location = new Point(0, 0);
            tblHeader.Name = "tblHeader";
            tblHeader.RowCount = 1;
            tblHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblHeader.Size = new Size(400, 30);
            tblHeader.TabIndex = 2;
            //
            // SyncPresence
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "SyncPresence";
            Size = new Size(400, 400);
            Controls.SetChildIndex(panelHeaderDock, 0);
            Controls.SetChildIndex(panelContent, 0);
            ((System.ComponentModel.ISupportInitialize)pctTriangle).EndInit();
            panelHeader.ResumeLayout(false);
            panelHeader.PerformLayout();
            panelContent.ResumeLayout(false);
            panelContent.PerformLayout();
            panelHeaderDock.ResumeLayout(false);
            panelHeaderDock.PerformLayout();
            tblSyncBusy.ResumeLayout(false);
            tblSyncBusy.PerformLayout();
            tblSyncOffice.ResumeLayout(false);
            tblSyncOffice.PerformLayout();
            tblSyncStatus.ResumeLayout(false);
            tblSyncStatus.PerformLayout();
            tblSyncCallStatus.ResumeLayout(false);
            tblSyncCallStatus.PerformLayout();
            tblHeader.ResumeLayout(false);
            tblHeader.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
