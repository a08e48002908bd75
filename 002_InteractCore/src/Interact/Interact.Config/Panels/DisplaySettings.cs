/*
 * A settings panel for picking a light or dark theme and, on Interact phones only, a sleep mode.
 * The theme choice is held in a DisplayConfigElement. It is applied through
 * BaseFramework.SwitchTheme only when that element raises ChangesSaved and the stored theme
 * differs from the current one. A sleep mode choice takes effect at once: the stored preference is
 * written and BaseFramework.SwitchSleepMode is called. The constructor must run
 * InitializeComponent before InitializeControls, because InitializeControls styles and wires
 * controls that InitializeComponent creates.
 */
using System.Drawing;
using Fensatix.Interact.Phone;
using Fensatix.Locale;
using Fensatix.Utility;
using DevComponents.Editors.DateTimeAdv;
using DevComponents.Editors.IntegerInput;

namespace Fensatix.Interact.UI {
    using System.Drawing;
    using System.Windows.Forms;

    public class DisplaySettings : ConfigurationPanel {

        /// <summary>
        /// Preference key shared by the read in InitializeControls and the writes in the three
        /// sleep handlers.
        /// </summary>
        public static string PREF_SLEEP_MODE_CHOICE = "sleep_mode_choice";
        readonly Font headingFont;

        private DisplayConfigElement _configElement;
        private PhoneType _phoneType;


        public DisplaySettings(PhoneType phoneType) {
            _phoneType = phoneType;
            headingFont = FontHelper.Instance.CreateFont(FontStyle.Bold, FontHelper.ScaledRegularFontSize);
            // Assigning through the property subscribes ChangesSaved and hands the element to the
            // base panel before any control exists.
            ConfigElement = new DisplayConfigElement();
            
            InitializeComponent();
            InitializeControls();
            this.Shown += DisplaySettings_Shown;
        }
        public DisplayConfigElement ConfigElement {
            get {
                return _configElement;
            }
            set {
                // Reassigning the same element returns early, so the ChangesSaved handler is never
                // attached twice.
                if (_configElement == value) {
                    return;
                }
                if (_configElement != null) {
                    _configElement.ChangesSaved -= _configElement_ChangesSaved;
                }
                _configElement = value;
                // Value must not be null, because the subscription dereferences it.
                _configElement.ChangesSaved += _configElement_ChangesSaved;
                base.ConfigElement = value;
            }
        }

        void DisplaySettings_Shown(object sender, System.EventArgs e) {
            // Runs when the panel is shown. The current theme is recorded first, so a later save
            // can tell whether the theme changed. If Theme matches neither name, both buttons stay
            // unchecked.
            ConfigElement.SetInitialTheme(ThemeSupport.Theme);
            rbLightTheme.Checked = ConfigElement.Theme == ThemeSupport.ThemeName.LightTheme;
            rbDarkTheme.Checked = ConfigElement.Theme == ThemeSupport.ThemeName.DefaultTheme;
        }

        private void InitializeControls() {

            lblThemes.Font = headingFont;
            sleepModeLBL.Font = headingFont;
            lblThemes.Text = UIStrings.Config_DisplayThemeDescription;
            rbLightTheme.Text = UIStrings.Config_DisplayLightTheme;
            rbDarkTheme.Text = UIStrings.Config_DisplayDarkTheme;

            this.BackColor = ThemeSupport.OptionsTabPane;
            background.BackColor = ThemeSupport.OptionsTabPane;
            lblThemes.ForeColor = ThemeSupport.Text;
            rbLightTheme.TextColor = ThemeSupport.CheckBoxLabelText;

            rbDarkTheme.TextColor = ThemeSupport.CheckBoxLabelText;
            sleepModeLBL.ForeColor = ThemeSupport.Text;
            rbSleepAllow.TextColor = ThemeSupport.CheckBoxLabelText;
            rbSleepNeverY.TextColor = ThemeSupport.CheckBoxLabelText;
            rbSleepNeverN.TextColor = ThemeSupport.CheckBoxLabelText;
            // Only the light button is wired. The handler maps any state other than checked to
            // DefaultTheme, so changes on this one button cover both choices.
            rbLightTheme.CheckedChanged += rbLight_CheckedChanged;
            
            // For other phone types the panel is hidden and no sleep handlers are attached.
            sleepModePNL.Visible = _phoneType == PhoneType.Interact;

            if (_phoneType == PhoneType.Interact) {
                var choice = Fensatix.Interact.Phone.SharedPrefs.Instance.GetString(PREF_SLEEP_MODE_CHOICE);
                // A missing or empty preference falls back to SleepAllow.
                if (string.IsNullOrEmpty(choice)) {
                    choice = SleepMode.SleepAllow.ToString();
                }
                // Enum.Parse is case-sensitive and throws ArgumentException for a stored string
                // that is not a SleepMode name. For example, "SleepNeverY" parses to
                // SleepMode.SleepNeverY.
                SleepMode sleepModeChoice = (SleepMode)System.Enum.Parse(typeof (SleepMode), choice);
                App.SleepController.SetSleepMode(sleepModeChoice);
                Trace.Instance.TraceInformation(string.Format("Setting Sleep Mode To: {0}",sleepModeChoice));
                // The buttons are set before the handlers are attached. Otherwise the initial
                // selection would rewrite the preference and call SwitchSleepMode a second time.
                rbSleepAllow.Checked = sleepModeChoice == SleepMode.SleepAllow;
                rbSleepNeverY.Checked = sleepModeChoice == SleepMode.SleepNeverY;
                rbSleepNeverN.Checked = sleepModeChoice == SleepMode.SleepNeverN;
                rbSleepAllow.CheckedChanged += rbSleepAllow_CheckedChanged;
                rbSleepNeverY.CheckedChanged += rbSleepNeverY_CheckedChanged;
                rbSleepNeverN.CheckedChanged += rbSleepNeverN_CheckedChanged;
            }
        }

