/*
 * Shows one third-party command's options in a collapsible settings section and writes every user
 * change back to a private working command, raising CommandChanged after each edit. A caller loads
 * a command with SetControlsFromConfigurationElement, which also shows or hides the quote-escaping
 * and message-length controls according to what that command type supports. OnLoad attaches the
 * control handlers once. The section's height follows the visibility of chkEscapeQuotes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using ThirdpartyConfigurationCommand = Fensatix.Interact.Data.ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand;
using ThirdpartyCommandType = Fensatix.Interact.Data.ThirdpartyConfigurationElement.ThirdpartyCommandType;

namespace Fensatix.Interact.UI
{
    public partial class ThPtyMacroOptions : ExpandableSettingsSection
    {
        /// <summary>
        /// Set on the first OnLoad so that a later OnLoad does not attach the handlers a second
        /// time, which would raise CommandChanged twice per edit.
        /// </summary>
        private bool _isComPortConfigurationOptionsEnabled;
        /// <summary>
        /// The working command that all handlers edit and that CommandChanged passes out. It is the
        /// object returned by config.Duplicate(), not the caller's config.
        /// </summary>
        private ThirdpartyConfigurationCommand _cellularConfigurationCommand;
        
        public ThPtyMacroOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only valid after SetControlsFromConfigurationElement has stored a command; before that,
        /// _cellularConfigurationCommand is null and reading Id throws.
        /// </summary>
        protected override string SectionId
        {
            get
            {
                return "ThPtyConfigurationCommand" + _cellularConfigurationCommand.Id;
            }
        }
        
        public event ThPtyRule.DataChangedHandler CommandChanged;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (_isComPortConfigurationOptionsEnabled)
            {
                return;
            }

            _isComPortConfigurationOptionsEnabled = true;

            // Recomputes the height whenever SetEscapeQuotesVisibility shows or hides the quotes
            // box after load.
            chkEscapeQuotes.VisibleChanged += (s, t) => TogglePhoneNumberOptions();
            txtPrefixDigits.TextChanged += (s, t) => txtPrefixDigits_TextChanged();
            txtPrefixDigits.KeyPress += (s, t) => _KeyPress(s, t);
            chkEscapeQuotes.CheckedChanged += (s, t) => chkEscapeQuotes_CheckedChanged();
            chkStripPrefix.CheckedChanged += (s, t) => chkStripPrefix_CheckedChanged();
            chkStripUsCountryCode.CheckedChanged += (s, t) => chkStripUsCountryCode_CheckedChanged();
            chkMaxMessageLength.CheckedChanged += (s, t) => chkMaxMessageLength_CheckedChanged();

            SetupColors();
            // Sets the initial height, since a visibility set before load raises no VisibleChanged
            // through this handler.
            TogglePhoneNumberOptions();
        }

        private void SetupColors()
        {
            chkEscapeQuotes.Text = FensatixResources.Data.DontAllowQuotesInMessages;
            chkStripPrefix.Text = FensatixResources.Data.StripOutsidePrefix;
            chkStripUsCountryCode.Text = FensatixResources.Data.StripUsCountryCode;
            lblApprox.Text = FensatixResources.Data.Approximate;

            var font = FontHelper.Instance.GetFont(FontStyle.Regular, 8.25f);
            chkEscapeQuotes.Font = font;
            chkStripPrefix.Font = font;
            chkStripUsCountryCode.Font = font;
            lblApprox.Font = font;
            txtPrefixDigits.Font = font;
            chkMaxMessageLength.Font = font;

            BackColor = SectionColor.SectionBackgroundColor;
            lblApprox.ForeColor = SectionColor.SectionAccentTextColor;
            lblSectionName.ForeColor = SectionColor.SectionHeaderTextColor;
            chkMaxMessageLength.TextColor = ControlColor.TextNormalColor;
            chkEscapeQuotes.TextColor = ControlColor.TextNormalColor;
            chkStripPrefix.TextColor = ControlColor.TextNormalColor;
            chkStripUsCountryCode.TextColor = ControlColor.TextNormalColor;
            txtPrefixDigits.BackColor = ControlColor.BackColorTextBoxColor;
            txtPrefixDigits.ForeColor = ControlColor.TextNormalColor;
        }

        /// <summary>
        /// Ends the content height at the bottom of whichever box is the reference, then adds
        /// MaxMessageSectionHeight. With the designer layout, a visible quotes box (top 4, height
        /// 22) gives panelContent.Top + 26 + MaxMessageSectionHeight. A hidden one uses the
        /// country-code box (top 29, height 20) and gives panelContent.Top + 49 +
        /// MaxMessageSectionHeight.
        /// </summary>
        private void TogglePhoneNumberOptions()
        {
            if (chkEscapeQuotes.Visible)
            {
                SetPanelContentHeight(panelContent.Top + chkEscapeQuotes.Top + chkEscapeQuotes.Height + MaxMessageSectionHeight);
            }
            else
            {
                SetPanelContentHeight(panelContent.Top + chkStripUsCountryCode.Top + chkStripUsCountryCode.Height + MaxMessageSectionHeight);
            }

        }

        /// <summary>
        /// Handlers attached in OnLoad are live once the section has loaded, so check or text
        /// changes made here after load also update the working command and raise CommandChanged.
        /// </summary>
        public void SetControlsFromConfigurationElement(ThirdpartyConfigurationCommand config)
        {
            _cellularConfigurationCommand = config.Duplicate();

            chkEscapeQuotes.Checked = _cellularConfigurationCommand.EscapeQuotes;
            chkStripPrefix.Checked = _cellularConfigurationCommand.StripExternalDialingPrefix;
            chkStripUsCountryCode.Checked = _cellularConfigurationCommand.StripUsCountryCode;
            // The Commands lookup by command type decides whether the length checkbox, the
            // approximate label and the length text box appear together.
            chkMaxMessageLength.Visible = ThirdpartyCommands.Commands[_cellularConfigurationCommand.CommandType].SupportsMaximumMessageLength;
            lblApprox.Visible = ThirdpartyCommands.Commands[_cellularConfigurationCommand.CommandType].SupportsMaximumMessageLength;
            txtPrefixDigits.Visible = ThirdpartyCommands.Commands[_cellularConfigurationCommand.CommandType].SupportsMaximumMessageLength;

            if (ThirdpartyCommands.Commands[_cellularConfigurationCommand.CommandType].SupportsMaximumMessageLength)
            {
                chkMaxMessageLength.Checked = _cellularConfigurationCommand.MaxMessageLength.HasValue;
                // Puts the configured default length into the checkbox caption.
                chkMaxMessageLength.Text = string.Format(FensatixResources.Data.MaxMessageLength, ConfigurationData.Defaults.MaxMessageLength);
            }
            txtPrefixDigits.Text = _cellularConfigurationCommand.MaxMessageLength.HasValue ? _cellularConfigurationCommand.MaxMessageLength.ToString() : String.Empty;
            // Changing visibility here fires VisibleChanged, which resizes the section.
            SetEscapeQuotesVisibility(_cellularConfigurationCommand.CommandType);
            ResetMessageLengthTextBox();
        }

        public void SetEscapeQuotesVisibility(ThirdpartyCommandType type)
        {
            chkEscapeQuotes.Visible = ThirdpartyCommands.Commands[type].SupportsEscapingQuotes;
        }

        private void chkEscapeQuotes_CheckedChanged()
        {
            _cellularConfigurationCommand.EscapeQuotes = chkEscapeQuotes.Checked;
            ConfigurationDataChanged();
        }

        /// <summary>
        /// Does nothing when no listener is attached. Otherwise it hands the working command itself
        /// to the listener.
        /// </summary>
        private void ConfigurationDataChanged()
        {
            if (CommandChanged == null)
            {
                return;
            }

            CommandChanged(_cellularConfigurationCommand);
        }

        private void chkStripPrefix_CheckedChanged()
        {
            _cellularConfigurationCommand.StripExternalDialingPrefix = chkStripPrefix.Checked;
            ConfigurationDataChanged();
        }

        private void chkStripUsCountryCode_CheckedChanged()
        {
            _cellularConfigurationCommand.StripUsCountryCode = chkStripUsCountryCode.Checked;
            ConfigurationDataChanged();
        }

        private void chkMaxMessageLength_CheckedChanged()
        {
            // Checking sets the length to the configured default and unchecking clears it to null.
            // The text box is not rewritten here.
            _cellularConfigurationCommand.MaxMessageLength = chkMaxMessageLength.Checked ? ConfigurationData.Defaults.MaxMessageLength : (int?)null;
            ConfigurationDataChanged();
        }

        private void txtPrefixDigits_TextChanged()
        {
            int byteLimit;
            // Any text that does not parse gives null. An empty box gives null, "250" gives 250,
            // and pasted "12a" gives null. MaxLength 3 caps typed values at 999.
            var byteLimitValue = int.TryParse(txtPrefixDigits.Text, out byteLimit) ? byteLimit : (int?)null;
            _cellularConfigurationCommand.MaxMessageLength = byteLimitValue;
            ResetMessageLengthTextBox();
            ConfigurationDataChanged();
        }

        private void ResetMessageLengthTextBox()
        {
            // Silver marks a size the command reports as valid and red marks an invalid one, so
            // the colour is refreshed on every text change and on load.
            txtPrefixDigits.ForeColor = _cellularConfigurationCommand.IsMessageSizeValid
                ? System.Drawing.Color.Silver
                : System.Drawing.Color.Red;
        }

        /// <summary>
        /// Drops every typed character that is neither a digit nor a control key such as Backspace.
        /// Pasted text is not filtered here and is handled by the parse.
        /// </summary>
        private void _KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar)))
            {
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Forms Designer Controls

        private IContainer components = null;

        /// <summary>
        /// panelContent and panelHeaderDock are not created in this method. It only resizes them
        /// and adds panelMain to panelContent.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMain = new DevComponents.DotNetBar.PanelEx();
            this.lblApprox = new System.Windows.Forms.Label();
            this.chkStripUsCountryCode = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkEscapeQuotes = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkStripPrefix = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.txtPrefixDigits = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.chkMaxMessageLength = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.panelContent.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.panelMain);
            this.panelContent.Size = new System.Drawing.Size(225, 120);
            this.panelHeaderDock.Size = new System.Drawing.Size(225, 31);
            // 
            // panelMain
            // 
            this.panelMain.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panelMain.Controls.Add(this.chkMaxMessageLength);
            this.panelMain.Controls.Add(this.lblApprox);
            this.panelMain.Controls.Add(this.chkStripUsCountryCode);
            this.panelMain.Controls.Add(this.chkEscapeQuotes);
            this.panelMain.Controls.Add(this.chkStripPrefix);
            this.panelMain.Controls.Add(this.txtPrefixDigits);
            this.panelMain.Location = new System.Drawing.Point(7, 3);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(225, 125);
            this.panelMain.TabIndex = 1;
            // 
            // lblApprox
            // 
            this.lblApprox.AutoSize = true;
            this.lblApprox.ForeColor = System.Drawing.Color.Silver;
            this.lblApprox.Location = new System.Drawing.Point(80, 104);
            this.lblApprox.Name = "lblApprox";
            this.lblApprox.Size = new System.Drawing.Size(92, 13);
            this.lblApprox.TabIndex = 3;
            this.lblApprox.Text = "(approximate)";
            // 
            // chkStripUsCountryCode
            // 
            this.chkStripUsCountryCode.Checked = true;
            this.chkStripUsCountryCode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkStripUsCountryCode.Location = new System.Drawing.Point(7, 29);
            this.chkStripUsCountryCode.Name = "chkStripUsCountryCode";
            this.chkStripUsCountryCode.Size = new System.Drawing.Size(235, 20);
            this.chkStripUsCountryCode.TabIndex = 1;
            this.chkStripUsCountryCode.Text = "Strip US country code from incoming numbers";
            this.chkStripUsCountryCode.ForeColor = System.Drawing.Color.Silver;
            // 
            // chkEscapeQuotes
            // 
            this.chkEscapeQuotes.Checked = true;
            this.chkEscapeQuotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEscapeQuotes.Location = new System.Drawing.Point(7, 4);
            this.chkEscapeQuotes.Name = "chkEscapeQuotes";
            this.chkEscapeQuotes.Size = new System.Drawing.Size(235, 22);
            this.chkEscapeQuotes.TabIndex = 0;
            this.chkEscapeQuotes.Text = "Don\'t allow quotes in messages";
            this.chkEscapeQuotes.ForeColor = System.Drawing.Color.Silver;
            // 
            // chkStripPrefix
            // 
            this.chkStripPrefix.Checked = true;
            this.chkStripPrefix.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkStripPrefix.Location = new System.Drawing.Point(7, 54);
            this.chkStripPrefix.Name = "chkStripPrefix";
            this.chkStripPrefix.Size = new System.Drawing.Size(235, 20);
            this.chkStripPrefix.TabIndex = 2;
            this.chkStripPrefix.Text = "Strip outside prefix";
            this.chkStripPrefix.ForeColor = System.Drawing.Color.Silver;
            // 
            // txtPrefixDigits
            // 
            this.txtPrefixDigits.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this.txtPrefixDigits.ForeColor = System.Drawing.Color.Silver;
            this.txtPrefixDigits.Location = new System.Drawing.Point(25, 102);
            this.txtPrefixDigits.MaxLength = 3;
            this.txtPrefixDigits.Name = "txtPrefixDigits";
            this.txtPrefixDigits.Size = new System.Drawing.Size(50, 20);
            this.txtPrefixDigits.TabIndex = 5;
            // 
            // chkMaxMessageLength
            // 
            this.chkMaxMessageLength.Checked = true;
            this.chkMaxMessageLength.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMaxMessageLength.Location = new System.Drawing.Point(7, 79);
            this.chkMaxMessageLength.Name = "chkMaxMessageLength";
            this.chkMaxMessageLength.Size = new System.Drawing.Size(235, 21);
            this.chkMaxMessageLength.TabIndex = 4;
            this.chkMaxMessageLength.Text = "Maximum message length: (default) bytes";
            this.chkMaxMessageLength.ForeColor = System.Drawing.Color.Silver;
            // 
            // ThPtyMacroOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.Name = "ThPtyMacroOptions";
            this.Size = new System.Drawing.Size(225, 120);
            this.panelContent.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);

        }

        private PanelEx panelMain;
        private System.Windows.Forms.Label lblApprox;
        private CheckBoxX chkEscapeQuotes;
        private CheckBoxX chkStripUsCountryCode;
        private CheckBoxX chkStripPrefix;
        private TextBoxX txtPrefixDigits;
        private CheckBoxX chkMaxMessageLength;
        #endregion
    }
}
