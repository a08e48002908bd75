/*
 * Shows one button for each outside line the user has an appearance on, in a flow panel that is
 * docked at the bottom and sizes itself to fit. SetLines rebuilds the whole set: ClearLines
 * disposes the old buttons, then CreateLine pairs each appearance with its line data, keyed by
 * line number in two dictionaries that must hold the same keys. Each OutsideLine's StateChanged
 * event drives its button, so status pushed in through OutsideLinesUpdate reaches the buttons that
 * way. Clicks go to the phone, and dropped call history entries or contact numbers go to the
 * line's Drop. Phone must be set before any click or drop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Appearance = Fensatix.Interact.Phone.Appearance;
using Fensatix.Utility;
using Singletons;

namespace Fensatix.Interact.UI
{
    public class LinesManager : FlowLayoutPanel
    {
        /// <summary>
        /// Keyed by line number, with the same keys as outsideLines; ClearLines and CreateLine
        /// change both together.
        /// </summary>
        Dictionary<int, LineButton> outsideButtons;
        Dictionary<int, OutsideLine> outsideLines;
        /// <summary>
        /// Re-entry guard, because ResizeButtons changes widths and so raises SizeChanged again
        /// from inside the handler.
        /// </summary>
        private bool DoingButtonResize = false;
        /// <summary>
        /// Only ever grows; ClearLines does not reset it, so a rebuilt set starts at the widest
        /// width seen before.
        /// </summary>
        private int MaxButtonWidth;
        private Phone.Phone phone;
        private DialpadBar dialpadBar;
        System.ComponentModel.IContainer components;

        public LinesManager()
        {
            this.InitializeComponent();
            outsideLines = new Dictionary<int, OutsideLine>();
            outsideButtons = new Dictionary<int, LineButton>();
        }

        public Phone.Phone Phone { get => phone; set => phone = value; }
        public DialpadBar DialpadBar { get => dialpadBar; set => dialpadBar = value; }

        public void SetLines(List<Appearance> usersLineAppearanceList, List<OutsideLineData> outsideLines)
        {
            ClearLines();
            // Layout is suspended while buttons are added, so the panel reflows once at
            // ResumeLayout rather than once for each button.
            this.SuspendLayout();
            foreach (LineAppearance i in usersLineAppearanceList)
            {
                // If several data entries share a line number, only the first is used.
                OutsideLineData aLine = outsideLines.FirstOrDefault(lineData => lineData.Line.Equals(i.LineNumber));
                if (aLine != null)
                {
                    CreateLine(i, aLine);
                }
            }
            this.ResumeLayout();
        }


        internal void ClearLines()
        {
            this.outsideLines.Clear();
            foreach (LineButton l in this.outsideButtons.Values)
            {
                Controls.Remove(l);
                l.Dispose();
            }
            this.outsideButtons.Clear();
        }

        private void CreateLine(LineAppearance i, OutsideLineData aLine)
        {
            // A repeated line number in the appearance list is ignored, so the first appearance
            // for that line keeps the button.
            if (!this.outsideLines.ContainsKey(i.LineNumber))
            {
                outsideLines.Add(i.LineNumber, new OutsideLine(aLine));
                LineButton btn = new LineButton(i);
                btn.MouseClick += Btn_Click;
                btn.SizeChanged += Btn_SizeChanged1;
                // From here on, every state change of the line updates this button.
                this.outsideLines[i.LineNumber].StateChanged += btn.OnLineStateChanged;

                Controls.Add(btn);
                this.outsideButtons.Add(i.LineNumber, btn);
                Trace.Instance.TraceDebug(string.Format("Finished creating outside line button {0}", i.LineNumber));
            }
        }

        /// <summary>
        /// On resize, if line buttons are not as wide as the widest, resize them
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_SizeChanged1(object sender, EventArgs e)
        {
            if (DoingButtonResize == false)
            {
                this.DoingButtonResize = true;
                // The listener is removed right after the first size change, so each button
                // reports its width only once and later AutoSize changes are not followed.
                // Example: buttons of 80 and 120 report in turn; the first sets the maximum to 80,
                // and the second raises it to 120 and widens the first to 120.
                if (sender is LineButton)
                {
                    LineButton lb = sender as LineButton;
                    if (lb.Width > this.MaxButtonWidth)
                    {
                        this.MaxButtonWidth = lb.Width;
                    }
                    lb.AutoSize = true;
                    lb.SizeChanged -= Btn_SizeChanged1;

                    this.ResizeButtons(this.MaxButtonWidth);
                }
                this.DoingButtonResize = false;
            }
        }

        /// <summary>
        /// Only widens buttons, never narrows them, so every button ends at least as wide as the
        /// largest width reported so far.
        /// </summary>
        private void ResizeButtons(Int32 maxButtonWidth)
        {
            foreach (LineButton l in Controls)
            {
                if (l.Width < maxButtonWidth)
                {
                    l.Width = maxButtonWidth;
                }
            }
        }

        /// <summary>
        /// On click start outside line
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Click(object sender, MouseEventArgs e)
        {
            LineButton btn = sender as LineButton;
            if (btn != null)
            {
                // An alerting button never reaches the new-call branch: a held call on the line is
                // taken back, an outgoing call still ringing at the far end is dropped, and any
                // other alerting state does nothing.
                if (btn.IsAlerting)
                {
                    if (btn.IsInUse)
                    {
                        // only a held call's line is taken back: the line of the call being talked on stays as it is
                        if (this.outsideLines[btn.Line.LineNumber].State != LineState.OnHold)
                            return;
                        Trace.Instance.traceDebug(Constants.OPERATION_SUCCESSFUL, "LinesManager.Btn_Click: Accepting call");
                        // The call id is passed as null when the line has no incoming call.
                        this.phone.OutsideLineAccept(btn.Line.LineNumber, btn.Line.Incoming?.CallId);
                    }
                    else if (btn.IsRinging)
                    {
                        Trace.Instance.traceDebug(Constants.OPERATION_SUCCESSFUL, "LinesManager.Btn_Click: Remote ringing after hitting cancel");
                        this.phone.OutsideLineRemoteRingingDrop(btn.Line.LineNumber, btn.Line.Outgoing?.CallId);
                    }
                    return;
                }
                else if (btn.NoCallState)
                {
                    Trace.Instance.traceDebug(Constants.OPERATION_SUCCESSFUL, "LinesManager.Btn_Click: Creating outgoing on line " + btn.Line.LineNumber);
                    // as a phone's line key does, the call being talked on is held, so the number typed places a second call
                    if (this.phone.ActiveCall != null && this.phone.ActiveCall.IsActive)
                        this.phone.Hold(this.phone.ActiveCall, false);
                    UI.Main.Instance.showView(UI.ViewMode.Dialpad);
                    // When the dialer popup is hidden but set to hide itself, the click only turns
                    // that off and does not call Show.
                    if (!UI.Main.Instance.DialerPopup.Visible)
                    {
                        if (UI.Main.Instance.DialerPopup.AutoHide)
                        {
                            UI.Main.Instance.DialerPopup.AutoHide = false;
                        }
                        else
                        {
                            UI.Main.Instance.DialerPopup.Show();
                        }
                    }
                    if (UI.Main.Instance.DialerPopup.Docked)
                    {
                        UI.Main.Instance.DialpadBar.Focus();
                    }
                    else
                    {
                        if (UI.Main.Instance.DialerPopup.Parent is Form)
                        {
                            Form mw = UI.Main.Instance.DialerPopup.Parent as Form;
                            Form owner = UI.Main.Instance.DialerPopup.Owner;
                            // Setting TopMost on and then off brings the window in front without
                            // leaving it always on top.
                            mw.TopMost = true;
                            mw.TopMost = false;
                            mw.Activate();
                            Form active = Form.ActiveForm;
                            // Flashes the popup to draw the eye to where the number is typed.
                            UI.Main.Instance.DialpadBar.PerformFlash(UI.Main.Instance.DialerPopup);
                        }
                    }
                }
            }
            else
            {
                Trace.Instance.traceDebug(Constants.OPERATION_FAILED, string.Format("LinesManager.Btn_Click: Sender not LineButton: {0}", sender.GetType().ToString()));
            }

        }


        /// <summary>
        /// Each status node is matched to a line by ID with a linear search; nodes for lines this
        /// panel does not show are ignored.
        /// </summary>
        public void OutsideLinesUpdate(object sender, BLFStatusEventArgs e)
        {
            foreach(StatusNode sn in e.Nodes)
            {
                OutsideLine l = this.outsideLines.Values.FirstOrDefault(line => line.ID.Equals(sn.ID));
                if (l != null)
                {
                    l.UpdateBLFState(sn);
                }
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // The effect is set before the base call raises DragOver, so handlers attached to the
            // event see the value computed here.
            Form1_DragOver(this, drgevent);
            base.OnDragOver(drgevent);
        }

        private void Form1_DragOver(object sender, DragEventArgs e)
        {
            // Make sure there is something to drop.
            if (e.Data != null)
            {
                DragDropEffects retVal = DragDropEffects.None;
                // Dropping is allowed only when the panel sits in a SimpleScrollPanel and the
                // pointer is over one of its items; in all other cases the effect stays None.
                if (this.Parent is SimpleScrollPanel)
                {
                    Control hitControl = (this.Parent as SimpleScrollPanel).GetItemAt(new Point(e.X, e.Y));
                    if (hitControl != null)
                    {
                        if (e.Data.GetDataPresent(typeof(PersonalContactControl)))
                        {
                            retVal = DragDropEffects.None;
                        }
                        else if (e.Data.GetDataPresent(typeof(CallHistoryEntryControl)))
                        {
                            // A call history entry is accepted only when it is present and its
                            // text is not blank.
                            if (null != e.Data.GetData(typeof(CallHistoryEntryControl)) && !string.IsNullOrWhiteSpace((e.Data.GetData(typeof(CallHistoryEntryControl)) as CallHistoryEntryControl).ToString()))
                            {
                                retVal = DragDropEffects.Copy;
                            }
                        }
                    }
                }
                // Show if its ok to drop						
                e.Effect = retVal;
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // Runs before the base call, so the line acts on the number before DragDrop handlers
            // attached to the event run.
            Form1_DragDrop(drgevent);
            base.OnDragDrop(drgevent);
        }
        
        private void Form1_DragDrop(DragEventArgs e)
        {
            if (this.Parent is SimpleScrollPanel)
            {
                Control hitControl = (this.Parent as SimpleScrollPanel).GetItemAt(new Point(e.X, e.Y));
                // Only a drop onto a LineButton does anything; drops elsewhere are ignored.
                if (hitControl != null && hitControl is LineButton)
                {
                    Boolean success = false;
                    String dropData = String.Empty;
                    if (e.Data.GetDataPresent(typeof(ReadonlyContactPhoneNumberData)))
                    {
                        ReadonlyContactPhoneNumberData data = e.Data.GetData(typeof(ReadonlyContactPhoneNumberData)) as ReadonlyContactPhoneNumberData;

                        dropData = data.PhoneNumber;
                        // A contact number is used only when its type is SipAddress; other number
                        // types fall through without a call to Drop.
                        success = (data.Type == Interact.Data.Contacts.PhoneNumberType.SipAddress);
                    }
                    else if (e.Data.GetDataPresent(typeof(CallHistoryEntryControl)))
                    {
                        CallHistoryEntryControl data = e.Data.GetData(typeof(CallHistoryEntryControl)) as CallHistoryEntryControl;
                        if (null != data && !string.IsNullOrWhiteSpace(data.ToString()))
                        {
                            dropData = data.PhoneNumber;
                            // When the number begins with the phone's domain, the domain is cut
                            // off and only the rest is passed to the line.
                            if (dropData.StartsWith(PhoneIdentity.PhoneDomain(this.Parent)))
                            {
                                dropData = dropData.Substring(PhoneIdentity.PhoneDomain(this.Parent).Length);
                            }
                            success = true;
                        }
                    }

                    if (success)
                    {
                        Trace.Instance.traceDebug(Constants.OPERATION_SUCCESSFUL, "dropped on button");
                        // The line looks up the button's number in outsideLines and receives the
                        // phone's current TransferState along with the number.
                        this.outsideLines[(hitControl as LineButton).Line.LineNumber].Drop(dropData, false, this.phone.TransferState);
                    }
                }
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose; finalizer calls skip
            // straight to the base.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // LinesManager
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AllowDrop = true;
            this.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "Lines Manager";
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Carries the OutsideLine whose state changed, so a handler can read the new state from the
    /// line.
    /// </summary>
    public class LineStateChangedEventArgs : EventArgs
    {
        public LineStateChangedEventArgs(OutsideLine line)
        {
            this.Line = line;
        }

        public OutsideLine Line { get; private set; }

        public OutsideLine NewState => Line;
    }

}
