/*
 * Hosts a settings panel where the user records three keyboard shortcuts by clicking a textbox and
 * pressing a key combination, and turns each one on or off with a checkbox. Once loaded, the
 * control hooks the parent form's key events; a click selects one textbox as the capture target
 * and suspends the configuration element's keyboard shortcuts. While that box is selected, key
 * presses update its text. A non-modifier key builds a shortcut set, tests it with a throwaway
 * keyboard hook and either writes it to ConfigElement or restores the old value. A click anywhere
 * else reverts the text and ends capture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Utility;
using DevComponents.DotNetBar.Controls;


namespace Fensatix.Interact.UI
{
   /// <summary>
   /// Holds three rows (entire, active-only, held), each with a checkbox for Enabled, a description
   /// label, a key label and a textbox showing the recorded combination.
   /// </summary>
   public class KeyboardShortcutControls : UserControl
   {

      /// <summary>
      /// Text of the selected textbox before capture began; OnControlClick puts it back when
      /// capture is abandoned, and it is null when nothing is selected.
      /// </summary>
      private string cachedText;


      /// <summary>
      /// The textbox now receiving key presses, or null when no capture is in progress; every key
      /// handler returns early while it is null.
      /// </summary>
      private TextBoxX currentShortcutTextbox;


      /// <summary>
      /// Set on a ShiftKey key-down and cleared on its key-up at form level, so Shift is counted
      /// even when the event's own Shift flag is not set.
      /// </summary>
      private bool shiftPressed;


      /// <summary>
      /// Must be assigned before the control is loaded or clicked, since selection, capture and the
      /// checkbox handlers all read or write it without a null check.
      /// </summary>
      private Data.KeyboardAndMouseConfigurationElement configElement;

      private IContainer components;

      private Panel topPanel;

      private TableLayoutPanel shortcutsTableLayoutPanel;

      private SettingsSeparator settingsSeparator;

      private AutoSizingLabel shortcutTitleLabel;

      private Label entireShortcutFlashingLabel;

      private Label activeShortcutLabel;

      private Label heldShortcutCrashingLabel;

      private Label entireShortcutKeyLabel;

      private TextBoxX entireShortcutFlashingCheckTextBoxX;

      private Label activeShortcutKeyLabel;

      private TextBoxX activeShortcutCheckTextBoxX;

      private Label heldShortcutKeyLabel;

      private TextBoxX heldShortcutCrashingCheckTextBoxX;

      private CheckBoxX heldShortcutCheckboxX;

      private CheckBoxX activeOnlyShortcutCheckboxX;

      private CheckBoxX entireShortcutFlashingCheckboxX;

      private Panel headerLabelLayoutPanel;

      /// <summary>
      /// Read once at type initialisation; textboxes return to this colour whenever capture ends.
      /// </summary>
      private static readonly Color textboxTextColor = ColorHelper.Instance.WindowText;


      /// <summary>
      /// The getter is private, so callers can supply the configuration but not read it back
      /// through this control.
      /// </summary>
      public Data.KeyboardAndMouseConfigurationElement ConfigElement
      {
         private get
         {
            return configElement;
         }
         set
         {
            configElement = value;
         }
      }


      public KeyboardShortcutControls()
      {
         InitializeComponent();

         InitFonts();

         // Wiring waits for Load because FindForm only returns a form once the control sits in a
         // form's hierarchy; without one, capture never starts.
         Load += delegate
                 {
                    Form parentForm = FindForm();
                    if (parentForm == null)
                    {
                       Trace.Instance.Error(GetType() + " must be in a control hierarchy to function correctly.");
                       return;
                    }

                    // Click handlers go onto every control that is in the form at this moment, so
                    // any click outside the selected textbox cancels capture; controls added later
                    // are not covered.
                    ClickHandlerApplyRecurse(parentForm);
                    // KeyPreview lets the form's KeyDown and KeyUp see keys before the focused
                    // child, which capture needs because focus sits on the title label rather than
                    // on the textbox.
                    parentForm.KeyPreview = true;
                    parentForm.KeyDown += OnFormKeyDown;
                    parentForm.KeyUp += OnFormKeyUp;
                    // PreviewKeyDown handlers mark keys such as Tab and the arrows as input keys,
                    // so they reach KeyDown instead of moving focus.
                    parentForm.PreviewKeyDown += OnPreviewKeyDown;
                    shortcutTitleLabel.PreviewKeyDown += OnPreviewKeyDown;
                    entireShortcutFlashingCheckTextBoxX.PreviewKeyDown += OnPreviewKeyDown;
                    activeShortcutCheckTextBoxX.PreviewKeyDown += OnPreviewKeyDown;
                    heldShortcutCrashingCheckTextBoxX.PreviewKeyDown += OnPreviewKeyDown;
                    // MouseUp removes the text selection and moves focus away, so the textbox
                    // never keeps an editing caret.
                    entireShortcutFlashingCheckTextBoxX.MouseUp += OnCheckTextboxGotFocus;
                    activeShortcutCheckTextBoxX.MouseUp += OnCheckTextboxGotFocus;
                    heldShortcutCrashingCheckTextBoxX.MouseUp += OnCheckTextboxGotFocus;
                 };
      }

      /// <summary>
      /// Sets fonts, localised text, watermarks and colours, and attaches the layout and click
      /// handlers; the constructor calls it after InitializeComponent, because the controls must
      /// exist first.
      /// </summary>
      private void InitFonts()
      {
         Font bodyEnabledTextboxFont = FontHelper.Instance.GetFont(FontStyle.Bold, 9.0f);
         entireShortcutFlashingLabel.Font = bodyEnabledTextboxFont;
         activeShortcutLabel.Font = bodyEnabledTextboxFont;
         heldShortcutCrashingLabel.Font = bodyEnabledTextboxFont;
         Font smallEmphasizedTextboxFont = FontHelper.Instance.GetFont(FontStyle.Bold, 8.0f);
         shortcutTitleLabel.Font = smallEmphasizedTextboxFont;
         entireShortcutKeyLabel.Font = smallEmphasizedTextboxFont;
         activeShortcutKeyLabel.Font = smallEmphasizedTextboxFont;
         heldShortcutKeyLabel.Font = smallEmphasizedTextboxFont;

         // localized text
         shortcutTitleLabel.Text = Strings.ShowHideWindowKeyboardShortcut;
         entireShortcutFlashingLabel.Text = Strings.FlashingMessageInAllConversationWindows;
         activeShortcutLabel.Text = Strings.ActiveMessageInActiveWindowOnly;
         heldShortcutCrashingLabel.Text = Strings.OnKeyHeldDownClearInAllConversationWindows;
         entireShortcutKeyLabel.Text = Strings.EntireShortcutKey;
         activeShortcutKeyLabel.Text = Strings.ActiveOnlyShortcutKey;
         heldShortcutKeyLabel.Text = Strings.HeldShortcutKey;
         entireShortcutFlashingCheckTextBoxX.WatermarkText = Strings.LbracketUnSetRbracket;
         activeShortcutCheckTextBoxX.WatermarkText = Strings.LbracketUnSetRbracket;
         heldShortcutCrashingCheckTextBoxX.WatermarkText = Strings.LbracketUnSetRbracket;

         BackColor = ColorHelper.Instance.ThreeDText;
         entireShortcutFlashingLabel.ForeColor = ColorHelper.Instance.ControlText;
         activeShortcutLabel.ForeColor = ColorHelper.Instance.ControlText;
         heldShortcutCrashingLabel.ForeColor = ColorHelper.Instance.ControlText;
         shortcutTitleLabel.ForeColor = ColorHelper.Instance.ControlText;
         entireShortcutKeyLabel.ForeColor = ColorHelper.Instance.ControlText;
         activeShortcutKeyLabel.ForeColor = ColorHelper.Instance.ControlText;
         heldShortcutKeyLabel.ForeColor = ColorHelper.Instance.ControlText;
         entireShortcutFlashingCheckTextBoxX.ForeColor =
            activeShortcutCheckTextBoxX.ForeColor = heldShortcutCrashingCheckTextBoxX.ForeColor = textboxTextColor;
         entireShortcutFlashingCheckTextBoxX.WatermarkColor =
            activeShortcutCheckTextBoxX.WatermarkColor = heldShortcutCrashingCheckTextBoxX.WatermarkColor =
                                                            ColorHelper.Instance.ActiveCaption;
         entireShortcutFlashingCheckTextBoxX.BackColor =
            activeShortcutCheckTextBoxX.BackColor = heldShortcutCrashingCheckTextBoxX.BackColor =
                                                       ColorHelper.Instance.ThreeDLightShadow;
         entireShortcutFlashingCheckTextBoxX.Border.BorderColor =
            activeShortcutCheckTextBoxX.Border.BorderColor = heldShortcutCrashingCheckTextBoxX.Border.BorderColor =
                                                                ColorHelper.Instance.Shadow;


         // Shrinks the control so the 10-pixel header panel is cut off. With the designer layout,
         // the header's Top is 137, so topPanel.Height becomes 137 and the control's Height
         // becomes 137 as well.
         headerLabelLayoutPanel.LocationChanged += delegate
                                                   {
                                                      topPanel.Height = headerLabelLayoutPanel.Top;
                                                      Height = topPanel.Bottom;
                                                   };


         // Click selects a textbox for capture; MouseUp, wired at Load, only clears the selection
         // and focus.
         entireShortcutFlashingCheckTextBoxX.Click += OnCheckTextboxClick;
         activeShortcutCheckTextBoxX.Click += OnCheckTextboxClick;
         heldShortcutCrashingCheckTextBoxX.Click += OnCheckTextboxClick;
      }

      /// <summary>
      /// Process the keydown events while a shortcut text box is selected, recording the
      /// modifier keys and storing the shortcut once a key other than a modifier key is pressed.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnFormKeyDown(object sender, KeyEventArgs e)
      {
         // Shift tracking happens before the null check, so the flag stays correct even while no
         // textbox is capturing.
         if (e.KeyCode == Keys.ShiftKey)
         {
            shiftPressed = true;
         }

         if (null == currentShortcutTextbox) return;

         Utility.ModifierKeys m = GetModifierKeysFromKeyDown(e);

         // A modifier alone only refreshes the display, for example "Shift text + Control text".
         // Any other key completes the shortcut and is validated and stored.
         switch (e.KeyCode)
         {
            case Keys.ShiftKey:
            case Keys.ControlKey:
            case Keys.Menu: //alt
            case Keys.None:
               SetDisplayFromModifiersAndKeys(m, Keys.None);
               break;
            default:
            {
               SetDisplayFromModifiersAndKeys(m, e.KeyCode);

               // Each branch follows the same steps: keep the old set, build the new one with the
               // old Enabled flag, blank the slot with NullShortcutSet while both checks run, then
               // store the new set or put the old one back.
               Data.KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration.KeyboardShortcutSet newValue, oldValue;

               if (currentShortcutTextbox == entireShortcutFlashingCheckTextBoxX)
               {
                  oldValue = ConfigElement.KeyboardShortcuts.EntireShortcutFlashing;
                  newValue = GetShortcutFromControls(ConfigElement.KeyboardShortcuts.EntireShortcutFlashing.Enabled,
                                                      m, e.KeyCode);
                  ConfigElement.KeyboardShortcuts.EntireShortcutFlashing =
                     Data.KeyboardAndMouseConfigurationElement.NullShortcutSet;

                  // On rejection, the method returns with the textbox still selected and showing
                  // the rejected keys, so the user can press another combination or click away to
                  // restore cachedText.
                  if (ConfigElement.EntireShortcutFlashingSameAsHeldCrashing(newValue) || CheckForGlobalConflict(newValue))
                  {
                     ConfigElement.KeyboardShortcuts.EntireShortcutFlashing = oldValue;
                     return;
                  }
                  else
                  {
                     ConfigElement.KeyboardShortcuts.EntireShortcutFlashing = newValue;
                  }
               }
               else if (currentShortcutTextbox == activeShortcutCheckTextBoxX)
               {
                  oldValue = ConfigElement.KeyboardShortcuts.ActiveOnlyShortcutFlashing;
                  newValue = GetShortcutFromControls(ConfigElement.KeyboardShortcuts.ActiveOnlyShortcutFlashing.Enabled,
                                                      m, e.KeyCode);
                  ConfigElement.KeyboardShortcuts.ActiveOnlyShortcutFlashing =
                     Data.KeyboardAndMouseConfigurationElement.NullShortcutSet;

                  if (ConfigElement.EntireShortcutFlashingSameAsHeldCrashing(newValue) || CheckForGlobalConflict(newValue))
                  {
                     ConfigElement.KeyboardShortcuts.ActiveOnlyShortcutFlashing = oldValue;
                     return;
                  }
                  else
                  {
                     ConfigElement.KeyboardShortcuts.ActiveOnlyShortcutFlashing = newValue;
                  }
               }
               else if (currentShortcutTextbox == heldShortcutCrashingCheckTextBoxX)
               {
                  oldValue = ConfigElement.KeyboardShortcuts.HeldShortcutCrashing;
                  newValue = GetShortcutFromControls(ConfigElement.KeyboardShortcuts.HeldShortcutCrashing.Enabled,
                                                      m, e.KeyCode);
                  ConfigElement.KeyboardShortcuts.HeldShortcutCrashing =
                     Data.KeyboardAndMouseConfigurationElement.NullShortcutSet;

                  if (ConfigElement.EntireShortcutFlashingSameAsHeldCrashing(newValue) || CheckForGlobalConflict(newValue))
                  {
                     ConfigElement.KeyboardShortcuts.HeldShortcutCrashing = oldValue;
                     return;
                  }
                  else
                  {
                     ConfigElement.KeyboardShortcuts.HeldShortcutCrashing = newValue;
                  }
               }

               //reset the color and the selection
               currentShortcutTextbox.ForeColor = textboxTextColor;
               // Ends capture and resumes the configuration element's shortcuts; this point is
               // reached only after a value has been stored.
               ClearSelectedShortcutTextbox();
            }
               break;
         }
      }

      /// <summary>
      /// Check to see if a keyboard shortcut given would cause a global system conflict.
      /// If the shortcut was indeed a problem, this method will log an error and return true;
      /// </summary>
      /// <param name="shortcut"></param>
      /// <returns></returns>
      private bool CheckForGlobalConflict(Data.KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration.KeyboardShortcutSet shortcut)
      {
         // A separate hook is created for each check and disposed in finally, so the trial
         // registration does not outlive the method.
         Utility.KeyboardHook hook = Utility.KeyboardHook.CreateKeyboardHook();
         try
         {
            // Any exception from RegisterHotKey counts as a conflict: it is logged and true is
            // returned, and a call that does not throw returns false.
            hook.RegisterHotKey(shortcut.ModifierKeys, shortcut.Key);
         }
         catch (Exception ex)
         {
            Trace.Instance.Error("Could not register a global hot key as the shortcut was invalid: " + ex.Message);
            return true;
         }
         finally
         {
            hook.Dispose();
         }
         return false;
      }

      private static Data.KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration.KeyboardShortcutSet GetShortcutFromControls(bool enabled, Utility.ModifierKeys modifierKeys, Keys key)
      {
         // CreateDefault supplies any other fields of the set; only Enabled, ModifierKeys and Key
         // come from the caller.
         var newValue = Data.KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration.KeyboardShortcutSet.CreateDefault();
         newValue.Enabled = enabled;
         newValue.ModifierKeys = modifierKeys;
         newValue.Key = key;
         return newValue;
      }

      private void SetDisplayFromModifiersAndKeys(Utility.ModifierKeys modifierKeys, Keys key)
      {
         currentShortcutTextbox.Text =
            ShortcutDisplayFromModifiersAndKeys(modifierKeys, key);
      }

      /// <summary>
      /// Combines the Alt, Control and Shift flags of the event with shiftPressed into a flags
      /// value; Shift from either source gives the same single bit.
      /// </summary>
      private Utility.ModifierKeys GetModifierKeysFromKeyDown(KeyEventArgs keyEventArgs)
      {
         Utility.ModifierKeys modifierKeys = Utility.ModifierKeys.None;
         if (shiftPressed)
         {
            modifierKeys |= Utility.ModifierKeys.Shift;
         }
         if (keyEventArgs.Alt)
         {
            modifierKeys |= Utility.ModifierKeys.Alt;
         }
         if (keyEventArgs.Control)
         {
            modifierKeys |= Utility.ModifierKeys.Control;
         }
         if (keyEventArgs.Shift)
         {
            modifierKeys |= Utility.ModifierKeys.Shift;
         }
         return modifierKeys;
      }

      /// <summary>
      /// Raised when the user has released a key while a shortcut text box is selected.
      /// The display is refreshed to show only the modifier keys that are still held down.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnFormKeyUp(object sender, KeyEventArgs e)
      {
         // The display falls back to only the modifiers still reported, with no key, so releasing
         // the final key after a stored shortcut would overwrite nothing, as capture has already
         // ended.
         if (e.KeyCode == Keys.ShiftKey)
         {
            shiftPressed = false;
         }

         if (null == currentShortcutTextbox) return;

         Utility.ModifierKeys m = GetModifierKeysFromKeyDown(e);
         SetDisplayFromModifiersAndKeys(m, Keys.None);
      }

      /// <summary>
      /// Treats every key as an input key so that it reaches the key handlers.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
      {
         // Applied to the form, the title label and all three textboxes; without it, navigation
         // keys would never be recorded as shortcuts.
         e.IsInputKey = true;
      }

      private void OnCheckTextboxGotFocus(object sender, EventArgs e)
      {
         // The cast only guards against the handler being attached to some other control; such a
         // call is logged and ignored.
         TextBoxX textbox = sender as TextBoxX;
         if (textbox == null)
         {
            Trace.Instance.Error("Mouse up was raised by a control that is not a shortcut text box.");
            return;
         }

         // Moving focus to the title label keeps the textbox from editing its own text, since the
         // text is only written by the key handlers.
         textbox.SelectionLength = 0;
         shortcutTitleLabel.Focus();
      }

      private void ClickHandlerApplyRecurse(Control control)
      {
         // Recursion depth follows the nesting depth of the form's control tree.
         control.Click += OnControlClick;
         foreach (Control child in control.Controls)
         {
            ClickHandlerApplyRecurse(child);
         }
      }

      private void OnControlClick(object sender, EventArgs e)
      {
         // Clicks on the selected textbox itself, or clicks while nothing is selected, leave
         // capture untouched.
         if (null == currentShortcutTextbox || sender == currentShortcutTextbox) return;

         // Restores the pre-capture text, because the box may show partial modifiers or a rejected
         // combination.
         currentShortcutTextbox.Text = cachedText;
         currentShortcutTextbox.ForeColor = textboxTextColor;
         ClearSelectedShortcutTextbox();
      }

      private void OnCheckTextboxClick(object sender, EventArgs e)
      {
         TextBoxX textbox = sender as TextBoxX;
         if (textbox == null)
         {
            Trace.Instance.Error("Click was raised by a control that is not a shortcut text box.");
            return;
         }

         // Focus moves even when this box is already selected, so repeated clicks keep keys routed
         // through the form.
         shortcutTitleLabel.Focus();
         if (textbox == currentShortcutTextbox) return;

         // Ends any capture in a different textbox first, so each SuspendKeyboardShortcuts in
         // SelectShortcutTextbox is matched by one ResumeKeyboardShortcuts before the next
         // suspend.
         OnControlClick(sender, e);
         SelectShortcutTextbox(textbox);
      }

      private void SelectShortcutTextbox(TextBoxX textbox)
      {
         // The text is emptied so the watermark shows while capture waits, and the highlight
         // colour marks the box as active.
         cachedText = textbox.Text;
         currentShortcutTextbox = textbox;
         textbox.Text = string.Empty;
         textbox.ForeColor = ColorHelper.Instance.Highlight;
         ConfigElement.SuspendKeyboardShortcuts();
      }

      private void ClearSelectedShortcutTextbox()
      {
         currentShortcutTextbox = null;
         cachedText = null;
         ConfigElement.ResumeKeyboardShortcuts();
      }

      /// <summary>
      /// Setting Checked raises CheckedChanged when the value changes, which writes an equivalent
      /// set back through GetShortcutFromControls with the same modifiers and key.
      /// </summary>
      public void SetControlsFromConfigurationElement()
      {
         // initialize checkboxes
         entireShortcutFlashingCheckboxX.Checked = ConfigElement.KeyboardShortcuts.EntireShortcutFlashing.Enabled;
         activeOnlyShortcutCheckboxX.Checked = ConfigElement.KeyboardShortcuts.ActiveOnlyShortcutFlashing.Enabled;
         heldShortcutCheckboxX.Checked = ConfigElement.KeyboardShortcuts.HeldShortcutCrashing.Enabled;

         // initialize shortcuts
         entireShortcutFlashingCheckTextBoxX.Text =
            ShortcutDisplayFromModifiersAndKeys(ConfigElement.KeyboardShortcuts.EntireShortcutFlashing);
         activeShortcutCheckTextBoxX.Text =
            ShortcutDisplayFromModifiersAndKeys(ConfigElement.KeyboardShortcuts.ActiveOnlyShortcutFlashing);
         heldShortcutCrashingCheckTextBoxX.Text =
            ShortcutDisplayFromModifiersAndKeys(ConfigElement.KeyboardShortcuts.HeldShortcutCrashing);

      }

      private string ShortcutDisplayFromModifiersAndKeys(Data.KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration.KeyboardShortcutSet shortcut)
      {
         return ShortcutDisplayFromModifiersAndKeys(shortcut.ModifierKeys,
                                                         shortcut.Key);
      }

      /// <summary>
      /// Modifier names always come in the order Windows, Alt, Shift, Control, then the key's enum
      /// name. For example, Control|Alt with key F5 gives the Alt text, then the Control text, then
      /// "F5", joined by " + ". No modifiers and Keys.None give an empty string, which lets the
      /// watermark show.
      /// </summary>
      private string ShortcutDisplayFromModifiersAndKeys(Utility.ModifierKeys modifierKeys, Keys key)
      {
         List<string> modifierKeysStrings = new List<string>();
         modifierKeysStrings = AppendModifierDisplayToList(modifierKeys,
                                                           Utility.ModifierKeys.Win, modifierKeysStrings,
                                                           Strings.Windows);
         modifierKeysStrings = AppendModifierDisplayToList(modifierKeys,
                                                           Utility.ModifierKeys.Alt, modifierKeysStrings,
                                                           Strings.Alt);
         modifierKeysStrings = AppendModifierDisplayToList(modifierKeys,
                                                           Utility.ModifierKeys.Shift, modifierKeysStrings,
                                                           Strings.Shift);
         modifierKeysStrings = AppendModifierDisplayToList(modifierKeys,
                                                           Utility.ModifierKeys.Control, modifierKeysStrings,
                                                           Strings.Control);
         // Keys.None is left out, so a modifier-only display has no trailing separator.
         if (key != Keys.None)
            modifierKeysStrings.Add(key.ToString());
         return String.Join(" + ", modifierKeysStrings);
      }

      private static List<string> AppendModifierDisplayToList(Utility.ModifierKeys modifierKeys,
                                                              Utility.ModifierKeys modifier,
                                                              List<string> list,
                                                              string display)
      {
         // A test on one flag bit; the same list is returned so calls can be chained.
         if ((modifier & modifierKeys) != Utility.ModifierKeys.None)
            list.Add(display);
         return list;
      }

      /// <summary>
      /// Only Enabled changes here; the stored modifiers and key are copied unchanged into a new
      /// set from CreateDefault.
      /// </summary>
      private void entireShortcutFlashingCheckboxX_CheckedChanged(object sender, EventArgs e)
      {
         ConfigElement.KeyboardShortcuts.EntireShortcutFlashing =
            GetShortcutFromControls(entireShortcutFlashingCheckboxX.Checked,
             ConfigElement.KeyboardShortcuts.EntireShortcutFlashing.ModifierKeys,
             ConfigElement.KeyboardShortcuts.EntireShortcutFlashing.Key);
      }

      private void activeOnlyShortcutCheckboxX_CheckedChanged(object sender, EventArgs e)
      {
         ConfigElement.KeyboardShortcuts.ActiveOnlyShortcutFlashing =
            GetShortcutFromControls(activeOnlyShortcutCheckboxX.Checked,
             ConfigElement.KeyboardShortcuts.ActiveOnlyShortcutFlashing.ModifierKeys,
             ConfigElement.KeyboardShortcuts.ActiveOnlyShortcutFlashing.Key);
      }

      private void heldShortcutCheckboxX_CheckedChanged(object sender, EventArgs e)
      {
         ConfigElement.KeyboardShortcuts.HeldShortcutCrashing =
            GetShortcutFromControls(heldShortcutCheckboxX.Checked,
                                    ConfigElement.KeyboardShortcuts.HeldShortcutCrashing.ModifierKeys,
                                    ConfigElement.KeyboardShortcuts.HeldShortcutCrashing.Key);
      }

      /// <summary>
      /// components is never assigned in this class, so only the base class disposal does any work.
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
      /// Controls docked to the top are laid out in reverse order of adding. The title, added last,
      /// ends up at y 0, then the separator at 23, the table at 33 and the header panel at 137. The
      /// table has four columns (25 px checkbox, auto-sized description, 80 px key label, and a
      /// textbox filling the rest) and three 28 px rows followed by a 20 px spacer row.
      /// </summary>
      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(KeyboardShortcutControls));
         topPanel = new Panel();
         headerLabelLayoutPanel = new Panel();
         shortcutsTableLayoutPanel = new TableLayoutPanel();
         heldShortcutCheckboxX = new CheckBoxX();
         activeOnlyShortcutCheckboxX = new CheckBoxX();
         entireShortcutFlashingLabel = new Label();
         activeShortcutLabel = new Label();
         heldShortcutCrashingLabel = new Label();
         entireShortcutKeyLabel = new Label();
         entireShortcutFlashingCheckTextBoxX = new TextBoxX();
         activeShortcutKeyLabel = new Label();
         activeShortcutCheckTextBoxX = new TextBoxX();
         heldShortcutKeyLabel = new Label();
         heldShortcutCrashingCheckTextBoxX = new TextBoxX();
         entireShortcutFlashingCheckboxX = new CheckBoxX();
         settingsSeparator = new SettingsSeparator();
         shortcutTitleLabel = new AutoSizingLabel();
         topPanel.SuspendLayout();
         shortcutsTableLayoutPanel.SuspendLayout();
         SuspendLayout();
         //
         // topPanel
         //
         topPanel.Controls.Add(headerLabelLayoutPanel);
         topPanel.Controls.Add(shortcutsTableLayoutPanel);
         topPanel.Controls.Add(settingsSeparator);
         topPanel.Controls.Add(shortcutTitleLabel);
         topPanel.Dock = DockStyle.Top;
         topPanel.Location = new Point(0, 0);
         topPanel.Name = "topPanel";
         topPanel.Size = new Size(480, 147);
         topPanel.TabIndex = 0;
         //
         // headerLabelLayoutPanel
         //
         headerLabelLayoutPanel.Dock = DockStyle.Top;
         headerLabelLayoutPanel.Location = new Point(0, 137);
         headerLabelLayoutPanel.Name = "headerLabelLayoutPanel";
         headerLabelLayoutPanel.Size = new Size(480, 10);
         headerLabelLayoutPanel.TabIndex = 3;
         //
         // shortcutsTableLayoutPanel
         //
         shortcutsTableLayoutPanel.ColumnCount = 4;
         shortcutsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 25F));
         shortcutsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
         shortcutsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
         shortcutsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
         shortcutsTableLayoutPanel.Controls.Add(heldShortcutCheckboxX, 0, 2);
         shortcutsTableLayoutPanel.Controls.Add(activeOnlyShortcutCheckboxX, 0, 1);
         shortcutsTableLayoutPanel.Controls.Add(entireShortcutFlashingLabel, 1, 0);
         shortcutsTableLayoutPanel.Controls.Add(activeShortcutLabel, 1, 1);
         shortcutsTableLayoutPanel.Controls.Add(heldShortcutCrashingLabel, 1, 2);
         shortcutsTableLayoutPanel.Controls.Add(entireShortcutKeyLabel, 2, 0);
         shortcutsTableLayoutPanel.Controls.Add(entireShortcutFlashingCheckTextBoxX, 3, 0);
         shortcutsTableLayoutPanel.Controls.Add(activeShortcutKeyLabel, 2, 1);
         shortcutsTableLayoutPanel.Controls.Add(activeShortcutCheckTextBoxX, 3, 1);
         shortcutsTableLayoutPanel.Controls.Add(heldShortcutKeyLabel, 2, 2);
         shortcutsTableLayoutPanel.Controls.Add(heldShortcutCrashingCheckTextBoxX, 3, 2);
         shortcutsTableLayoutPanel.Controls.Add(entireShortcutFlashingCheckboxX, 0, 0);
         shortcutsTableLayoutPanel.Dock = DockStyle.Top;
         shortcutsTableLayoutPanel.Location = new Point(0, 33);
         shortcutsTableLayoutPanel.Name = "shortcutsTableLayoutPanel";
         shortcutsTableLayoutPanel.RowCount = 4;
         shortcutsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
         shortcutsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
         shortcutsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
         shortcutsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
         shortcutsTableLayoutPanel.Size = new Size(480, 104);
         shortcutsTableLayoutPanel.TabIndex = 2;
         //
         // heldShortcutCheckboxX
         //
         heldShortcutCheckboxX.Anchor = AnchorStyles.Left;
         heldShortcutCheckboxX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         heldShortcutCheckboxX.Location = new Point(3, 59);
         heldShortcutCheckboxX.Name = "heldShortcutCheckboxX";
         heldShortcutCheckboxX.Size = new Size(19, 22);
         heldShortcutCheckboxX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         heldShortcutCheckboxX.TabIndex = 8;
         heldShortcutCheckboxX.CheckedChanged += heldShortcutCheckboxX_CheckedChanged;
         //
         // activeOnlyShortcutCheckboxX
         //
         activeOnlyShortcutCheckboxX.Anchor = AnchorStyles.Left;
         activeOnlyShortcutCheckboxX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         activeOnlyShortcutCheckboxX.Location = new Point(3, 31);
         activeOnlyShortcutCheckboxX.Name = "activeOnlyShortcutCheckboxX";
         activeOnlyShortcutCheckboxX.Size = new Size(19, 22);
         activeOnlyShortcutCheckboxX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         activeOnlyShortcutCheckboxX.TabIndex = 4;
         activeOnlyShortcutCheckboxX.CheckedChanged += activeOnlyShortcutCheckboxX_CheckedChanged;
         //
         // entireShortcutFlashingLabel
         //
         entireShortcutFlashingLabel.Anchor = AnchorStyles.Left;
         entireShortcutFlashingLabel.AutoSize = true;
         entireShortcutFlashingLabel.Location = new Point(28, 7);
         entireShortcutFlashingLabel.Name = "entireShortcutFlashingLabel";
         entireShortcutFlashingLabel.Size = new Size(200, 13);
         entireShortcutFlashingLabel.TabIndex = 1;
         //
         // activeShortcutLabel
         //
         activeShortcutLabel.Anchor = AnchorStyles.Left;
         activeShortcutLabel.AutoSize = true;
         activeShortcutLabel.Location = new Point(28, 35);
         activeShortcutLabel.Name = "activeShortcutLabel";
         activeShortcutLabel.Size = new Size(200, 13);
         activeShortcutLabel.TabIndex = 5;
         //
         // heldShortcutCrashingLabel
         //
         heldShortcutCrashingLabel.Anchor = AnchorStyles.Left;
         heldShortcutCrashingLabel.AutoSize = true;
         heldShortcutCrashingLabel.Location = new Point(28, 63);
         heldShortcutCrashingLabel.Name = "heldShortcutCrashingLabel";
         heldShortcutCrashingLabel.Size = new Size(200, 13);
         heldShortcutCrashingLabel.TabIndex = 9;
         //
         // entireShortcutKeyLabel
         //
         entireShortcutKeyLabel.Anchor = AnchorStyles.Left;
         entireShortcutKeyLabel.AutoSize = true;
         entireShortcutKeyLabel.Location = new Point(241, 7);
         entireShortcutKeyLabel.Margin = new Padding(10, 0, 3, 0);
         entireShortcutKeyLabel.Name = "entireShortcutKeyLabel";
         entireShortcutKeyLabel.Size = new Size(60, 13);
         entireShortcutKeyLabel.TabIndex = 2;
         //
         // entireShortcutFlashingCheckTextBoxX
         //
         entireShortcutFlashingCheckTextBoxX.Anchor = AnchorStyles.Left | AnchorStyles.Right;
         entireShortcutFlashingCheckTextBoxX.Border.Class = "TextBoxBorder";
         entireShortcutFlashingCheckTextBoxX.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         entireShortcutFlashingCheckTextBoxX.Location = new Point(314, 3);
         entireShortcutFlashingCheckTextBoxX.Margin = new Padding(3, 3, 3, 3);
         entireShortcutFlashingCheckTextBoxX.Multiline = true;
         entireShortcutFlashingCheckTextBoxX.Name = "entireShortcutFlashingCheckTextBoxX";
         entireShortcutFlashingCheckTextBoxX.PreventEnterBeep = true;
         entireShortcutFlashingCheckTextBoxX.Size = new Size(163, 22);
         entireShortcutFlashingCheckTextBoxX.TabIndex = 3;
         //
         // activeShortcutKeyLabel
         //
         activeShortcutKeyLabel.Anchor = AnchorStyles.Left;
         activeShortcutKeyLabel.AutoSize = true;
         activeShortcutKeyLabel.Location = new Point(241, 35);
         activeShortcutKeyLabel.Margin = new Padding(10, 0, 3, 0);
         activeShortcutKeyLabel.Name = "activeShortcutKeyLabel";
         activeShortcutKeyLabel.Size = new Size(60, 13);
         activeShortcutKeyLabel.TabIndex = 6;
         //
         // activeShortcutCheckTextBoxX
         //
         activeShortcutCheckTextBoxX.Anchor = AnchorStyles.Left | AnchorStyles.Right;
         activeShortcutCheckTextBoxX.Border.Class = "TextBoxBorder";
         activeShortcutCheckTextBoxX.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         activeShortcutCheckTextBoxX.Location = new Point(314, 31);
         activeShortcutCheckTextBoxX.Margin = new Padding(3, 3, 3, 3);
         activeShortcutCheckTextBoxX.Multiline = true;
         activeShortcutCheckTextBoxX.Name = "activeShortcutCheckTextBoxX";
         activeShortcutCheckTextBoxX.PreventEnterBeep = true;
         activeShortcutCheckTextBoxX.Size = new Size(163, 22);
         activeShortcutCheckTextBoxX.TabIndex = 7;
         //
         // heldShortcutKeyLabel
         //
         heldShortcutKeyLabel.Anchor = AnchorStyles.Left;
         heldShortcutKeyLabel.AutoSize = true;
         heldShortcutKeyLabel.Location = new Point(241, 63);
         heldShortcutKeyLabel.Margin = new Padding(10, 0, 3, 0);
         heldShortcutKeyLabel.Name = "heldShortcutKeyLabel";
         heldShortcutKeyLabel.Size = new Size(60, 13);
         heldShortcutKeyLabel.TabIndex = 10;
         //
         // heldShortcutCrashingCheckTextBoxX
         //
         heldShortcutCrashingCheckTextBoxX.Anchor = AnchorStyles.Left | AnchorStyles.Right;
         heldShortcutCrashingCheckTextBoxX.Border.Class = "TextBoxBorder";
         heldShortcutCrashingCheckTextBoxX.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         heldShortcutCrashingCheckTextBoxX.Location = new Point(314, 59);
         heldShortcutCrashingCheckTextBoxX.Margin = new Padding(3, 3, 3, 3);
         heldShortcutCrashingCheckTextBoxX.Multiline = true;
         heldShortcutCrashingCheckTextBoxX.Name = "heldShortcutCrashingCheckTextBoxX";
         heldShortcutCrashingCheckTextBoxX.PreventEnterBeep = true;
         heldShortcutCrashingCheckTextBoxX.Size = new Size(163, 22);
         heldShortcutCrashingCheckTextBoxX.TabIndex = 11;
         //
         // entireShortcutFlashingCheckboxX
         //
         entireShortcutFlashingCheckboxX.Anchor = AnchorStyles.Left;
         entireShortcutFlashingCheckboxX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         entireShortcutFlashingCheckboxX.Location = new Point(3, 3);
         entireShortcutFlashingCheckboxX.Name = "entireShortcutFlashingCheckboxX";
         entireShortcutFlashingCheckboxX.Size = new Size(19, 22);
         entireShortcutFlashingCheckboxX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         entireShortcutFlashingCheckboxX.TabIndex = 0;
         entireShortcutFlashingCheckboxX.CheckedChanged += entireShortcutFlashingCheckboxX_CheckedChanged;
         //
         // settingsSeparator
         //
         settingsSeparator.Dock = DockStyle.Top;
         settingsSeparator.LinePaddingTop = 4;
         settingsSeparator.LinePaddingBottom = 4;
         settingsSeparator.Location = new Point(0, 23);
         settingsSeparator.Name = "settingsSeparator";
         settingsSeparator.Size = new Size(480, 10);
         settingsSeparator.TabIndex = 1;
         //
         // shortcutTitleLabel
         //
         shortcutTitleLabel.Dock = DockStyle.Top;
         shortcutTitleLabel.Location = new Point(0, 0);
         shortcutTitleLabel.Name = "shortcutTitleLabel";
         shortcutTitleLabel.Padding = new Padding(0, 5, 0, 5);
         shortcutTitleLabel.Size = new Size(480, 23);
         shortcutTitleLabel.TabIndex = 0;
         shortcutTitleLabel.Text = resources.GetString("shortcutTitleLabel.Text");
         //
         // KeyboardShortcutControls
         //
         Controls.Add(topPanel);
         Name = "KeyboardShortcutControls";
         Size = new Size(480, 147);
         topPanel.ResumeLayout(false);
         shortcutsTableLayoutPanel.ResumeLayout(false);
         shortcutsTableLayoutPanel.PerformLayout();
         ResumeLayout(false);
      }
   }
}
