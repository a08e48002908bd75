namespace Fensatix.Interact.UI
{
    using DevComponents.DotNetBar;
    using Fensatix.Interact.Phone;
    using Fensatix.Utility;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// A panel that shows one entry per call: keeps the displayed calls by call id, stacks their controls in
    /// the flow direction, removes a call when it ends and tells its owner when the number of calls changes.
    /// </summary>
    public abstract class CallDisplayMgr : PanelEx
    {
        /// <summary>
        /// A display setting of the call list, read from its text value.
        /// </summary>
        protected sealed class DisplaySetting
        {
            private readonly string value;

            public DisplaySetting(string value)
            {
                this.value = value ?? string.Empty;
            }

            public bool AsBoolean
            {
                get { return value == "1" || value.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase); }
            }

            public int AsInteger
            {
                get { int result; return int.TryParse(value, out result) ? result : 0; }
            }

            public FlowDirection AsFlowDirection
            {
                get { FlowDirection result; return Enum.TryParse(value, true, out result) ? result : FlowDirection.TopDown; }
            }

            /// <summary>True when the grip is drawn as the caption of a horizontal bar.</summary>
            public bool AsHorizontalBarCaption
            {
                get { return value.Equals("HorizontalBarCaption", StringComparison.OrdinalIgnoreCase); }
            }
        }

        private const int GripHeight = 6;

        /// <summary>Calls may be dragged onto other calls and contacts.</summary>
        protected static readonly DisplaySetting DragAndDrop = new DisplaySetting("1");
        /// <summary>Calls are listed from top to bottom.</summary>
        protected static readonly DisplaySetting DisplayLayout = new DisplaySetting("TopDown");
        /// <summary>Width of the list, the width of a call entry and its margin.</summary>
        protected static readonly DisplaySetting DisplayWidth = new DisplaySetting("205");
        protected static readonly DisplaySetting GripLocation = new DisplaySetting("HorizontalBarCaption");
        /// <summary>Non-zero to draw a grip above the calls.</summary>
        protected const int ShowGrip = 0;

        private readonly Dictionary<CallID, CallEntry> displayedCalls = new Dictionary<CallID, CallEntry>();
        private readonly object displayedCallsLock = new object();
        private Fensatix.Interact.Phone.CallUpdateHandler entryUpdated;
        private FlowDirection flowDirection = FlowDirection.TopDown;
        private bool addGrip;

        /// <summary>A call entry control was clicked (sender is the entry control).</summary>
        public new event MouseEventHandler Click;

        /// <summary>The mouse entered a call entry control (sender is the entry control).</summary>
        public event EventHandler EntryClick;

        /// <summary>An entry asks the owner to show a cursor.</summary>
        public event CursorChangeHandler InternalCursorChangeRequest;

        /// <summary>The number of displayed calls changed.</summary>
        public event EventHandler<int> CallEntryCountChanged;

        protected CallDisplayMgr()
        {
            AutoScroll = true;
            ControlAdded += OnEntryControlAdded;
            ControlRemoved += OnEntryControlRemoved;
        }

        protected Dictionary<CallID, CallEntry> DisplayedCalls
        {
            get { return displayedCalls; }
        }

        protected object DisplayedCallsLock
        {
            get { return displayedCallsLock; }
        }

        /// <summary>Direction the call entries are stacked in.</summary>
        public FlowDirection FlowDirection
        {
            get { return flowDirection; }
            set { flowDirection = value; PerformLayout(); }
        }

        /// <summary>Draws a grip above the calls, for moving the bar.</summary>
        protected bool AddGrip
        {
            get { return addGrip; }
            set { addGrip = value; PerformLayout(); Invalidate(); }
        }

        /// <summary>Shows a call that is not displayed yet.</summary>
        public abstract void AddCall(Call call);

        /// <summary>Removes the entry of a call from the display.</summary>
        public abstract void RemoveCall(Call call);

        /// <summary>
        /// A call changed: an ended call leaves the display, any other is shown.
        /// </summary>
        public void CallUpdate(Call call)
        {
            if (call == null)
            {
                return;
            }

            if (call.Ended)
            {
                RemoveCall(call);
            }
            else
            {
                AddCall(call);
            }
        }

        /// <summary>Removes every displayed call.</summary>
        public void Clear()
        {
            List<Call> calls;
            lock (displayedCallsLock)
            {
                calls = displayedCalls.Values.Select(entry => entry.Call).ToList();
            }
            calls.ForEach(RemoveCall);
        }

        public bool IsEmpty()
        {
            lock (displayedCallsLock)
            {
                return displayedCalls.Count == 0;
            }
        }

        /// <summary>Passes every update of a displayed call to the given entry handler as well.</summary>
        protected void CallUpdateHandler(Fensatix.Interact.Phone.CallUpdateHandler handler)
        {
            entryUpdated += handler;
        }

        /// <summary>A displayed call changed: once it has ended, its entry leaves the display.</summary>
        protected void CallEndUpdate(object sender, Call call)
        {
            if (call.Ended)
            {
                RemoveCall(call);
            }
        }

        /// <summary>
        /// Tells the entries and the owner that a call of the display changed.
        /// </summary>
        protected void Updated(object sender, CallEntry entry, Call call)
        {
            entryUpdated?.Invoke(sender, call);
            int count;
            lock (displayedCallsLock)
            {
                count = displayedCalls.Count;
            }
            CallEntryCountChanged?.Invoke(this, count);
        }

        /// <summary>Removes a call from a worker thread, so the caller (often a call event) is not held up.</summary>
        protected void RemoveCallInNewThread(Call call)
        {
            ThreadPool.QueueUserWorkItem(state => RemoveCall(call));
        }

        protected void InvokeAction(Action action)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                Invoke(action);
                return;
            }
            action();
        }

        protected void BeginInvokeAction(Action action)
        {
            if (IsDisposed)
            {
                return;
            }
            if (IsHandleCreated)
            {
                BeginInvoke(action);
                return;
            }
            action();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            int count;
            lock (displayedCallsLock)
            {
                count = displayedCalls.Count;
            }
            CallEntryCountChanged?.Invoke(this, count);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int offset = addGrip ? GripHeight : 0;
            foreach (Control child in Controls.Cast<Control>().Where(c => c.Visible))
            {
                if (flowDirection == FlowDirection.LeftToRight || flowDirection == FlowDirection.RightToLeft)
                {
                    child.Location = new Point(offset, 0);
                    offset += child.Width;
                }
                else
                {
                    child.Location = new Point(0, offset + AutoScrollPosition.Y);
                    child.Width = ClientSize.Width;
                    offset += child.Height;
                }
            }
            base.OnLayout(levent);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (addGrip)
            {
                ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, 0, Width, GripHeight), Border3DStyle.Etched, Border3DSide.Bottom);
            }
        }

        private void OnEntryControlAdded(object sender, ControlEventArgs e)
        {
            e.Control.MouseClick += OnEntryMouseClick;
            e.Control.MouseEnter += OnEntryMouseEnter;
            PerformLayout();
        }

        private void OnEntryControlRemoved(object sender, ControlEventArgs e)
        {
            e.Control.MouseClick -= OnEntryMouseClick;
            e.Control.MouseEnter -= OnEntryMouseEnter;
            PerformLayout();
        }

        private void OnEntryMouseClick(object sender, MouseEventArgs e)
        {
            Click?.Invoke(sender, e);
        }

        private void OnEntryMouseEnter(object sender, EventArgs e)
        {
            EntryClick?.Invoke(sender, e);
        }
    }
}
