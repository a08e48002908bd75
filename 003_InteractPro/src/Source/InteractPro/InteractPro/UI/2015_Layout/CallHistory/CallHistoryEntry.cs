/*
 * Shows one call-history row in a scroll panel by wrapping a HistoriedCall and lending it a
 * CallHistoryEntryControl between CreateNewControl and DisposeControlInternal. CreateNewControl
 * takes a control from a static pool shared by every entry, or builds a new one if the pool is
 * empty. It then hooks the control's size event and replays any stored drop targets and search
 * matches. DisposeControlInternal unhooks the control and returns it to the pool. Call-operation
 * members answer from the wrapped call and expose its one phone number as the only number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Extensions;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
    public class CallHistoryEntry : ClickPanelScrollPanelItem, DropTargetContainer, ContactCallOperationTarget
    {
        private CallHistoryEntryControl m_control;
        private ContactDropTargets m_dropTargets;
        private List<SearchResultInfo> m_matches;
        private readonly HistoriedCall m_Call;
        private SuperTooltip m_toolTip;

        public CallHistoryEntry(HistoriedCall call) : base(171, 66)
        {
            m_Call = call;
        }
        /// <summary>
        /// Static, so a control recycled by one entry can be handed to any other entry; all pool
        /// access goes through the pool's lock.
        /// </summary>
        private static readonly CallHistoryControlPool s_controlPool = new CallHistoryControlPool();
        internal HistoriedCall Call { get { return m_Call; } }
        public bool IsSpeedDial { get { return m_Call.IsSpeedDial; } }
        public bool SystemCall { get { return m_Call.SystemCall; } }
        internal string PrimaryNumber { get { return m_Call.PhoneNumber; } }
        /// <summary>
        /// True if any of four conditions holds, so a call with only MissedToVoicemail set still
        /// counts as missed.
        /// </summary>
        public bool WasMissedCall { get { return m_Call.WasMissedCall || m_Call.MissedToVoicemail || m_Call.UnansweredCall ||  m_Call.CallsetState == CallsetState.Unanswered; } }
        internal HistoriedCall CurrentPointOnCall { get { return m_Call; } }
        public bool Missed { get { return WasMissedCall; } }
        public SuperTooltip ToolTip { private get { return m_toolTip; } set { m_toolTip = value; } }

        /// <summary>
        /// Fires when size of history entry changed
        /// </summary>
        public event EventHandler SizeChanged;
        private void OnControlSizeChanged(object sender, EventArgs eventArgs)
        {
            // Re-raised with the control as sender, so subscribers only hear size changes while a
            // control is attached.
            SizeChanged?.Invoke(sender, eventArgs);
        }

        /// <summary>
        /// Keeps Call Information synced to its control
        /// </summary>
        /// <param name="call"></param>
        internal void UpdateCall(HistoriedCall call)
        {
            // m_Call is readonly, so new data reaches it through Update on the same instance; the
            // avatar reloads only while a control exists.
            m_Call.Update(call);
            m_control?.LoadAvatarAsync(m_Call);
        }

        protected override Control CreateNewControl()
        {
            // The request always passes id -1, so a pooled control whose ControlId is -1 is
            // preferred over the most recently recycled one.
            m_control = s_controlPool.Get(this, -1) ?? new CallHistoryEntryControl(this);
            m_control.SizeChanged += OnControlSizeChanged;
            // Drop targets and matches set while no control existed are applied here, so the fresh
            // or reused control matches the entry's state.
            if (m_dropTargets != null) m_control.AddDropTargets(m_dropTargets);
            if (m_matches != null) m_control.HighlightSearchMatches(m_matches);
            return m_control;
        }

        protected override void DisposeControlInternal()
        {
            // Unhooked before recycling, so the control does not keep raising this entry's
            // SizeChanged once another entry takes it.
            m_control.SizeChanged -= OnControlSizeChanged;
            s_controlPool.Recycle(m_control);
            // Clearing the field turns every m_control?. forward into a no-op until the next
            // CreateNewControl.
            m_control = null;
        }
        /// <summary>
        /// Builds a new wrapper on each read, holding only PrimaryNumber.
        /// </summary>
        public ReadonlyContactPhoneNumberData DefaultNumber { get { return new SinglePhoneNumberData(PrimaryNumber); } }
        public bool IsBluetoothCallAllowed { get { return true; } }
        public bool IsIntercomAllowed { get { return false; } }
        public bool SupportsVmXferCmd { get { return m_Call.SupportsXfrDirCmd; } }
        public bool Parkable { get { return m_Call.CanParkCall; } }
        public List<string> Numbers { get { return new List<string>() {PrimaryNumber}; } }
        public bool SystemParkable { get { return false; } }
        public bool ParkableToSelf { get { return false; } }
        public Control DropTargetContainerControl { get { return m_control;} }
        public bool AllowsTransfer(Call call)
        {
            if (call == null) return false;
            // Example: a transferable call on the same line with a different CallId returns true;
            // the same CallId or another line returns false.
            if (call.CanTransfer && call.LineId == m_Call.LineId)
            {
                return call.CallId != m_Call.CallId;
            }
            return false;
        }
        public void AddDropTargets(ContactDropTargets targets)
        {
            m_dropTargets = targets;
            m_control?.AddDropTargets(m_dropTargets);
        }
        public void RemoveDropTargets(ContactDropTargets targets)
        {
            // A mismatch is only logged; the stored targets are cleared either way.
            if (m_dropTargets != targets) Trace.Instance.WriteError(Strings.CallHistoryDropTargetMismatch);
            m_dropTargets = null;
            m_control?.RemoveDropTargets(m_dropTargets);
        }
        public void DoDragOver(DragEventArgs dragEventArgs)
        {
            m_control?.DoDragOver(dragEventArgs);
        }
        public void DoDragEnter(DragEventArgs dragEventArgs)
        {
            m_control?.DoDragEnter(dragEventArgs);
        }
        public void DoDragLeave()
        {
            m_control?.DoDragLeave();
        }
        public void HighlightSearchMatches(IReadOnlyList<SearchResultInfo> matches)
        {
            // The copy survives control disposal so CreateNewControl can replay it; a null
            // argument makes ToList throw.
            m_matches = matches.ToList();
            m_control?.HighlightSearchMatches(matches);
        }
        public void ClearSearchMatches()
        {
            // Leaves an empty list rather than null, so a later control is given an empty match
            // set.
            m_matches?.Clear();
            m_control?.ClearSearchMatches();
        }


        /// <summary>
        /// reusable pool of CallHistoryEntryControls for paint performance.
        /// </summary>
        private class CallHistoryControlPool : IDisposable
        {
            private readonly List<CallHistoryEntryControl> m_controls = new List<CallHistoryEntryControl>();
            private readonly object m_locked = new object();

            /// <summary>
            /// Return a control to reuse. If an unused control given the ControlId exists, it will be reused, otherwise the
            /// last pooled control is reused. Returns null when the pool is empty.
            /// </summary>
            /// <param name="call"></param>
            /// <param name="controlId"></param>
            /// <returns></returns>
            public CallHistoryEntryControl Get(CallHistoryEntry call, int controlId)
            {
                lock (m_locked)
                {
                    // Null tells CreateNewControl to construct a new control.
                    if (!m_controls.Any()) return null;
                    // Example: with three pooled controls and none having ControlId -1, the last
                    // one added is taken.
                    var control = m_controls.FirstOrDefault(cntl => cntl.ControlId == controlId) ?? m_controls.Last();
                    // ReSharper disable once UnusedVariable
                    var rm = m_controls.Remove(control);
                    // The caller receives whatever Repurpose returns for the requesting entry.
                    return control.Repurpose(call);
                }
            }

            public void Recycle(CallHistoryEntryControl control)
            {
                lock (m_locked)
                {
                    // No duplicate check, so the pool grows by one for each control disposed by an
                    // entry.
                    m_controls.Add(control);
                }
            }

            public void Dispose()
            {
                lock (m_locked)
                {
                    // Only controls currently in the pool are disposed; controls lent to entries
                    // are not tracked here.
                    foreach (var control in m_controls)
                    {
                        control.Dispose();
                    }
                    m_controls.Clear();
                }
            }
        }

        /// <summary>
        /// Presents a single bare number: the label, original number, speed-dial destination and
        /// text type are all empty strings.
        /// </summary>
        private class SinglePhoneNumberData : ReadonlyContactPhoneNumberData, CommonPhoneNumberFormat
        {
            private readonly PhoneNumberType m_type;
            private readonly string m_phone;
            public SinglePhoneNumberData(string phone)
            {
                m_phone = phone;
            }
            public PhoneNumberType Type { get { return m_type; } }
            public string Label { get { return string.Empty; } }
            public string PhoneNumber { get { return m_phone; } }
            public string OriginalNumber { get { return string.Empty; } }
            public string SpeedDialDestination { get { return string.Empty; } }
            public string TextType { get { return string.Empty; } }
        }
    }
}
