/*
 * A dockable dialpad bar with a number box, twelve key buttons and one combined call and hang-up
 * button, laid out in a table. Key presses, typed characters and menu pastes go into the number
 * box. While the phone is on a call and no transfer is being set up, the same characters are also
 * sent as DTMF. Assigning Phone subscribes to the phone's events. Each call update makes that call
 * the tracked currentCall, moves the per-call event handlers onto it, and recomputes dialing mode,
 * Enter permission and the call button's images and enabled state on the UI thread.
 * LastDialedNumber and TextFieldClearedOnCall together decide whether the call button can restore
 * the last number after the box empties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Phone;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using DevComponents.DotNetBar.Controls;
using Fensatix.Interact.UI.Invoke;
using Thread = Fensatix.Interact.UI.ThreadWait;

namespace Fensatix.Interact.UI
{
    public partial class DialpadBar : BrandedBar
    {
        /// <summary>
        /// Size given to the dock container item when it floats, applied in InitializeComponentEx.
        /// </summary>
        private const int FloatingWidth = 250;
        private const int FloatingHeight = 320;
        /// <summary>
        /// Upper bound passed to ThreadWait.WaitUntil when the dock container's visibility changes,
        /// in whatever unit that method uses.
        /// </summary>
        private const int VisibleWaitTimeout = 1000;

        private IContainer components;
        /// <summary>
        /// The call whose OnCallUpdate and OnCallEnded events this bar is subscribed to; it is
        /// replaced on every phone-level call update and is null until the first one.
        /// </summary>
        private Call currentCall;
        private Phone.Phone thePhone;
        /// <summary>
        /// Serializes OnDialpadButtonClick so two button events cannot insert digits or send tones
        /// at the same time.
        /// </summary>
        private readonly object methodLock = new object();

        private ContextMenuStrip contextMenuStripMain;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItemPaste;
        private ToolStripMenuItem toolStripMenuItemFwdOnNoAnswer;
        private ToolStripMenuItem toolStripMenuItemFwdOnBusy;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItemCut;
        private ToolStripMenuItem toolStripMenuItemCopy;
        private ToolStripMenuItem toolStripMenuItemClear;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem toolStripMenuItemSelectAll;
        private Panel panelNumber;
        private DialNumberBox dialNumberBox1;
        private TableLayoutPanel tbOuter;
        private DialpadButton buttonItemKeypad_1;
        private DialpadButton buttonItemKeypad_2;
        private DialpadButton buttonItemKeypad_3;
        private DialpadButton buttonItemKeypad_4;
        private DialpadButton buttonItemKeypad_5;
        private DialpadButton buttonItemKeypad_6;
        private DialpadButton buttonItemKeypad_7;
        private DialpadButton buttonItemKeypad_8;
        private DialpadButton buttonItemKeypad_9;
        private DialpadButton buttonItemKeypad_0;
        private DialpadButton buttonItemPoundSign;
        private DialpadButton buttonItemStar;
        private CallButton PhoneCallOrHangup;

        public DialpadBar()
        {
            // The order matters: the designer setup creates the controls that
            // InitializeComponentEx and InitializeEvents read and wire up. The VisibleChanged
            // handler is attached last, once panelDockContainer is fully built.
            InitializeComponent();
            InitializeComponentEx();
            InitializeEvents();
            panelDockContainer.VisibleChanged += new EventHandler(panelDockContainer_VisibleChanged);
        }

        /// <summary>
        /// Number restored into the box by the call button when the box is empty; an empty value
        /// means there is nothing to redial.
        /// </summary>
        private string LastDialedNumber { get; set; }
        /// <summary>
        /// Set just before the code itself clears the number box, so the next text-change
        /// notification with an empty box keeps LastDialedNumber instead of treating the clear as
        /// the user's edit.
        /// </summary>
        private bool TextFieldClearedOnCall { get; set; }
        private Color DialpadBorderColor { get; set; }

        protected override Size InitialSize
        {
            get
            {
                return new Size(349, 306);
            }
        }

        private string PhoneNumber
        {
            get { return UITools.FormatPhoneNumber(Phone); }
        }

        /// <summary>
        /// True whenever the phone reports being on a call, including a held call, which is why
        /// DTMF sending also checks InTransfer.
        /// </summary>
        private bool InCall
        {
            get { return Phone.OnPhone(); }
        }

        // a transfer is being set up: the number typed is its destination, not tones on the call
        private bool InTransfer
        {
            get { return Phone.ActiveCall != null && Phone.ActiveCall.InOperation; }
        }

        private bool cachedDialingMode = false;
        /// <summary>
        /// Caches the mode and pushes it to the number box only when it changes, so repeated call
        /// updates with the same state do not touch the control.
        /// </summary>
        private bool IsDialingMode
        {
            get { return cachedDialingMode; }
            set
            {
                if (cachedDialingMode == value)
                    return;

                cachedDialingMode = value;

                dialNumberBox1.IsDialingMode = value;
            }
        }

        private bool cachedEnterAllowed = false;
        /// <summary>
        /// Same change-only caching as IsDialingMode, for whether Enter is accepted by the number
        /// box.
        /// </summary>
        private bool IsEnterAllowed
        {
            get { return cachedEnterAllowed; }
            set
            {
                if (cachedEnterAllowed == value)
                    return;

                cachedEnterAllowed = value;

                dialNumberBox1.IsEnterAllowed = value;
            }
        }

        public Phone.Phone Phone
        {
            get
            {
                return thePhone;
            }
            set
            {
                // The number box gets the same phone. The forwarding menu texts are rebuilt from
                // its number, and the phone's call, hold and last-call-ended events are
                // subscribed.
                thePhone = value;
                dialNumberBox1.Phone = value;
                SetFwdingIndicators();
                updateCurrentCall();
            }
        }

        /// <summary>
        /// Moving the mouse over the bar puts keyboard focus in the number box, so typed digits
        /// land there without a click.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            KeyboardFocus();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        private void dialpadButton_MouseEnter(object sender, EventArgs e)
        {
            KeyboardFocus();
        }

        public void cursorChangeRequest(object sender, Cursor e)
        {
            // The No cursor is swapped for Hand; every other cursor is applied unchanged to both
            // the table and the bar.
            if (e == Cursors.No) e = Cursors.Hand;

            tbOuter.Cursor = e;
            this.Cursor = e;
        }

        private void panelDockContainer_VisibleChanged(object sender, EventArgs e)
        {
            // Blocks until isvisible reports true or the timeout passes; isvisible reads Visible
            // through InvokeIfRequired, so the check can run from a non-UI thread.
            Thread.WaitUntil(Thread.MyID, "Waiting for the dialpad to become visible", new Func<bool>(isvisible), VisibleWaitTimeout);
        }

        public void SetFocus()
        {
            bool success = Focus();
            KeyboardFocus();
        }

        public override void SetColorTheme()
        {
            // the base bar's constructor asks before this bar's components exist; InitializeComponentEx asks again
            if (dialNumberBox1 != null)
                InitializeDialpadButtonImages();
            base.SetColorTheme();
        }

        /// <summary>
        /// Focus given to the bar is passed on to the number box.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            KeyboardFocus();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // The loss of focus is reported to MainForm after the base handling.
            MainForm.lostFocus(this);
        }

        private bool CanRedial
        {
            get { return !string.IsNullOrEmpty(LastDialedNumber); }
        }

        /// <summary>
        /// Reapplies the theme to the number box and the table background, then gives each key its
        /// normal and pressed image, sized to the image itself. The call button is reset to the
        /// idle call images; updateButtonsForCall replaces them when a call state arrives.
        /// </summary>
        private void InitializeDialpadButtonImages()
        {
            dialNumberBox1.SetColorTheme();
            PhoneCallOrHangup.ApplyCallImages();
            tbOuter.BackColor = ColorPalette.MainColor;
            ColorPalette.ApplyBackColor(this, ColorPalette.MainColor);

            buttonItemKeypad_0.Image = Resources.Keypad_0.GetImage();
            buttonItemKeypad_0.ImageFixedSize = Resources.Keypad_0.GetImage().Size;
            buttonItemKeypad_0.PressedImage = (Image)Resources.Highlighted_Keypad_0.GetImage();

            buttonItemKeypad_1.Image = Resources.Keypad_1.GetImage();
            buttonItemKeypad_1.ImageFixedSize = Resources.Keypad_1.GetImage().Size;
            buttonItemKeypad_1.PressedImage = (Image)Resources.Highlighted_Keypad_1.GetImage();

            buttonItemKeypad_2.Image = Resources.Keypad_2.GetImage();
            buttonItemKeypad_2.ImageFixedSize = Resources.Keypad_2.GetImage().Size;
            buttonItemKeypad_2.PressedImage = (Image)Resources.Highlighted_Keypad_2.GetImage();

            buttonItemKeypad_3.Image = Resources.Keypad_3.GetImage();
            buttonItemKeypad_3.ImageFixedSize = Resources.Keypad_3.GetImage().Size;
            buttonItemKeypad_3.PressedImage = (Image)Resources.Highlighted_Keypad_3.GetImage();

            buttonItemKeypad_4.Image = Resources.Keypad_4.GetImage();
            buttonItemKeypad_4.ImageFixedSize = Resources.Keypad_4.GetImage().Size;
            buttonItemKeypad_4.PressedImage = (Image)Resources.Highlighted_Keypad_4.GetImage();

            buttonItemKeypad_5.Image = Resources.Keypad_5.GetImage();
            buttonItemKeypad_5.ImageFixedSize = Resources.Keypad_5.GetImage().Size;
            buttonItemKeypad_5.PressedImage = (Image)Resources.Highlighted_Keypad_5.GetImage();

            buttonItemKeypad_6.Image = Resources.Keypad_6.GetImage();
            buttonItemKeypad_6.ImageFixedSize = Resources.Keypad_6.GetImage().Size;
            buttonItemKeypad_6.PressedImage = (Image)Resources.Highlighted_Keypad_6.GetImage();

            buttonItemKeypad_7.Image = Resources.Keypad_7.GetImage();
            buttonItemKeypad_7.ImageFixedSize = Resources.Keypad_7.GetImage().Size;
            buttonItemKeypad_7.PressedImage = (Image)Resources.Highlighted_Keypad_7.GetImage();

            buttonItemKeypad_8.Image = Resources.Keypad_8.GetImage();
            buttonItemKeypad_8.ImageFixedSize = Resources.Keypad_8.GetImage().Size;
            buttonItemKeypad_8.PressedImage = (Image)Resources.Highlighted_Keypad_8.GetImage();

            buttonItemKeypad_9.Image = Resources.Keypad_9.GetImage();
            buttonItemKeypad_9.ImageFixedSize = Resources.Keypad_9.GetImage().Size;
            buttonItemKeypad_9.PressedImage = (Image)Resources.Highlighted_Keypad_9.GetImage();

            buttonItemStar.Image = Resources.Keypad_Star.GetImage();
            buttonItemStar.ImageFixedSize = Resources.Keypad_Star.GetImage().Size;
            buttonItemStar.PressedImage = (Image)Resources.Highlighted_Keypad_Star.GetImage();

            buttonItemPoundSign.Image = Resources.Keypad_PoundSign.GetImage();
            buttonItemPoundSign.ImageFixedSize = Resources.Keypad_PoundSign.GetImage().Size;
            buttonItemPoundSign.PressedImage = (Image)Resources.Highlighted_Keypad_PoundSign.GetImage();

            // These are the idle images, used when no call is active or the button is disabled
            // without a call to hang up.
            this.PhoneCallOrHangup.Image = Resources.Keypad_Call.GetImage();
            this.PhoneCallOrHangup.PressedImage = (Image)Resources.Highlighted_Keypad_Call.GetImage();
            this.PhoneCallOrHangup.DisabledImage = Resources.Discard_PhoneCall.GetImage();
        }

        /// <summary>
        /// Builds the controls, the context menu and the grid. The texts set here for cut, paste
        /// and clear are placeholders that InitializeComponentEx overwrites. Each key's Tag holds
        /// its DialpadKey, which OnDialpadButtonClick reads to choose the action. The grid has five
        /// columns: two 50% side columns centre three 75-pixel key columns. Its seven rows are a
        /// 40-pixel number row, five 20% rows for four key rows plus the call button, and a 5-pixel
        /// bottom spacer. For example, key 5 sits at column 2, row 2, and the call button spans
        /// columns 1 to 3 in row 5.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.contextMenuStripMain = new ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripMenuItemPaste = new ToolStripMenuItem();
            this.toolStripMenuItemFwdOnNoAnswer = new ToolStripMenuItem();
            this.toolStripMenuItemFwdOnBusy = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripMenuItemCut = new ToolStripMenuItem();
            this.toolStripMenuItemCopy = new ToolStripMenuItem();
            this.toolStripMenuItemClear = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripMenuItemSelectAll = new ToolStripMenuItem();
            this.panelNumber = new Panel();
            this.dialNumberBox1 = new DialNumberBox();
            this.buttonItemKeypad_0 = new DialpadButton();
            this.buttonItemKeypad_1 = new DialpadButton();
            this.buttonItemKeypad_2 = new DialpadButton();
            this.buttonItemKeypad_3 = new DialpadButton();
            this.buttonItemKeypad_4 = new DialpadButton();
            this.buttonItemKeypad_5 = new DialpadButton();
            this.buttonItemKeypad_6 = new DialpadButton();
            this.buttonItemKeypad_7 = new DialpadButton();
            this.buttonItemKeypad_8 = new DialpadButton();
            this.buttonItemKeypad_9 = new DialpadButton();
            this.buttonItemStar = new DialpadButton();
            this.buttonItemPoundSign = new DialpadButton();
            this.PhoneCallOrHangup = new CallButton();
            this.tbOuter = new TableLayoutPanel();
            ((ISupportInitialize)this).BeginInit();
            this.contextMenuStripMain.SuspendLayout();
            this.SuspendLayout();
            this.panelNumber.SuspendLayout();
            this.tbOuter.SuspendLayout();
            this.panelDockContainer.SuspendLayout();
            // 
            // contextMenuStripMain
            // 
            this.contextMenuStripMain.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemPaste,
                this.toolStripMenuItemFwdOnNoAnswer,
                this.toolStripMenuItemFwdOnBusy,
                this.toolStripSeparator2,
                this.toolStripMenuItemCut,
                this.toolStripMenuItemCopy,
                this.toolStripMenuItemClear,
                this.toolStripSeparator3,
                this.toolStripMenuItemSelectAll});
            this.contextMenuStripMain.Name = "contextMenuStripMain";
            this.contextMenuStripMain.Size = new Size(181, 170);
            this.contextMenuStripMain.Opening += new CancelEventHandler(this.contextMenuStripMain_Opening);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(177, 6);
            // 
            // toolStripMenuItemPaste
            // 
            this.toolStripMenuItemPaste.Name = "itemPaste";
            this.toolStripMenuItemPaste.ShortcutKeys = Keys.Control | Keys.V;
            this.toolStripMenuItemPaste.Size = new Size(180, 22);
            this.toolStripMenuItemPaste.Text = "itemPaste";
            // 
            // toolStripMenuItemFwdOnNoAnswer
            // 
            this.toolStripMenuItemFwdOnNoAnswer.Name = "itemFwdOnNoAnswer";
            this.toolStripMenuItemFwdOnNoAnswer.Size = new Size(180, 22);
            this.toolStripMenuItemFwdOnNoAnswer.Text = "Forward on no answer";
            // 
            // toolStripMenuItemFwdOnBusy
            // 
            this.toolStripMenuItemFwdOnBusy.Name = "itemFwdOnBusy";
            this.toolStripMenuItemFwdOnBusy.Size = new Size(180, 22);
            this.toolStripMenuItemFwdOnBusy.Text = "Forward on busy";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(177, 6);
            // 
            // toolStripMenuItemCut
            // 
            this.toolStripMenuItemCut.Name = "itemCut";
            this.toolStripMenuItemCut.ShortcutKeys = Keys.Control | Keys.X;
            this.toolStripMenuItemCut.Size = new Size(180, 22);
            this.toolStripMenuItemCut.Text = "itemCut";
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "itemCopy";
            this.toolStripMenuItemCopy.ShortcutKeys = Keys.Control | Keys.C;
            this.toolStripMenuItemCopy.Size = new Size(180, 22);
            this.toolStripMenuItemCopy.Text = "Copy";
            // 
            // toolStripMenuItemClear
            // 
            this.toolStripMenuItemClear.Name = "itemClear";
            this.toolStripMenuItemClear.Size = new Size(180, 22);
            this.toolStripMenuItemClear.Text = "itemClear";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(177, 6);
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.Name = "itemSelectAll";
            this.toolStripMenuItemSelectAll.ShortcutKeys = Keys.Control | Keys.A;
            this.toolStripMenuItemSelectAll.Size = new Size(180, 22);
            this.toolStripMenuItemSelectAll.Text = "Select All";
            // 
            // dialNumberBox1
            // 
            this.dialNumberBox1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.dialNumberBox1.AutoSize = false;
            this.dialNumberBox1.ContextMenuStrip = this.contextMenuStripMain;
            this.dialNumberBox1.Dock = DockStyle.Fill;
            this.dialNumberBox1.Location = new Point(0, 0);
            this.dialNumberBox1.Name = "dialNumberBox1";
            this.dialNumberBox1.Size = new Size(225, 40);
            // 
            // buttonItemKeypad_0
            // 
            this.buttonItemKeypad_0.Dock = DockStyle.Fill;
            this.buttonItemKeypad_0.Tag = DialpadKey.Digit0;
            this.buttonItemKeypad_0.Name = "buttonItemKeypad_0";
            // 
            // buttonItemKeypad_1
            // 
            this.buttonItemKeypad_1.Dock = DockStyle.Fill;
            this.buttonItemKeypad_1.Tag = DialpadKey.Digit1;
            this.buttonItemKeypad_1.Name = "buttonItemKeypad_1";
            // 
            // buttonItemKeypad_2
            // 
            this.buttonItemKeypad_2.Dock = DockStyle.Fill;
            this.buttonItemKeypad_2.Tag = DialpadKey.Digit2;
            this.buttonItemKeypad_2.Name = "buttonItemKeypad_2";
            // 
            // buttonItemKeypad_3
            // 
            this.buttonItemKeypad_3.Dock = DockStyle.Fill;
            this.buttonItemKeypad_3.Tag = DialpadKey.Digit3;
            this.buttonItemKeypad_3.Name = "buttonItemKeypad_3";
            // 
            // buttonItemKeypad_4
            // 
            this.buttonItemKeypad_4.Dock = DockStyle.Fill;
            this.buttonItemKeypad_4.Tag = DialpadKey.Digit4;
            this.buttonItemKeypad_4.Name = "buttonItemKeypad_4";
            // 
            // buttonItemKeypad_5
            // 
            this.buttonItemKeypad_5.Dock = DockStyle.Fill;
            this.buttonItemKeypad_5.Tag = DialpadKey.Digit5;
            this.buttonItemKeypad_5.Name = "buttonItemKeypad_5";
            // 
            // buttonItemKeypad_6
            // 
            this.buttonItemKeypad_6.Dock = DockStyle.Fill;
            this.buttonItemKeypad_6.Tag = DialpadKey.Digit6;
            this.buttonItemKeypad_6.Name = "buttonItemKeypad_6";
            // 
            // buttonItemKeypad_7
            // 
            this.buttonItemKeypad_7.Dock = DockStyle.Fill;
            this.buttonItemKeypad_7.Tag = DialpadKey.Digit7;
            this.buttonItemKeypad_7.Name = "buttonItemKeypad_7";
            // 
            // buttonItemKeypad_8
            // 
            this.buttonItemKeypad_8.Dock = DockStyle.Fill;
            this.buttonItemKeypad_8.Tag = DialpadKey.Digit8;
            this.buttonItemKeypad_8.Name = "buttonItemKeypad_8";
            // 
            // buttonItemKeypad_9
            // 
            this.buttonItemKeypad_9.Dock = DockStyle.Fill;
            this.buttonItemKeypad_9.Tag = DialpadKey.Digit9;
            this.buttonItemKeypad_9.Name = "buttonItemKeypad_9";
            // 
            // buttonItemStar
            // 
            this.buttonItemStar.Dock = DockStyle.Fill;
            this.buttonItemStar.Tag = DialpadKey.Star;
            this.buttonItemStar.Name = "buttonItemStar";
            // 
            // buttonItemPoundSign
            // 
            this.buttonItemPoundSign.Dock = DockStyle.Fill;
            this.buttonItemPoundSign.Tag = DialpadKey.Pound;
            this.buttonItemPoundSign.Name = "buttonItemPoundSign";
            // 
            // PhoneCallOrHangup
            // 
            this.PhoneCallOrHangup.Dock = DockStyle.Fill;
            this.PhoneCallOrHangup.Name = "PhoneCallOrHangup";
            // 
            // panelNumber
            // 
            this.panelNumber.Controls.Add(this.dialNumberBox1);
            this.panelNumber.BackColor = Color.Transparent;
            this.panelNumber.Dock = DockStyle.Fill;
            // 
            // tbOuter
            // 
            this.tbOuter.BackColor = ColorPalette.MainColor;
            this.tbOuter.ColumnCount = 5;
            this.tbOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tbOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 75F));
            this.tbOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 75F));
            this.tbOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 75F));
            this.tbOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tbOuter.SetColumnSpan(this.panelNumber, 3);
            this.tbOuter.SetColumnSpan(this.PhoneCallOrHangup, 3);
            this.tbOuter.Controls.Add(this.panelNumber, 1, 0);
            this.tbOuter.Controls.Add(this.buttonItemKeypad_1, 1, 1);
            this.tbOuter.Controls.Add(this.buttonItemKeypad_4, 1, 2);
            this.tbOuter.Controls.Add(this.buttonItemKeypad_7, 1, 3);
            this.tbOuter.Controls.Add(this.buttonItemStar, 1, 4);
            this.tbOuter.Controls.Add(this.buttonItemKeypad_2, 2, 1);
            this.tbOuter.Controls.Add(this.buttonItemKeypad_5, 2, 2);
            this.tbOuter.Controls.Add(this.buttonItemKeypad_8, 2, 3);
            this.tbOuter.Controls.Add(this.buttonItemKeypad_0, 2, 4);
            this.tbOuter.Controls.Add(this.PhoneCallOrHangup, 1, 5);
            this.tbOuter.Controls.Add(this.buttonItemKeypad_3, 3, 1);
            this.tbOuter.Controls.Add(this.buttonItemKeypad_6, 3, 2);
            this.tbOuter.Controls.Add(this.buttonItemKeypad_9, 3, 3);
            this.tbOuter.Controls.Add(this.buttonItemPoundSign, 3, 4);
            this.tbOuter.Dock = DockStyle.Fill;
            this.tbOuter.Location = new Point(0, 0);
            this.tbOuter.Margin = new Padding(0);
            this.tbOuter.Name = "tbOuter";
            this.tbOuter.Padding = new Padding(5);
            this.tbOuter.RowCount = 7;
            this.tbOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tbOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tbOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tbOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tbOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tbOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tbOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this.tbOuter.Size = this.InitialSize;
            this.tbOuter.TabIndex = 0;
            // 
            // panelDockContainer
            // 
            this.panelDockContainer.Controls.Add(this.tbOuter);
            this.panelDockContainer.Controls.SetChildIndex(this.tbOuter, 0);
            this.panelDockContainer.Location = new Point(3, 23);
            this.panelDockContainer.Name = "panelDockContainer";
            this.panelDockContainer.Size = this.InitialSize;
            this.panelDockContainer.Style.GradientAngle = 90;
            this.panelDockContainer.TabIndex = 0;
            // 
            // panelDockContainerItem
            // 
            this.panelDockContainerItem.Name = "Dialpad";
            this.panelDockContainerItem.Text = "Dialpad";
            this.panelDockContainerItem.MinimumSize = this.InitialSize;
            this.panelDockContainerItem.Stretch = true;
            // 
            // DialpadBar
            // 
            this.AccessibleDescription = "Dialpad";
            this.AccessibleName = "Dialpad";
            this.CanCustomize = false;
            this.CanDockBottom = true;
            this.CanDockLeft = true;
            this.CanDockRight = true;
            this.CanDockTab = true;
            this.CanDockTop = true;
            this.CanDockDocument = true;
            this.CanHide = true;
            this.Location = new Point(0, 0);
            this.Name = "DialpadBar";
            this.Size = this.InitialSize;
            this.Stretch = true;
            ((ISupportInitialize)this).EndInit();
            this.panelNumber.ResumeLayout(false);
            this.tbOuter.ResumeLayout(false);
            this.panelDockContainer.ResumeLayout(false);
            this.contextMenuStripMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        void InitializeComponentEx()
        {
            // Replaces the designer placeholder texts with Constants values and sets the floating
            // size; redial starts with no stored number.
            panelDockContainerItem.DefaultFloatingSize = new Size(FloatingWidth, FloatingHeight);
            this.Text = Fensatix.Interact.UI.Constants.DIALPAD;
            this.panelDockContainerItem.Text = Fensatix.Interact.UI.Constants.DIALPAD;
            panelDockContainerItem.Icon = Resources.DialpadDisplayIcon.GetImage();
            LastDialedNumber = String.Empty;
            TextFieldClearedOnCall = false;

            toolStripMenuItemCopy.Text = Fensatix.Interact.UI.Constants.COPY;
            toolStripMenuItemCut.Text = Fensatix.Interact.UI.Constants.CUT;
            toolStripMenuItemClear.Text = Constants.CLEAR;
            toolStripMenuItemPaste.Text = Fensatix.Interact.UI.Constants.PASTE;
            toolStripMenuItemSelectAll.Text = Fensatix.Interact.UI.Constants.SELECTALL;

            // Called again here because the base constructor's earlier call found dialNumberBox1
            // still null and skipped the images.
            SetColorTheme();
        }

        /// <summary>
        /// Both items format the phone's own number; the busy variant appends Constants.DND to it,
        /// matching what toolStripMenuItemFwdOnBusy_Click pastes.
        /// </summary>
        void SetFwdingIndicators()
        {
            toolStripMenuItemFwdOnNoAnswer.Text = String.Format(Constants.FORWARD_ON_NOANSWER, UITools.FormatPhoneNumber(this.Phone));
            toolStripMenuItemFwdOnBusy.Text = String.Format(Constants.FORWARD_ON_NOANSWER, UITools.FormatPhoneNumber(this.Phone) + Constants.DND);
        }

        /// <summary>
        /// A hold change and the end of the last call both route to currCall_OnActivityUpdate; a
        /// call update picks a new currentCall.
        /// </summary>
        void updateCurrentCall()
        {
            this.Phone.OnCallUpdate += new CallUpdateHandler(currCall_OnCallUpdate);
            this.Phone.OnHeldUpdate += new EventHandler<Call>(currCall_OnActivityUpdate);
            this.Phone.OnLastCallEnded += new EventHandler<Call>(currCall_OnActivityUpdate);
        }

        void currCall_OnActivityUpdate(object sender, Call e)
        {
            // BeginInvoke queues the refresh on the bar's UI thread and returns at once, so the
            // phone's event thread is not held up.
            BeginInvoke(new Action(HandleCallActivity));
        }

        void currCall_OnCallUpdate(object sender, Call e)
        {
            addCurrCall_OnCallUpdateHandler(e);
        }

        /// <summary>
        /// Moves the per-call handlers from the previous call to the new one, then clears the
        /// number box and refreshes the buttons. Removing with new delegate instances works because
        /// delegates compare equal by target and method, so the old call stops driving this bar.
        /// </summary>
        void addCurrCall_OnCallUpdateHandler(Call e)
        {
            if (currentCall != null)
            {
                currentCall.OnCallUpdate -= new CallUpdateHandler(this.currentCall_OnCallUpdate);
                currentCall.OnCallEnded -= new CallUpdateHandler(this.currentCall_OnCallEnded);
            }

            currentCall = e;

            e.OnCallUpdate += new CallUpdateHandler(this.currentCall_OnCallUpdate);
            e.OnCallEnded += new CallUpdateHandler(this.currentCall_OnCallEnded);

            // The box is emptied whenever a different call update arrives, before the buttons are
            // recomputed.
            this.BeginInvokeIfRequired(new Action(ClearNumberBox));
            updateButtonsForCall(e);
        }

        void currentCall_OnCallUpdate(object sender, Call e)
        {
            updateButtonsForCall(e);
        }

        /// <summary>
        /// Everything below runs as one block through BeginInvokeIfRequired, so the mode, the Enter
        /// permission, the images and the enabled state are updated together.
        /// </summary>
        void updateButtonsForCall(Call e)
        {
            this.BeginInvokeIfRequired(() =>
            {
                updateDialingMode(e);
                // Runs after updateDialingMode, so its value, held or in transfer, is the one that
                // stays.
                updateEnterAllowed(e);
                bool active = IsCallActive(e);
                // Hold is tested before active, so a held call shows the dial images even when
                // IsCallActive would also report it as active.
                if (IsCallOnHold(e))
                {
                    PhoneCallOrHangup.Image = (Image)Resources.Dial_button.GetImage();
                    PhoneCallOrHangup.PressedImage = (Image)Resources.Pressed_Dial_button.GetImage();
                    PhoneCallOrHangup.DisabledImage = (Image)Resources.Disabled_Dial_button.GetImage();
                }
                else if (active)
                {
                    PhoneCallOrHangup.Image = (Image)Resources.Keypad_Hangup.GetImage();
                    PhoneCallOrHangup.PressedImage = (Image)Resources.Highlighted_Keypad_Hangup.GetImage();
                    PhoneCallOrHangup.DisabledImage = (Image)Resources.Disabled_Keypad_Hangup.GetImage();
                }
                else
                {
                    PhoneCallOrHangup.Image = Resources.Keypad_Call.GetImage();
                    PhoneCallOrHangup.PressedImage = (Image)Resources.Highlighted_Keypad_Call.GetImage();
                    PhoneCallOrHangup.DisabledImage = Resources.Discard_PhoneCall.GetImage();
                }
                RefreshState();
            });
        }

        /// <summary>
        /// A null call is never active. A call with several parties counts as active regardless of
        /// line state; otherwise the line must be Connected.
        /// </summary>
        private static bool IsCallActive(Call call)
        {
            if (call != null)
            {
                if (!call.InCallWithMultipleParties())
                    return call.Line.State == LineState.Connected;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares through CallState.GetState, so only a call whose mapped state is Held counts;
        /// null is not held.
        /// </summary>
        private static bool IsCallOnHold(Call call)
        {
            if (call != null)
                return CallState.GetState(call.State) == CallState.State.Held;
            return false;
        }

        /// <summary>
        /// When the call's InCall flag turns off while dialing mode is on, any number still in the
        /// box is cleared. The flag is set first so LastDialedNumber survives that clear. Turning
        /// dialing mode on leaves the box alone here.
        /// </summary>
        void updateDialingMode(Call e)
        {
            IsEnterAllowed = IsCallOnHold(e);
            if (IsDialingMode == e.InCall)
                return;
            if (IsDialingMode)
            {
                if (dialNumberBox1.HasNumber)
                {
                    TextFieldClearedOnCall = true;
                    dialNumberBox1.ClearNumber();
                }
            }
            IsDialingMode = e.InCall;
        }

        void updateEnterAllowed(Call e)
        {
            IsEnterAllowed = IsCallOnHold(e) || InTransfer;
        }

        /// <summary>
        /// InvokeIfRequired is used instead of BeginInvoke, so the reset is done before this
        /// handler returns.
        /// </summary>
        void currentCall_OnCallEnded(object sender, Call e)
        {
            this.InvokeIfRequired(new Action(ResetDialingMode));
        }

        /// <summary>
        /// Cut, copy, clear and select-all go straight to the number box's own methods. Paste and
        /// the two forward items go through HandlePhoneDisplayClick, so pasted digits can also be
        /// sent as DTMF.
        /// </summary>
        void InitializeEvents()
        {
            toolStripMenuItemPaste.Click += new EventHandler(toolStripMenuItemPaste_Click);
            toolStripMenuItemFwdOnNoAnswer.Click += new EventHandler(toolStripMenuItemFwdOnNoAnswer_Click);
            toolStripMenuItemFwdOnBusy.Click += new EventHandler(toolStripMenuItemFwdOnBusy_Click);
            toolStripMenuItemCut.Click += new EventHandler(dialNumberBox1.CutSelection);
            toolStripMenuItemCopy.Click += new EventHandler(dialNumberBox1.CopySelection);
            toolStripMenuItemClear.Click += new EventHandler(dialNumberBox1.SelectAndDelete);
            toolStripMenuItemSelectAll.Click += new EventHandler(dialNumberBox1.SelectAllText);

            // All twelve keys share one click handler; their DialpadKey tags tell them apart.
            DialpadButton[] keypadButtons = new DialpadButton[] {
                buttonItemKeypad_0, buttonItemKeypad_1, buttonItemKeypad_2, buttonItemKeypad_3,
                buttonItemKeypad_4, buttonItemKeypad_5, buttonItemKeypad_6, buttonItemKeypad_7,
                buttonItemKeypad_8, buttonItemKeypad_9, buttonItemStar, buttonItemPoundSign };
            foreach (DialpadButton button in keypadButtons)
                button.Click += new EventHandler(OnDialpadButtonClick);
            // DoubleClick is wired to the same handler, so a double-click event also enters the
            // key.
            foreach (DialpadButton button in keypadButtons)
                button.DoubleClick += new EventHandler(OnDialpadButtonClick);
            // The call button carries DialpadKey.Enter as its Tag, so its click reaches
            // HandlePhoneCallOrHangupClick through the same handler.
            PhoneCallOrHangup.Click += new EventHandler(OnDialpadButtonClick);

            this.BarStateChanged += new BarStateChangedEventHandler(BrandedBar_BarStateChanged);
            dialNumberBox1.DoEnterButton += new DialNumberBox.EnterButtonHandler(DoEnterAction);
            dialNumberBox1.NumberTextChanged += new EventHandler(dialNumberBox1_TextChanged);
            dialNumberBox1.KeyPressed += new KeyPressEventHandler(dialNumberBox1_KeyPress);
            dialNumberBox1.FlashRequested += new EventHandler(dialNumberBox1_FlashRequested);

            // Hovering over any part of the pad, a key, the call button or the number box moves
            // keyboard focus to the number box.
            tbOuter.MouseEnter += new EventHandler(dialpadButton_MouseEnter);
            foreach (DialpadButton button in keypadButtons)
                button.MouseEnter += new EventHandler(dialpadButton_MouseEnter);
            PhoneCallOrHangup.MouseEnter += new EventHandler(dialpadButton_MouseEnter);
            dialNumberBox1.MouseEnter += new EventHandler(dialpadButton_MouseEnter);
        }

        private void dialNumberBox1_FlashRequested(object sender, EventArgs e)
        {
            // The string "!" is passed to the phone like any other DTMF string.
            SendDtmf("!");
        }

        private void BrandedBar_BarStateChanged(object sender, BarStateChangedEventArgs e)
        {
            // The cast assumes that a floating bar's parent is a Form.
            if (this.BarState == eBarState.Floating)
                ((this.Parent as Form)).FormBorderStyle = FormBorderStyle.SizableToolWindow;
        }

        private void toolStripMenuItemPaste_Click(object sender, EventArgs e)
        {
            HandlePhoneDisplayClick(null);
        }

        /// <summary>
        /// Pastes the phone's own formatted number into the box.
        /// </summary>
        private void toolStripMenuItemFwdOnNoAnswer_Click(object sender, EventArgs e)
        {
            HandlePhoneDisplayClick(this.PhoneNumber);
        }

        private void toolStripMenuItemFwdOnBusy_Click(object sender, EventArgs e)
        {
            HandlePhoneDisplayClick(this.PhoneNumber + Constants.DND);
        }

        /// <summary>
        /// Sends only the characters beyond the box's previous length as DTMF. For example, with
        /// "12" in the box and a paste giving "12345", currentIndex is 2 and Substring(2) sends
        /// "345". Nothing is sent if the text did not grow, or while a transfer is being set up.
        /// </summary>
        void HandlePhoneDisplayClick(string addOn = null)
        {
            int currentIndex = dialNumberBox1.EnteredNumber.Length;
            dialNumberBox1.PasteText(addOn);
            string newText = dialNumberBox1.EnteredNumber;
            if (InCall && !InTransfer)
            {
                if (newText.Length > currentIndex)
                    SendDtmf(newText.Substring(currentIndex));
            }
        }

        private void dialNumberBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace are left to the box untouched.
            if (char.IsControl(e.KeyChar))
                return;

            char key = e.KeyChar;
            // '#', '*', '+', ',' and ';' are accepted as they are.
            switch (key)
            {
                case '#':
                case '*':
                case '+':
                case ',':
                case ';':
                    break;
                default:
                    // Any other character that is not numeric is swallowed with a beep;
                    // char.IsNumber also accepts numeric characters outside ASCII.
                    e.Handled = !char.IsNumber(e.KeyChar);
                    if (e.Handled)
                        Console.Beep();
                    break;
            }

            // An accepted character is also sent as a single DTMF string while on a call, unless a
            // transfer is being set up.
            if (!e.Handled)
            {
                if (InCall && !InTransfer)
                {
                    key = e.KeyChar;
                    SendDtmf(key.ToString());
                }
            }
        }

        private void dialNumberBox1_TextChanged(object sender, EventArgs e)
        {
            bool hasNumber = dialNumberBox1.HasNumber;
            bool clearedOnCall = TextFieldClearedOnCall;
            // An empty box keeps LastDialedNumber only if the code emptied it (the flag is then
            // consumed); an empty box from the user's own edit drops the redial number. Either
            // way, the call button's enabled state is recomputed.
            if (!hasNumber)
            {
                if (clearedOnCall)
                    TextFieldClearedOnCall = false;
                else
                    LastDialedNumber = string.Empty;
            }

            RefreshState();
        }

        /// <summary>
        /// An EventHandler to the Click Event for when a phone button is clicked.
        /// </summary>
        /// <param name="sender">the pressed button</param>
        /// <param name="e">the event data</param>
        internal void OnDialpadButtonClick(object sender, EventArgs e)
        {
            // Senders other than DialpadButton are ignored. The Tag cast relies on every button
            // having a DialpadKey tag, which the designer code and the CallButton constructor set.
            lock (methodLock)
            {
                if (sender is DialpadButton)
                {
                    DialpadKey dps = (DialpadKey)(sender as DialpadButton).Tag;
                    switch (dps)
                    {
                        case DialpadKey.Star:
                            DialButtonAction("*", dps);
                            return;
                        case DialpadKey.Pound:
                            DialButtonAction("#", dps);
                            return;
                        case DialpadKey.Enter:
                            HandlePhoneCallOrHangupClick();
                            return;
                    }
                    // The digit keys are consecutive in DialpadKey, so subtracting Digit0 gives
                    // the digit. For example, Digit7 (10) minus Digit0 (3) gives 7, and "7" is
                    // entered.
                    DialButtonAction((dps - DialpadKey.Digit0).ToString(), dps);
                }
            }
        }

        /// <summary>
        /// Raised by the number box's Enter and handled like a click on the call button.
        /// </summary>
        public void DoEnterAction(object sender)
        {
            // with no number entered, Enter during a transfer does nothing, as it does outside one
            if (InTransfer && !dialNumberBox1.HasNumber)
                return;
            HandlePhoneCallOrHangupClick();
        }

        private void DialButtonAction(string NumButtonText, DialpadKey dps)
        {
            // Tones are sent only when the box actually accepted the key; a rejected insert sends
            // nothing.
            if (dialNumberBox1.InsertDigits(NumButtonText))
            {
                if (InCall && !InTransfer)
                    SendDtmf(NumButtonText);
            }
        }

        /// <summary>
        /// Maps each key to its tone; Digit9 and any other value, including Backspace, fall to
        /// Dtmf9.
        /// </summary>
        private RingtoneName GetDtmfRingtone(DialpadKey dps)
        {
            switch (dps)
            {
                case DialpadKey.Pound:
                    return RingtoneName.DtmfPound;
                case DialpadKey.Star:
                    return RingtoneName.DtmfStar;
                case DialpadKey.Enter:
                    return RingtoneName.Click;
                case DialpadKey.Digit0:
                    return RingtoneName.Dtmf0;
                case DialpadKey.Digit1:
                    return RingtoneName.Dtmf1;
                case DialpadKey.Digit2:
                    return RingtoneName.Dtmf2;
                case DialpadKey.Digit3:
                    return RingtoneName.Dtmf3;
                case DialpadKey.Digit4:
                    return RingtoneName.Dtmf4;
                case DialpadKey.Digit5:
                    return RingtoneName.Dtmf5;
                case DialpadKey.Digit6:
                    return RingtoneName.Dtmf6;
                case DialpadKey.Digit7:
                    return RingtoneName.Dtmf7;
                case DialpadKey.Digit8:
                    return RingtoneName.Dtmf8;
                default:
                    return RingtoneName.Dtmf9;
            }
        }

        ///
        /// If no call is active, or the active call is on hold, a call is placed to the number in the dialNumberBox
        /// (or the last dialed number is restored when the box is empty).
        /// Otherwise the active call is hung up.
        /// 
        private void HandlePhoneCallOrHangupClick()
        {
            // Reads currentCall once, so the hold and active checks and any hang-up below all use
            // the same call.
            Call call = currentCall;
            // With a transfer being set up and a number typed, the number becomes the transfer
            // target and the box is cleared before dialling.
            if (Phone.ActiveCall != null && Phone.ActiveCall.InOperation && dialNumberBox1.HasNumber)
            {
                // the transfer set up on the call goes to the number entered
                string number = dialNumberBox1.EnteredNumber;
                dialNumberBox1.ClearNumber();
                Phone.Dial(number);
                return;
            }
            // The hang-up branch is reached only when onPhone is true, which IsCallActive allows
            // only for a non-null call.
            bool onPhone = IsCallActive(call);
            bool transfer = IsCallOnHold(call);
            if ((!onPhone) || transfer)
            {
                // When no call is active, or the call is held, a number in the box is stored for
                // redial and then used.
                if (dialNumberBox1.HasNumber)
                {
                    string NumberLabelText = dialNumberBox1.EnteredNumber;
                    LastDialedNumber = NumberLabelText;
                    // The flag is set before clearing, so the text change caused by the clear does
                    // not erase LastDialedNumber.
                    TextFieldClearedOnCall = true;
                    dialNumberBox1.ClearNumber();

                    // In voicemail only "#" is sent; the entered digits are not.
                    if (Phone.IsInVoicemail)
                    {
                        SendDtmf("#");
                        return;
                    }
                    // A held call still counts as InCall, so in that case the number goes out as
                    // tones rather than a new dial.
                    if (InCall)
                    {
                        SendDtmf(NumberLabelText);
                        return;
                    }
                    Log.Info(Thread.MyID, "Call from dialnumberbox");
                    Phone.Dial(NumberLabelText, false, null);
                    return;
                }
                // With an empty box, the stored number is put back into the box for the next
                // press. In voicemail it is also sent as tones at once.
                if (CanRedial)
                {
                    dialNumberBox1.EnteredNumber = LastDialedNumber;
                    if (Phone.IsInVoicemail)
                    {
                        SendDtmf(LastDialedNumber);
                        return;
                    }
                }
            }
            else
            {
                // Reached when the current call is active and not held.
                call.SendCommand(CallCmdIndex.Hangup);
            }
        }

        private void SendDtmf(string digits)
        {
            Log.Info(Thread.MyID, "Sending DTMF from dialpad");
            // The DTMF mode comes from the phone's settings on every send.
            Phone.SendDtmf(digits, Phone.Settings.DtmfMode);
        }

        public void KeyboardFocus()
        {
            bool success = dialNumberBox1.FocusNumberBox();
        }

        private void contextMenuStripMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a TextBoxX source gets the items adjusted. The items are looked up by their
            // Name strings, which must match the names set in InitializeComponent.
            TextBoxX tb = (sender as ContextMenuStrip)?.SourceControl as TextBoxX;
            if (tb != null)
            {
                // Cut and clear are off in dialing mode. Paste needs text on the clipboard. The
                // forward items need clipboard text and no dialing mode.
                contextMenuStripMain.Items["itemCut"].Enabled = !IsDialingMode;
                contextMenuStripMain.Items["itemClear"].Enabled = !IsDialingMode;
                bool textInClipboard = Clipboard.ContainsText();
                contextMenuStripMain.Items["itemPaste"].Enabled = textInClipboard;
                contextMenuStripMain.Items["itemFwdOnNoAnswer"].Enabled =
                    (textInClipboard ? !IsDialingMode : false);
                contextMenuStripMain.Items["itemFwdOnBusy"].Enabled =
                    (textInClipboard ? !IsDialingMode : false);
                // Select All is enabled only when the source box holds text.
                contextMenuStripMain.Items["itemSelectAll"].Enabled = (tb.Text.Length > 0);
            }
        }

        private bool panelDockContainerVisible()
        {
            return panelDockContainer.Visible;
        }

        /// <summary>
        /// Reads Visible through InvokeIfRequired, so the wait in panelDockContainer_VisibleChanged
        /// can poll it from any thread.
        /// </summary>
        private bool isvisible()
        {
            return this.InvokeIfRequired<bool>(panelDockContainerVisible);
        }

        private void ClearNumberBox()
        {
            dialNumberBox1.ClearNumber();
        }

        // A call was held or retrieved, or the last call ended: show the buttons for the current call.
        private void HandleCallActivity()
        {
            // Without a tracked call there are no images to choose, so only the enabled state is
            // recomputed.
            if (currentCall != null)
                updateButtonsForCall(currentCall);
            else
                RefreshState();
        }

        // The call button can hang up the active call, dial the entered number or restore the last dialed one.
        private void RefreshState()
        {
            // For example, with no active call, an empty box and an empty LastDialedNumber, the
            // button is disabled.
            PhoneCallOrHangup.Enabled = IsCallActive(currentCall) || dialNumberBox1.HasNumber || CanRedial;
        }

        /// <summary>
        /// Leaves dialing mode and clears any leftover number. The flag keeps LastDialedNumber so
        /// the ended call's number can still be redialed.
        /// </summary>
        private void ResetDialingMode()
        {
            IsDialingMode = false;
            if (dialNumberBox1.HasNumber)
            {
                TextFieldClearedOnCall = true;
                dialNumberBox1.ClearNumber();
            }
            RefreshState();
        }

        /// <summary>
        /// A rounded keypad button. All instances share one static renderer whose color table is
        /// built once from the global renderer.
        /// </summary>
        public class DialpadButton : MetroUIButtonX
        {
            public DialpadButton()
            {
                this.Dock = DockStyle.Fill;
                this.ImageFixedSize = new Size(32, 32);
                this.Margin = new Padding(5);
                this.Shape = new RoundRectangleShapeDescriptor();
                InitializeButtonColor();
            }

            /// <summary>
            /// Guards the one-time creation of the shared renderer and color table when buttons are
            /// built on more than one thread.
            /// </summary>
            private static object _lockObject = new object();

            private static Office2007Renderer dialpadRenderer;
            private static Office2007Renderer DialpadRenderer
            {
                get
                {
                    return dialpadRenderer;
                }
                set { dialpadRenderer = value; }
            }

            private static bool colorTableInitialized = false;
            private static bool ColorTableInitialized
            {
                get
                {
                    return colorTableInitialized;
                }
                set
                {
                    colorTableInitialized = value;
                }
            }

            private void InitializeButtonColor()
            {
                // The renderer is created by the first button only, then assigned to every button;
                // the color table is filled once, under the same lock.
                lock (_lockObject)
                {
                    if (DialpadButton.DialpadRenderer == null)
                        DialpadButton.DialpadRenderer = new Office2007Renderer();

                    RenderMode = eRenderMode.Custom;
                    Renderer = DialpadButton.DialpadRenderer; // Overriding the renderer for specific control overrides all settings applied to the global DotNetBar renderer

                    // If the global renderer is not an Office2007Renderer, the copy step leaves
                    // the new table at its defaults, but it is still marked initialized and is not
                    // retried.
                    if (!ColorTableInitialized)
                    {
                        Office2007ColorTable newColorTable = new Office2007ColorTable();
                        CopyGlobalButtonColors(newColorTable);
                        DialpadButton.DialpadRenderer.ColorTable = newColorTable;
                        DialpadButton.ColorTableInitialized = true;
                    }
                }
            }

            /// <summary>
            /// Takes the first button color set from the global renderer. Pressed reuses the
            /// mouse-over background, and Disabled takes the default background and outer border.
            /// </summary>
            private void CopyGlobalButtonColors(Office2007ColorTable newColorTable)
            {
                // get theme colors from currently defined global renderer
                Office2007Renderer o07r = DevComponents.DotNetBar.Rendering.GlobalManager.Renderer as Office2007Renderer;
                if (o07r == null) return;

                Office2007ColorTable ct = o07r.ColorTable;
                // Set local renderer colors
                newColorTable.ButtonItemColors[0].Default = ct.ButtonItemColors[0].Default;
                newColorTable.ButtonItemColors[0].MouseOver = ct.ButtonItemColors[0].MouseOver;
                // Pressed and Disabled are cloned before being changed, so the edits stay in the
                // dialpad's own table.
                newColorTable.ButtonItemColors[0].Pressed = (Office2007ButtonItemStateColorTable)ct.ButtonItemColors[0].Pressed.Clone();
                newColorTable.ButtonItemColors[0].Pressed.Background = newColorTable.ButtonItemColors[0].MouseOver.Background;
                newColorTable.ButtonItemColors[0].Disabled = (Office2007ButtonItemStateColorTable)ct.ButtonItemColors[0].Disabled.Clone();
                newColorTable.ButtonItemColors[0].Disabled.Background = newColorTable.ButtonItemColors[0].Default.Background;
                newColorTable.ButtonItemColors[0].Disabled.OuterBorderWidth = newColorTable.ButtonItemColors[0].Default.OuterBorderWidth;
                newColorTable.ButtonItemColors[0].Disabled.OuterBorder = newColorTable.ButtonItemColors[0].Default.OuterBorder;
            }
        }

        internal class CallButton : DialpadButton
        {
            public CallButton()
            {
                this.Enabled = true;
                ApplyCallImages();
                // The Enter tag makes OnDialpadButtonClick route this button to
                // HandlePhoneCallOrHangupClick.
                this.Tag = DialpadKey.Enter;
            }

            public void ApplyCallImages()
            {
                this.Image = (Image)Resources.Keypad_Call.GetImage();
                this.PressedImage = (Image)Resources.Highlighted_Keypad_Call.GetImage();
                this.ImageFixedSize = Resources.Keypad_Call.GetImage().Size;
            }
        }

        /// <summary>
        /// The numeric values carry meaning: Digit0 through Digit9 must stay consecutive for the
        /// subtraction in OnDialpadButtonClick to yield the digit.
        /// </summary>
        private enum DialpadKey
        {
            Pound = 0,
            Star = 1,
            Enter = 2,
            Digit0 = 3,
            Digit1 = 4,
            Digit2 = 5,
            Digit3 = 6,
            Digit4 = 7,
            Digit5 = 8,
            Digit6 = 9,
            Digit7 = 10,
            Digit8 = 11,
            Digit9 = 12,
            Backspace = 13,
        }
    }
}
