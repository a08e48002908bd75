/*
 * A WinForms panel that pairs a text box, which accepts only dial characters (digits, '#' and
 * '*'), with a dial button drawn over its right end. Every text change is filtered by a regular
 * expression, the caret is moved back by the number of stripped characters, and when exactly one
 * character was added a dialpad tone plays through the phone. Two flags, IsDialingMode and
 * IsCellPhoneModeDialing, are read by the key handlers, the edit helpers and the button-enable
 * logic. In dialing mode edits are forced to the end of the text, keyboard paste is blocked and
 * '!' raises FlashRequested. In cell phone mode Enter and the dial button raise DeleteDialedDigit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Fensatix.Interact.Phone;
using DevComponents.DotNetBar;
using Fensatix.UI;
using Fensatix.Interact;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// control for entering numbers to dial
    /// </summary>
    /// 
    public class DialNumberBox : PanelEx
    {
        /// <summary>
        /// Character class matching anything that is not a digit, '#' or '*'; the TextChanged
        /// handler removes every match, so "555-12a3" becomes "555123".
        /// </summary>
        private const string cNumberEntryMask = "[^0-9#*]";
        /// <summary>
        /// Ctrl+X and Ctrl+Z are swallowed in the KeyDown handler, so the text box's built-in cut
        /// and undo never run from the keyboard.
        /// </summary>
        private const Keys cCutKeys = Keys.X | Keys.Control;
        private const Keys cUndoKeys = Keys.Z | Keys.Control;
        private Phone.Phone m_phone;
        private DevComponents.DotNetBar.ButtonX c_dialButton;
        protected DevComponents.DotNetBar.Controls.TextBoxX numberEntryBox;
        private bool m_isCellphoneDialing = false;
        /// <summary>
        /// Text left after the last filtering pass; the TextChanged handler compares its length
        /// with the new text to detect a single added character.
        /// </summary>
        private string m_previousText = "";
        /// <summary>
        /// In dialing mode, typing this character raises FlashRequested and the character is never
        /// inserted.
        /// </summary>
        private const char FlashChar = '!';

        public Phone.Phone Phone
        {
            get { return m_phone; }
            set { m_phone = value; }
        }

        public delegate void EnterButtonHandler(object sender);
        public event EnterButtonHandler DoEnterButton;

        public DialNumberBox() : base()
        {
            InitializeComponent();
            FontHelper.ApplyFonts(this);
            FormatForUI();
            SetupEventHandlers();
        }

        public event EventHandler DeleteDialedDigit;

        /// <summary> Raised when the user types the flash character ('!') during a call </summary>
        public event EventHandler FlashRequested;

        #region Events

        /// <summary>  Forward the KeyPress signal from the (private) text  entry box  </summary>
        ///
        internal event System.Windows.Forms.KeyPressEventHandler KeyPressed;

        /// <summary> forward the TextChanged signal from the (private)  text entry textbox</summary>
        internal event EventHandler NumberTextChanged
        {
            add { this.numberEntryBox.TextChanged += value; }
            remove { this.numberEntryBox.TextChanged -= value; }
        }
        #endregion

        private bool _r2enabled = false;

        /// <summary>
        /// Setting the same value returns early, so nothing is cleared. Switching the mode on
        /// empties the box. Either change re-evaluates the dial button.
        /// </summary>
        internal bool IsDialingMode
        {
            get { return _r2enabled; }
            set
            {
                if (_r2enabled == value) { return; }
                _r2enabled = value;

                if (_r2enabled) { ClearNumber(); }

                SetDialButtonEnabledForMode();

            }
        }

        private bool _dialEnabled = false;
        /// <summary>
        /// Only ProcessCmdKey reads this: in dialing mode, Enter reaches DoEnterButton only when
        /// this flag or cell phone mode is set.
        /// </summary>
        internal bool IsEnterAllowed
        {
            get { return _dialEnabled; }
            set
            {
                if (_dialEnabled == value) { return; }
                _dialEnabled = value;
            }
        }

        /// <summary>
        ///  The context menu is shown by the text entry box.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return numberEntryBox.ContextMenuStrip; }
            set { numberEntryBox.ContextMenuStrip = value; }
        }

        /// <summary>
        /// allows parent windows to determine whether or not we have a number to dial, used to
        /// set other NumberBox related buttons
        /// </summary>
        internal bool HasNumber
        {
            get
            {
                return numberEntryBox.TextLength > 0;
            }
        }

        /// <summary>
        /// Read or write access to the user entered phone number.
        /// </summary>
        internal String EnteredNumber
        {
            get { return numberEntryBox.Text; }
            set { numberEntryBox.Text = value; }
        }

        /// <summary>
        /// The button is enabled only when there is text and at least one of the two mode flags is
        /// set. For example, the text "12" with neither mode set leaves it disabled, and empty text
        /// always disables it.
        /// </summary>
        private void SetDialButtonEnabledForMode()
        {
            bool currentState = false;

            if (HasNumber == true)
            {
                if (IsCellPhoneModeDialing == true) { currentState = true; }
                else if (IsDialingMode == true) { currentState = true; }
            }
            else
            {
                currentState = false;
            }

            c_dialButton.Enabled = currentState;
        }

        public bool IsCellPhoneModeDialing
        {
            // The getter is private. The setter re-evaluates the button on every assignment, even
            // when the value does not change.
            private get { return m_isCellphoneDialing; }
            set
            {
                m_isCellphoneDialing = value;
                SetDialButtonEnabledForMode();
            }
        }

        /// <summary>
        /// focuses the text box
        /// </summary>
        internal bool FocusNumberBox() { return numberEntryBox.Focus(); }

        /// <summary>
        /// clears any text in the box
        /// </summary>
        internal void ClearNumber() { numberEntryBox.Clear(); }

        /// <summary>
        /// Sets the colors to be used by the control when that control is themed
        /// for a different operating mode 
        /// </summary>
        public void SetColorTheme()
        {
            Color cX;
            // Chained assignment: FocusHighlightColor gets the theme blue, and that value flows
            // into cX and the box's BackColor; the same colour is then applied to the button, the
            // panel style and the panel.
            numberEntryBox.BackColor = cX = numberEntryBox.FocusHighlightColor = ThemeSupport.FensatixBlue;
            c_dialButton.BackColor = cX;
            Style.BackColor1.Color = cX;
            this.BackColor = cX;
        }

        internal bool InsertDigits(String newText)
        {
            // In dialing mode the caret is moved to the end first, so new digits are always
            // appended there.
            AllowNumbersOnlyWhileR2();
            int tbStart = numberEntryBox.SelectionStart;
            int tbLength = numberEntryBox.TextLength;
            // When the caret is at the end, or the box is empty, the text is appended. Otherwise
            // any selection is erased and the text is inserted at the caret. Example: "1234" with
            // the caret at 2 and "9" inserted gives "12934" with the caret at 3.
            if (tbLength <= 0 || tbStart == tbLength)
            {
                numberEntryBox.AppendText(newText);
            }
            else
            {
                if (numberEntryBox.SelectionLength > 0)
                {
                    EraseSelectedText();
                }
                numberEntryBox.Text =
                    numberEntryBox.Text.Insert(tbStart, newText);
            }
            numberEntryBox.SelectionStart = tbStart + newText.Length;
            // The text is not truncated here. The caller only learns that the length now exceeds
            // DialLimits.MaxNumericLength.
            return (numberEntryBox.Text.Length > DialLimits.MaxNumericLength);
        }

        /// <summary>
        /// Has an effect only in dialing mode. Each edit entry point calls it first, so in that
        /// mode no edit can land in the middle of the number.
        /// </summary>
        private void AllowNumbersOnlyWhileR2()
        {
            if (!IsDialingMode) { return; }

            numberEntryBox.SelectionStart = numberEntryBox.TextLength;
            numberEntryBox.SelectionLength = 0;
        }

        internal void CutSelection(object sender, EventArgs e)
        {
            int tbStart = numberEntryBox.SelectionStart;
            int selLength = numberEntryBox.SelectionLength;
            // With nothing selected, the whole text is cut.
            if (selLength == 0)
            {
                tbStart = 0;
                selLength = numberEntryBox.TextLength;
            }
            // Copy leaves the range selected, so DeleteMultipleSelectedChars then removes exactly
            // what was copied. Example: "5551234" with no selection is copied whole and the box is
            // emptied.
            Copy(tbStart, selLength);
            DeleteMultipleSelectedChars();
        }

        internal void CopySelection(object sender, EventArgs e)
        {
            int tbStart = numberEntryBox.SelectionStart;
            int selLength = numberEntryBox.SelectionLength;
            if (selLength == 0)
            {
                tbStart = 0;
                selLength = numberEntryBox.TextLength;
            }
            Copy(tbStart, selLength);
        }

        private void Copy(int start, int length)
        {
            // A zero-length range returns before the selection or the clipboard is touched.
            if (length == 0) { return; }

            numberEntryBox.SelectionStart = start;
            numberEntryBox.SelectionLength = length;
            numberEntryBox.Copy();
        }

        internal void SelectAndDelete(object sender, EventArgs e)
        {
            //If the text box doesnt have selected text, select
            //the entire field and delete it
            int tbStart = numberEntryBox.SelectionStart;
            int selLength = numberEntryBox.SelectionLength;

            // With no selection the whole field is targeted. Deletion runs only when that range is
            // non-empty, so an empty box is left alone.
            if (selLength == 0)
            {
                tbStart = 0;
                selLength = numberEntryBox.TextLength;
            }
            numberEntryBox.SelectionStart = tbStart;
            numberEntryBox.SelectionLength = selLength;

            if (selLength > 0) { DeleteMultipleSelectedChars(); }
        }

        internal void SelectAllText(object sender, EventArgs e)
        {
            numberEntryBox.SelectAll();
        }

        /// <summary>
        /// Simulates a paste operation onto the numberEntrybox
        /// </summary>
        /// <param name="startingString">The string that will be inserted before the clipboard data</param>
        internal void PasteText(String startingString = null)
        {
            AllowNumbersOnlyWhileR2();

            // The starting string goes in at the caret, and the old selection length is restored
            // after it. Paste then replaces that selection with the clipboard contents. Both text
            // changes pass through the TextChanged filter, so non-dial clipboard characters are
            // dropped.
            if (!String.IsNullOrEmpty(startingString))
            {
                //save the number box text and select position
                int tbStart = numberEntryBox.SelectionStart;
                int selLength = numberEntryBox.SelectionLength;

                //if we have a string insert it into the nbox with the selection
                //as a starting point
                numberEntryBox.Text = numberEntryBox.Text.Insert(tbStart, startingString);

                //restore the selection after the inserted text
                numberEntryBox.SelectionStart = tbStart + startingString.Length;
                numberEntryBox.SelectionLength = selLength;
            }

            //actually paste the clipboard data
            numberEntryBox.Paste();
        }

        #region Private Methods
        /// <summary>
        /// The 45-pixel button sits at x=159, over the right end of the 204-pixel box. MaxLength
        /// 129 caps what the user can type.
        /// </summary>
        private void InitializeComponent()
        {
            this.numberEntryBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.c_dialButton = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();

            // numberEntryBox
            //
            this.numberEntryBox.AutoSize = true;
            this.numberEntryBox.AllowDrop = false;
            this.numberEntryBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.numberEntryBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.numberEntryBox.BackColor = System.Drawing.Color.White;
            this.numberEntryBox.FocusHighlightEnabled = false;
            this.numberEntryBox.FocusHighlightColor = ThemeSupport.FensatixBlue;
            this.numberEntryBox.MaxLength = 129;
            this.numberEntryBox.Location = new System.Drawing.Point(0, 0);
            this.numberEntryBox.Size = new System.Drawing.Size(204, 35);
            this.numberEntryBox.WordWrap = false;

            // c_dialButton
            //
            this.c_dialButton.AccessibleRole = AccessibleRole.None;
            this.c_dialButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.c_dialButton.ColorTable = eButtonColor.Office2007WithBackground;
            this.c_dialButton.Enabled = false;
            this.c_dialButton.ImageFixedSize = new System.Drawing.Size(45, 35);
            this.c_dialButton.Location = new System.Drawing.Point(159, 0);
            this.c_dialButton.Name = "c_dialButton";
            this.c_dialButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.c_dialButton.Size = new System.Drawing.Size(45, 35);
            this.c_dialButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.c_dialButton.TabIndex = 2;

            // DialNumberBox
            //
            this.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.Controls.Add(this.numberEntryBox);
            this.Controls.Add(this.c_dialButton);
            this.Size = new System.Drawing.Size(204, 35);
            this.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.Style.CornerType = eCornerType.Square;
            this.ResumeLayout(false);
        }

        private void FormatForUI()
        {
            // Images for the normal, pressed and disabled button states. The box font is built
            // from the panel's own font style and size.
            c_dialButton.Image = UIResources.T9_24Dial;
            c_dialButton.PressedImage = UIResources.T9_24DialPressed;
            c_dialButton.DisabledImage = UIResources.T9_24DialD;
            numberEntryBox.Font = FontHelper.Instance.GetFontInstance(Font.Style, Font.Size);
        }

        private void SetupEventHandlers()
        {
            // Every handler is attached to the inner text box, except the click handler on the
            // dial button.
            numberEntryBox.TextChanged += new System.EventHandler(numberEntryBox_TextChanged);
            numberEntryBox.GotFocus += new System.EventHandler(numberEntryBox_GotFocus);
            numberEntryBox.LostFocus += new System.EventHandler(numberEntryBox_LostFocus);
            numberEntryBox.KeyPress += new KeyPressEventHandler(numberEntryBox_KeyPress);
            numberEntryBox.PreviewKeyDown += new PreviewKeyDownEventHandler(numberEntryBox_PreviewKeyDown);
            numberEntryBox.KeyDown += new KeyEventHandler(numberEntryBox_KeyDown);
            c_dialButton.Click += new System.EventHandler(c_dialButton_Click);
        }

        private void numberEntryBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Cut and undo are always swallowed. Enter in cell phone mode is left to
            // PreviewKeyDown. In dialing mode, Ctrl+V and the control keys are suppressed so the
            // keyboard cannot paste.
            if (e.KeyData == cCutKeys ||
                e.KeyData == cUndoKeys)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
            else if (IsCellPhoneModeDialing && e.KeyCode == Keys.Enter)
            {
                return;
            }
            else if (IsDialingMode && (e.KeyData == (Keys.V | Keys.Control) || e.KeyCode == Keys.LControlKey || e.KeyCode == Keys.RControlKey))
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }

        private void numberEntryBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Ctrl+C is marked as an input key so it reaches the box.
            if ((e.KeyData == (Keys.Control | Keys.C)))
            {
                e.IsInputKey = true;
            }
            else if (IsCellPhoneModeDialing && e.KeyCode == Keys.Enter)
            {
                AllowNumbersOnlyWhileR2();
                
                DeleteDialedDigit?.Invoke(this, EventArgs.Empty);
            }
            else if (IsDialingMode && (e.KeyData == (Keys.V | Keys.Control) || e.KeyCode == Keys.LControlKey || e.KeyCode == Keys.RControlKey))
                {
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Override CmdProcessKey to suppress keys for the text box that we don't want.
        /// This allows users to operate the form without having to use the mouse.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Left Shift is always consumed, whether or not the box has focus.
            if (keyData == Keys.LShiftKey) { return true; }

            // Keys are given special handling only while the text box has focus.
            if (!numberEntryBox.Focused) { return base.ProcessCmdKey(ref msg, keyData); }

            //Handle copy and paste first
            if (keyData == (Keys.Control | Keys.C))
            {
                CopySelection(this, EventArgs.Empty);
                return true;
            }

            if (IsDialingMode && keyData == (Keys.V | Keys.Control))
            {
                return true;
            }

            // Ctrl+V in dialing mode has already returned above, so at this point every key except
            // Enter goes to default processing.
            if (keyData != (Keys.Control | Keys.C) && keyData != Keys.Enter)
            {
                if (!IsDialingMode || keyData != (Keys.V | Keys.Control))
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }
            }

            // Enter fires DoEnterButton outside dialing mode, or inside it when cell phone mode or
            // IsEnterAllowed is set. Example: dialing mode with both of those off swallows Enter
            // with no callback.
            if (!IsDialingMode || ((IsCellPhoneModeDialing || IsEnterAllowed)))
            {
                // The delegate is copied to a local before the null check and the call.
                EnterButtonHandler callback = DoEnterButton;
                if (callback == null) { return true; }

                callback(this);
            }

            //Otherwise return true to suppress the "ding" sound that comes along with processing
            //the key without letting it through
            return true;
        }

        /// <summary>
        /// Forward the KeyPressed event to the listeners
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numberEntryBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Runs before the character is inserted, so in dialing mode the typed character lands
            // at the end.
            AllowNumbersOnlyWhileR2();

            // The flash character is marked handled so it is never inserted. KeyPressed listeners
            // are not told about it.
            if (IsDialingMode && e.KeyChar == FlashChar)
            {
                e.Handled = true;
                FlashRequested?.Invoke(this, EventArgs.Empty);
                return;
            }

            if (KeyPressed != null)
            {
                KeyPressed(sender, e);
            }
        }

        /// <summary>
        /// Clicking on the dial button in cell phone mode raises DeleteDialedDigit,
        /// then the selection or the character before the caret is erased
        /// </summary>
        private void c_dialButton_Click(object sender, EventArgs e)
        {
            // Only cell phone mode raises DeleteDialedDigit, but the erase below runs in every
            // mode.
            if (IsCellPhoneModeDialing)
            {
                AllowNumbersOnlyWhileR2();

                DeleteDialedDigit?.Invoke(this, EventArgs.Empty);
            }

            EraseSelectedText();
        }
        
        /// <summary>
        /// Works like Backspace: it removes the selection or, when nothing is selected, the
        /// character before the caret. With the caret at 0 and no selection nothing happens.
        /// Example: "12345" with the caret at 3 becomes "1245" with the caret at 2.
        /// </summary>
        private void EraseSelectedText()
        {
            if (numberEntryBox.TextLength <= 0) { return; }
            int start = numberEntryBox.SelectionStart;

            if (start == 0)
            {
                if (numberEntryBox.SelectionLength == 0) { return; }
            }
            if (numberEntryBox.SelectionLength == 0) { start -= 1; }
            int length = Math.Max(numberEntryBox.SelectionLength, 1);
            numberEntryBox.Text = numberEntryBox.Text.Remove(start, length);
            numberEntryBox.SelectionStart = start;
            numberEntryBox.SelectionLength = 0;
        }

        /// <summary>
        /// Removes exactly the current selection and keeps the caret at its start. With a
        /// zero-length selection the text stays the same but is still reassigned.
        /// </summary>
        private void DeleteMultipleSelectedChars()
        {
            int tbStart = numberEntryBox.SelectionStart;
            int selLength = numberEntryBox.SelectionLength;

            numberEntryBox.Text = numberEntryBox.Text.Remove(tbStart, selLength);

            numberEntryBox.SelectionStart = tbStart;
        }

        /// <summary>
        /// Strips every character that is not a dial digit and plays a tone
        /// when a single digit has been added.
        /// </summary>
        private void numberEntryBox_TextChanged(object sender, EventArgs e)
        {
            int tbStart = numberEntryBox.SelectionStart;
            string text = numberEntryBox.Text;
            string text2 = Regex.Replace(text, cNumberEntryMask, string.Empty);
            if (text.Length != text2.Length)
            {
                // The caret shifts left by the count of stripped characters, clamped at 0.
                // Example: "12a3" with the caret at 4 becomes "123" with the caret at 3.
                int newtbStart = Math.Max(0, tbStart - (text.Length - text2.Length));
                // Assigning Text raises this handler again before the caret is set. That inner
                // pass has nothing to strip and updates m_previousText, so the outer pass sees
                // equal lengths and plays no second tone.
                numberEntryBox.Text = text2;

                numberEntryBox.SelectionStart = newtbStart;
            }

            // The tone character is taken at the index equal to the previous length, which is the
            // last character of the new text.
            if (text2.Length == m_previousText.Length + 1)
            {
                //don't play the sound if the text is longer than expected, this means it 
                //is being programmatically modified, not by user input
                HandleSound(text2.Substring(m_previousText.Length, 1));
            }

            m_previousText = text2;
            SetDialButtonEnabledForMode();
        }

        public void HandleSound(String newChar)
        {
            // Returns without sound when the control is not on a form, when AppBaseForm does not
            // know the form or has no device for it, or when the character is empty.
            if (this.FindForm() == null) { return; }
            if (!AppBaseForm.HasInstance(this.FindForm())) { return; }
            if (!AppBaseForm.HasDevice(this.FindForm())) { return; }

            if (string.IsNullOrEmpty(newChar)) { return; }

            // The device type switches to DEVICE_RECORD_INDEX when the phone device record has a
            // positive Device_Index.
            WispDeviceType DeviceType = WispDeviceType.DIS_DEVICE;
            if (AppBaseForm.DeviceRecordFor.phone.Device_Index > 0)
            {
                DeviceType = WispDeviceType.DEVICE_RECORD_INDEX;
            }
            int index = 0;
            // Only the first character of the string is used.
            char tone = newChar.ToCharArray()[index];

            RingtoneName ring = GetAlphaTone(tone);

            // Characters outside the dial set map to None, so no tone is played.
            if (ring == RingtoneName.None) { return; }

            ((VergePhone)m_phone).PlayDialpadTone(DeviceType, ring);
        }

        /// <summary>
        /// Maps each of the twelve dial characters to its dialpad tone. Anything else gives None.
        /// </summary>
        private RingtoneName GetAlphaTone(char toneString)
        {
            switch (toneString)
            {
                case '0': return RingtoneName.DIALPAD_NX_STYLE_0;
                case '1': return RingtoneName.DIALPAD_NX_STYLE_1;
                case '2': return RingtoneName.DIALPAD_NX_STYLE_2;
                case '3': return RingtoneName.DIALPAD_NX_STYLE_3;
                case '4': return RingtoneName.DIALPAD_NX_STYLE_4;
                case '5': return RingtoneName.DIALPAD_NX_STYLE_5;
                case '6': return RingtoneName.DIALPAD_NX_STYLE_6;
                case '7': return RingtoneName.DIALPAD_NX_STYLE_7;
                case '8': return RingtoneName.DIALPAD_NX_STYLE_8;
                case '9': return RingtoneName.DIALPAD_NX_STYLE_9;
                case '*': return RingtoneName.DIALPAD_NX_STYLE_STAR;
                case '#': return RingtoneName.DIALPAD_NX_STYLE_POUND;
                default: return RingtoneName.None;
            }
        }

        /// <summary>
        /// Give the number box a border when it has the focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numberEntryBox_GotFocus(object sender, EventArgs e)
        {
            // The panel border shows the theme blue while the box has focus and turns light gray
            // when focus leaves.
            Style.BorderColor.Color = ThemeSupport.FensatixBlue;
        }

        private void numberEntryBox_LostFocus(object sender, EventArgs e)
        {
            Style.BorderColor.Color = System.Drawing.Color.LightGray;
        }

        #endregion
    }
}
