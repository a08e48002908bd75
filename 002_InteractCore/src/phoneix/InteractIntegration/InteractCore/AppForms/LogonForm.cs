/*
 * Collects a user name, password and server host in a modal dialog and hands them back through
 * LogonInfo and DontAskFlag. The constructor builds the controls, creates a fresh login-info
 * object and applies themed strings, colours and fonts. OnLoad then copies the stored LogonInfo
 * values and the Version text into the controls, so a caller must set those before showing the
 * form. OK runs all three field checks, and only when every check passes does it copy the fields
 * back and close with DialogResult.OK. A caller can mark connection or authentication failures
 * with ShowServerError, and the nested address box flags and clears malformed pasted addresses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Fensatix.Interact.BLF;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using DevComponents.DotNetBar;

namespace App
{
  /// <summary>
  /// Password dialog
  /// </summary>
  internal class LogonForm : FensatixBrandedForm
  {
    private const int minUsernameLength = 200;
    private const int minPasswordLength = 460;
    private const int minHostLength = 600;
    private const int minVersionLength = 25;

    /// <summary>
    /// Starts null, but the constructor replaces it with ServerLoginInfo.Create(). initControls
    /// reads it into the controls, and a successful OK writes the fields back into the same object.
    /// </summary>
    private ServerLoginInfo m_logonInfo = null;
    /// <summary>
    /// Must be non-null by the time the form loads, because initControls calls ToString on it
    /// without a check.
    /// </summary>
    private Version m_version = null;
    /// <summary>
    /// Seeds the don't-ask checkbox on load and is overwritten from that checkbox only when OK
    /// passes validation.
    /// </summary>
    private bool m_dontAskFlag = false;
    private bool alwaysEnableSync = false;
    private bool useSoftphone;

    private const string formText = "";

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Panel panel_white;
    private System.Windows.Forms.Panel panel_graycontrols;
    private LabelX label_version;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private MetroUIButtonX buttonX_ok;
    private MetroUIButtonX findServerButton;
    private MetroUIButtonX buttonX_cancel;
    private LogonForm.ServerAddressBox ipAddressInput1;
    private SuperTooltip superTooltip1;
    private LabelX label_name;
    private LabelX label_password;
    private LabelX label_host;
    private DevComponents.DotNetBar.Validator.Highlighter highlighter1;
    private System.Windows.Forms.ErrorProvider _errorProvider;
    private LabelX label_separator;
    private DevComponents.DotNetBar.Controls.CheckBoxX chkbox_alwaysSync;
    private DevComponents.DotNetBar.Controls.CheckBoxX chkbox_dontask;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxX_username;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxX_password;

    /// <summary>
    /// The login information entered by the user
    /// </summary>
    internal ServerLoginInfo LogonInfo
    {
      get { return m_logonInfo; }
      set { m_logonInfo = value; }
    }

    /// <summary>
    /// The version string to display
    /// </summary>
    internal Version Version
    {
      get { return m_version; }
      set { m_version = value; }
    }

    /// <summary>
    /// Should the user be asked again
    /// </summary>
    internal bool DontAskFlag
    {
      get { return m_dontAskFlag; }
      set { m_dontAskFlag = value; }
    }

    /// <summary>
    /// Should enable bidirectional sync always
    /// </summary>
    internal bool AlwaysEnableSync
    {
      get { return alwaysEnableSync; }
      private set { alwaysEnableSync = value; }
    }

    internal bool UseSoftphone
    {
      get { return useSoftphone; }
      private set { useSoftphone = value; }
    }

    internal LogonForm()
    {
      // InitializeComponent must run before InitializeUI, because InitializeUI assigns text,
      // colours and fonts to the controls it creates.
      InitializeComponent();

      // Login info
      LogonInfo = ServerLoginInfo.Create();

      // UI Strings
      InitializeUI();

      // Blink window when inactive?
      ShouldBlinkWhenInactive = InteractOptions.ServerAuthenticationErrorBlinks != 0;
    }

    /// <summary>
    /// Returns OK only when buttonX_ok_Click sets DialogResult after all fields validate; any other
    /// way of closing returns whatever result that path sets.
    /// </summary>
    public DialogResult ShowLogon()
    {
      Activate();
      return ShowDialog();
    }

    /// <summary>
    /// When our form is shown, focus the username textbox
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void form_Shown(object sender, EventArgs e)
    {
      // This has to be in a post-display event, or it doesn't stick
      textBoxX_username.Focus();
      // When the ShowTokenUI option is zero, the dialog hides itself right after appearing. Focus
      // is set first, so the username box holds it whenever the form stays visible.
      this.Visible = InteractOptions.ShowTokenUI != 0;
    }

    /// <summary>
    /// Assign all UIStrings
    /// </summary>
    void InitializeUI()
    {
      // Branding image and offset
      this.PictureOffset = InteractOptions.BrandingVerticalPositionTweak;
      // Any nonzero option value centres the branding picture.
      this.PictureCentered = InteractOptions.BrandingIsAutoCentered != 0 ? true : false;

      // These localized strings replace the placeholder texts assigned in InitializeComponent,
      // since this runs afterwards in the constructor.
      Text               = UIStrings.Title_Logon;
      label_name.Text    = UIStrings.Logon_Name;
      label_password.Text = UIStrings.Logon_Password;
      label_host.Text     = UIStrings.Logon_IP;
      buttonX_ok.Text     = UIStrings.Logon_OK;
      findServerButton.Text = UIStrings.Logon_FindServer;
      this.buttonX_cancel.Text = UIStrings.Logon_Exit;
      this.chkbox_dontask.Text    = UIStrings.Logon_DontAskAgain;

      this.BackColor = ThemeSupport.WindowBackground;
      // Color.Empty makes the checkboxes take their parent panel's back colour instead of a fixed
      // one.
      chkbox_dontask.BackColor = Color.Empty;
      this.chkbox_alwaysSync.BackColor = Color.Empty;

      this.panel_white.BackColor = ThemeSupport.WindowBackground;
      this.panel_graycontrols.BackColor = ThemeSupport.ControlsPanel;

      ipAddressInput1.BackgroundStyle.BackColor = ThemeSupport.TextBoxBackground;
      this.textBoxX_username.BackColor = ThemeSupport.TextBoxBackground;
      this.textBoxX_password.BackColor = ThemeSupport.TextBoxBackground;

      label_host.ForeColor = label_password.ForeColor = label_name.ForeColor = ThemeSupport.Text;

      chkbox_dontask.TextColor = chkbox_alwaysSync.TextColor = ThemeSupport.CheckBoxLabelText;

      label_version.ForeColor = label_separator.ForeColor = ThemeSupport.FaintText;

      ipAddressInput1.ForeColor = textBoxX_username.ForeColor = textBoxX_password.ForeColor = ThemeSupport.TextBoxText;

      textBoxX_username.Border.BorderColor = textBoxX_password.Border.BorderColor = ThemeSupport.TextBoxBorder;
      ipAddressInput1.BackgroundStyle.BorderColor = ThemeSupport.TextBoxBorder;

      // The tooltip colour option is an integer cast straight to the DotNetBar tooltip colour
      // enum.
      SuperTooltipInfo ipTooltip = new SuperTooltipInfo(UIStrings.Logon_IP, "", UIStrings.Logon_ServerToolTip, null, null, (eTooltipColor)InteractOptions.GetTooltipColor());
      this.superTooltip1.TooltipDuration = InteractOptions.TooltipDisplayTime;
      this.superTooltip1.SetSuperTooltip(this.ipAddressInput1, ipTooltip);

      FontHelper fontHelper = FontHelper.Instance;
      
      // These three font groups override the fonts InitializeComponent set: version text and
      // separator, the checkbox, and the fields with their labels and buttons.
      this.label_version.Font = label_separator.Font = fontHelper.CreateFont((FontStyle)InteractOptions.UILogonVersionStyle, InteractOptions.UILogonVersionSizeModifier);

      chkbox_dontask.Font = fontHelper.CreateFont((FontStyle)InteractOptions.UILogonPasswordStyle, InteractOptions.UILogonPasswordSizeModifier);

      label_name.Font = label_password.Font = label_host.Font = textBoxX_username.Font = textBoxX_password.Font = ipAddressInput1.Font =
        buttonX_ok.Font = this.buttonX_cancel.Font = this.findServerButton.Font = fontHelper.CreateFont((FontStyle)InteractOptions.UILogonFieldStyle, InteractOptions.UILogonFieldSizeModifier);
    }

    /// <summary>
    /// Accept the entered login information when all fields validate
    /// </summary>
    /// <param name="sender">Control</param>
    /// <param name="e">Event</param>
    private void buttonX_ok_Click(Object sender, EventArgs e)
    {
      // Resolves to the private ValidateChildren below, which checks host, password and user. On
      // any failure the form stays open with error icons set and nothing is copied into LogonInfo.
      if (ValidateChildren())
      {
        LogonInfo.User = textBoxX_username.Text;
        LogonInfo.Password = textBoxX_password.Text;
        LogonInfo.Host = ipAddressInput1.Value;
        DontAskFlag = chkbox_dontask.Checked;
        DialogResult = DialogResult.OK;
      }
    }

    /// <summary>
    /// Searches for a server on the UI thread, disabling the button and showing a wait cursor until
    /// FindServer returns.
    /// </summary>
    private void btnFindServer_Click(object sender, EventArgs e)
    {
      this.findServerButton.Enabled = false;
      Cursor.Current = Cursors.WaitCursor;
      IPAddress address = BLFServerFinder.FindServer();
      if (address != null)
      {
        if (!address.Equals(new IPAddress((long)0)))
        {
          _errorProvider.Clear();
          this.ipAddressInput1.Value = address.ToString();
        }
      }
      else
      {
        // A null result marks the host field with a not-found error and leaves its text unchanged.
        _errorProvider.SetError(this.ipAddressInput1, UIStrings.Logon_IPNotFound);
      }
      this.findServerButton.Enabled = true;
      Cursor.Current = Cursors.Default;
    }
    
    /// <summary>
    /// Perform a "soft" trigger of validation on all controls so we don't mark everything as incorrect before the
    /// user has a chance to correct any kind of entries in any control
    /// </summary>
    /// <returns></returns>
    private bool ValidateChildren()
    {
      bool ret = false;
      // Moving focus to the OK button first takes it off whichever field was being edited.
      this.buttonX_ok.Focus();
      // The non-short-circuit & makes all three validators run, so each sets or clears its own
      // error icon. Each failing validator also focuses its field, so the last failure in this
      // order keeps focus. For example, with an empty password and an empty name, focus ends in
      // the username box.
      ret = ValidateServerHost() & ValidateServerPassword() & ValidateServerUser();
      return ret;
    }
    
    #region Validation Functions 

    /// <summary>
    /// Cancelling the Validating event keeps focus in the host field until it has a value.
    /// </summary>
    private void IPv4Textbox_Validating(object sender, CancelEventArgs e)
    {
      e.Cancel = !ValidateServerHost();
    }

    private bool ValidateServerHost()
    {
      bool ret = true;
      string sError = string.Empty;

      // A null value and an empty string are treated alike, and both produce the no-IP error.
      if (ipAddressInput1.Value == null)
      {
        ret = false;
        bool isIPOk = ipAddressInput1.Focus();
        sError = UIStrings.Logon_noIP;
      }
      else if (ipAddressInput1.Value.Equals(string.Empty))
      {
        ret = false;
        ipAddressInput1.Focus();
        sError = UIStrings.Logon_noIP;
      }
      
      // An empty message clears any earlier icon on the field, so a corrected entry drops its
      // error here.
      _errorProvider.SetError(ipAddressInput1, sError);
      return ret;
    }

    private void nameTextbox_Validating(object sender, CancelEventArgs e)
    {
      e.Cancel = !ValidateServerUser();
    }

    private bool ValidateServerUser()
    {
      bool ret = true;
      string sError = string.Empty;
      // Only an exactly empty string fails; a name of spaces, such as "  ", passes.
      if (textBoxX_username.Text.Equals(string.Empty))
      {
        ret = false;
        bool isOk = textBoxX_username.Focus();
        sError = UIStrings.Logon_noName;
      }
      _errorProvider.SetError(textBoxX_username, sError);

      return ret;
    }

    private void passwordTextbox_Validating(object sender, CancelEventArgs e)
    {
      e.Cancel = !ValidateServerPassword();
    }

    private bool ValidateServerPassword()
    {
      bool ret = true;
      string sError = string.Empty;

      // As with the name, whitespace-only passwords pass this check.
      if (textBoxX_password.Text.Equals(string.Empty))
      {
        ret = false;
        bool isOk = textBoxX_password.Focus();
        sError = UIStrings.Logon_noPassword;
      }

      _errorProvider.SetError(textBoxX_password, sError);

      return ret;
    }

    #endregion

    protected override void OnLoad(System.EventArgs e)
    {
      // Controls are filled before base.OnLoad raises the Load event, so Load handlers already see
      // the persisted values.
      initControls();
      base.OnLoad(e);
    }
        
    /// <summary>
    /// Initialize all control values with persisted or default values
    /// </summary>
    private void initControls()
    {
      textBoxX_username.Text = LogonInfo.User;
      textBoxX_password.Text = LogonInfo.Password;

      // A non-empty sandbox tag is appended after the version, followed by a resource suffix.
      string sVerText = Version.ToString();
      string sSBTag = PortalInfo.SandBoxTag();

      if (!String.IsNullOrEmpty(sSBTag))
      {
        sVerText += " " + sSBTag + Strings.ReadString(6377);
      }

      label_version.Text = String.Format(UIStrings.Logon_Version, sVerText);
      // The softphone text is appended after the formatted version, joined by a comma.
      label_version.Text += ", " + UIStrings.Logon_Version_Softphone_No_Number;
      // Right-aligns the label as x = client width − label width − offset. For example, a width of
      // 400, a label of 120 and an offset of 10 give x = 270.
      label_version.Location = new Point(this.ClientSize.Width - label_version.Width - InteractOptions.UILogonVersionOffset, label_version.Location.Y);
      label_separator.Text = "";

      // Host
      ipAddressInput1.Value = LogonInfo.Host;

      // Checkboxes
      chkbox_dontask.Checked = DontAskFlag;
    }

    /// <summary>
    /// A connection error marks only the host field, while an authentication error puts the same
    /// message on both name and password. Any other code leaves existing icons untouched.
    /// </summary>
    internal void ShowServerError(ErrorCode ec)
    {
      string error = string.Empty;
      switch (ec)
      {
        case ErrorCode.ServerConnection:
          error = UIStrings.Error_NoServerConnection;
          _errorProvider.SetError(this.ipAddressInput1, error);
          break;
        case ErrorCode.Authentication:
          error = UIStrings.Logon_InvalidNamePassword;
          _errorProvider.SetError(this.textBoxX_username, error);
          _errorProvider.SetError(this.textBoxX_password, error);
          break;
        default:
          break;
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

    /// <summary>
    /// Layout values, names and texts all come from ConstantTable and Strings. Each BeginInit and
    /// SuspendLayout here is paired with EndInit and ResumeLayout at the end. The error provider is
    /// handed to the address box so its Paste can report errors, and OK is the AcceptButton, so
    /// Enter goes through the same validation.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.buttonX_ok = new MetroUIButtonX();
      this.ipAddressInput1 = new LogonForm.ServerAddressBox();
      this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.superTooltip1 = new SuperTooltip();
      this.findServerButton = new MetroUIButtonX();
      this.textBoxX_password = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.textBoxX_username = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.label_name = new LabelX();
      this.label_password = new LabelX();
      this.label_host = new LabelX();
      this.buttonX_cancel = new MetroUIButtonX();
      this.highlighter1 = new DevComponents.DotNetBar.Validator.Highlighter();
      this.chkbox_dontask = new DevComponents.DotNetBar.Controls.CheckBoxX();
      this.panel_graycontrols = new System.Windows.Forms.Panel();
      this.chkbox_alwaysSync = new DevComponents.DotNetBar.Controls.CheckBoxX();
      this.panel_white = new System.Windows.Forms.Panel();
      this.label_version = new LabelX();
      this.label_separator = new LabelX();
      ((ISupportInitialize)(this.brandingPictureBox)).BeginInit();
      ((ISupportInitialize)(this.ipAddressInput1)).BeginInit();
      ((ISupportInitialize)(this._errorProvider)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      this.panel_graycontrols.SuspendLayout();
      this.panel_white.SuspendLayout();
      this.SuspendLayout();
      // 
      // brandingPictureBox
      // 
      this.brandingPictureBox.Location = new Point(ConstantTable.GetInt(20860), ConstantTable.GetInt(20864));
      this.brandingPictureBox.Size = new Size(ConstantTable.GetInt(20868), ConstantTable.GetInt(20872));
      // 
      // brandingPanel
      // 
      this.brandingPanel.Size = new Size(ConstantTable.GetInt(20876), ConstantTable.GetInt(20880));
      // 
      // buttonX_ok
      // 
      this.buttonX_ok.AccessibleRole = (AccessibleRole)ConstantTable.GetInt(20884);
      this.buttonX_ok.Anchor = (AnchorStyles)ConstantTable.GetInt(20888);
      this.buttonX_ok.ColorTable = (eButtonColor)ConstantTable.GetInt(20892);
      this.buttonX_ok.FocusCuesEnabled = ConstantTable.GetInt(20896) != 0;
      this.buttonX_ok.Font = new Font(Strings.ReadString(7296), ConstantTable.GetSingle(20900), (FontStyle)ConstantTable.GetInt(20904), (GraphicsUnit)ConstantTable.GetInt(20908), (byte)ConstantTable.GetInt(20912));
      this.buttonX_ok.ImageFixedSize = new Size(ConstantTable.GetInt(20916), ConstantTable.GetInt(20920));
      this.buttonX_ok.Location = new Point(ConstantTable.GetInt(20924), ConstantTable.GetInt(20928));
      this.buttonX_ok.Name = Strings.ReadString(73709);
      this.buttonX_ok.Shape = new RoundRectangleShapeDescriptor();
      this.buttonX_ok.Size = new Size(ConstantTable.GetInt(20932), ConstantTable.GetInt(20936));
      this.buttonX_ok.Style = (eDotNetBarStyle)ConstantTable.GetInt(20940);
      this.buttonX_ok.TabIndex = ConstantTable.GetInt(20944);
      this.buttonX_ok.Click += new EventHandler(this.buttonX_ok_Click);
      // 
      // ipAddressInput1
      // 
      this.ipAddressInput1.AllowEmptyState = ConstantTable.GetInt(20948) != 0;
      this.ipAddressInput1.AutoOverwrite = ConstantTable.GetInt(20952) != 0;
      this.ipAddressInput1.BackColor = Color.White;
      this.ipAddressInput1.BackgroundStyle.BackColor = Color.White;
      this.ipAddressInput1.BackgroundStyle.Class = Strings.ReadString(73736);
      this.ipAddressInput1.BackgroundStyle.CornerType = (eCornerType)ConstantTable.GetInt(20956);
      this.ipAddressInput1.ButtonFreeText.Shortcut = (eShortcut)ConstantTable.GetInt(20960);
      this.ipAddressInput1.ButtonFreeText.Visible = ConstantTable.GetInt(20964) != 0;
      this.ipAddressInput1.Colors.Highlight = Color.FromArgb(ConstantTable.GetInt(20968), ConstantTable.GetInt(20972), ConstantTable.GetInt(20976));
      this.ipAddressInput1.Colors.HighlightText = Color.White;
      this.ipAddressInput1.DisabledBackColor = Color.White;
      this.ipAddressInput1.DisabledForeColor = Color.Black;
      this.ipAddressInput1.ForeColor = Color.Black;
      this.ipAddressInput1.Location = new Point(ConstantTable.GetInt(20980), ConstantTable.GetInt(20984));
      this.ipAddressInput1.Margin = new Padding(ConstantTable.GetInt(20988), ConstantTable.GetInt(20992), ConstantTable.GetInt(20996), ConstantTable.GetInt(21000));
      this.ipAddressInput1.Name = Strings.ReadString(73783);
      this.ipAddressInput1.ErrorProvider = this._errorProvider;
      this.ipAddressInput1.Size = new Size(ConstantTable.GetInt(21004), ConstantTable.GetInt(21008));
      this.ipAddressInput1.TabIndex = ConstantTable.GetInt(21012);
      // 
      // _errorProvider
      // 
      this._errorProvider.BlinkRate = ConstantTable.GetInt(21016);
      this._errorProvider.ContainerControl = this;
      this._errorProvider.Icon = UIResource.Validator;
      // 
      // superTooltip1
      // 
      this.superTooltip1.DefaultTooltipSettings = new SuperTooltipInfo("", "", "", null, null, (eTooltipColor)ConstantTable.GetInt(21020));
      this.superTooltip1.LicenseKey = Strings.ReadString(13373);
      // 
      // findServerButton
      // 
      this.findServerButton.AccessibleRole = (AccessibleRole)ConstantTable.GetInt(21024);
      this.findServerButton.Anchor = (AnchorStyles)ConstantTable.GetInt(21028);
      this.findServerButton.ColorTable = (eButtonColor)ConstantTable.GetInt(21032);
      this.findServerButton.FocusCuesEnabled = ConstantTable.GetInt(21036) != 0;
      this.findServerButton.Font = new Font(Strings.ReadString(7296), ConstantTable.GetSingle(21040), (FontStyle)ConstantTable.GetInt(21044), (GraphicsUnit)ConstantTable.GetInt(21048), (byte)ConstantTable.GetInt(21052));
      this.findServerButton.ImageFixedSize = new Size(ConstantTable.GetInt(21056), ConstantTable.GetInt(21060));
      this.findServerButton.Location = new Point(ConstantTable.GetInt(21064), ConstantTable.GetInt(21068));
      this.findServerButton.Margin = new Padding(ConstantTable.GetInt(21072), ConstantTable.GetInt(21076), ConstantTable.GetInt(21080), ConstantTable.GetInt(21084));
      this.findServerButton.Name = Strings.ReadString(73820);
      this.findServerButton.Shape = new RoundRectangleShapeDescriptor();
      this.findServerButton.Size = new Size(ConstantTable.GetInt(21088), ConstantTable.GetInt(21092));
      this.findServerButton.Style = (eDotNetBarStyle)ConstantTable.GetInt(21096);
      this.findServerButton.TabIndex = ConstantTable.GetInt(21100);
      this.findServerButton.Click += new EventHandler(this.btnFindServer_Click);
      // 
      // textBoxX_password
      // 
      this.textBoxX_password.Anchor = (AnchorStyles)ConstantTable.GetInt(21104);
      this.textBoxX_password.BackColor = Color.White;
      this.textBoxX_password.Border.BorderBottom = (eStyleBorderType)ConstantTable.GetInt(21108);
      this.textBoxX_password.Border.BorderBottomWidth = ConstantTable.GetInt(21112);
      this.textBoxX_password.Border.BorderLeft = (eStyleBorderType)ConstantTable.GetInt(21116);
      this.textBoxX_password.Border.BorderLeftWidth = ConstantTable.GetInt(21120);
      this.textBoxX_password.Border.BorderRight = (eStyleBorderType)ConstantTable.GetInt(21124);
      this.textBoxX_password.Border.BorderRightWidth = ConstantTable.GetInt(21128);
      this.textBoxX_password.Border.BorderTop = (eStyleBorderType)ConstantTable.GetInt(21132);
      this.textBoxX_password.Border.BorderTopWidth = ConstantTable.GetInt(21136);
      this.textBoxX_password.Border.CornerType = (eCornerType)ConstantTable.GetInt(21140);
      this.tableLayoutPanel1.SetColumnSpan(this.textBoxX_password, ConstantTable.GetInt(21144));
      this.textBoxX_password.DisabledBackColor = Color.White;
      this.textBoxX_password.ForeColor = Color.Black;
      this.textBoxX_password.Location = new Point(ConstantTable.GetInt(21148), ConstantTable.GetInt(21152));
      this.textBoxX_password.Margin = new Padding(ConstantTable.GetInt(21156), ConstantTable.GetInt(21160), ConstantTable.GetInt(21164), ConstantTable.GetInt(21168));
      this.textBoxX_password.MaxLength = ConstantTable.GetInt(21172);
      this.textBoxX_password.Name = Strings.ReadString(73853);
      this.textBoxX_password.PasswordChar = (char)ConstantTable.GetInt(21176);
      this.textBoxX_password.Size = new Size(ConstantTable.GetInt(21180), ConstantTable.GetInt(21184));
      this.textBoxX_password.TabIndex = ConstantTable.GetInt(21188);
      this.textBoxX_password.UseSystemPasswordChar = ConstantTable.GetInt(21192) != 0;
      // 
      // textBoxX_username
      // 
      this.textBoxX_username.Anchor = (AnchorStyles)ConstantTable.GetInt(21196);
      this.textBoxX_username.BackColor = Color.White;
      this.textBoxX_username.Border.BorderBottom = (eStyleBorderType)ConstantTable.GetInt(21200);
      this.textBoxX_username.Border.BorderBottomWidth = ConstantTable.GetInt(21204);
      this.textBoxX_username.Border.BorderLeft = (eStyleBorderType)ConstantTable.GetInt(21208);
      this.textBoxX_username.Border.BorderLeftWidth = ConstantTable.GetInt(21212);
      this.textBoxX_username.Border.BorderRight = (eStyleBorderType)ConstantTable.GetInt(21216);
      this.textBoxX_username.Border.BorderRightWidth = ConstantTable.GetInt(21220);
      this.textBoxX_username.Border.BorderTop = (eStyleBorderType)ConstantTable.GetInt(21224);
      this.textBoxX_username.Border.BorderTopWidth = ConstantTable.GetInt(21228);
      this.textBoxX_username.Border.CornerType = (eCornerType)ConstantTable.GetInt(21232);
      this.tableLayoutPanel1.SetColumnSpan(this.textBoxX_username, ConstantTable.GetInt(21236));
      this.textBoxX_username.DisabledBackColor = Color.White;
      this.textBoxX_username.ForeColor = Color.Black;
      this.textBoxX_username.Location = new Point(ConstantTable.GetInt(21240), ConstantTable.GetInt(21244));
      this.textBoxX_username.Margin = new Padding(ConstantTable.GetInt(21248), ConstantTable.GetInt(21252), ConstantTable.GetInt(21256), ConstantTable.GetInt(21260));
      this.textBoxX_username.MaxLength = ConstantTable.GetInt(21264);
      this.textBoxX_username.Name = Strings.ReadString(73884);
      this.textBoxX_username.Size = new Size(ConstantTable.GetInt(21268), ConstantTable.GetInt(21272));
      this.textBoxX_username.TabIndex = ConstantTable.GetInt(21276);
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.Anchor = (AnchorStyles)ConstantTable.GetInt(21280);
      this.tableLayoutPanel1.BackColor = Color.Transparent;
      this.tableLayoutPanel1.CausesValidation = ConstantTable.GetInt(21284) != 0;
      this.tableLayoutPanel1.ColumnCount = ConstantTable.GetInt(21288);
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)ConstantTable.GetInt(21292), ConstantTable.GetSingle(21296)));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)ConstantTable.GetInt(21300), ConstantTable.GetSingle(21304)));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)ConstantTable.GetInt(21308), ConstantTable.GetSingle(21312)));
      this.tableLayoutPanel1.Controls.Add(this.label_name, ConstantTable.GetInt(21316), ConstantTable.GetInt(21320));
      this.tableLayoutPanel1.Controls.Add(this.label_password, ConstantTable.GetInt(21324), ConstantTable.GetInt(21328));
      this.tableLayoutPanel1.Controls.Add(this.label_host, ConstantTable.GetInt(21332), ConstantTable.GetInt(21336));
      this.tableLayoutPanel1.Controls.Add(this.textBoxX_username, ConstantTable.GetInt(21340), ConstantTable.GetInt(21344));
      this.tableLayoutPanel1.Controls.Add(this.textBoxX_password, ConstantTable.GetInt(21348), ConstantTable.GetInt(21352));
      this.tableLayoutPanel1.Controls.Add(this.ipAddressInput1, ConstantTable.GetInt(21356), ConstantTable.GetInt(21360));
      this.tableLayoutPanel1.Controls.Add(this.findServerButton, ConstantTable.GetInt(21364), ConstantTable.GetInt(21368));
      this._errorProvider.SetIconAlignment(this.textBoxX_username, (ErrorIconAlignment)ConstantTable.GetInt(21992));
      this._errorProvider.SetIconAlignment(this.textBoxX_password, (ErrorIconAlignment)ConstantTable.GetInt(21996));
      this._errorProvider.SetIconAlignment(this.ipAddressInput1, (ErrorIconAlignment)ConstantTable.GetInt(22000));
      this.tableLayoutPanel1.ForeColor = Color.White;
      this.tableLayoutPanel1.GrowStyle = (TableLayoutPanelGrowStyle)ConstantTable.GetInt(22004);
      this.tableLayoutPanel1.Location = new Point(ConstantTable.GetInt(21372), ConstantTable.GetInt(21376));
      this.tableLayoutPanel1.Name = Strings.ReadString(73907);
      this.tableLayoutPanel1.RowCount = ConstantTable.GetInt(21380);
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)ConstantTable.GetInt(21384), ConstantTable.GetSingle(21388)));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)ConstantTable.GetInt(21392), ConstantTable.GetSingle(21396)));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)ConstantTable.GetInt(21400), ConstantTable.GetSingle(21404)));
      this.tableLayoutPanel1.Size = new Size(ConstantTable.GetInt(21408), ConstantTable.GetInt(21412));
      this.tableLayoutPanel1.TabIndex = ConstantTable.GetInt(21416);
      // 
      // label_name
      // 
      this.label_name.BackColor = Color.Transparent;
      this.label_name.BackgroundStyle.CornerType = (eCornerType)ConstantTable.GetInt(21420);
      this.label_name.Dock = (DockStyle)ConstantTable.GetInt(21424);
      this.label_name.Font = new Font(Strings.ReadString(7296), ConstantTable.GetSingle(21428), (FontStyle)ConstantTable.GetInt(21432), (GraphicsUnit)ConstantTable.GetInt(21436), (byte)ConstantTable.GetInt(21440));
      this.label_name.ForeColor = Color.Black;
      this.label_name.Location = new Point(ConstantTable.GetInt(21444), ConstantTable.GetInt(21448));
      this.label_name.Name = Strings.ReadString(73950);
      this.label_name.PaddingRight = ConstantTable.GetInt(21452);
      this.label_name.Size = new Size(ConstantTable.GetInt(21456), ConstantTable.GetInt(21460));
      this.label_name.TabIndex = ConstantTable.GetInt(21464);
      this.label_name.Text = Strings.ReadString(73969);
      this.label_name.TextAlignment = (StringAlignment)ConstantTable.GetInt(21468);
      // 
      // label_password
      // 
      this.label_password.BackColor = Color.Transparent;
      this.label_password.BackgroundStyle.CornerType = (eCornerType)ConstantTable.GetInt(21472);
      this.label_password.CausesValidation = ConstantTable.GetInt(21476) != 0;
      this.label_password.Dock = (DockStyle)ConstantTable.GetInt(21480);
      this.label_password.Font = new Font(Strings.ReadString(7296), ConstantTable.GetSingle(21484), (FontStyle)ConstantTable.GetInt(21488), (GraphicsUnit)ConstantTable.GetInt(21492), (byte)ConstantTable.GetInt(21496));
      this.label_password.ForeColor = Color.Black;
      this.label_password.Location = new Point(ConstantTable.GetInt(21500), ConstantTable.GetInt(21504));
      this.label_password.Name = Strings.ReadString(14090);
      this.label_password.PaddingRight = ConstantTable.GetInt(21508);
      this.label_password.Size = new Size(ConstantTable.GetInt(21512), ConstantTable.GetInt(21516));
      this.label_password.TabIndex = ConstantTable.GetInt(21520);
      this.label_password.Text = Strings.ReadString(73980);
      this.label_password.TextAlignment = (StringAlignment)ConstantTable.GetInt(21524);
      // 
      // label_host
      // 
      this.label_host.BackColor = Color.Transparent;
      this.label_host.BackgroundStyle.CornerType = (eCornerType)ConstantTable.GetInt(21528);
      this.label_host.CausesValidation = ConstantTable.GetInt(21532) != 0;
      this.label_host.Dock = (DockStyle)ConstantTable.GetInt(21536);
      this.label_host.ForeColor = Color.Black;
      this.label_host.Location = new Point(ConstantTable.GetInt(21540), ConstantTable.GetInt(21544));
      this.label_host.Name = Strings.ReadString(73999);
      this.label_host.PaddingRight = ConstantTable.GetInt(21548);
      this.label_host.Size = new Size(ConstantTable.GetInt(21552), ConstantTable.GetInt(21556));
      this.label_host.TabIndex = ConstantTable.GetInt(21560);
      this.label_host.Text = Strings.ReadString(74026);
      this.label_host.TextAlignment = (StringAlignment)ConstantTable.GetInt(21564);
      // 
      // buttonX_cancel
      // 
      this.buttonX_cancel.AccessibleRole = (AccessibleRole)ConstantTable.GetInt(21568);
      this.buttonX_cancel.Anchor = (AnchorStyles)ConstantTable.GetInt(21572);
      this.buttonX_cancel.ColorTable = (eButtonColor)ConstantTable.GetInt(21576);
      this.buttonX_cancel.DialogResult = (DialogResult)ConstantTable.GetInt(21580);
      this.buttonX_cancel.FocusCuesEnabled = ConstantTable.GetInt(21584) != 0;
      this.buttonX_cancel.Font = new Font(Strings.ReadString(7296), ConstantTable.GetSingle(21588), (FontStyle)ConstantTable.GetInt(21592), (GraphicsUnit)ConstantTable.GetInt(21596), (byte)ConstantTable.GetInt(21600));
      this.buttonX_cancel.ImageFixedSize = new Size(ConstantTable.GetInt(21604), ConstantTable.GetInt(21608));
      this.buttonX_cancel.Location = new Point(ConstantTable.GetInt(21612), ConstantTable.GetInt(21616));
      this.buttonX_cancel.Name = Strings.ReadString(74045);
      this.buttonX_cancel.Shape = new RoundRectangleShapeDescriptor();
      this.buttonX_cancel.Size = new Size(ConstantTable.GetInt(21620), ConstantTable.GetInt(21624));
      this.buttonX_cancel.Style = (eDotNetBarStyle)ConstantTable.GetInt(21628);
      this.buttonX_cancel.TabIndex = ConstantTable.GetInt(21632);
      // 
      // highlighter1
      // 
      this.highlighter1.ContainerControl = this;
      this.highlighter1.LicenseKey = Strings.ReadString(13373);
      // 
      // chkbox_dontask
      // 
      this.chkbox_dontask.Anchor = (AnchorStyles)ConstantTable.GetInt(21636);
      this.chkbox_dontask.AutoSize = ConstantTable.GetInt(21640) != 0;
      this.chkbox_dontask.BackgroundStyle.CornerType = (eCornerType)ConstantTable.GetInt(21644);
      this.chkbox_dontask.FocusCuesEnabled = ConstantTable.GetInt(21648) != 0;
      this.chkbox_dontask.Font = new Font(Strings.ReadString(7296), ConstantTable.GetSingle(21652), (FontStyle)ConstantTable.GetInt(21656), (GraphicsUnit)ConstantTable.GetInt(21660), (byte)ConstantTable.GetInt(21664));
      this.chkbox_dontask.Location = new Point(ConstantTable.GetInt(21668), ConstantTable.GetInt(21672));
      this.chkbox_dontask.Name = Strings.ReadString(74066);
      this.chkbox_dontask.Size = new Size(ConstantTable.GetInt(21676), ConstantTable.GetInt(21680));
      this.chkbox_dontask.TabIndex = ConstantTable.GetInt(21684);
      this.chkbox_dontask.Text = Strings.ReadString(74107);
      // 
      // panel_graycontrols
      // 
      this.panel_graycontrols.BackColor = Color.FromArgb(ConstantTable.GetInt(21688), ConstantTable.GetInt(21692), ConstantTable.GetInt(21696));
      this.panel_graycontrols.Controls.Add(this.buttonX_cancel);
      this.panel_graycontrols.Controls.Add(this.buttonX_ok);
      this.panel_graycontrols.Controls.Add(this.chkbox_dontask);
      this.panel_graycontrols.Dock = (DockStyle)ConstantTable.GetInt(21700);
      this.panel_graycontrols.ForeColor = Color.White;
      this.panel_graycontrols.Location = new Point(ConstantTable.GetInt(21704), ConstantTable.GetInt(21708));
      this.panel_graycontrols.Name = Strings.ReadString(6986);
      this.panel_graycontrols.Size = new Size(ConstantTable.GetInt(21712), ConstantTable.GetInt(21716));
      this.panel_graycontrols.TabIndex = ConstantTable.GetInt(21720);
      // 
      // chkbox_alwaysSync
      // 
      this.chkbox_alwaysSync.Anchor = (AnchorStyles)ConstantTable.GetInt(21724);
      this.chkbox_alwaysSync.AutoSize = ConstantTable.GetInt(21728) != 0;
      this.chkbox_alwaysSync.BackgroundStyle.CornerType = (eCornerType)ConstantTable.GetInt(21732);
      this.chkbox_alwaysSync.Checked = ConstantTable.GetInt(21736) != 0;
      this.chkbox_alwaysSync.CheckState = (CheckState)ConstantTable.GetInt(21740);
      this.chkbox_alwaysSync.CheckValue = Strings.ReadString(7910);
      this.chkbox_alwaysSync.FocusCuesEnabled = ConstantTable.GetInt(21744) != 0;
      this.chkbox_alwaysSync.Location = new Point(ConstantTable.GetInt(21748), ConstantTable.GetInt(21752));
      this.chkbox_alwaysSync.Name = Strings.ReadString(74134);
      this.chkbox_alwaysSync.Size = new Size(ConstantTable.GetInt(21756), ConstantTable.GetInt(21760));
      this.chkbox_alwaysSync.TabIndex = ConstantTable.GetInt(21764);
      this.chkbox_alwaysSync.Text = Strings.ReadString(74165);
      this.chkbox_alwaysSync.Visible = ConstantTable.GetInt(21768) != 0;
      // 
      // panel_white
      // 
      this.panel_white.BackColor = Color.White;
      this.panel_white.Controls.Add(this.chkbox_alwaysSync);
      this.panel_white.Controls.Add(this.tableLayoutPanel1);
      this.panel_white.Dock = (DockStyle)ConstantTable.GetInt(21772);
      this.panel_white.ForeColor = Color.White;
      this.panel_white.Location = new Point(ConstantTable.GetInt(21776), ConstantTable.GetInt(21780));
      this.panel_white.Name = Strings.ReadString(12319);
      this.panel_white.Size = new Size(ConstantTable.GetInt(21784), ConstantTable.GetInt(21788));
      this.panel_white.TabIndex = ConstantTable.GetInt(21792);
      // 
      // label_version
      // 
      this.label_version.Anchor = (AnchorStyles)ConstantTable.GetInt(21796);
      this.label_version.AutoSize = ConstantTable.GetInt(21800) != 0;
      this.label_version.BackColor = Color.Transparent;
      this.label_version.BackgroundStyle.CornerType = (eCornerType)ConstantTable.GetInt(21804);
      this.label_version.CausesValidation = ConstantTable.GetInt(21808) != 0;
      this.label_version.Font = new Font(Strings.ReadString(7296), ConstantTable.GetSingle(21812), (FontStyle)ConstantTable.GetInt(21816), (GraphicsUnit)ConstantTable.GetInt(21820), (byte)ConstantTable.GetInt(21824));
      this.label_version.ForeColor = Color.Black;
      this.label_version.Location = new Point(ConstantTable.GetInt(21828), ConstantTable.GetInt(21832));
      this.label_version.Margin = new Padding(ConstantTable.GetInt(21836), ConstantTable.GetInt(21840), ConstantTable.GetInt(21844), ConstantTable.GetInt(21848));
      this.label_version.Name = Strings.ReadString(74202);
      this.label_version.Size = new Size(ConstantTable.GetInt(21852), ConstantTable.GetInt(21856));
      this.label_version.TabIndex = ConstantTable.GetInt(21860);
      this.label_version.Text = Strings.ReadString(74227);
      this.label_version.TextAlignment = (StringAlignment)ConstantTable.GetInt(21864);
      this.label_version.TextLineAlignment = (StringAlignment)ConstantTable.GetInt(21868);
      // 
      // label_separator
      // 
      this.label_separator.AutoSize = ConstantTable.GetInt(21872) != 0;
      this.label_separator.BackColor = Color.Transparent;
      this.label_separator.BackgroundStyle.CornerType = (eCornerType)ConstantTable.GetInt(21876);
      this.label_separator.CausesValidation = ConstantTable.GetInt(21880) != 0;
      this.label_separator.ForeColor = Color.Black;
      this.label_separator.Location = new Point(ConstantTable.GetInt(21884), ConstantTable.GetInt(21888));
      this.label_separator.Margin = new Padding(ConstantTable.GetInt(21892), ConstantTable.GetInt(21896), ConstantTable.GetInt(21900), ConstantTable.GetInt(21904));
      this.label_separator.Name = Strings.ReadString(74252);
      this.label_separator.Size = new Size(ConstantTable.GetInt(21908), ConstantTable.GetInt(21912));
      this.label_separator.TabIndex = ConstantTable.GetInt(21916);
      this.label_separator.Text = Strings.ReadString(74273);
      this.label_separator.TextAlignment = (StringAlignment)ConstantTable.GetInt(21920);
      this.label_separator.TextLineAlignment = (StringAlignment)ConstantTable.GetInt(21924);
      // 
      // LogonForm
      // 
      this.AcceptButton = this.buttonX_ok;
      this.AutoScaleMode = (AutoScaleMode)ConstantTable.GetInt(21928);
      this.ClientSize = new Size(ConstantTable.GetInt(21932), ConstantTable.GetInt(21936));
      this.Controls.Add(this.label_version);
      this.Controls.Add(this.label_separator);
      this.Controls.Add(this.panel_graycontrols);
      this.Controls.Add(this.panel_white);
      this.FormBorderStyle = (FormBorderStyle)ConstantTable.GetInt(21940);
      this.Icon = UIResource.Interact;
      this.Name = Strings.ReadString(74298);
      this.ShowIcon = ConstantTable.GetInt(21944) != 0;
      this.ShowInTaskbar = ConstantTable.GetInt(21948) != 0;
      this.Shown += new EventHandler(this.form_Shown);
      this.Controls.SetChildIndex(this.panel_white, ConstantTable.GetInt(21952));
      this.Controls.SetChildIndex(this.panel_graycontrols, ConstantTable.GetInt(21956));
      this.Controls.SetChildIndex(this.brandingPanel, ConstantTable.GetInt(21960));
      this.Controls.SetChildIndex(this.label_separator, ConstantTable.GetInt(21964));
      this.Controls.SetChildIndex(this.brandingPictureBox, ConstantTable.GetInt(21968));
      this.Controls.SetChildIndex(this.label_version, ConstantTable.GetInt(21972));
      ((ISupportInitialize)(this.brandingPictureBox)).EndInit();
      ((ISupportInitialize)(this.ipAddressInput1)).EndInit();
      ((ISupportInitialize)(this._errorProvider)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(ConstantTable.GetInt(21976) != 0);
      this.panel_graycontrols.ResumeLayout(ConstantTable.GetInt(21980) != 0);
      this.panel_graycontrols.PerformLayout();
      this.panel_white.ResumeLayout(ConstantTable.GetInt(21984) != 0);
      this.panel_white.PerformLayout();
      this.ResumeLayout(ConstantTable.GetInt(21988) != 0);
      this.PerformLayout();
    }

    /// <summary>
    /// IP address input that advances between blocks and reports malformed pasted addresses
    /// </summary>
    internal class ServerAddressBox : DevComponents.Editors.IpAddressInput
    {
      /// <summary>
      /// Set by the form in InitializeComponent; Paste uses it without a null check, so it must be
      /// assigned before any paste.
      /// </summary>
      private ErrorProvider m_errorProvider;
      private bool ignore3DotPaste;
      /// <summary>
      /// Captured in CreateRootVisual so Paste can clear the group's value after a bad paste.
      /// </summary>
      private DevComponents.Editors.IpAddressGroup m_group;

      public ServerAddressBox()
      {
      }

      public ErrorProvider ErrorProvider
      {
        get
        {
          return m_errorProvider;
        }

        set
        {
          m_errorProvider = value;
        }
      }

      /// <summary>
      /// Let each block in the control automatically advance onto the next one
      /// </summary>
      /// <returns></returns>
      protected override DevComponents.Editors.VisualItem CreateRootVisual()
      {
        // The root visual is cast to an IpAddressGroup, and with AutoAdvance set, input moves on
        // to the next block automatically.
        DevComponents.Editors.VisualItem root = base.CreateRootVisual();

        ((DevComponents.Editors.IpAddressGroup)root).AutoAdvance = true;

        this.m_group = ((DevComponents.Editors.IpAddressGroup)(root));

        return root;
      }

      /// <summary>
      /// Replace the image of the free text button
      /// </summary>
      /// <returns></returns>
      protected override System.Collections.SortedList CreateSortedButtonList()
      {
        System.Collections.SortedList temp = base.CreateSortedButtonList();

        int x = 0;
        // IndexOfKey returns -1 when the free-text button is absent, and the list is then returned
        // unchanged.
        if ((x = temp.IndexOfKey(this.ButtonFreeText)) >= 0)
        {
          (temp.GetByIndex(x) as DevComponents.Editors.VisualButton).Image = UIResource.Icon_MediumSteelBlueT;
        }

        return temp;
      }

      /// <summary>
      /// Paste from clipboard
      /// </summary>
      public override void Paste()
      {
        // The clipboard text is assigned as the address. Only an ArgumentException from that
        // assignment is handled; other exception types propagate to the caller.
        try
        {
          base.Value = Clipboard.GetText();
          ignore3DotPaste = true;
        }
        catch (ArgumentException)
        {
          this.ErrorProvider.SetError(this, UIStrings.Logon_MalformedIP);
          try
          {
            // The group is cleared before the control value. A further ArgumentException is
            // swallowed, so the text reset and beep below still run.
            this.m_group.Value = string.Empty;
            base.Value = string.Empty;
          }
          catch (ArgumentException)
          {
          }

          ignore3DotPaste = true;
          base.Text = string.Empty;
          Console.Beep();
        }
      }
    }
  }
}
