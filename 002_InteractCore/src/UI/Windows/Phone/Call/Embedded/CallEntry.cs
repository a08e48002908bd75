using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Invoke;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// A call shown in a list of calls.  The entry keeps the call; its control is created when the entry is shown.
    /// </summary>
    public abstract class CallEntry : ScrollPanelItem
    {
        private readonly Call call;
        private CallEntryFramework framework;

        protected CallEntry(Call call, int width, int height)
            : base(width, height)
        {
            this.call = call;
            if (call != null && call.Phone != null)
            {
                call.Phone.CurrentCallUpdated += OnCallEntryUpdated;
            }
        }

        /// <summary>
        /// The call this entry shows.
        /// </summary>
        public Call Call
        {
            get { return call; }
        }

        /// <summary>
        /// The control of the entry (created when asked for).
        /// </summary>
        public CallEntryControl Control
        {
            get { return (CallEntryControl)GetControl(); }
        }

        /// <summary>
        /// The phone, its settings and its calls, as the entry's control reads them.
        /// </summary>
        public CallEntryFramework Framework
        {
            get { return framework ?? (framework = new CallEntryFramework(call)); }
        }

        /// <summary>
        /// The call is ringing (not yet answered).
        /// </summary>
        public bool Ringing
        {
            get { return call != null && (call.IsRinging || CallState.GetState(call.State) == CallState.State.STATE_ALERTING); }
        }

        /// <summary>
        /// The entry's control was clicked or entered while a special target check is on (sender is the control).
        /// </summary>
        public event MouseEventHandler GotSpecialMouseClick;
        public event EventHandler GotSpecialMouseEnter;

        /// <summary>
        /// The entry's control asks its owner to show a cursor (while a call is dragged for a transfer).
        /// </summary>
        public event CursorChangeHandler CursorChangeRequest;

        protected abstract CallEntryControl CreateNewCallEntryControl();

        protected override Control CreateNewControl()
        {
            return CreateNewCallEntryControl();
        }

        /// <summary>
        /// Shows the entry's control in a call list.
        /// </summary>
        public void AddToDisplay(Control display)
        {
            display.Controls.Add(GetControl());
        }

        /// <summary>
        /// Takes the entry's control out of a call list and lets the entry go.
        /// </summary>
        public void RemoveFromDisplay(Control display)
        {
            if (HasControl())
            {
                display.Controls.Remove(GetControl());
            }
            if (call != null && call.Phone != null)
            {
                call.Phone.CurrentCallUpdated -= OnCallEntryUpdated;
            }
            Dispose();
        }

        /// <summary>
        /// The call is leaving the display: ends a drag or an operation the control is in.
        /// </summary>
        public void ExtendedCallRemoval()
        {
            if (HasControl())
            {
                Control.setReleaseState();
            }
        }

        /// <summary>
        /// Makes this entry's call the phone's current call.
        /// </summary>
        public void SetHasFocus()
        {
            if (call != null && call.Phone != null)
            {
                call.Phone.SelectCall(call);
            }
        }

        /// <summary>
        /// A call of the display changed: the buttons of this entry depend on the other calls too.
        /// </summary>
        public void OnCallEntryUpdated(object sender, Call updated)
        {
            InternalHandleUpdate(sender, updated);
        }

        /// <summary>
        /// Shows the call's current name, number, state and buttons.
        /// </summary>
        protected void InternalHandleUpdate(object sender, Call updated)
        {
            if (!HasControl() || IsDisposed)
            {
                return;
            }

            CallEntryControl control = Control;
            control.BeginInvokeIfRequired(() =>
            {
                if (!control.IsDisposed)
                {
                    control.UpdateState();
                }
            });
        }

        internal void OnSpecialMouseClick(object sender, MouseEventArgs e)
        {
            GotSpecialMouseClick?.Invoke(sender, e);
        }

        internal void OnSpecialMouseEnter(object sender, EventArgs e)
        {
            GotSpecialMouseEnter?.Invoke(sender, e);
        }

        internal void OnCursorChangeRequest(object sender, Cursor cursor)
        {
            CursorChangeRequest?.Invoke(sender, cursor);
        }
    }

    /// <summary>
    /// Colours of a call entry's texts.
    /// </summary>
    public class CallEntryColorTable
    {
        public Color LabelTextColor => ThemeSupport.LabelTextColor;
        public Color OperationTextColor => ThemeSupport.ImportantText;
        public Color StateTextColor => ThemeSupport.LabelTextColor;
    }

    /// <summary>
    /// Control of a call entry: the caller's picture, name and number, the line, the call's state and up to three
    /// buttons along the bottom.  Each button carries the command it runs in its Tag; a button without a command
    /// (the second one of a plain entry) takes the call off the display.
    /// </summary>
    public abstract class CallEntryControl : UserControl
    {
        private const int ButtonHeight = 16;
        private const int MaxButtonWidth = 50;

        protected Label nameLabel;
        protected Label callNumLabel;
        protected Label appearanceLabel;
        protected Label stateLabel;
        protected PictureBox contactAvatar;
        protected Panel statusContainterPanel;
        protected ButtonX button1;
        protected ButtonX button2;
        protected ButtonX button3;
        protected ButtonItem publicHoldButtonItem;
        protected ButtonItem privateHoldButtonItem;
        protected readonly CallEntryColorTable colorTable = new CallEntryColorTable();

        private readonly CallEntry entry;
        private bool dragInProgress;
        private bool stateShown;

        protected CallEntryControl(CallEntry entry)
        {
            this.entry = entry;
            if (entry != null)
            {
                Size = new Size(entry.Width, entry.Height);
            }

            SuspendLayout();
            allocateComponents();
            setComponentAttributes();
            addComponents();
            ResumeLayout(false);

            UpdateCallDisplay();
        }

        /// <summary>
        /// The call of this control's entry.
        /// </summary>
        public Call Call
        {
            get { return entry == null ? null : entry.Call; }
        }

        /// <summary>
        /// The control may be dragged onto other calls and contacts.
        /// </summary>
        protected bool CanDrag { get; set; }

        /// <summary>
        /// A drop of this call on a contact transfers it straight away.
        /// </summary>
        protected bool DoQuickTransfer { get; set; }

        #region Building the control

        protected virtual void allocateComponents()
        {
            contactAvatar = new PictureBox();
            nameLabel = new Label();
            callNumLabel = new Label();
            appearanceLabel = new Label();
            statusContainterPanel = new Panel();
            stateLabel = new Label();
            button1 = new ButtonX();
            button2 = new ButtonX();
            button3 = new ButtonX();
            publicHoldButtonItem = new ButtonItem();
            privateHoldButtonItem = new ButtonItem();
        }

        protected virtual void setComponentAttributes()
        {
            contactAvatar.Name = "contactAvatar";
            contactAvatar.Location = new Point(4, 4);
            contactAvatar.Size = new Size(28, 28);
            contactAvatar.SizeMode = PictureBoxSizeMode.Zoom;

            nameLabel.Name = "nameLabel";
            nameLabel.Location = new Point(36, 2);
            nameLabel.AutoEllipsis = true;
            nameLabel.Font = FontHelper.Instance.CreateFont(FontStyle.Bold, FontHelper.FONT_8_25_POINTS);

            callNumLabel.Name = "callNumLabel";
            callNumLabel.Location = new Point(36, 18);
            callNumLabel.AutoEllipsis = true;
            callNumLabel.Font = FontHelper.Instance.CreateFont(FontStyle.Regular, FontHelper.FONT_8_25_POINTS);

            appearanceLabel.Name = "appearanceLabel";
            appearanceLabel.Location = new Point(36, 34);
            appearanceLabel.Size = new Size(70, 14);
            appearanceLabel.AutoEllipsis = true;
            appearanceLabel.Font = callNumLabel.Font;

            statusContainterPanel.Name = "statusContainterPanel";
            statusContainterPanel.Location = new Point(88, 34);
            statusContainterPanel.Size = new Size(70, 14);
            statusContainterPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            statusContainterPanel.BackColor = Color.Transparent;

            stateLabel.Name = "stateLabel";
            stateLabel.Dock = DockStyle.Fill;
            stateLabel.TextAlign = ContentAlignment.MiddleRight;
            stateLabel.AutoEllipsis = true;
            stateLabel.Font = callNumLabel.Font;

            nameLabel.ForeColor = callNumLabel.ForeColor = appearanceLabel.ForeColor = colorTable.LabelTextColor;
            stateLabel.ForeColor = colorTable.StateTextColor;
            BackColor = ThemeSupport.WindowBackground;

            ButtonX[] buttons = { button1, button2, button3 };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Name = "button" + (i + 1);
                buttons[i].Size = new Size(20, ButtonHeight);
                buttons[i].Location = new Point(0, Height - ButtonHeight);
                buttons[i].Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                buttons[i].Tag = CallCmdIndex.NoCmd;
                buttons[i].Font = callNumLabel.Font;
                buttons[i].ForeColor = colorTable.LabelTextColor;
                buttons[i].Visible = false;
                buttons[i].Click += OnButtonClick;
            }
            button2.Text = "X";
            button2.Visible = true;

            publicHoldButtonItem.GlobalItem = false;
            publicHoldButtonItem.Name = "publicHoldButtonItem";
            publicHoldButtonItem.Text = Resources.Strings.PublicHoldItem;
            publicHoldButtonItem.Tag = CallCmdIndex.ParkCmdIndex;
            publicHoldButtonItem.Click += buttonItemCmdClick;

            privateHoldButtonItem.GlobalItem = false;
            privateHoldButtonItem.Name = "privateHoldButtonItem";
            privateHoldButtonItem.Text = Resources.Strings.PrivateHoldItem;
            privateHoldButtonItem.Tag = CallCmdIndex.PrivateHoldCmd;
            privateHoldButtonItem.Click += buttonItemCmdClick;
        }

        protected virtual void addComponents()
        {
            statusContainterPanel.Controls.Add(stateLabel);
            Controls.Add(contactAvatar);
            Controls.Add(nameLabel);
            Controls.Add(callNumLabel);
            Controls.Add(appearanceLabel);
            Controls.Add(statusContainterPanel);
            Controls.Add(button1);
            Controls.Add(button2);
            Controls.Add(button3);
        }

        #endregion Building the control

        /// <summary>
        /// Shows the call's current caller name and number.
        /// </summary>
        public void UpdateCallDisplay()
        {
            Call call = Call;
            if (call == null)
            {
                nameLabel.Text = callNumLabel.Text = string.Empty;
                return;
            }

            string name = call.CIDName;
            string number = call.CIDNum;
            nameLabel.Text = string.IsNullOrEmpty(name) ? number ?? string.Empty : name;
            callNumLabel.Text = string.IsNullOrEmpty(name) ? string.Empty : number ?? string.Empty;
        }

        /// <summary>
        /// Shows the call as it is now: name and number, state and buttons.
        /// </summary>
        public void UpdateState()
        {
            stateShown = true;
            UpdateCallDisplay();
            if (Call != null)
            {
                SetState(Call);
            }
            layoutButtons();
        }

        /// <summary>
        /// Sets the state text and the buttons for the call's state.
        /// </summary>
        protected virtual void SetState(Call call)
        {
            CallState.State state = CallState.GetState(call.State);
            if (call.InOperation)
            {
                setOperation(call.Operation);
            }
            else
            {
                setStateText(state);
            }

            if (call.Ended)
            {
                setButtonDisplay(button1, CallCmdIndex.RedialCmdIndex, false);
            }
            else if (call.IsRinging || state == CallState.State.STATE_ALERTING)
            {
                setButtonDisplay(button1, call.IsInbound ? CallCmdIndex.AnswerCmdIndex : CallCmdIndex.DropCmdIndex, false);
                setButtonDisplay(button3, call.IsInbound ? CallCmdIndex.CCI_SENDTOUVMAIL : CallCmdIndex.UndoneCmdIndex, false);
            }
            else
            {
                setButtonDisplay(button1, call.OnHold ? CallCmdIndex.ResumeCmdIndex : CallCmdIndex.HoldCmdIndex, false);
            }
            if ((CallCmdIndex)button3.Tag == CallCmdIndex.CCI_SENDTOUVMAIL && !entry.Ringing)
            {
                setButtonDisplay(button3, CallCmdIndex.UndoneCmdIndex, false);
            }
            RestoreTransferState();
        }

        /// <summary>
        /// Shows the name of the call's state.
        /// </summary>
        protected void setStateText(CallState.State state)
        {
            stateLabel.ForeColor = colorTable.StateTextColor;
            stateLabel.Text = stateText(state);
        }

        /// <summary>
        /// Shows the operation set up on the call (transfer, conference...).
        /// </summary>
        protected virtual void setOperation(CallCmdIndex cmd)
        {
            stateLabel.ForeColor = colorTable.OperationTextColor;
            stateLabel.Text = commandText(cmd);
        }

        /// <summary>
        /// Leaves the operation mode of the buttons once the call has no operation left.
        /// </summary>
        protected void RestoreTransferState()
        {
            Call call = Call;
            if (call != null && !call.InOperation && (CallCmdIndex)button3.Tag == CallCmdIndex.CancelOperation)
            {
                setButtonDisplay(button3, CallCmdIndex.UndoneCmdIndex, true);
                restoreMoreButton();
            }
        }

        /// <summary>
        /// The entry is shown in its plain (not operation) mode: the state label shows the state.
        /// </summary>
        protected void setComponentMode()
        {
            stateLabel.ForeColor = colorTable.StateTextColor;
            nameLabel.ForeColor = callNumLabel.ForeColor = appearanceLabel.ForeColor = colorTable.LabelTextColor;
        }

        #region Buttons

        /// <summary>
        /// Number of buttons shown along the bottom.
        /// </summary>
        protected virtual int visibleButtonCount
        {
            get { return buttonVisibleCount(button1) + buttonVisibleCount(button2) + buttonVisibleCount(button3); }
        }

        protected int buttonVisibleCount(Control button)
        {
            return button != null && button.Visible ? 1 : 0;
        }

        /// <summary>
        /// The width of a button: the width it is given, or as wide as its text ("Redirect to voicemail") where that is wider.
        /// </summary>
        protected static int WidthForText(ButtonX button, int buttonWidth)
        {
            return Math.Max(buttonWidth, TextRenderer.MeasureText(button.Text, button.Font).Width + 8);
        }

        /// <summary>
        /// Spreads the shown buttons over the width of the control, the first one taking what is left.
        /// </summary>
        protected virtual void layoutButtons()
        {
            int displayedButtons = visibleButtonCount;
            if (displayedButtons == 0)
            {
                return;
            }

            int buttonWidth = Width > displayedButtons * MaxButtonWidth ? MaxButtonWidth : Width / displayedButtons;
            int xbuttonBase = Width;
            foreach (ButtonX button in new[] { button3, button2 })
            {
                button.Top = Height - button.Height;
                if (button.Visible)
                {
                    int width = WidthForText(button, buttonWidth);
                    xbuttonBase -= width;
                    button.Left = xbuttonBase;
                    button.Width = width;
                }
            }
            button1.Top = Height - button1.Height;
            if (button1.Visible)
            {
                button1.Left = 0;
                button1.Width = xbuttonBase;
            }
        }

        /// <summary>
        /// Puts a command on a button: its text, its command (Tag) and whether it shows.
        /// </summary>
        public virtual void setButtonDisplay(ButtonX button, CallCmdIndex cmd, bool reset)
        {
            button.Enabled = DragCanExecute();
            if (reset)
            {
                restoreButton(button);
            }
            button.Tag = cmd;
            button.Visible = cmd != CallCmdIndex.UndoneCmdIndex && cmd != CallCmdIndex.NoCmd;
            button.Text = commandText(cmd);
            button.Refresh();
        }

        /// <summary>
        /// Takes a button back to a plain button: no menu, enabled.
        /// </summary>
        protected void restoreButton(ButtonX button)
        {
            clearSubItems(button);
            button.AutoExpandOnClick = false;
            button.Enabled = true;
        }

        protected void clearSubItems(ButtonX button)
        {
            button.SubItems.Clear();
        }

        /// <summary>
        /// Puts the menu of further commands back after an operation.
        /// </summary>
        protected virtual void restoreMoreButton()
        {
            clearSubItems(button3);
        }

        /// <summary>
        /// While an operation is set up, the last button cancels it.
        /// </summary>
        protected virtual void setCancelOperationButton()
        {
            setButtonDisplay(button3, CallCmdIndex.CancelOperation, true);
            layoutButtons();
        }

        /// <summary>
        /// Only the buttons that act on the operation stay: the operation is shown and may be cancelled.
        /// </summary>
        protected void staticModeOnlyButtonClick(CallCmdIndex cmdIndex)
        {
            setOperation(cmdIndex);
            setCancelOperationButton();
        }

        /// <summary>
        /// Sets a transfer up on the call: it is carried out when the call is dropped on its destination.
        /// </summary>
        protected virtual void setupTransfer(CallCmdIndex cmdIndex)
        {
            DoQuickTransfer = false;
            Call.setOperation(cmdIndex);
            staticModeOnlyButtonClick(cmdIndex);
        }

        /// <summary>
        /// The call is gone (released): its drag ends and its buttons work again.
        /// </summary>
        public virtual void setReleaseState()
        {
            resetDragState();
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            ButtonX button = (ButtonX)sender;
            CallCmdIndex cmd = (CallCmdIndex)button.Tag;
            if (cmd == CallCmdIndex.NoCmd)
            {
                if (button == button2 && entry.Ringing && Call.IsInbound)
                {
                    runCommand(CallCmdIndex.CCI_IGNORE);
                }
                else if (button == button2)
                {
                    removeCall();
                }
                return;
            }
            if (button.SubItems.Count > 0 && button.AutoExpandOnClick)
            {
                return;
            }
            runCommand(cmd);
        }

        /// <summary>
        /// A command of a button's menu was picked.
        /// </summary>
        protected void buttonItemCmdClick(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;
            if (item != null && item.Tag is CallCmdIndex)
            {
                runCommand((CallCmdIndex)item.Tag);
            }
        }

        private void runCommand(CallCmdIndex cmd)
        {
            Call call = Call;
            if (call == null)
            {
                return;
            }

            switch (cmd)
            {
                case CallCmdIndex.RegularIndex:
                case CallCmdIndex.UndoneCmdIndex:
                    return;
                case CallCmdIndex.GotoIndex:
                case CallCmdIndex.FocusCmdIndex:
                    entry.SetHasFocus();
                    if (call.OnHold)
                    {
                        call.SendCommand(CallCmdIndex.ResumeCmdIndex);
                    }
                    return;
                case CallCmdIndex.BlindTransferCmdIndex:
                case CallCmdIndex.WarmTransferCmdIndex:
                case CallCmdIndex.TransferCmdIndex:
                    setupTransfer(cmd);
                    return;
                case CallCmdIndex.CancelOperation:
                    call.CancelTransfer();
                    UpdateState();
                    return;
                case CallCmdIndex.CCI_IGNORE:
                case CallCmdIndex.CCI_SENDTOUVMAIL:
                    call.PhoneCmd(cmd);
                    return;
                case CallCmdIndex.RedialCmdIndex:
                    if (call.Phone != null && !string.IsNullOrEmpty(call.CIDNum))
                    {
                        call.Phone.Dial(call.CIDNum);
                    }
                    return;
                default:
                    call.SendCommand(cmd);
                    return;
            }
        }

        #endregion Buttons

        #region Dragging

        protected virtual void SetCanDrag(bool canDrag)
        {
            CanDrag = canDrag;
        }

        /// <summary>
        /// The call is being dragged: it is handed to drag-and-drop as this control.
        /// </summary>
        protected void DragStart()
        {
            if (!CanDrag || dragInProgress)
            {
                return;
            }

            dragInProgress = true;
            try
            {
                // the drop targets take the dragged call and show its features on the contacts
                Framework.Phones.OnCallAdded(this, entry);
                DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
            }
            finally
            {
                Framework.Window.OnDragDropReturned(this);
                DragEnd();
            }
        }

        protected void DragEnd()
        {
            resetDragState();
        }

        /// <summary>
        /// The buttons act only while the call is not being dragged.
        /// </summary>
        protected bool DragCanExecute()
        {
            return !dragInProgress;
        }

        protected void resetDragState()
        {
            dragInProgress = false;
            resetCursor();
        }

        protected void resetCursor()
        {
            Cursor = DefaultCursor;
        }

        /// <summary>
        /// While the call is dragged for a transfer, asks the owner of the list to show a cursor.
        /// </summary>
        protected void OnTransferDrag(Cursor cursor)
        {
            Cursor = cursor;
            entry?.OnCursorChangeRequest(this, cursor);
        }

        #endregion Dragging

        /// <summary>
        /// Shows the line the call is on and the caller's picture.
        /// </summary>
        public void ShowAppearance(string appearance, Image image)
        {
            appearanceLabel.Text = appearance ?? string.Empty;
            if (image != null)
            {
                contactAvatar.Image = image;
            }
        }

        /// <summary>
        /// Shows the entry in its loaded (set up, not yet connected) colours.
        /// </summary>
        public void ShowLoadedState()
        {
            nameLabel.ForeColor = callNumLabel.ForeColor = colorTable.OperationTextColor;
        }

        /// <summary>
        /// Takes the entry back to its plain colours.
        /// </summary>
        public void RestoreAppearance()
        {
            setComponentMode();
        }

        /// <summary>
        /// Takes the call off the display this control is in.
        /// </summary>
        public virtual void removeCall()
        {
            CallDisplayMgr display = Parent as CallDisplayMgr;
            if (display != null && Call != null)
            {
                display.RemoveCall(Call);
            }
        }

        /// <summary>
        /// Stops a button from taking the call off the display again (it was just removed).
        /// </summary>
        protected void resetClickEvent(ButtonX button)
        {
            button.Click -= OnButtonClick;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            entry?.OnSpecialMouseClick(this, e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            entry?.OnSpecialMouseEnter(this, e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (stateShown)
            {
                layoutButtons();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (stateShown && Visible)
            {
                layoutButtons();
            }
        }

        private static string stateText(CallState.State state)
        {
            switch (state)
            {
                case CallState.State.STATE_INIT:
                case CallState.State.STATE_DIALING:
                    return UIStrings.CallEntry_Dialing;
                case CallState.State.STATE_ALERTING:
                    return UIStrings.CallEntry_Ringing;
                case CallState.State.STATE_ACTIVE:
                case CallState.State.STATE_CONNECTED:
                    return UIStrings.CallEntry_Active;
                case CallState.State.STATE_HELD:
                case CallState.State.STATE_ONHOLD_LINECONSULT:
                    return UIStrings.CallEntry_OnHold;
                case CallState.State.STATE_DISCONNECTING:
                case CallState.State.STATE_ENDED:
                    return UIStrings.CallEntry_CallEnded;
                case CallState.State.STATE_PARKED:
                    return UIStrings.CallEntry_Parked;
                case CallState.State.CONFERENCED:
                    return UIStrings.CallEntry_InConference;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The text of a command's button; a command without a text of its own shows its name without the "CmdIndex" ending.
        /// </summary>
        private static string commandText(CallCmdIndex cmd)
        {
            switch (cmd)
            {
                case CallCmdIndex.CancelOperation:
                    return UIStrings.CallEntry_Cancel;
                case CallCmdIndex.AnswerCmdIndex:
                    return UIStrings.CallEntry_Answer;
                case CallCmdIndex.CCI_SENDTOUVMAIL:
                    return UIStrings.CallEntry_RedirectToVm;
                case CallCmdIndex.HoldCmdIndex:
                    return UIStrings.CallEntry_Hold;
                case CallCmdIndex.ResumeCmdIndex:
                    return UIStrings.CallEntry_Resume;
                case CallCmdIndex.DropCmdIndex:
                    return UIStrings.CallEntry_Release;
                case CallCmdIndex.ParkCmdIndex:
                    return UIStrings.CallEntry_Park;
                case CallCmdIndex.ConferenceCmdIndex:
                    return UIStrings.CallEntry_Conference;
                case CallCmdIndex.TransferCmdIndex:
                    return UIStrings.CallEntry_Transfer;
                case CallCmdIndex.BlindTransferCmdIndex:
                    return UIStrings.CallEntry_BlindXfer;
                case CallCmdIndex.WarmTransferCmdIndex:
                    return UIStrings.CallEntry_AttendedXfer;
                case CallCmdIndex.NoCmd:
                case CallCmdIndex.UndoneCmdIndex:
                    return string.Empty;
                default:
                    string name = cmd.ToString();
                    int end = name.IndexOf("CmdIndex", StringComparison.Ordinal);
                    if (end < 0)
                        end = name.IndexOf("Index", StringComparison.Ordinal);
                    return end > 0 ? name.Substring(0, end) : name;
            }
        }
    }
}
