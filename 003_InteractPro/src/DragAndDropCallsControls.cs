/*
 * Lets the user choose which keys go with making or dropping a call by mouse, and stores them in a
 * KeyboardAndMouseConfigurationElement. Two radio-style check boxes choose the mode through
 * ConfigElement.ValueControlEnabled, and drop mode disables the key-entry rows. Clicking one of
 * four text boxes arms it for capture. The hosting form, with KeyPreview on, passes its KeyDown
 * and KeyUp here, where the pressed key is written to the property tied to that box and the box is
 * disarmed. A click on any other control the form held at Load cancels the edit and restores the
 * old text. ConfigElement must be assigned before use, and SetControlsFromConfigurationElement
 * copies the stored values into the controls.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using System.Drawing;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using Fensatix.Utility;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;

namespace Fensatix.Interact.UI
{
    public class DragAndDropCallsControls : UserControl
    {
        //******************************************************************
        Font fontH3;
        /// <summary>
        /// Set in InitializeFonts to a scaled regular 9 pt font for the small headers; fontH3 above
        /// is the scaled bold 12 pt font used for the big headers, the key labels and the check
        /// boxes.
        /// </summary>
        Font fontH5L;
        /// <summary>
        /// Text the armed box showed before it was cleared for capture; TextBoxXDeselected puts it
        /// back when the edit is abandoned, and DeSelect resets it to null.
        /// </summary>
        string _previousValue;
        /// <summary>
        /// The box currently waiting for a key, or null when none is armed; both key handlers
        /// return early on null, so form-wide keys only matter here while a box is armed.
        /// </summary>
        TextBoxX _selectedTextBox;
        //******************************************************************
        KeyboardAndMouseConfigurationElement _keyboardAndMouseConfigurationElement;
        /// <summary>
        /// Designer component container, released in Dispose.
        /// </summary>
        System.ComponentModel.IContainer components;
        CheckBoxX checkBoxXMakeCall;
        CheckBoxX checkBoxXDropCall;
        AutoSizingLabel autoSizingLabelHeaderMake;
        AutoSizingLabel autoSizingLabelHeaderDrop;
        Label labelHeaderMouse;
        Panel panelHeaderMake;
        Label labelHeaderDrop;
        AutoSizingLabel autoSizingLabelHeaderDesktop;
        TextBoxX textBoxXMakeMouse;
        FlowLayoutPanel flowLayoutPanelHeaderMake;
        FlowLayoutPanel flowLayoutPanelShiftMake;
        Label labelMakeShift;
        FlowLayoutPanel flowLayoutPanelCtrlMake;
        Label labelMakeCtrl;
        TextBoxX textBoxXMakeCtrl;
        FlowLayoutPanel flowLayoutPanelAltMake;
        Label labelMakeAlt;
        TextBoxX textBoxXMakeAlt;
        FlowLayoutPanel flowLayoutPanelWindowsMake;
        Label labelMakeWindows;
        TextBoxX textBoxXMakeWindows;

        //******************************************************************
        public DragAndDropCallsControls()
        {
            // InitializeFonts must follow InitializeComponent because it styles controls the
            // designer code creates; it also subscribes TextBoxXClicked, which must happen before
            // the Load handler adds TextBoxXDeselected to the same boxes (see TextBoxXClicked).
            InitializeComponent();
            InitializeFonts();

            // Moves or resizes of the make-call header keep panelHeaderMake tall enough; those of
            // the flow panel below keep the whole control tall enough.
            autoSizingLabelHeaderMake.LocationChanged += new EventHandler(autoSizingLabelHeaderMake_LocationChanged);
            autoSizingLabelHeaderMake.SizeChanged += new EventHandler(autoSizingLabelHeaderMake_SizeChanged);
            flowLayoutPanelHeaderMake.LocationChanged += new EventHandler(flowLayoutPanelHeaderMake_LocationChanged);
            flowLayoutPanelHeaderMake.SizeChanged += new EventHandler(flowLayoutPanelHeaderMake_SizeChanged);
            // Form-wide hooks wait for Load because FindForm returns null until the control sits
            // on a form.
            Load += new EventHandler(DragAndDropCallsControls_Load);
        }
        //******************************************************************

        public KeyboardAndMouseConfigurationElement ConfigElement
        {
            // No null check: the check-box and key handlers and
            // SetControlsFromConfigurationElement all dereference this, so it must be set before
            // the control is shown or used.
            get { return _keyboardAndMouseConfigurationElement; }
            set { _keyboardAndMouseConfigurationElement = value; }
        }

        //******************************************************************
        void flowLayoutPanelHeaderMake_LocationChanged(object sender, EventArgs e)
        {
            SetHeight();
        }

        //******************************************************************
        void SetHeight()
        {
            // All direct children are docked Top, and WinForms docks the last-added child first,
            // so flowLayoutPanelHeaderMake, added first, lies lowest and its Bottom is the height
            // that shows every row; a panel at Top 70 with height 30 gives Height 100.
            Height = flowLayoutPanelHeaderMake.Bottom;
        }

        //******************************************************************
        void flowLayoutPanelHeaderMake_SizeChanged(object sender, EventArgs e)
        {
            SetHeight();
        }

        //******************************************************************
        void autoSizingLabelHeaderMake_LocationChanged(object sender, EventArgs e)
        {
            SetWidth();
        }

        //******************************************************************
        void autoSizingLabelHeaderMake_SizeChanged(object sender, EventArgs e)
        {
            SetWidth();
        }

        //******************************************************************
        void SetWidth()
        {
            // Sets panelHeaderMake's height: inside it, autoSizingLabelHeaderMake was added first
            // and so docks lowest, so its Bottom is where the panel's content ends, and the panel
            // grows when that label grows.
            panelHeaderMake.Height = autoSizingLabelHeaderMake.Bottom;
        }

        //******************************************************************
        private void InitializeFonts()
        {
            // The 12 and 9 are base sizes passed to FontHelper's scaling, not the final point
            // sizes.
            fontH3 = Fensatix.Interact.UI.FontHelper.Instance.GetScaledFont(FontStyle.Bold, 12f);
            fontH5L = Fensatix.Interact.UI.FontHelper.Instance.GetScaledFont(FontStyle.Regular, 9f);

            labelHeaderDrop.Font = fontH5L;
            labelHeaderMouse.Font = fontH5L;

            autoSizingLabelHeaderDesktop.Font= fontH3;
            autoSizingLabelHeaderDrop.Font = fontH3;
            autoSizingLabelHeaderMake.Font = fontH3;

            labelMakeShift.Font = fontH3;
            labelMakeCtrl.Font = fontH3;
            labelMakeAlt.Font = fontH3;
            labelMakeWindows.Font = fontH3;

            checkBoxXMakeCall.Font = fontH3;
            checkBoxXDropCall.Font = fontH3;
                
            //******************************************************************
            labelHeaderDrop.Text = LanguageHelper.Instance.GetTranslated("text_drop");
            // The designer texts are overwritten here with strings LanguageHelper looks up by key.
            labelHeaderMouse.Text = LanguageHelper.Instance.GetTranslated("text_mouse");
            labelMakeShift.Text = LanguageHelper.Instance.GetTranslated("text_shift");
            labelMakeCtrl.Text = LanguageHelper.Instance.GetTranslated("text_ctrl");
            labelMakeAlt.Text = LanguageHelper.Instance.GetTranslated("text_alt");
            labelMakeWindows.Text = LanguageHelper.Instance.GetTranslated("text_windows_key");

            autoSizingLabelHeaderDesktop.Text = LanguageHelper.Instance.GetTranslated("text_call_desktop_keyboard");
            autoSizingLabelHeaderDrop.Text = LanguageHelper.Instance.GetTranslated("text_drop_call_with_mouse");
            autoSizingLabelHeaderMake.Text = LanguageHelper.Instance.GetTranslated("text_make_call_with_mouse");

            checkBoxXMakeCall.Text = LanguageHelper.Instance.GetTranslated("text_make_call");
            checkBoxXDropCall.Text = LanguageHelper.Instance.GetTranslated("text_drop_call");
            //******************************************************************

            //******************************************************************
            labelHeaderDrop.ForeColor = ColorHelper.Instance.DarkBlue;
            labelHeaderMouse.ForeColor = ColorHelper.Instance.DarkBlue;
            labelMakeShift.ForeColor = ColorHelper.Instance.DarkBlue;
            labelMakeCtrl.ForeColor = ColorHelper.Instance.DarkBlue;
            labelMakeAlt.ForeColor = ColorHelper.Instance.DarkBlue;
            labelMakeWindows.ForeColor = ColorHelper.Instance.DarkBlue;

            autoSizingLabelHeaderDesktop.ForeColor = ColorHelper.Instance.DarkBlue;
            autoSizingLabelHeaderDrop.ForeColor = ColorHelper.Instance.DarkBlue;
            autoSizingLabelHeaderMake.ForeColor = ColorHelper.Instance.DarkBlue;

            checkBoxXMakeCall.TextColor = ColorHelper.Instance.DarkBlue;
            checkBoxXDropCall.TextColor = ColorHelper.Instance.DarkBlue;

            //Text colors
            textBoxXMakeMouse.ForeColor = ColorHelper.Instance.ColorGray38;
            textBoxXMakeCtrl.ForeColor = ColorHelper.Instance.ColorGray38;
            textBoxXMakeAlt.ForeColor = ColorHelper.Instance.ColorGray38;
            textBoxXMakeWindows.ForeColor = ColorHelper.Instance.ColorGray38;

            //watermark colors
            textBoxXMakeMouse.WatermarkColor = ColorHelper.Instance.ColorGray65;
            textBoxXMakeCtrl.WatermarkColor = ColorHelper.Instance.ColorGray65;
            textBoxXMakeAlt.WatermarkColor = ColorHelper.Instance.ColorGray65;
            textBoxXMakeWindows.WatermarkColor = ColorHelper.Instance.ColorGray65;

            //backgrounds
            textBoxXMakeMouse.BackColor = ColorHelper.Instance.ColorWhiteSmoke;
            textBoxXMakeCtrl.BackColor = ColorHelper.Instance.ColorWhiteSmoke;
            textBoxXMakeAlt.BackColor = ColorHelper.Instance.ColorWhiteSmoke;
            textBoxXMakeWindows.BackColor = ColorHelper.Instance.ColorWhiteSmoke;

            //border colors
            textBoxXMakeMouse.Border.BorderColor = ColorHelper.Instance.ColorGray85;
            textBoxXMakeCtrl.Border.BorderColor = ColorHelper.Instance.ColorGray85;
            textBoxXMakeAlt.Border.BorderColor = ColorHelper.Instance.ColorGray85;
            textBoxXMakeWindows.Border.BorderColor = ColorHelper.Instance.ColorGray85;

            //watermark
            textBoxXMakeMouse.WatermarkText = String.Empty;
            // Empty watermarks mean a box blanked for capture shows nothing at all.
            textBoxXMakeCtrl.WatermarkText = String.Empty;
            textBoxXMakeAlt.WatermarkText = String.Empty;
            textBoxXMakeWindows.WatermarkText = String.Empty;

            // Clicking a box arms it; these handlers are added before the Load-time
            // TextBoxXDeselected handlers, so on the same click they run first.
            textBoxXMakeMouse.Click += TextBoxXClicked;
            textBoxXMakeCtrl.Click += TextBoxXClicked;
            textBoxXMakeAlt.Click += TextBoxXClicked;
            textBoxXMakeWindows.Click += TextBoxXClicked;

            //******************************************************************

            checkBoxXMakeCall.CheckedChanged += checkBoxXMakeCall_CheckedChanged;
            checkBoxXDropCall.CheckedChanged += checkBoxXDropCall_CheckedChanged;
            // The Windows-key row shows only when the server allows DropCallMouseKeyboardShortcut;
            // while it is hidden its box can't be clicked, so DesktopMouseKeystrokeUp can't be
            // changed from here.
            flowLayoutPanelWindowsMake.Visible = FensatixServerImpl.Instance.FeatureAllowed(ServerFeature.DropCallMouseKeyboardShortcut);

            //******************************************************************
        }

        //******************************************************************
        void checkBoxXDropCall_CheckedChanged(object sender, EventArgs e)
        {
            // Drop mode is stored as true; the make-call handler stores the inverse of its own
            // state, so both check boxes drive the one flag the same way.
            ConfigElement.ValueControlEnabled = checkBoxXDropCall.Checked;
            SetColorForControls();
        }

        //******************************************************************
        private void SetColorForControls()
        {
            // While the flag is true the key rows and their headers are disabled, so no text box
            // can be clicked to arm capture.
            labelHeaderDrop.Enabled = (!ConfigElement.ValueControlEnabled);
            autoSizingLabelHeaderDesktop.Enabled = (!ConfigElement.ValueControlEnabled);
            flowLayoutPanelHeaderMake.Enabled = (!ConfigElement.ValueControlEnabled);
        }

        //******************************************************************
        void checkBoxXMakeCall_CheckedChanged(object sender, EventArgs e)
        {
            ConfigElement.ValueControlEnabled = !checkBoxXMakeCall.Checked;
            SetColorForControls();
        }

        //******************************************************************
        void TextBoxXClicked(object clickedTextBoxSender, EventArgs e)
        {
            // Both the form-wide click hook and this handler can reach here, so the sender is cast
            // and checked before use.
            DevComponents.DotNetBar.Controls.TextBoxX clickedTextBox;
            
            //make sure we were passed a TextBoxX
            if((clickedTextBox = clickedTextBoxSender as DevComponents.DotNetBar.Controls.TextBoxX) == null)
            {
                Trace.Instance.Error("Failed to cast to TextBoxX");
                return;
            }

            //do this to trigger focus on any userctrls with OnValidateChildren (end key edit)
            bool focused = autoSizingLabelHeaderDesktop.Focus();

            //if this is already selected, bail out
            if (clickedTextBox == _selectedTextBox)
            {
                // Clicking the armed box again keeps it armed with its text still blank.
                return;
            }

            //reset whatever is selected, it's been de-selected
            TextBoxXDeselected(clickedTextBoxSender, e);
            // The TextBoxXDeselected call just above got the clicked box as sender, which differs
            // from the armed one, so the old box got its text back before this arms the new one;
            // the Load-time TextBoxXDeselected handler that runs next for this click sees the
            // newly armed box as sender and does nothing.
            TextBoxXSelected(clickedTextBox);
        }

        //******************************************************************
        void DragAndDropCallsControls_Load(object sender, EventArgs e)
        {
            // Runs once on Load; if the control isn't on a form by then, nothing form-wide is
            // hooked and no key reaches this control.
            Form form = this.FindForm();
            if (form == null)
            {
                Trace.Instance.Error("Failed to cast to Form");
                return;
            }

            //mouse clicks
            SetMouseClickEvent(form);

            //core key presses
            form.KeyPreview = true;
            // KeyPreview, set just above, makes the form raise KeyDown and KeyUp before the
            // focused child does, so keys are caught whichever control has focus.
            form.KeyDown += new KeyEventHandler(TextBoxKeyDown);
            form.KeyUp += new KeyEventHandler(TextBoxKeyUp);

            //text selection
            textBoxXMakeMouse.MouseUp += new MouseEventHandler(textBoxXMouse_MouseUp);
            // A mouse release in any box clears its highlight and moves focus away.
            textBoxXMakeCtrl.MouseUp += new MouseEventHandler(textBoxXMouse_MouseUp);
            textBoxXMakeAlt.MouseUp += new MouseEventHandler(textBoxXMouse_MouseUp);
            textBoxXMakeWindows.MouseUp += new MouseEventHandler(textBoxXMouse_MouseUp);
        }

        //******************************************************************
        void textBoxXMouse_MouseUp(Object textBoxXMouseSender, EventArgs e)
        {
            DevComponents.DotNetBar.Controls.TextBoxX textBoxXMouse;
            
            //make sure we were passed a TextBoxX
            if((textBoxXMouse = textBoxXMouseSender as DevComponents.DotNetBar.Controls.TextBoxX) == null)
            {
                Trace.Instance.Error("Failed to cast to TextBoxX");
                return;
            }

            // Drops any highlight a click or drag made, so a box never shows selected text.
            textBoxXMouse.SelectionLength = 0;

            //do this to trigger focus on any userctrls with OnValidateChildren (end key edit)
            bool focused = autoSizingLabelHeaderDesktop.Focus();
        }

        //******************************************************************
        private void SetMouseClickEvent(Control control)
        {
            // Every control under the form, these text boxes included, gets the deselect handler;
            // the walk runs once at Load, so only controls present then are covered.
            control.Click += new EventHandler(TextBoxXDeselected);

            //recursively set the sub-controls
            foreach (Control subControl in control.Controls)
            {
                // Recurses through nested containers such as the flow panels.
                SetMouseClickEvent(subControl);
            }
        }

        //******************************************************************
        void TextBoxXDeselected(Object controlSender, EventArgs e)
        {
            //ignore if no textboxxselected or the sender is clicking on the currently selected textboxx
            if (_selectedTextBox != null && controlSender != _selectedTextBox)
            {
                // Abandoning an edit restores the old text; ConfigElement was not written for this
                // box, so text and stored key match again.
                _selectedTextBox.Text = _previousValue;
                _selectedTextBox.ForeColor = ColorHelper.Instance.ColorGray38;
                DeSelect();
            }
        }

        //******************************************************************
        void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Nothing armed means the key belongs to whatever else has focus.
            if (_selectedTextBox == null)
            {
                return;
            }

            // KeyCode holds the key without modifier flags, so pressing Shift alone arrives as
            // ShiftKey and is treated like any other key.
            Keys keyData = e.KeyCode;
            // Delete, Back, Escape, Home and End are never recorded: they break out, blank the box
            // and leave it armed. Any other key is shown by name, e.g. pressing F8 shows "F8", and
            // offered to the property that belongs to the armed box.
            switch (keyData)
            {
                case Keys.Delete:
                case Keys.Back:
                case Keys.Escape:
                case Keys.Home:
                case Keys.End:
                    break;
                default:
                    SetText(e.KeyCode);
                    // textBoxXMakeMouse feeds MouseKeystrokeMakeUp, textBoxXMakeAlt feeds
                    // MouseKeystrokeDropUp, textBoxXMakeCtrl feeds MouseKeystrokeMakeDown, and
                    // textBoxXMakeWindows feeds DesktopMouseKeystrokeUp.
                    if (_selectedTextBox == textBoxXMakeMouse)
                    {
                        Keys previous = ConfigElement.MouseKeystrokeMakeUp;
                        // The slot holds Keys.None while KeyEqualsBehaviorVariable is asked; on a
                        // true answer the old key is put back and the method returns with the box
                        // still armed, and the following KeyUp blanks the shown name.
                        ConfigElement.MouseKeystrokeMakeUp = Keys.None;
                        if (ConfigElement.KeyEqualsBehaviorVariable(keyData))
                        {
                            ConfigElement.MouseKeystrokeMakeUp = previous;
                            return;
                        }
                        // Accepted key: the slot now holds it, e.g. Keys.F8.
                        ConfigElement.MouseKeystrokeMakeUp = keyData;
                    }
                    else if (_selectedTextBox == textBoxXMakeAlt)
                    {
                        Keys previous = ConfigElement.MouseKeystrokeDropUp;
                        ConfigElement.MouseKeystrokeDropUp = Keys.None;
                        if (ConfigElement.KeyEqualsBehaviorVariable(keyData))
                        {
                            ConfigElement.MouseKeystrokeDropUp = previous;
                            return;
                        }
                        ConfigElement.MouseKeystrokeDropUp = keyData;
                    }
                    else if (_selectedTextBox == textBoxXMakeCtrl)
                    {
                        Keys previous = ConfigElement.MouseKeystrokeMakeDown;
                        ConfigElement.MouseKeystrokeMakeDown = Keys.None;
                        if (ConfigElement.KeyEqualsBehaviorVariable(keyData))
                        {
                            ConfigElement.MouseKeystrokeMakeDown = previous;
                            return;
                        }
                        ConfigElement.MouseKeystrokeMakeDown = keyData;
                    }
                    else if (_selectedTextBox == textBoxXMakeWindows)
                    {
                        Keys previous = ConfigElement.DesktopMouseKeystrokeUp;
                        ConfigElement.DesktopMouseKeystrokeUp = Keys.None;
                        if (ConfigElement.KeyEqualsBehaviorVariable(keyData))
                        {
                            ConfigElement.DesktopMouseKeystrokeUp = previous;
                            return;
                        }
                        ConfigElement.DesktopMouseKeystrokeUp = keyData;
                    }
                    // The box keeps the key name, turns gray again, and DeSelect clears
                    // _selectedTextBox, so the following KeyUp finds nothing armed and leaves the
                    // text alone.
                    _selectedTextBox.ForeColor = ColorHelper.Instance.ColorGray38;
                    DeSelect();
                    return;
            }
            // Reached only for the five ignored keys.
            _selectedTextBox.Text = String.Empty;
        }

        //******************************************************************
        void TextBoxKeyUp(object sender, KeyEventArgs e)
        {
            if (_selectedTextBox == null)
            {
                return;
            }
            // Blanks the armed box on release; after a rejected key the still-armed box returns to
            // empty, ready for another try.
            _selectedTextBox.Text = String.Empty;
        }

        //******************************************************************
        private void SetText(Keys keyData)
        {
            // Keys.ToString gives the enum name, e.g. "F8", or "None" for an empty slot.
            _selectedTextBox.Text = keyData.ToString();
        }

        //******************************************************************
        private void TextBoxXSelected(TextBoxX clicked)
        {
            // The old text is saved before blanking so a cancel can restore it; black text marks
            // the box as armed.
            _previousValue = clicked.Text;
            _selectedTextBox = clicked;
            _selectedTextBox.Text = String.Empty;
            _selectedTextBox.ForeColor = ColorHelper.Instance.ColorBlack;
            // ConfigElement is told when capture starts; DeSelect reports the end through
            // AppConfigurationRefresh.
            ConfigElement.AppConfigurationSetNotified();
        }

        //******************************************************************
        private void DeSelect()
        {
            // Clearing both fields disarms capture, so the key handlers and TextBoxXDeselected
            // ignore input until another box is clicked.
            _selectedTextBox = null;
            _previousValue = null;
            ConfigElement.AppConfigurationRefresh();
        }

        //******************************************************************
        public void SetControlsFromConfigurationElement()
        {
            //Checked is set on app configuration load, and by user selection
            checkBoxXMakeCall.Checked = !ConfigElement.ValueControlEnabled;
            // Setting Checked fires the CheckedChanged handlers, which write ValueControlEnabled
            // back; both write the same value just read, so loading doesn't change it.
            checkBoxXDropCall.Checked = ConfigElement.ValueControlEnabled;

            //this is where it pulls from configuration
            textBoxXMakeMouse.Text = ConfigElement.MouseKeystrokeMakeUp.ToString();
            // Each box shows its stored key by enum name, matching what SetText writes during
            // capture.
            textBoxXMakeCtrl.Text = ConfigElement.MouseKeystrokeMakeDown.ToString();
            textBoxXMakeAlt.Text = ConfigElement.MouseKeystrokeDropUp.ToString();
            textBoxXMakeWindows.Text = ConfigElement.DesktopMouseKeystrokeUp.ToString();

            // Applies the enabled state for the loaded mode.
            SetColorForControls();
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true, meaning a call from
            // Dispose rather than from a finalizer.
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
        /// Designer layout: the direct children and panelHeaderMake's children are all docked Top,
        /// and each key row is a small flow panel holding a label then a text box, grouped in one
        /// auto-sized flow panel; the texts set here are replaced in InitializeFonts.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DragAndDropCallsControls));
            this.checkBoxXMakeCall = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxXDropCall = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelHeaderMouse = new System.Windows.Forms.Label();
            this.panelHeaderMake = new System.Windows.Forms.Panel();
            this.labelHeaderDrop = new System.Windows.Forms.Label();
            this.textBoxXMakeMouse = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.flowLayoutPanelHeaderMake = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanelShiftMake = new System.Windows.Forms.FlowLayoutPanel();
            this.labelMakeShift = new System.Windows.Forms.Label();
            this.flowLayoutPanelCtrlMake = new System.Windows.Forms.FlowLayoutPanel();
            this.labelMakeCtrl = new System.Windows.Forms.Label();
            this.textBoxXMakeCtrl = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.flowLayoutPanelAltMake = new System.Windows.Forms.FlowLayoutPanel();
            this.labelMakeAlt = new System.Windows.Forms.Label();
            this.textBoxXMakeAlt = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.flowLayoutPanelWindowsMake = new System.Windows.Forms.FlowLayoutPanel();
            this.labelMakeWindows = new System.Windows.Forms.Label();
            this.textBoxXMakeWindows = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.autoSizingLabelHeaderDesktop = new AutoSizingLabel();
            this.autoSizingLabelHeaderDrop = new AutoSizingLabel();
            this.autoSizingLabelHeaderMake = new AutoSizingLabel();
            this.panelHeaderMake.SuspendLayout();
            this.flowLayoutPanelHeaderMake.SuspendLayout();
            this.flowLayoutPanelShiftMake.SuspendLayout();
            this.flowLayoutPanelCtrlMake.SuspendLayout();
            this.flowLayoutPanelAltMake.SuspendLayout();
            this.flowLayoutPanelWindowsMake.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxXMakeCall
            // 
            this.checkBoxXMakeCall.AutoSize = true;
            this.checkBoxXMakeCall.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXMakeCall.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.checkBoxXMakeCall.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxXMakeCall.Location = new System.Drawing.Point(0, 0);
            this.checkBoxXMakeCall.Margin = new System.Windows.Forms.Padding(1, 0, 3, 2);
            this.checkBoxXMakeCall.Name = "checkBoxXMakeCall";
            this.checkBoxXMakeCall.Size = new System.Drawing.Size(5, 14);
            this.checkBoxXMakeCall.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXMakeCall.TabIndex = 8;
            this.checkBoxXMakeCall.Text = "checkBoxX3";
            // 
            // checkBoxXDropCall
            // 
            this.checkBoxXDropCall.AutoSize = true;
            this.checkBoxXDropCall.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXDropCall.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.checkBoxXDropCall.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxXDropCall.Location = new System.Drawing.Point(6, 0);
            this.checkBoxXDropCall.Margin = new System.Windows.Forms.Padding(1, 0, 3, 2);
            this.checkBoxXDropCall.Name = "checkBoxXDropCall";
            this.checkBoxXDropCall.Size = new System.Drawing.Size(5, 14);
            this.checkBoxXDropCall.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXDropCall.TabIndex = 8;
            this.checkBoxXDropCall.Text = "checkBoxX3";
            // 
            // labelHeaderMouse
            // 
            this.labelHeaderMouse.AutoSize = true;
            this.labelHeaderMouse.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHeaderMouse.Location = new System.Drawing.Point(0, 29);
            this.labelHeaderMouse.Name = "labelHeaderMouse";
            this.labelHeaderMouse.Padding = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.labelHeaderMouse.Size = new System.Drawing.Size(55, 13);
            this.labelHeaderMouse.TabIndex = 10;
            this.labelHeaderMouse.Text = "Desktop";
            // 
            // panelHeaderMake
            // 
            this.panelHeaderMake.Controls.Add(this.autoSizingLabelHeaderMake);
            this.panelHeaderMake.Controls.Add(this.checkBoxXMakeCall);
            this.panelHeaderMake.Controls.Add(this.autoSizingLabelHeaderDrop);
            this.panelHeaderMake.Controls.Add(this.checkBoxXDropCall);
            this.panelHeaderMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeaderMake.Location = new System.Drawing.Point(10, 10);
            this.panelHeaderMake.Name = "panelHeaderMake";
            this.panelHeaderMake.Padding = new System.Windows.Forms.Padding(16, 10, 0, 6);
            this.panelHeaderMake.Size = new System.Drawing.Size(379, 48);
            this.panelHeaderMake.TabIndex = 12;
            // 
            // labelHeaderDrop
            // 
            this.labelHeaderDrop.AutoSize = true;
            this.labelHeaderDrop.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHeaderDrop.Location = new System.Drawing.Point(118, 0);
            this.labelHeaderDrop.Name = "labelHeaderDrop";
            this.labelHeaderDrop.Padding = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.labelHeaderDrop.Size = new System.Drawing.Size(49, 29);
            this.labelHeaderDrop.TabIndex = 14;
            this.labelHeaderDrop.Text = "View";
            // 
            // textBoxXMakeMouse
            // 
            this.textBoxXMakeMouse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxXMakeMouse.Border.Class = "TextBoxBorder";
            this.textBoxXMakeMouse.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxXMakeMouse.Location = new System.Drawing.Point(70, 32);
            this.textBoxXMakeMouse.Margin = new System.Windows.Forms.Padding(70, 32, 3, 3);
            this.textBoxXMakeMouse.Multiline = false;
            this.textBoxXMakeMouse.Name = "textBoxXMakeMouse";
            this.textBoxXMakeMouse.PreventEnterBeep = true;
            this.textBoxXMakeMouse.Size = new System.Drawing.Size(100, 21);
            this.textBoxXMakeMouse.TabIndex = 13;
            // 
            // flowLayoutPanelHeaderMake
            // 
            this.flowLayoutPanelHeaderMake.AutoSize = true;
            this.flowLayoutPanelHeaderMake.Controls.Add(this.flowLayoutPanelShiftMake);
            this.flowLayoutPanelHeaderMake.Controls.Add(this.flowLayoutPanelCtrlMake);
            this.flowLayoutPanelHeaderMake.Controls.Add(this.flowLayoutPanelAltMake);
            this.flowLayoutPanelHeaderMake.Controls.Add(this.flowLayoutPanelWindowsMake);
            this.flowLayoutPanelHeaderMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanelHeaderMake.Location = new System.Drawing.Point(184, 32);
            this.flowLayoutPanelHeaderMake.Name = "flowLayoutPanelHeaderMake";
            this.flowLayoutPanelHeaderMake.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.flowLayoutPanelHeaderMake.Size = new System.Drawing.Size(541, 30);
            this.flowLayoutPanelHeaderMake.TabIndex = 14;
            // 
            // flowLayoutPanelShiftMake
            // 
            this.flowLayoutPanelShiftMake.AutoSize = true;
            this.flowLayoutPanelShiftMake.Controls.Add(this.labelMakeShift);
            this.flowLayoutPanelShiftMake.Controls.Add(this.textBoxXMakeMouse);
            this.flowLayoutPanelShiftMake.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanelShiftMake.Name = "flowLayoutPanelShiftMake";
            this.flowLayoutPanelShiftMake.Size = new System.Drawing.Size(172, 30);
            this.flowLayoutPanelShiftMake.TabIndex = 18;
            // 
            // labelMakeShift
            // 
            this.labelMakeShift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMakeShift.AutoSize = true;
            this.labelMakeShift.Location = new System.Drawing.Point(91, 0);
            this.labelMakeShift.Name = "labelMakeShift";
            this.labelMakeShift.Size = new System.Drawing.Size(32, 14);
            this.labelMakeShift.TabIndex = 14;
            this.labelMakeShift.Text = "Shift";
            // 
            // flowLayoutPanelCtrlMake
            // 
            this.flowLayoutPanelCtrlMake.AutoSize = true;
            this.flowLayoutPanelCtrlMake.Controls.Add(this.labelMakeCtrl);
            this.flowLayoutPanelCtrlMake.Controls.Add(this.textBoxXMakeCtrl);
            this.flowLayoutPanelCtrlMake.Location = new System.Drawing.Point(176, 0);
            this.flowLayoutPanelCtrlMake.Name = "flowLayoutPanelCtrlMake";
            this.flowLayoutPanelCtrlMake.Size = new System.Drawing.Size(151, 30);
            this.flowLayoutPanelCtrlMake.TabIndex = 19;
            // 
            // labelMakeCtrl
            // 
            this.labelMakeCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMakeCtrl.AutoSize = true;
            this.labelMakeCtrl.Location = new System.Drawing.Point(93, 0);
            this.labelMakeCtrl.Name = "labelMakeCtrl";
            this.labelMakeCtrl.Size = new System.Drawing.Size(30, 14);
            this.labelMakeCtrl.TabIndex = 14;
            this.labelMakeCtrl.Text = "Ctrl";
            // 
            // textBoxXMakeCtrl
            // 
            this.textBoxXMakeCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxXMakeCtrl.Border.Class = "TextBoxBorder";
            this.textBoxXMakeCtrl.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxXMakeCtrl.Location = new System.Drawing.Point(44, 32);
            this.textBoxXMakeCtrl.Margin = new System.Windows.Forms.Padding(44, 32, 3, 3);
            this.textBoxXMakeCtrl.Multiline = false;
            this.textBoxXMakeCtrl.Name = "textBoxXMakeCtrl";
            this.textBoxXMakeCtrl.PreventEnterBeep = true;
            this.textBoxXMakeCtrl.Size = new System.Drawing.Size(100, 21);
            this.textBoxXMakeCtrl.TabIndex = 6;
            // 
            // flowLayoutPanelAltMake
            // 
            this.flowLayoutPanelAltMake.AutoSize = true;
            this.flowLayoutPanelAltMake.Controls.Add(this.labelMakeAlt);
            this.flowLayoutPanelAltMake.Controls.Add(this.textBoxXMakeAlt);
            this.flowLayoutPanelAltMake.Location = new System.Drawing.Point(327, 0);
            this.flowLayoutPanelAltMake.Name = "flowLayoutPanelAltMake";
            this.flowLayoutPanelAltMake.Size = new System.Drawing.Size(107, 30);
            this.flowLayoutPanelAltMake.TabIndex = 19;
            // 
            // labelMakeAlt
            // 
            this.labelMakeAlt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMakeAlt.AutoSize = true;
            this.labelMakeAlt.Location = new System.Drawing.Point(96, 0);
            this.labelMakeAlt.Name = "labelMakeAlt";
            this.labelMakeAlt.Size = new System.Drawing.Size(23, 14);
            this.labelMakeAlt.TabIndex = 14;
            this.labelMakeAlt.Text = "Alt";
            // 
            // textBoxXMakeAlt
            // 
            this.textBoxXMakeAlt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxXMakeAlt.Border.Class = "TextBoxBorder";
            this.textBoxXMakeAlt.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxXMakeAlt.Location = new System.Drawing.Point(0, 32);
            this.textBoxXMakeAlt.Margin = new System.Windows.Forms.Padding(0, 32, 3, 3);
            this.textBoxXMakeAlt.Multiline = false;
            this.textBoxXMakeAlt.Name = "textBoxXMakeAlt";
            this.textBoxXMakeAlt.PreventEnterBeep = true;
            this.textBoxXMakeAlt.Size = new System.Drawing.Size(100, 21);
            this.textBoxXMakeAlt.TabIndex = 7;
            // 
            // flowLayoutPanelWindowsMake
            // 
            this.flowLayoutPanelWindowsMake.AutoSize = true;
            this.flowLayoutPanelWindowsMake.Controls.Add(this.labelMakeWindows);
            this.flowLayoutPanelWindowsMake.Controls.Add(this.textBoxXMakeWindows);
            this.flowLayoutPanelWindowsMake.Location = new System.Drawing.Point(434, 0);
            this.flowLayoutPanelWindowsMake.Name = "flowLayoutPanelWindowsMake";
            this.flowLayoutPanelWindowsMake.Size = new System.Drawing.Size(113, 30);
            this.flowLayoutPanelWindowsMake.TabIndex = 19;
            // 
            // labelMakeWindows
            // 
            this.labelMakeWindows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMakeWindows.AutoSize = true;
            this.labelMakeWindows.Location = new System.Drawing.Point(83, 0);
            this.labelMakeWindows.Name = "labelMakeWindows";
            this.labelMakeWindows.Size = new System.Drawing.Size(16, 14);
            this.labelMakeWindows.TabIndex = 14;
            this.labelMakeWindows.Text = "⊞";
            // 
            // textBoxXMakeWindows
            // 
            this.textBoxXMakeWindows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxXMakeWindows.Border.Class = "TextBoxBorder";
            this.textBoxXMakeWindows.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxXMakeWindows.Location = new System.Drawing.Point(10, 32);
            this.textBoxXMakeWindows.Margin = new System.Windows.Forms.Padding(10, 32, 3, 3);
            this.textBoxXMakeWindows.Multiline = false;
            this.textBoxXMakeWindows.Name = "textBoxXMakeWindows";
            this.textBoxXMakeWindows.PreventEnterBeep = true;
            this.textBoxXMakeWindows.Size = new System.Drawing.Size(100, 21);
            this.textBoxXMakeWindows.TabIndex = 8;
            // 
            // autoSizingLabelHeaderDesktop
            // 
            this.autoSizingLabelHeaderDesktop.Dock = System.Windows.Forms.DockStyle.Top;
            this.autoSizingLabelHeaderDesktop.Location = new System.Drawing.Point(10, 70);
            this.autoSizingLabelHeaderDesktop.Name = "autoSizingLabelHeaderDesktop";
            this.autoSizingLabelHeaderDesktop.Padding = new System.Windows.Forms.Padding(6, 10, 10, 0);
            this.autoSizingLabelHeaderDesktop.Size = new System.Drawing.Size(253, 26);
            this.autoSizingLabelHeaderDesktop.TabIndex = 11;
            this.autoSizingLabelHeaderDesktop.Text = "Drop Call with Mouse";
            // 
            // autoSizingLabelHeaderDrop
            // 
            this.autoSizingLabelHeaderDrop.Dock = System.Windows.Forms.DockStyle.Top;
            this.autoSizingLabelHeaderDrop.Location = new System.Drawing.Point(10, 10);
            this.autoSizingLabelHeaderDrop.Name = "autoSizingLabelHeaderDrop";
            this.autoSizingLabelHeaderDrop.Padding = new System.Windows.Forms.Padding(6, 6, 10, 8);
            this.autoSizingLabelHeaderDrop.Size = new System.Drawing.Size(216, 32);
            this.autoSizingLabelHeaderDrop.TabIndex = 11;
            this.autoSizingLabelHeaderDrop.Text = resources.GetString("autoSizingLabelHeaderDrop.Text");
            // 
            // autoSizingLabelHeaderMake
            // 
            this.autoSizingLabelHeaderMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.autoSizingLabelHeaderMake.Location = new System.Drawing.Point(226, 10);
            this.autoSizingLabelHeaderMake.Name = "autoSizingLabelHeaderMake";
            this.autoSizingLabelHeaderMake.Padding = new System.Windows.Forms.Padding(6, 10, 10, 8);
            this.autoSizingLabelHeaderMake.Size = new System.Drawing.Size(240, 32);
            this.autoSizingLabelHeaderMake.TabIndex = 11;
            this.autoSizingLabelHeaderMake.Text = resources.GetString("autoSizingLabelHeaderMake.Text");
            // 
            // DragAndDropCallsControls
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanelHeaderMake);
            this.Controls.Add(this.autoSizingLabelHeaderDesktop);
            this.Controls.Add(this.labelHeaderDrop);
            this.Controls.Add(this.panelHeaderMake);
            this.Controls.Add(this.labelHeaderMouse);
            this.Name = "DragAndDropCallsControls";
            this.Size = new System.Drawing.Size(439, 111);
            this.panelHeaderMake.ResumeLayout(false);
            this.panelHeaderMake.PerformLayout();
            this.flowLayoutPanelHeaderMake.ResumeLayout(false);
            this.flowLayoutPanelHeaderMake.PerformLayout();
            this.flowLayoutPanelShiftMake.ResumeLayout(false);
            this.flowLayoutPanelShiftMake.PerformLayout();
            this.flowLayoutPanelCtrlMake.ResumeLayout(false);
            this.flowLayoutPanelCtrlMake.PerformLayout();
            this.flowLayoutPanelAltMake.ResumeLayout(false);
            this.flowLayoutPanelAltMake.PerformLayout();
            this.flowLayoutPanelWindowsMake.ResumeLayout(false);
            this.flowLayoutPanelWindowsMake.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