        private void rbLight_CheckedChanged(object sender, System.EventArgs e) {
            ConfigElement.Theme = rbLightTheme.Checked ? ThemeSupport.ThemeName.LightTheme : ThemeSupport.ThemeName.DefaultTheme;
        }

        /// <summary>
        /// Left empty: the controls are filled in InitializeControls and in the Shown handler
        /// instead.
        /// </summary>
        protected override void SetControlsFromConfigurationElement() {

        }

        void _configElement_ChangesSaved(object sender, System.EventArgs e) {
            // Saving LightTheme while LightTheme is already active does nothing; only a real
            // change switches the theme.
            if (ConfigElement.Theme != ThemeSupport.Theme) {
                BaseFramework.SwitchTheme();
            }
        }

        private void rbSleepAllow_CheckedChanged(object sender, System.EventArgs e) {
            // The handler also fires when this button is unchecked. The return leaves the write to
            // the button that is now checked.
            if (!rbSleepAllow.Checked) { return; }
            SharedPrefs.Instance.SetSetting(PREF_SLEEP_MODE_CHOICE, SleepMode.SleepAllow.ToString());
            BaseFramework.SwitchSleepMode();
        }

        private void rbSleepNeverY_CheckedChanged(object sender, System.EventArgs e) {
            if (!rbSleepNeverY.Checked) { return; }
            SharedPrefs.Instance.SetSetting(PREF_SLEEP_MODE_CHOICE, SleepMode.SleepNeverY.ToString());
            BaseFramework.SwitchSleepMode();
        }

