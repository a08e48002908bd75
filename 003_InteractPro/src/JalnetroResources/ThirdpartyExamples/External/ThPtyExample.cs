/*
 * Previews what a configured third-party command would produce for a built-in test caller, inside
 * an expandable settings section. SetControlsFromConfigurationElement must run first: it copies
 * the command into a private one-command configuration, builds the test contact and call, and
 * creates both executors. OnConfigChanged then copies each edit into that copy and re-runs the
 * preview executor, whose execution context stores "application&arguments" in ExecutedCommand
 * rather than launching anything. SetValidationState shows that string in green, or a prompt in
 * red while the command is invalid. The Run button feeds the same call to a second, plain executor
 * and shows a success alert if it reports results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Fensatix.Interact.UI {
    public class ThPtyExample : ExpandableSettingsSection {
        /// <summary>
        /// Test incoming call built from the dummy contact and passed to both executors.
        /// </summary>
        private Call _call;
        private ThirdpartyConfigurationElement _configuration;
        /// <summary>
        /// Preview executor whose last formatted command is shown in _path.
        /// </summary>
        private ThirdpartyCallExecutor _externalApplicationExecutor;
        /// <summary>
        /// Plain executor used only by the Run button; it gets no system-user index.
        /// </summary>
        private ThirdpartyExecutor _commandExecutor;
        /// <summary>
        /// Validity of the last command passed to OnConfigChanged; false until the first call, so
        /// the preview starts in its red prompt state.
        /// </summary>
        private bool _lastCommandSaveOK;
        /// <summary>
        /// Stops a repeated load from subscribing the Run handler twice.
        /// </summary>
        private bool initialized;
        private IContainer components;
        private DevComponents.DotNetBar.PanelEx _contentPanel;
        private DevComponents.DotNetBar.PanelEx _contentBackgroundPanel;
        private DevComponents.DotNetBar.Controls.TextBoxX _path;
        private MetroUIButtonX _saveCmd;
        private System.Windows.Forms.Label _commandLabel;
        private System.Windows.Forms.Label _applicationLabel;
        private DevComponents.DotNetBar.PanelEx _contactDetailsPanel;
        public ThPtyExample() {
            InitializeComponent();
        }
        /// <summary>
        /// Joins fixed text with the assembly name to form the section id.
        /// </summary>
        protected override string SectionId { get { return "ThPtyExample" + GetType().Assembly.GetName().Name; } }
        /// <summary>
        /// Routing prefix from the server configuration, or a fixed literal when no configuration
        /// is found; CreateCall puts it in front of the test number.
        /// </summary>
        private static string IncomingDialString {
            get {
                var sc = Fensatix.Interact.Server.ServerConfig.GetSCFromComponents(Program.Components);
                if (sc != null) return sc.GetValue(Fensatix.Interact.Server.ServerConfigEnums.RoutingPrefix);
                return "xxxx";
            }
        }
        public int ConfigId { get; private set; }
        /// <summary>The caption of the section, naming the rule.</summary>
        private System.Windows.Forms.Label _pnlCaption => lblSectionName;
        /// <summary>The id of the rule the example tries.</summary>
        public int GUID => ConfigId;
        public void SetControlFromConfig(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand config) {
            SetControlsFromConfigurationElement(config);
        }
        public void UpdateHoldsControlSettings(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand config) {
            OnConfigChanged(config);
        }
        /// <summary>
        /// The base load runs first, and then the one-time setup runs.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if (initialized) return;
            initialized = true;
            UpdateControlsForSettings();
            _saveCmd.Click += SaveCmdOnClick;
            SetValidationState();
        }
        private void UpdateControlsForSettings() {
            _applicationLabel.Text = Interact.Properties.Resources.TPTY_SETTINGS_APPLICATION_LABEL;
            _commandLabel.Text = Interact.Properties.Resources.TPTY_SETTINGS_COMMAND_LABEL;
            _saveCmd.Text = Interact.Properties.Resources.TPTY_SAVE_COMMAND;
            var valueFont = FontHelper.Instance.Get(FontStyle.Bold, 9);
            _applicationLabel.Font = valueFont;
            _commandLabel.Font = valueFont;
            _path.Font = valueFont;
            _contentBackgroundPanel.BackColor = ColorPalette.Instance.Primary.Lighter;
            _applicationLabel.ForeColor = ColorPalette.Instance.TextForeColor;
            _commandLabel.ForeColor = ColorPalette.Instance.TextForeColor;
            _path.BackColor = ColorPalette.Instance.DisabledControls;
            _path.Border.BorderColor = ColorPalette.Instance.Border;
            _path.ForeColor = Color.LimeGreen;
        }
        /// <summary>
        /// Builds one direct-phone test contact, the call based on it, its on-screen contact card,
        /// and both executors. These all read _configuration, so it must already hold the cloned
        /// command.
        /// </summary>
        private void CreateDummyContact() {
            var usersData = new List<PhoneNumberEntry> {
                new PhoneNumberEntry {
                    Type = Data.Contacts.PhoneNumberType.Direct,
                    Label = Interact.Properties.Resources.DIRECT_PHONE_LABEL,
                    PhoneNumber = "16125551212",
                    OriginalNumber = "16125551212"
                }
            };
            var userData = new PersonalContactData("", Properties.Resources.NUMBER_TESTING_TPTY, usersData) {
                FirstName = Properties.Resources.NUMBER_TESTING_TPTY,
                GeneratedContact = new GeneratedContactData(
                    Properties.Resources.NUMBER_TESTING_TPTY, "", Properties.Resources.NUMBER_TESTING_TPTY, "",
                    "contact@sample.example", Properties.Resources.NUMBER_TESTING_TPTY)
            };
            _call = CreateCall(userData);
            var control = new PersonalContactControlProxy(ClientSession.GetInstance(), userData) {
                DisplayOrder = Data.DisplayOrder.LastNameCommaFirstName
            }.GetControl();
            _contactDetailsPanel.Controls.Add(control);
            control.Dock = DockStyle.Fill;
            // Personal contact lookups by the executors find only this test contact.
            var idx = new InMemoryPersonalContactIndex();
            idx.AddContact(userData);
            _externalApplicationExecutor = new ThirdpartyCallExecutor(_configuration, idx, new InMemorySysUserContactIndex());
            _commandExecutor = new ThirdpartyExecutor(_configuration, idx, null);
        }
        /// <summary>
        /// Builds an incoming-call event from the contact's first phone number. The dialed number
        /// is the routing prefix plus the full number. The external number keeps the last ten
        /// characters, so an 11-digit value such as 16125551212 becomes 6125551212, and a value
        /// shorter than ten characters throws. The external name is "LAST, FIRST" in upper case.
        /// </summary>
        private static Call CreateCall(PersonalContactData personalContactData) {
            var number = personalContactData.PhoneNumbers.First().ReadonlyStorageValue;
            var newCallEvent = new NewInCallEvent(Phone.PhoneEvent.NewInCall, new Hashtable());
            newCallEvent.SetExternalUser(personalContactData.FirstName);
            newCallEvent.SetDialedNumber(IncomingDialString + number);
            newCallEvent.SetExternalNumber(number.Substring(number.Length - 10));
            newCallEvent.SetExternalName(personalContactData.GeneratedContact.LastName.ToUpperInvariant() + ", " + personalContactData.GeneratedContact.FirstName.ToUpperInvariant());
            return new CallImpl(newCallEvent, null);
        }
        /// <summary>
        /// Entry point for a new command. Sets ConfigId and the caption, swaps in a fresh copy of
        /// the configuration, and rebuilds the contact and executors. Each call adds another
        /// contact card to _contactDetailsPanel.
        /// </summary>
        public void SetControlsFromConfigurationElement(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand config) {
            ConfigId = config.Id;
            _configuration = CloneConfigForSaveCheck(config);
            _pnlCaption.Text = string.Format(Resources.TPTY_SETTINGS_CAPTION, config.CommandName);
            CreateDummyContact();
        }
        /// <summary>
        /// Wraps a copy of the command in a new single-command configuration. The answered,
        /// not-in-contacts, inbound, outbound and internal-call flags are forced to false whatever
        /// the source holds. StripUsCountryCode is not copied here; it only arrives through
        /// OnConfigChanged.
        /// </summary>
        private Fensatix.Interact.Data.ThirdpartyConfigurationElement CloneConfigForSaveCheck(
            ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand source) {
            var tc = new ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand();
            tc.OnlyIfCallIsAnswered = false;
            tc.OnlyIfCallerNotInContacts = false;
            tc.StripExternalDialingPrefix = source.StripExternalDialingPrefix;
            tc.ExecuteOnOutbound = false;
            tc.ExecuteOnInbound = false;
            tc.NotForInternalCalls = false;
            tc.EscapeQuotes = source.EscapeQuotes;
            tc.CommandType = source.CommandType;
            tc.CommandToExecute = source.CommandToExecute;
            tc.CommandName = source.CommandName;
            tc.RawXml = (source.RawXml);
            var thirdpartyConfigurationElement = new ThirdpartyConfigurationElement();
            // Reads the list, adds to it and assigns it back, so the copy sits at index 0, where
            // OnConfigChanged looks for it.
            var commands = thirdpartyConfigurationElement.Commands;
            commands.Add(tc);
            thirdpartyConfigurationElement.Commands = commands;
            return thirdpartyConfigurationElement;
        }
        /// <summary>
        /// Applies an edited command to the private copy and refreshes the preview. It needs
        /// SetControlsFromConfigurationElement to have run, because it dereferences _configuration,
        /// its first command and _externalApplicationExecutor.
        /// </summary>
        public void OnConfigChanged(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand config) {
            _pnlCaption.Text = string.Format(Resources.TPTY_SETTINGS_CAPTION, config.CommandName);
            // The same validity check decides both the preview colour and whether Run is enabled.
            _lastCommandSaveOK = config.CommandIsValid();
            _saveCmd.Enabled = config.CommandIsValid();
            var cmds = _configuration.Commands;
            var cmd = cmds[0];
            cmd.CommandName = config.CommandName;
            cmd.CommandToExecute = config.CommandToExecute;
            cmd.CommandType = config.CommandType;
            cmd.StripExternalDialingPrefix = config.StripExternalDialingPrefix;
            cmd.StripUsCountryCode = config.StripUsCountryCode;
            cmd.EscapeQuotes = config.EscapeQuotes;
            cmd.RawXml = (config.RawXml);
            _configuration.Commands = (cmds);
            // Regenerates the raw XML after the field edits, so the copy's XML matches its
            // properties before the preview runs.
            _configuration.UpdateRawXml();
            // Setting the call runs the preview executor, and its ExecutionContext overwrites
            // ExecutedCommand.
            _externalApplicationExecutor.SetCall(_call);
            _commandLabel.Text = cmd.CommandType == ThirdpartyConfigurationElement.ThirdpartyCommandType.COMMAND_IS_NON_EMBEDDED_CODE
                ? Properties.Resources.TPTY_SETTINGS_COMMAND_LABEL
                : Properties.Resources.TPTY_SETTINGS_COMMAND;
            SetValidationState();
        }
        /// <summary>
        /// Green with the captured command when valid, red with the enter-valid-data prompt
        /// otherwise.
        /// </summary>
        private void SetValidationState() {
            _path.ForeColor = _lastCommandSaveOK ? Color.LimeGreen : Color.Red;
            _path.Text = _lastCommandSaveOK ? _externalApplicationExecutor.ExecutedCommand : Interact.Properties.Resources.TPTY_PLEASE_ENTER_VALIDDATA;
        }
        /// <summary>
        /// The handler is attached only while SetCall runs, so the alert appears only for results
        /// raised during that call; anything raised after it returns is not seen.
        /// </summary>
        private void SaveCmdOnClick(object sender, EventArgs eventArgs) {
            _commandExecutor.CommandResultsAvailable += PropagateSendShortcut;
            _commandExecutor.SetCall(_call);
            _commandExecutor.CommandResultsAvailable -= PropagateSendShortcut;
        }
        /// <summary>
        /// Shows a success alert using the translated server-configuration message; the using block
        /// disposes the form afterwards.
        /// </summary>
        private static void PropagateSendShortcut(object sender, EventArgs eventArgs) {
            using (var msgForm = MessageForm.GetMessageForm()) {
                msgForm.AttachedControl(MessageForm.DisplayType.Alert, CommonTools.GetErrorCodeStringForState(
                    Validation.State.Ok, ErrorCode.TRANSLATED_ERROR_0026_SERVER_CONFIGURATION_SENT_TO_SERVER_SUCCESSFULLLY), null);
            }
        }
        /// <summary>
        /// Disposes designer components before the base section cleans up.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: the contact card sits at the top, the command label and read-only
        /// multiline preview box below it, and the Run button in a bottom strip anchored to the
        /// right. UpdateControlsForSettings later replaces texts, fonts and colours.
        /// </summary>
        private void InitializeComponent() {
            _contentPanel = new DevComponents.DotNetBar.PanelEx();
            _contentBackgroundPanel = new DevComponents.DotNetBar.PanelEx();
            _saveCmd = new MetroUIButtonX();
            _path = new DevComponents.DotNetBar.Controls.TextBoxX();
            _commandLabel = new System.Windows.Forms.Label();
            _applicationLabel = new System.Windows.Forms.Label();
            _contactDetailsPanel = new DevComponents.DotNetBar.PanelEx();
            panelContent.SuspendLayout();
            _contentPanel.SuspendLayout();
            _contentBackgroundPanel.SuspendLayout();
            SuspendLayout();
            panelContent.Controls.Add(_contentPanel);
            panelContent.Size = new Size(520, 230);
            panelHeaderDock.Size = new Size(520, 30);
            panelHeaderDock.Controls.SetChildIndex(panelHeader, 0);
            _contentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _contentPanel.Controls.Add(_contentBackgroundPanel);
            _contentPanel.Controls.Add(_path);
            _contentPanel.Controls.Add(_commandLabel);
            _contentPanel.Controls.Add(_applicationLabel);
            _contentPanel.Controls.Add(_contactDetailsPanel);
            _contentPanel.DisabledBackColor = Color.Empty;
            _contentPanel.Location = new Point(0, 0);
            _contentPanel.Name = "_contentPanel";
            _contentPanel.Size = new Size(520, 230);
            _contentPanel.TabIndex = 0;
            _contentBackgroundPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _contentBackgroundPanel.Controls.Add(_saveCmd);
            _contentBackgroundPanel.DisabledBackColor = Color.Empty;
            _contentBackgroundPanel.Location = new Point(0, 190);
            _contentBackgroundPanel.Name = "_contentBackgroundPanel";
            _contentBackgroundPanel.Size = new Size(520, 40);
            _contentBackgroundPanel.TabIndex = 4;
            _saveCmd.AccessibleRole = AccessibleRole.PushButton;
            _saveCmd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _saveCmd.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            _saveCmd.FocusCuesEnabled = false;
            _saveCmd.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _saveCmd.ImageFixedSize = new Size(16, 16);
            _saveCmd.Location = new Point(400, 8);
            _saveCmd.Name = "_saveCmd";
            _saveCmd.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            _saveCmd.Size = new Size(110, 25);
            _saveCmd.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            _saveCmd.TabIndex = 0;
            _saveCmd.Text = "Run";
            _path.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _path.BackColor = Color.White;
            _path.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            _path.Border.BorderBottomWidth = 1;
            _path.Border.BorderColor = Color.Black;
            _path.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            _path.Border.BorderLeftWidth = 1;
            _path.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            _path.Border.BorderRightWidth = 1;
            _path.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            _path.Border.BorderTopWidth = 1;
            _path.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            _path.ForeColor = Color.LimeGreen;
            _path.Location = new Point(10, 120);
            _path.Multiline = true;
            _path.Name = "_path";
            _path.ReadOnly = true;
            _path.Size = new Size(500, 60);
            _path.TabIndex = 3;
            _commandLabel.ForeColor = Color.Silver;
            _commandLabel.Location = new Point(10, 100);
            _commandLabel.Name = "_commandLabel";
            _commandLabel.Size = new Size(200, 17);
            _commandLabel.TabIndex = 2;
            _commandLabel.Text = "Command";
            _applicationLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _applicationLabel.ForeColor = Color.Silver;
            _applicationLabel.Location = new Point(10, 5);
            _applicationLabel.Name = "_applicationLabel";
            _applicationLabel.Size = new Size(500, 17);
            _applicationLabel.TabIndex = 1;
            _applicationLabel.Text = "Application";
            _contactDetailsPanel.DisabledBackColor = Color.Empty;
            _contactDetailsPanel.Location = new Point(10, 25);
            _contactDetailsPanel.Name = "_contactDetailsPanel";
            _contactDetailsPanel.Size = new Size(300, 70);
            _contactDetailsPanel.TabIndex = 5;
            AutoScaleMode = AutoScaleMode.None;
            Name = "ThPtyExample";
            Size = new Size(520, 260);
            _contentBackgroundPanel.ResumeLayout(false);
            panelContent.ResumeLayout(false);
            _contentPanel.ResumeLayout(false);
            _contentPanel.PerformLayout();
            ResumeLayout(false);
        }
        /// <summary>
        /// Executor that records the formatted command instead of running it, using the contact
        /// indexes it was given.
        /// </summary>
        private class ThirdpartyCallExecutor : ThirdpartyExecutor {
            private readonly PersonalContactIndex _personalContactIndex;
            private readonly SysUserContactIndex _sysUserContactIndex;
            public ThirdpartyCallExecutor(ThirdpartyConfigurationElement tce, PersonalContactIndex personalContactIndex, SysUserContactIndex sysUserContactIndex) : base(tce, personalContactIndex, sysUserContactIndex) {
                _personalContactIndex = personalContactIndex;
                _sysUserContactIndex = sysUserContactIndex;
            }
            public string ExecutedCommand { get; private set; }
            /// <summary>
            /// Replaces the default execution context with the recording one below.
            /// </summary>
            protected override CommandExecutionContext CreateExecutionContext(Phone.Call call, ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand command) {
                return new ExecutionContext(this, call, command);
            }
            private class ExecutionContext : CommandExecutionContext {
                private readonly ThirdpartyCallExecutor _parent;
                public ExecutionContext(ThirdpartyCallExecutor parnt, Phone.Call call, ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand command) : base(call, command) {
                    _parent = parnt;
                }
                /// <summary>
                /// Stores the result as application, "&amp;", then arguments; with an empty
                /// application the stored value starts with "&amp;".
                /// </summary>
                protected override void Execute(string application, String arguments) {
                    _parent.ExecutedCommand = application + "&" + arguments;
                }
                protected override PersonalContactIndex GetPersonalContactIndex() {
                    return _parent._personalContactIndex;
                }
                protected override SysUserContactIndex GetSysUserContactIndex() {
                    return _parent._sysUserContactIndex;
                }
            }
        }
        /// <summary>
        /// Personal contact index that lists only contacts added through AddContact.
        /// </summary>
        private class InMemoryPersonalContactIndex : PersonalContactIndex {
            private readonly List<PersonalContactData> _pContacts = new List<PersonalContactData>();
            /// <summary>
            /// The null is cast so the compiler picks the data-source constructor overload.
            /// </summary>
            public InMemoryPersonalContactIndex() : base((Data.Outlook.OutlookContactDatasourceImpl)null) { }
            public void AddContact(PersonalContactData pcd) {
                _pContacts.Add(pcd);
            }
            protected override IEnumerable<PersonalContactData> GetContacts() {
                return _pContacts;
            }
        }

        /// <summary>
        /// System-user index with no way to add users, so lookups against it always find nothing.
        /// </summary>
        private class InMemorySysUserContactIndex : SysUserContactIndex {
            private readonly List<User> _sysusrContacts = new List<User>();
            public InMemorySysUserContactIndex() {
            }
            protected override IEnumerable<User> GetContacts() {
                return _sysusrContacts;
            }
        }
        /// <summary>
        /// Minimal phone-number record for the test contact; the speed-dial destination and text
        /// type are always empty.
        /// </summary>
        private class PhoneNumberEntry : Fensatix.Interact.Data.Contacts.ReadonlyContactPhoneNumberData, Fensatix.Interact.Data.Contacts.CommonPhoneNumberFormat {
            public PhoneNumberEntry() {
            }
            public Fensatix.Interact.Data.Contacts.PhoneNumberType Type { get; set; }
            public string Label { get; set; }
            public string PhoneNumber { get; set; }
            public string OriginalNumber { get; set; }
            public string SpeedDialDestination { get { return string.Empty; } }
            public string TextType { get { return string.Empty; } }
        }
    }
}
