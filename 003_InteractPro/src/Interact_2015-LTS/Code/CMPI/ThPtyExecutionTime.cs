/*
 * Shows and edits when a third-party command may run: checkboxes for call direction and for extra
 * conditions (answered, caller not in contacts, not internal), plus a button that opens a dialog
 * of appearances to exclude. SetControlsFromConfigurationElement fills the boxes and caches the
 * phone configuration, command name and exclusion set. OnLoad then localizes the text, applies
 * font and theme colors, and wires the handlers. Changes leave the class only through its events:
 * each checkbox change raises one event carrying the new checked state, and a new exclusion set is
 * raised only when its contents differ.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Phone;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Singletons;

namespace Fensatix.Interact.UI
{
    public class ThPtyExecutionTime : ExpandableSettingsSection
    {
        /// <summary>
        /// Receives the checkbox's Checked value as it is after the change.
        /// </summary>
        public delegate void CheckboxChangedEventHandler(bool newValue);
        public event CheckboxChangedEventHandler InboundChanged;
        public event CheckboxChangedEventHandler OutboundChanged;
        public event CheckboxChangedEventHandler OnlyIfAnsweredChanged;
        public event CheckboxChangedEventHandler OnlyIfNotInContactListChanged;
        public event CheckboxChangedEventHandler NoInternalChanged;

        /// <summary>
        /// Shows the section without its header and always expanded, as it sits inside a rule.
        /// </summary>
        public bool Headless
        {
            // Derived from the header's visibility, so anything that shows or hides
            // panelHeaderDock directly also changes this value.
            get { return !panelHeaderDock.Visible; }
            set
            {
                panelHeaderDock.Visible = !value;
                // Only turning headless on forces expansion, so a section without a header is
                // never left collapsed; turning it off keeps the current Expanded state.
                if (value)
                {
                    Expanded = true;
                }
            }
        }

        public delegate void AppearanceExclusionsChangedEventHandler(HashSet<string> newValue);
        public event AppearanceExclusionsChangedEventHandler AppearanceExclusionsChanged;

        private bool m_bLoaded = false;
        /// <summary>
        /// Stays 0 until SetControlsFromConfigurationElement runs.
        /// </summary>
        private int m_iConfigurationId = 0;
        /// <summary>
        /// Null until SetControlsFromConfigurationElement runs; OnChooseAppearancesClick
        /// dereferences it, so the configuration must be set before the button is used.
        /// </summary>
        private PfkAndAppearanceConfiguration m_cachedAppearanceConfigurations = null;
        /// <summary>
        /// Starts as the same set instance as config.BlockedExecutionAppearances; after a changed
        /// dialog result it points to the new set returned by the dialog.
        /// </summary>
        private HashSet<string> m_selectedAppearances;
        private string m_sSelectedPresenceName;

        private System.ComponentModel.IContainer components;
        private PanelEx _pnlMain;
        private PanelEx _pnlConditions;
        private CheckBoxX _chkNoInternal;
        private CheckBoxX _chkOnlyIfAnswered;
        private CheckBoxX _chkOnlyIfNotInContacts;
        private SettingsSeparator _separatorConditions;
        private PanelEx _pnlDirection;
        private CheckBoxX _chkOutbound;
        private CheckBoxX _chkInbound;
        private PanelEx _pnlButton;
        private SettingsSeparator _separatorButton;
        private MetroUIButtonX _btnChooseAppearances;
        
        /// <summary>
        /// Includes the command id so sections differ per command, e.g. id 7 gives
        /// "TH-CMD-EXECTIME-7", and 0 before any configuration is applied.
        /// </summary>
        protected override string SectionId => $"TH-CMD-EXECTIME-{m_iConfigurationId}";

        public ThPtyExecutionTime()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_bLoaded)
                return;

            // When the stored value is nonzero, later OnLoad calls return early and skip label
            // setup and handler wiring.
            m_bLoaded = EmbeddedBinaryReader.ReadInt32(397148) != 0;
            SetLanguageLabels();
            AddEventHandlers();
        }

        private void OnChooseAppearancesClick(object sender, EventArgs e)
        {
            // Lists the appearances for the command name, preselects the current exclusions and
            // uses the owning form from FindForm.
            var selectedAppearances = AppearanceExclusionsForm.Prompt(m_cachedAppearanceConfigurations.GetAppearancesForPresenceSetName(m_sSelectedPresenceName), FindForm(), m_selectedAppearances);
            // SetEquals compares contents regardless of order, so choosing {B, A} when {A, B} is
            // stored raises no event.
            if (selectedAppearances.SetEquals(m_selectedAppearances))
                return; //Nothing changed.

            m_selectedAppearances = selectedAppearances;

            AppearanceExclusionsChanged?.Invoke(selectedAppearances);
        }

        private void SetLanguageLabels()
        {
            _chkOnlyIfAnswered.Text = InteractMain.L10n("cmTh_onlyIfAnswered");
            _chkOnlyIfNotInContacts.Text = InteractMain.L10n("cmTh_onNoInConnect");
            _chkInbound.Text = InteractMain.L10n("cmTh_onInbound");
            _chkOutbound.Text = InteractMain.L10n("cmTh_onOutbound");
            _chkNoInternal.Text = InteractMain.L10n("cmTh_onNoInternal");
            _btnChooseAppearances.Text = InteractMain.L10n("cmTh_disableForAppearances");
            // A single font instance is shared by all five checkboxes and the button.
            var font = FontHelper.Instance.GetFont(System.Drawing.FontStyle.Regular, 5);
            _chkOnlyIfAnswered.Font = font;
            _chkOnlyIfNotInContacts.Font = font;
            _chkInbound.Font = font;
            _chkOutbound.Font = font;
            _chkNoInternal.Font = font;
            _btnChooseAppearances.Font = font;

            BackColor = Fensatix.Interact.Themes.ColorReferenceAdapter.BackgroundColor;
            _chkOnlyIfAnswered.TextColor = Fensatix.Interact.Themes.ColorReferenceAdapter.TextColor;
            _chkOnlyIfNotInContacts.TextColor = Fensatix.Interact.Themes.ColorReferenceAdapter.TextColor;
            _chkInbound.TextColor = Fensatix.Interact.Themes.ColorReferenceAdapter.TextColor;
            _chkOutbound.TextColor = Fensatix.Interact.Themes.ColorReferenceAdapter.TextColor;
            _chkNoInternal.TextColor = Fensatix.Interact.Themes.ColorReferenceAdapter.TextColor;
        }

        /// <summary>
        /// Each call attaches the handlers again, so a second call would raise every event twice
        /// per change.
        /// </summary>
        private void AddEventHandlers()
        {
            _chkInbound.CheckedChanged += OnInboundCheckedChanged;
            _chkOutbound.CheckedChanged += OnOutboundCheckedChanged;
            _chkOnlyIfAnswered.CheckedChanged += OnOnlyIfAnsweredCheckedChanged;
            _chkOnlyIfNotInContacts.CheckedChanged += OnOnlyIfNotInContactsCheckedChanged;
            _chkNoInternal.CheckedChanged += OnChkNoInternalCheckedChanged;
            _btnChooseAppearances.Click += OnChooseAppearancesClick;
        }

        /// <summary>
        /// Setting Checked fires CheckedChanged for a box whose value changes, so once OnLoad has
        /// wired the handlers, applying a configuration also raises the matching events.
        /// </summary>
        public void SetControlsFromConfigurationElement(Data.ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand config, PfkAndAppearanceConfiguration phoneConfig)
        {
            m_iConfigurationId = config.Id;
            m_sSelectedPresenceName = config.CommandName;
            m_cachedAppearanceConfigurations = phoneConfig;
            _chkOnlyIfAnswered.Checked = config.OnlyIfCallIsAnswered;
            _chkOnlyIfNotInContacts.Checked = config.OnlyIfCallerNotInContacts;
            _chkInbound.Checked = config.ExecuteOnInbound;
            _chkOutbound.Checked = config.ExecuteOnOutbound;
            _chkNoInternal.Checked = config.NotForInternalCalls;
            m_selectedAppearances = config.BlockedExecutionAppearances;
        }

        private void OnInboundCheckedChanged(object sender, EventArgs e)
        {
            InboundChanged?.Invoke(_chkInbound.Checked);
        }
        private void OnOutboundCheckedChanged(object sender, EventArgs e)
        {
            OutboundChanged?.Invoke(_chkOutbound.Checked);
        }
        private void OnOnlyIfAnsweredCheckedChanged(object sender, EventArgs e)
        {
            OnlyIfAnsweredChanged?.Invoke(_chkOnlyIfAnswered.Checked);
        }
        private void OnOnlyIfNotInContactsCheckedChanged(object sender, EventArgs e)
        {
            OnlyIfNotInContactListChanged?.Invoke(_chkOnlyIfNotInContacts.Checked);
        }
        private void OnChkNoInternalCheckedChanged(object sender, EventArgs e)
        {
            NoInternalChanged?.Invoke(_chkNoInternal.Checked);
        }

        /// <summary>
        /// Designer components are released only on an explicit Dispose, before the base class
        /// cleans up its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: a main panel inside the base content panel holds the direction,
        /// conditions and button panels, with separators between them. Layout stays suspended while
        /// properties are set and resumes at the end. The text set here is overwritten by
        /// SetLanguageLabels during OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            _pnlMain = new PanelEx();
            _pnlButton = new PanelEx();
            _btnChooseAppearances = new MetroUIButtonX();
            _separatorButton = new SettingsSeparator();
            _pnlConditions = new PanelEx();
            _chkNoInternal = new CheckBoxX();
            _chkOnlyIfAnswered = new CheckBoxX();
            _chkOnlyIfNotInContacts = new CheckBoxX();
            _separatorConditions = new SettingsSeparator();
            _pnlDirection = new PanelEx();
            _chkOutbound = new CheckBoxX();
            _chkInbound = new CheckBoxX();
            panelContent.SuspendLayout();
            _pnlMain.SuspendLayout();
            _pnlButton.SuspendLayout();
            _pnlConditions.SuspendLayout();
            _pnlDirection.SuspendLayout();
            SuspendLayout();

            panelContent.Controls.Add(_pnlMain);
            panelContent.Size = new Size(EmbeddedBinaryReader.ReadInt32(397160), EmbeddedBinaryReader.ReadInt32(397164));
            panelHeaderDock.Size = new Size(EmbeddedBinaryReader.ReadInt32(397168), EmbeddedBinaryReader.ReadInt32(397172));

            _pnlMain.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(397176);
            _pnlMain.Controls.Add(_pnlButton);
            _pnlMain.Controls.Add(_separatorButton);
            _pnlMain.Controls.Add(_pnlConditions);
            _pnlMain.Controls.Add(_separatorConditions);
            _pnlMain.Controls.Add(_pnlDirection);
            _pnlMain.Location = new Point(EmbeddedBinaryReader.ReadInt32(397180), EmbeddedBinaryReader.ReadInt32(397184));
            _pnlMain.Name = EmbeddedStringTable.ReadString(365);
            _pnlMain.Size = new Size(EmbeddedBinaryReader.ReadInt32(397188), EmbeddedBinaryReader.ReadInt32(397192));
            _pnlMain.TabIndex = EmbeddedBinaryReader.ReadInt32(397196);

            _pnlButton.Controls.Add(_btnChooseAppearances);
            _pnlButton.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(397200);
            _pnlButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(397204), EmbeddedBinaryReader.ReadInt32(397208));
            _pnlButton.Name = EmbeddedStringTable.ReadString(2149);
            _pnlButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(397212), EmbeddedBinaryReader.ReadInt32(397216));
            _pnlButton.TabIndex = EmbeddedBinaryReader.ReadInt32(397220);

            _btnChooseAppearances.AccessibleRole = (AccessibleRole)EmbeddedBinaryReader.ReadInt32(397224);
            _btnChooseAppearances.AutoSize = EmbeddedBinaryReader.ReadInt32(397228) != 0;
            _btnChooseAppearances.ImageFixedSize = new Size(EmbeddedBinaryReader.ReadInt32(397232), EmbeddedBinaryReader.ReadInt32(397236));
            _btnChooseAppearances.Location = new Point(EmbeddedBinaryReader.ReadInt32(397240), EmbeddedBinaryReader.ReadInt32(397244));
            _btnChooseAppearances.Name = EmbeddedStringTable.ReadString(1368225);
            _btnChooseAppearances.Size = new Size(EmbeddedBinaryReader.ReadInt32(397248), EmbeddedBinaryReader.ReadInt32(397252));
            _btnChooseAppearances.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(397256);
            _btnChooseAppearances.TabIndex = EmbeddedBinaryReader.ReadInt32(397260);
            _btnChooseAppearances.Text = EmbeddedStringTable.ReadString(1360444);

            _separatorButton.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(397264);
            _separatorButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(397268), EmbeddedBinaryReader.ReadInt32(397272));
            _separatorButton.Name = EmbeddedStringTable.ReadString(718);
            _separatorButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(397276), EmbeddedBinaryReader.ReadInt32(397280));
            _separatorButton.TabIndex = EmbeddedBinaryReader.ReadInt32(397284);

            _pnlConditions.Controls.Add(_chkNoInternal);
            _pnlConditions.Controls.Add(_chkOnlyIfAnswered);
            _pnlConditions.Controls.Add(_chkOnlyIfNotInContacts);
            _pnlConditions.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(397288);
            _pnlConditions.Location = new Point(EmbeddedBinaryReader.ReadInt32(397292), EmbeddedBinaryReader.ReadInt32(397296));
            _pnlConditions.Name = EmbeddedStringTable.ReadString(1537);
            _pnlConditions.Size = new Size(EmbeddedBinaryReader.ReadInt32(397300), EmbeddedBinaryReader.ReadInt32(397304));
            _pnlConditions.TabIndex = EmbeddedBinaryReader.ReadInt32(397308);

            _chkNoInternal.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(397312);
            _chkNoInternal.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(397316) != 0;
            _chkNoInternal.Location = new Point(EmbeddedBinaryReader.ReadInt32(397320), EmbeddedBinaryReader.ReadInt32(397324));
            _chkNoInternal.Name = EmbeddedStringTable.ReadString(1368254);
            _chkNoInternal.Size = new Size(EmbeddedBinaryReader.ReadInt32(397328), EmbeddedBinaryReader.ReadInt32(397332));
            _chkNoInternal.TabIndex = EmbeddedBinaryReader.ReadInt32(397336);
            _chkNoInternal.Text = EmbeddedStringTable.ReadString(1368285);
            _chkNoInternal.ForeColor = Color.Silver;

            _chkOnlyIfAnswered.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(397340);
            _chkOnlyIfAnswered.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(397344) != 0;
            _chkOnlyIfAnswered.Location = new Point(EmbeddedBinaryReader.ReadInt32(397348), EmbeddedBinaryReader.ReadInt32(397352));
            _chkOnlyIfAnswered.Name = EmbeddedStringTable.ReadString(1368382);
            _chkOnlyIfAnswered.Size = new Size(EmbeddedBinaryReader.ReadInt32(397356), EmbeddedBinaryReader.ReadInt32(397360));
            _chkOnlyIfAnswered.TabIndex = EmbeddedBinaryReader.ReadInt32(397364);
            _chkOnlyIfAnswered.Text = EmbeddedStringTable.ReadString(1368421);
            _chkOnlyIfAnswered.ForeColor = Color.Silver;

            _chkOnlyIfNotInContacts.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(397368);
            _chkOnlyIfNotInContacts.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(397372) != 0;
            _chkOnlyIfNotInContacts.Location = new Point(EmbeddedBinaryReader.ReadInt32(397376), EmbeddedBinaryReader.ReadInt32(397380));
            _chkOnlyIfNotInContacts.Name = EmbeddedStringTable.ReadString(1368490);
            _chkOnlyIfNotInContacts.Size = new Size(EmbeddedBinaryReader.ReadInt32(397384), EmbeddedBinaryReader.ReadInt32(397388));
            _chkOnlyIfNotInContacts.TabIndex = EmbeddedBinaryReader.ReadInt32(397392);
            _chkOnlyIfNotInContacts.Text = EmbeddedStringTable.ReadString(1368545);
            _chkOnlyIfNotInContacts.ForeColor = Color.Silver;

            _separatorConditions.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(397396);
            _separatorConditions.Location = new Point(EmbeddedBinaryReader.ReadInt32(397400), EmbeddedBinaryReader.ReadInt32(397404));
            _separatorConditions.Name = EmbeddedStringTable.ReadString(1351647);
            _separatorConditions.Size = new Size(EmbeddedBinaryReader.ReadInt32(397408), EmbeddedBinaryReader.ReadInt32(397412));
            _separatorConditions.TabIndex = EmbeddedBinaryReader.ReadInt32(397416);

            _pnlDirection.Controls.Add(_chkOutbound);
            _pnlDirection.Controls.Add(_chkInbound);
            _pnlDirection.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(397420);
            _pnlDirection.Location = new Point(EmbeddedBinaryReader.ReadInt32(397424), EmbeddedBinaryReader.ReadInt32(397428));
            _pnlDirection.Name = EmbeddedStringTable.ReadString(1404);
            _pnlDirection.Size = new Size(EmbeddedBinaryReader.ReadInt32(397432), EmbeddedBinaryReader.ReadInt32(397436));
            _pnlDirection.TabIndex = EmbeddedBinaryReader.ReadInt32(397440);

            _chkOutbound.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(397444);
            _chkOutbound.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(397448) != 0;
            _chkOutbound.Location = new Point(EmbeddedBinaryReader.ReadInt32(397452), EmbeddedBinaryReader.ReadInt32(397456));
            _chkOutbound.Name = EmbeddedStringTable.ReadString(1368648);
            _chkOutbound.Size = new Size(EmbeddedBinaryReader.ReadInt32(397460), EmbeddedBinaryReader.ReadInt32(397464));
            _chkOutbound.TabIndex = EmbeddedBinaryReader.ReadInt32(397468);
            _chkOutbound.Text = EmbeddedStringTable.ReadString(1368675);
            _chkOutbound.ForeColor = Color.Silver;

            _chkInbound.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(397472);
            _chkInbound.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(397476) != 0;
            _chkInbound.Location = new Point(EmbeddedBinaryReader.ReadInt32(397480), EmbeddedBinaryReader.ReadInt32(397484));
            _chkInbound.Name = EmbeddedStringTable.ReadString(1368726);
            _chkInbound.Size = new Size(EmbeddedBinaryReader.ReadInt32(397488), EmbeddedBinaryReader.ReadInt32(397492));
            _chkInbound.TabIndex = EmbeddedBinaryReader.ReadInt32(397496);
            _chkInbound.Text = EmbeddedStringTable.ReadString(1368751);
            _chkInbound.ForeColor = Color.Silver;

            AutoScaleDimensions = new SizeF(EmbeddedBinaryReader.ReadSingle(397500), EmbeddedBinaryReader.ReadSingle(397504));
            AutoScaleMode = (AutoScaleMode)EmbeddedBinaryReader.ReadInt32(397508);
            Name = EmbeddedStringTable.ReadString(1368800);
            Size = new Size(EmbeddedBinaryReader.ReadInt32(397512), EmbeddedBinaryReader.ReadInt32(397516));
            panelContent.ResumeLayout(EmbeddedBinaryReader.ReadInt32(397520) != 0);
            _pnlMain.ResumeLayout(EmbeddedBinaryReader.ReadInt32(397524) != 0);
            _pnlButton.ResumeLayout(EmbeddedBinaryReader.ReadInt32(397528) != 0);
            _pnlButton.PerformLayout();
            _pnlConditions.ResumeLayout(EmbeddedBinaryReader.ReadInt32(397532) != 0);
            _pnlDirection.ResumeLayout(EmbeddedBinaryReader.ReadInt32(397536) != 0);
            ResumeLayout(EmbeddedBinaryReader.ReadInt32(397540) != 0);
        }
    }
}