        private void rbSleepNeverN_CheckedChanged(object sender, System.EventArgs e) {
            if (!rbSleepNeverN.Checked) { return; }
            SharedPrefs.Instance.SetSetting(PREF_SLEEP_MODE_CHOICE, SleepMode.SleepNeverN.ToString());
            BaseFramework.SwitchSleepMode();
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Panel background;
        private System.Windows.Forms.Label lblThemes;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbLightTheme;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbDarkTheme;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbSleepAllow;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbSleepNeverY;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbSleepNeverN;
        private Fensatix.Interact.UI.SettingsSeparator sepSleepMode;
        private System.Windows.Forms.Label sleepModeLBL;
        private System.Windows.Forms.Panel sleepModePNL;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.background = new System.Windows.Forms.Panel();
            this.lblThemes = new System.Windows.Forms.Label();
            this.rbLightTheme = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.rbDarkTheme = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.sepSleepMode = new Fensatix.Interact.UI.SettingsSeparator();
            this.sleepModePNL = new System.Windows.Forms.Panel();
            this.rbSleepNeverN = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.rbSleepAllow = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.rbSleepNeverY = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.sleepModeLBL = new System.Windows.Forms.Label();
            this.background.SuspendLayout();
            this.sleepModePNL.SuspendLayout();
            this.SuspendLayout();
            // 
            // background
            // 
            this.background.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(24)))), ((int)(((byte)(24)))));
            this.background.Controls.Add(this.lblThemes);
            this.background.Controls.Add(this.rbLightTheme);
            this.background.Controls.Add(this.rbDarkTheme);
            this.background.Controls.Add(this.sleepModePNL);
            this.background.Dock = System.Windows.Forms.DockStyle.Fill;
            this.background.Location = new System.Drawing.Point(0, 0);
            this.background.Name = "background";
            this.background.Size = new System.Drawing.Size(662, 418);
            this.background.TabIndex = 17;
            this.background.Text = "panel1";
            // 
            // lblThemes
            // 
            this.lblThemes.AutoSize = true;
            this.lblThemes.Location = new System.Drawing.Point(22, 19);
            this.lblThemes.Name = "lblThemes";
            this.lblThemes.Size = new System.Drawing.Size(35, 16);
            this.lblThemes.TabIndex = 7;
            this.lblThemes.Text = "label1";
            // 
            // rbLightTheme
            // 
            this.rbLightTheme.AutoSize = true;
            this.rbLightTheme.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.rbLightTheme.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbLightTheme.Location = new System.Drawing.Point(63, 58);
            this.rbLightTheme.Name = "rbLightTheme";
            this.rbLightTheme.Size = new System.Drawing.Size(293, 21);
            this.rbLightTheme.TabIndex = 4;
            this.rbLightTheme.Text = "checkBoxX1";
            // 
            // rbDarkTheme
            // 
            this.rbDarkTheme.AutoSize = true;
            this.rbDarkTheme.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.rbDarkTheme.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbDarkTheme.Location = new System.Drawing.Point(63, 91);
            this.rbDarkTheme.Name = "rbDarkTheme";
            this.rbDarkTheme.Size = new System.Drawing.Size(292, 21);
            this.rbDarkTheme.TabIndex = 5;
            this.rbDarkTheme.Text = "checkBoxX2";
            // 
            // sepSleepMode
            // 
            this.sepSleepMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sepSleepMode.BackColor = System.Drawing.Color.Transparent;
            this.sepSleepMode.LineLeftPad = 10;
            this.sepSleepMode.LineRightPad = 10;
            this.sepSleepMode.Location = new System.Drawing.Point(522, 2);
            this.sepSleepMode.Name = "sepSleepMode";
            this.sepSleepMode.Size = new System.Drawing.Size(497, 24);
            this.sepSleepMode.TabIndex = 11;
            // 
            // sleepModePNL
            // 
            this.sleepModePNL.Controls.Add(this.sepSleepMode);
            this.sleepModePNL.Controls.Add(this.rbSleepNeverN);
            this.sleepModePNL.Controls.Add(this.rbSleepAllow);
            this.sleepModePNL.Controls.Add(this.rbSleepNeverY);
            this.sleepModePNL.Controls.Add(this.sleepModeLBL);
            this.sleepModePNL.Location = new System.Drawing.Point(32, 120);
            this.sleepModePNL.Name = "sleepModePNL";
            this.sleepModePNL.Size = new System.Drawing.Size(1026, 395);
            this.sleepModePNL.TabIndex = 16;
            // 
            // rbSleepNeverN
            // 
            this.rbSleepNeverN.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.rbSleepNeverN.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbSleepNeverN.FocusCuesEnabled = false;
            this.rbSleepNeverN.ForeColor = System.Drawing.Color.Silver;
            this.rbSleepNeverN.Location = new System.Drawing.Point(31, 71);
            this.rbSleepNeverN.Name = "rbSleepNeverN";
            this.rbSleepNeverN.Size = new System.Drawing.Size(307, 21);
            this.rbSleepNeverN.TabIndex = 13;
            this.rbSleepNeverN.Text = UIStrings.Config_SleepMode_StayAwakeDisplayOn;
            // 
            // rbSleepAllow
            // 
            this.rbSleepAllow.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.rbSleepAllow.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbSleepAllow.Checked = true;
            this.rbSleepAllow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rbSleepAllow.CheckValue = "Y";
            this.rbSleepAllow.FocusCuesEnabled = false;
            this.rbSleepAllow.ForeColor = System.Drawing.Color.Silver;
            this.rbSleepAllow.Location = new System.Drawing.Point(31, 110);
            this.rbSleepAllow.Name = "rbSleepAllow";
            this.rbSleepAllow.Size = new System.Drawing.Size(307, 21);
            this.rbSleepAllow.TabIndex = 14;
            this.rbSleepAllow.Text = UIStrings.Config_SleepMode_AllowSleep;
            // 
            // rbSleepNeverY
            // 
            this.rbSleepNeverY.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.rbSleepNeverY.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbSleepNeverY.FocusCuesEnabled = false;
            this.rbSleepNeverY.ForeColor = System.Drawing.Color.Silver;
            this.rbSleepNeverY.Location = new System.Drawing.Point(31, 32);
            this.rbSleepNeverY.Name = "rbSleepNeverY";
            this.rbSleepNeverY.Size = new System.Drawing.Size(307, 21);
            this.rbSleepNeverY.TabIndex = 15;
            this.rbSleepNeverY.Text = UIStrings.Config_SleepMode_StayAwake;
            // 
            // sleepModeLBL
            // 
            this.sleepModeLBL.AutoSize = true;
            this.sleepModeLBL.ForeColor = System.Drawing.Color.Silver;
            this.sleepModeLBL.Location = new System.Drawing.Point(30, 5);
            this.sleepModeLBL.Name = "sleepModeLBL";
            this.sleepModeLBL.Size = new System.Drawing.Size(61, 16);
            this.sleepModeLBL.TabIndex = 12;
            this.sleepModeLBL.Text = UIStrings.Config_SleepMode_Title;
            // 
            // DisplaySettings
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(58)))), ((int)(((byte)(58)))));
            this.Controls.Add(this.background);
            this.Name = "DisplaySettings";
            this.Size = new System.Drawing.Size(682, 438);
            this.background.ResumeLayout(false);
            this.background.PerformLayout();
            this.sleepModePNL.ResumeLayout(false);
            this.sleepModePNL.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
