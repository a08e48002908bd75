/*
 * Hosts the editor for one third-party command: a command-or-URL mode switch, a filtered
 * single-line command box, a parameter picker that inserts macros at the caret, and a nested macro
 * options section. SetControlsFromConfigurationElement must run first, because it creates the
 * _thirdpartyCommand that SectionId and every handler edit. OnLoad then localizes and themes the
 * controls, wires the handlers once and positions the options. Each edit updates
 * _thirdpartyCommand and passes it to CommandChanged subscribers. Label and option size changes
 * feed adjustMacroOptions, which restacks the options and reports the section's new minimum
 * height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Fensatix.Interact.Annotations;
using Fensatix.Interact.Data;
using static Fensatix.Interact.Data.ThirdpartyConfigurationElement;
using Fensatix.Interact.UI.i18n;
using Fensatix.Interact.Utlities;

namespace Fensatix.Interact.UI
{
  public partial class ThPtyCommand : ExpandableSettingsSection {
    /// <summary>
    /// Keeps OnLoad's setup to one run; a second run would add the parameter items again and attach
    /// every handler twice.
    /// </summary>
    private bool _isLoaded;
    private ThirdpartyConfigurationCommand _thirdpartyCommand;

    public ThPtyCommand() {
      InitializeComponent();
    }

    /// <summary>
    /// Shows the section without its header and always expanded, as it sits inside a rule.
    /// </summary>
    public bool Headless {
      get { return !panelHeaderDock.Visible; }
      // Setting true hides the header and forces the section open; setting false only shows the
      // header again and leaves Expanded as it is.
      set {
        panelHeaderDock.Visible = !value;
        if (value) {
          Expanded = true;
        }
      }
    }

    protected override string SectionId => strings.thpty_command + "_" + _thirdpartyCommand.Id;

    public event ThPtyRule.DataChangedHandler CommandChanged;

    public bool MacroOptionsExpanded { [UsedImplicitly] get => MacroOptions.Expanded; set => MacroOptions.Expanded = value; }

    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);

      if(_isLoaded) {
        return;
      }

      _isLoaded = true;

      _initializeComponents();
      _initializeControlEvents();
      // the macro options loaded (and took their height) before this section listened to them
      adjustMacroOptions();
    }

    /// <summary>
    /// Raised by the label's SizeChanged.
    /// </summary>
    private void onTextChanged(object sender, EventArgs e) {
      resizeTextBoxes();
    }

    private void resizeTextBoxes() {
      // The label is never shorter than the warning icon (20 px in the designer), so a one-line
      // text still lines up with the icon.
      lblMacroText.Height = Math.Max(getTextHeight(), pictureBoxMacroWarning.Height);

      // Centres the icon on the label. Example: label Top 129 and Height 34 with a 20 px icon
      // gives an icon Top of 129 + 17 - 10 = 136.
      pictureBoxMacroWarning.Top = (lblMacroText.Top + lblMacroText.Height/2) - pictureBoxMacroWarning.Height/2;

      adjustMacroOptions();
    }

    private void onSectionSizeChanged(object sender, EventArgs e) {
      adjustMacroOptions();
    }

    private int getTextHeight() {
      // Fixing the width and leaving the height unbounded makes the measurement wrap the text and
      // report the height it needs.
      var proposedSize = new Size(lblMacroText.Width, int.MaxValue);
      return TextRenderer.MeasureText(lblMacroText.Text, lblMacroText.Font, proposedSize,
        TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl).Height;
    }

    private void onMacroOptionChanged(ThirdpartyConfigurationCommand config) {
      // Copies only these five option fields into the edited command; the other fields keep the
      // values this section manages.
      _thirdpartyCommand.EscapeQuotes = config.EscapeQuotes;
      _thirdpartyCommand.StripExternalDialingPrefix = config.StripExternalDialingPrefix;
      _thirdpartyCommand.StripUsCountryCode = config.StripUsCountryCode;
      _thirdpartyCommand.UrlEncodeParameters = config.UrlEncodeParameters;
      _thirdpartyCommand.MaxMessageLength = config.MaxMessageLength;

      updateCommand();
    }

    private void _initializeComponents() {
      MacroOptions.SectionName = strings.ptyDlgMacroOptions;
      lblMode.Text = strings.ptyDlgLblMode;
      optCommand.Text = strings.ptyDlgOptCommand;
      optURL.Text = strings.ptyDlgOptURL;
      cboParameter.Items.AddRange(ThPtyDlgHelper.MacroParameters.OfType<object>().ToArray());
      // Preselects the first parameter, so Insert always has text to insert.
      cboParameter.SelectedIndex = 0;
      lblCommand.Text = strings.ptyDlgLblCommand;
      btnInsertParm.Text = strings.ptyDlgBtnInsert;

      lblMacroText.Text = strings.ptyDlgHeaderLabel1_Text;
      var font = FontHelper.Instance.NewFont(FontStyle.Bold, 9.75F);
      txtMacroText.Font = font;
      lblMode.Font = font;
      optCommand.Font = font;
      optURL.Font = font;
      cboParameter.Font = font;
      lblCommand.Font = font;
      lblMacroText.Font = font;
      btnInsertParm.Font = font;
      cboParameter.Font = font;
      BackColor = theme.ConverterHelper.ControlBackColor.ToColor();
      lblSectionName.ForeColor = theme.ConverterHelper.ControlForeColor.ToColor();
      lblMacroText.ForeColor = theme.ConverterHelper.ControlForeColor.ToColor();
      lblCommand.ForeColor = theme.ConverterHelper.ControlForeColor.ToColor();
      lblMode.ForeColor = theme.ConverterHelper.ControlForeColor.ToColor();
      optURL.TextColor = theme.ConverterHelper.ControlForeColor.ToColor();
      optCommand.TextColor = theme.ConverterHelper.ControlForeColor.ToColor();    
      txtMacroText.BackColor = theme.ConverterHelper.ButtonBackColor.ToColor();
      txtMacroText.ForeColor = theme.ConverterHelper.LoginButtonForeColor.ToColor();
      cboParameter.BackColor = theme.ConverterHelper.ButtonBackColor.ToColor();
      cboParameter.ForeColor = theme.ConverterHelper.LoginButtonForeColor.ToColor();
    }

    private void _initializeControlEvents() {
      txtMacroText.TextChanged += onCommandBox_TextChanged;
      txtMacroText.KeyDown += onCommandBox_KeyDown;
      optURL.CheckedChanged += onCommandType_CheckedChanged;
      lblMacroText.VisibleChanged += onSectionSizeChanged;
      btnInsertParm.Click += onInsertParameter_Click;
      lblMacroText.SizeChanged += onTextChanged;
      cboParameter.SelectedIndexChanged += parameterSelectedIndexChanged;
      MacroOptions.SizeChanged += onMacroOptionsSizeChanged;

      MacroOptions.AddMacroOptionsChangeHandler(onMacroOptionChanged);
    }

    private void onCommandBox_TextChanged(object sender, EventArgs e) {
      var enteredCommand = txtMacroText.Text;
      // Allowed characters are letters, digits, space, comma and - / \ _ : . " { } ( ) $. On a
      // match, every occurrence of the first disallowed character is removed. Setting Text raises
      // TextChanged again, so any other disallowed characters are removed one pass at a time.
      // Example: "a#b" beeps and becomes "ab".
      if(Regex.IsMatch(enteredCommand, @"[^0-9,a-z,A-Z, ,\-,/,\\,_,:,.,\"",{},\(,\),$]")) {
        SystemSounds.Beep.Play();
        enteredCommand = enteredCommand.Replace(Regex.Match(enteredCommand, @"[^0-9,a-z,A-Z, ,\-,/,\\,_,:,.,\"",{},\(,\),$]").Value, "");
        txtMacroText.Text = enteredCommand;
      }
      _thirdpartyCommand.CommandToExecute = enteredCommand;
      updateMacroText();
      updateCommand();
    }

    private void updateCommand() {
      // Skips the call when no handler has subscribed.
      if(CommandChanged == null) {
        return;
      }

      CommandChanged(_thirdpartyCommand);
    }

    private void onCommandBox_KeyDown(object sender, KeyEventArgs e) {
      // Enter is swallowed with a beep, so the command stays on one line.
      if(e.KeyValue != (int)Keys.Enter) {
        return;
      }
      SystemSounds.Beep.Play();
      e.Handled = true;
    }

    private void onMacroOptionsSizeChanged(object sender, EventArgs e) {
      adjustMacroOptions();
    }

    private void adjustMacroOptions() {
      // The options sit below the macro label when it is visible, otherwise below the Insert
      // button. Either way, the reported minimum height is the bottom edge of the options measured
      // from the top of the section.
      if(lblMacroText.Visible) {
        MacroOptions.Top = lblMacroText.Top + lblMacroText.Height + UISizes.MarginDefaultSize0;
        OnMinHeightChanged((panelContent.Top + MacroOptions.Top) + MacroOptions.Height);
      } else {
        MacroOptions.Top = btnInsertParm.Top + btnInsertParm.Height + UISizes.MarginDefaultSize0;
        OnMinHeightChanged((panelContent.Top + MacroOptions.Top) + MacroOptions.Height);
      }
    }

    public void SetControlsFromConfigurationElement(ThirdpartyConfigurationCommand config) {
      // Edits go to the object returned by Duplicate and held in _thirdpartyCommand. It is
      // assigned before Text is set because, once handlers are wired, setting Text runs
      // onCommandBox_TextChanged, which writes to _thirdpartyCommand.
      _thirdpartyCommand = config.Duplicate();
      txtMacroText.Text = config.CommandToExecute;
      optCommand.Checked = ThirdpartyCommandType.ShellCommand == config.CommandType;
      optURL.Checked = ThirdpartyCommandType.UriCommand == config.CommandType;

      MacroOptions.SetCommand(config);

      updateMacroText();
    }

    private void onCommandType_CheckedChanged(object sender, EventArgs e) {
      // Only optURL raises this handler, and the type comes from its state alone.
      _thirdpartyCommand.CommandType = optURL.Checked ? ThirdpartyCommandType.UriCommand : ThirdpartyCommandType.ShellCommand;
      MacroOptions.CommandType = _thirdpartyCommand.CommandType;
      updateCommand();
      updateMacroText();
    }

    private void onInsertParameter_Click(object sender, EventArgs e) {
      var commandText = txtMacroText.Text;

      var selectionStart = txtMacroText.SelectionStart;
      var selectionLength = txtMacroText.SelectionLength;
      var textToInsert = _getTextToInsert();

      // Replaces the current selection, or inserts at the caret, and then puts the caret after the
      // inserted text. Example: "run " with the caret at 4 and parameter X in command mode gives
      // "run \"X\"" with the caret at 7. Setting Text runs the character filter and raises
      // CommandChanged.
      txtMacroText.Text = commandText.Substring(0, selectionStart) + textToInsert + commandText.Substring(selectionStart + selectionLength);
      txtMacroText.Focus();
      txtMacroText.Select(selectionStart + textToInsert.Length, 0);
    }

    private string _getTextToInsert() {
      // URL mode inserts the parameter as it is; command mode wraps it in double quotes.
      return optURL.Checked ? cboParameter.Text : "\"" + cboParameter.Text + "\"";
    }

    private void parameterSelectedIndexChanged(object sender, EventArgs e) {
      // Picking a parameter takes focus away from the box; the selection is restored so that
      // Insert replaces the text the user marked.
      var selectionStart = txtMacroText.SelectionStart;
      var selectionLength = txtMacroText.SelectionLength;

      txtMacroText.Focus();
      txtMacroText.Select(selectionStart, selectionLength);
    }

    public override void SaveExpandedSectionState(Dictionary<string, bool> expandableSections) {
      base.SaveExpandedSectionState(expandableSections);
      // The nested options section stores its own expanded state in the same dictionary.
      MacroOptions.SaveExpandedSectionState(expandableSections);
    }

    public override void RestoreExpandedSectionState(Dictionary<string, bool> expandedSections) {
      base.RestoreExpandedSectionState(expandedSections);
      MacroOptions.RestoreExpandedSectionState(expandedSections);
    }

    protected override void Dispose(bool disposing) {
      if(disposing) {
        components?.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
