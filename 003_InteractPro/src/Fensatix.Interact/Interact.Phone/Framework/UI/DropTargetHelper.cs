using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Utility;
using Singletons;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Fensatix.Interact.UI.Framework
{
    /// <summary>
    /// Builds, shows and removes the drop target buttons on the contact containers during a drag
    /// and drop of a call. It also decides which call command a drop performs.
    /// </summary>
    public class DropTargetHelper : IDisposable
    {
        private readonly DropTargetContainerListManager listManager;

        private Call overCall;

        /// <summary>
        /// CallCmdUnassigned means no command was chosen from the keyboard.
        /// </summary>
        private CallCmdIndex commandToPerformOnDrop = CallCmdIndex.CallCmdUnassigned;

        /// <summary>
        /// Guards addedDropTargetContainers. Where both locks are taken, cancelShowSyncObject is
        /// taken first and syncObject second.
        /// </summary>
        private object syncObject = new object();
        public event EventHandler ShowTargets;
        public event EventHandler RemoveTargets;

        // Set while the feature targets still have to be shown for the current drag and drop.
        // It is set again when the drag and drop ends.
        private bool featureTargetsPending = true;

        private readonly Dictionary<DropTargetContainer, ContactDropTargets> addedDropTargetContainers =
            new Dictionary<DropTargetContainer, ContactDropTargets>();

        // Has nothing to do with visibility. This is the main button that the user sees and has
        // presentation features.
        private DropTargetContainer overTarget;
        public DropTargetContainer OverTarget
        {
            get { return overTarget; }
            private set
            {
                overTarget = value;
            }
        }

        // The phone used to determine which call operations are available.
        public Phone.Phone Phone
        {
            private get { return phone; }
            set { phone = value; }
        }
        private Phone.Phone phone;

        // Re-reads the key combination once the targets have been shown.
        readonly ThreadingTimerWrapper showTargetsTimer;
        /// <summary>
        /// Serialises showing, rebuilding and ending the targets, and guards featureTargetsPending
        /// and commandToPerformOnDrop changes.
        /// </summary>
        readonly object cancelShowSyncObject = new object();

        // Ends the drag and drop if it has not been ended in the meantime.
        readonly ThreadingTimerWrapper hideTargetsTimer;

        public enum Flow
        {
            Horizontal,
            Vertical,
        }

        // This controls whether the buttons flow from the center and expand horizontally, or if it flows along the
        // long axis of the target.
        public Flow FlowDirection { private get; set; }

        // If Animate is true, then the flow options are ignored and the buttons flow from the center out
        // in a circular form.
        public bool Animate { private get; set; }

        // The settings object for the keyboard and mouse settings.
        public KeyboardAndMouseConfigurationElement KeyboardAndMouseConfigurationElement { private get; set; }

        /// <summary>
        /// Signalled means no end is pending. Window_DragMayHaveEnded resets it and EndDragDrop
        /// sets it again, so it starts signalled.
        /// </summary>
        private ManualResetEvent manualResetEvent = new ManualResetEvent(true);

        [DllImport("user32.dll")]
        static extern ushort GetAsyncKeyState(int vKey);
        private static bool IsKeyDown(Keys key)
        {
            // The high bit of the result is set while the key is down, regardless of which
            // application has the focus.
            try
            {
                return (GetAsyncKeyState((int)key) & 0x8000) > 0;
            }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
            {
                // off Windows (Mono) there is no user32: the keys the application's windows saw go down and not up
                return Window.IsKeyDown(key);
            }
        }

        private const int dragInvocationDelayMilliseconds = 10000;
        /// <summary>
        /// Gives a drag that continues 50 ms to cancel the end before the targets are removed.
        /// </summary>
        private const int hideDragTargetsDelayMilliseconds = 50;
        private const int showDragTargetsDelayMilliseconds = 10;

        // Constructor.
        public DropTargetHelper(DropTargetContainerListManager listManager)
        {
            this.listManager = listManager;
            Phones.CallAdded += CnKCal_CalAdded;
            InteractForm.DragQueryResponseCompleted += InteractForm_DragQueryResponseCompleted;
            Window.DragMayHaveEnded += Window_DragMayHaveEnded;

            // Prep both timers.
            showTargetsTimer = new ThreadingTimerWrapper(ShowTargetsCallback, "DropTargetHelper.ShowTargets");
            // Both timers are one-shot. Each Change call with Timeout.Infinite arms them for a
            // single callback.
            hideTargetsTimer = new ThreadingTimerWrapper(HideTargetsCallback, "DropTargetHelper.HideTargets");
        }

        // Maps ContactDropTargets.DropTargetType to a CallCmdIndex.
        private static readonly Dictionary<ContactDropTargets.DropTargetType, CallCmdIndex> dropTargetTypeToCallCmdIndex =
            new Dictionary<ContactDropTargets.DropTargetType, CallCmdIndex>
            {
                { ContactDropTargets.DropTargetType.callRetrieve,       CallCmdIndex.CallCmdRetrieve },
                { ContactDropTargets.DropTargetType.callWhisper,        CallCmdIndex.CallCmdWhisper },
                { ContactDropTargets.DropTargetType.callConference,     CallCmdIndex.CallCmdConferenceSwitch },
                { ContactDropTargets.DropTargetType.callRecord,         CallCmdIndex.CallCmdRecord },
                { ContactDropTargets.DropTargetType.callMonitor,        CallCmdIndex.CallCmdMonitor },
                { ContactDropTargets.DropTargetType.callSwap,           CallCmdIndex.CallCmdSwap }
            };

        // Returns, for the given container, the corresponding CallCmdIndex value.
        public CallCmdIndex GetDragDropCallCommand(DropTargetContainer container)
        {
            ContactDropTargets value;

            lock (syncObject)
            {
                if (!addedDropTargetContainers.TryGetValue(container, out value))
                {
                    return CallCmdIndex.CallCmdUnassigned;
                }
            }

            CallCmdIndex index;
            // A button type outside the map gives CallCmdUnassigned.
            if (!dropTargetTypeToCallCmdIndex.TryGetValue(value.Over, out index))
            {
                return CallCmdIndex.CallCmdUnassigned;
            }

            return index;
        }

        // Given the list, returns a list that only includes targets that are still being considered an appropriate option.
        public List<T> FilterList<T>(IReadOnlyList<T> list) where T : DropTargetContainer
        {
            lock (syncObject)
            {
                // With no targets built, the whole list is copied. During a drag, only containers
                // whose targets exist and are visible remain.
                return addedDropTargetContainers.Any() ? list.Where(container => CallShouldBeShown(container)).ToList() : list.ToList();
            }
        }

        // Something called out to us that the origin cursor is now over the container.
        public void UpdateOverTarget(DragEventArgs e, DropTargetContainer target)
        {
            // Compared by reference. A move onto a new target sends leave to the old one and enter
            // to the new one, and staying on a target sends drag over.
            if (target != OverTarget)
            {
                // The old target should get its fading behind animation.
                UpdateFadingStates(OverTarget, false, e);

                // The new target should get its fading forward animation.
                UpdateFadingStates(target, true, e);
            }
            else if (target != null)
            {
                target.DoDragOver(e);
            }

            OverTarget = target;
        }

        // Lets the target enter or leave its fading state.
        private void UpdateFadingStates(DropTargetContainer container, bool EnterState, DragEventArgs e)
        {
            if (EnterState)
            {
                if (container != null)
                    container.DoDragEnter(e);
            }
            else
            {
                if (container != null)
                    container.DoDragLeave();
            }
        }

        // The container a drop lands on, while the cursor is over one.
        public DropTargetContainer DropTarget { get; private set; }

        // The cursor is over the container (or over none): it becomes the drop target and the target the cursor is over.
        public void SetDropTarget(DragEventArgs e, DropTargetContainer target)
        {
            DropTarget = target;
            UpdateOverTarget(e, target);
        }

        // The drop was handled: no container is the drop target any more.
        public void ClearDropTarget()
        {
            DropTarget = null;
            // Also sends drag leave to the target the cursor was over.
            HideDragImage();
        }

        // The dragged image left the list: the target it was over leaves its fading state.
        public void HideDragImage()
        {
            DoDragLeave();
            OverTarget = null;
        }

        // The command of a drop on the container: the one chosen from the keyboard, else that of the button under the cursor.
        public CallCmdIndex GetCallCommandIndex(DropTargetContainer container)
        {
            // A command chosen from the keyboard wins over the button under the cursor. With a
            // null container the result may be CallCmdUnassigned.
            if (commandToPerformOnDrop != CallCmdIndex.CallCmdUnassigned || container == null)
            {
                return commandToPerformOnDrop;
            }
            return GetDragDropCallCommand(container);
        }

        // Something called out to us that the original cursor is no longer over the container.
        public void DoDragLeave()
        {
            var target = OverTarget;

            if (target != null)
            {
                target.DoDragLeave();
            }
        }

        public void Dispose()
        {
            bool endPending;

            lock (cancelShowSyncObject)
            {
                // Waits up to 250 ms for a pending end. If it is still reset afterwards, the
                // targets are removed here before the timers go away.
                endPending = manualResetEvent.WaitOne(250) == false;
            }

            if (endPending)
            {
                // Dispose() was called while a drag and drop was still in progress. Remove drop targets.
                EndDragDrop();
            }

            if (showTargetsTimer != null)
            {
                showTargetsTimer.Dispose();
            }

            if (hideTargetsTimer != null)
            {
                hideTargetsTimer.Dispose();
            }

            // Unsubscribed last, after any pending end has run.
            Phones.CallAdded -= CnKCal_CalAdded;
            Window.DragMayHaveEnded -= Window_DragMayHaveEnded;
            InteractForm.DragQueryResponseCompleted -= InteractForm_DragQueryResponseCompleted;
        }

        #region Phone Model Event Handlers

        private void CnKCal_CalAdded(object sender, CallEntry e)
        {
            CnKCal_Changed(e.Call);
        }

        // Should someone call the phone model, update the call and the targets.
        private void CnKCal_Changed(Call cal)
        {
            // Blocks until a pending end of the previous drag and drop has run. Otherwise the new
            // targets would be built and then destroyed by that end. It waits outside the lock
            // because EndDragDrop needs cancelShowSyncObject before it sets the event.
            manualResetEvent.WaitOne();
            bool targetsShown;
            lock (cancelShowSyncObject)
            {
                overCall = cal;
                // Refreshed before the keys and the targets are read, so both use the current
                // settings.
                KeyboardAndMouseConfigurationElement.Refresh();
                ContactDropTargets.StartDragDropOperation(KeyboardAndMouseConfigurationElement);

                targetsShown = PossiblyDisplayTargets();
            }

            // The list shows the targets once the lock is released, as at the end of a drag.
            if (targetsShown)
            {
                // Updated outside the lock, as at the end of a drag.
                listManager.UpdateList();
            }
        }

        private bool PossiblyDisplayTargets()
        {
            // The suppress key shows no targets at all. ShowTargets is not raised and the list is
            // not updated.
            if (IsSuppressKeyDown())
            {
                return false;
            }

            // The command must be known before the targets are built, because GetTypesInOrder
            // passes it as ForceOperation.
            GetCommandForKeyCombination();
            PossiblyAddTargets();

            // With the feature key down, the feature targets are shown at once instead of waiting
            // for DragQueryResponseCompleted.
            if (IsFeatureKeyDown())
            {
                ShowFeatureTargetsOnce();
            }

            // One-shot: the keys are read once more 10 ms after showing, which catches a key
            // pressed just after the drag started.
            showTargetsTimer.Change(showDragTargetsDelayMilliseconds, Timeout.Infinite);

            ShowTargets?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private void InteractForm_DragQueryResponseCompleted(object sender, EventArgs e)
        {
            lock (cancelShowSyncObject)
            {
                ShowFeatureTargetsOnce();
            }
        }

        // Shows the feature targets only once per drag and drop.
        private void ShowFeatureTargetsOnce()
        {
            // Both callers hold cancelShowSyncObject, so the check and the clearing cannot
            // interleave. EndDragDrop sets the flag again under the same lock.
            if (!featureTargetsPending)
            {
                return;
            }

            featureTargetsPending = false;

            lock (syncObject)
            {
                foreach (var contactDropTargets in addedDropTargetContainers.Values)
                {
                    contactDropTargets.OnAddedToControl();
                }
            }
        }

        private void PossiblyAddTargets()
        {
            lock (syncObject)
            {
                // Possibly add the targets to this control.
                if (addedDropTargetContainers.Any())
                {
                    return;
                }

                // We must add the targets to the control.
                foreach (var target in listManager.GetDropTargetContainers())
                {
                    var dt = new ContactDropTargets(target, GetTypesInOrder(target, overCall), KeyboardAndMouseConfigurationElement);

                    dt.FlowDirection = FlowDirection;
                    dt.Animate = Animate;

                    // A container listed twice by the list manager makes Dictionary.Add throw
                    // ArgumentException.
                    addedDropTargetContainers.Add(target, dt);
                }
            }
        }

        // Returns the targets that are available for the given target and call, in display order.
        private ContactDropTargets.DropTargetType[] GetTypesInOrder(ContactCallOperationTarget buttonThatWasClicked, Call cal)
        {
            var helper = new ContactCallAvailability(buttonThatWasClicked, Phone, cal);
            helper.ForceOperation = commandToPerformOnDrop;
            helper.ShowFeatureTargetButtons = KeyboardAndMouseConfigurationElement.ShowFeatureButtonTargets;

            // The order of the checks below is the display order. With no operation available the
            // array is empty.
            var result = new List<ContactDropTargets.DropTargetType>();
            if (helper.CanRetrieveCall())
            {
                result.Add(ContactDropTargets.DropTargetType.callRetrieve);
            }
            if (helper.CanWhisper())
            {
                result.Add(ContactDropTargets.DropTargetType.callWhisper);
            }
            if (helper.CanConference())
            {
                result.Add(ContactDropTargets.DropTargetType.callConference);
            }
            if (helper.CanRecordCall())
            {
                result.Add(ContactDropTargets.DropTargetType.callRecord);
            }
            if (helper.CanMonitor())
            {
                result.Add(ContactDropTargets.DropTargetType.callMonitor);
            }
            if (helper.CanSwapCalls())
            {
                result.Add(ContactDropTargets.DropTargetType.callSwap);
            }
            return result.ToArray();
        }

        // The drag and drop may have ended: wait a moment and end it unless it already was.
        private void Window_DragMayHaveEnded(object sender, EventArgs e)
        {
            lock (cancelShowSyncObject)
            {
                // Reset before the timer starts, so a call added in the next 50 ms waits in
                // CnKCal_Changed until the end has run.
                manualResetEvent.Reset();
                hideTargetsTimer.Change(hideDragTargetsDelayMilliseconds, Timeout.Infinite);
            }
        }
        #endregion Phone Model Event Handlers

        // Fires when the drag and drop may have ended. Ends it if that has not happened yet.
        private void HideTargetsCallback(object state)
        {
            bool endPending;

            lock (cancelShowSyncObject)
            {
                // A one-millisecond wait only reads the state: still reset means EndDragDrop has
                // not run since the drag may have ended.
                endPending = manualResetEvent.WaitOne(1) == false;
            }

            if (endPending)
            {
                EndDragDrop();
            }
        }

        #region Drag Drop / Event Handlers

        // Remove all drag drop targets, regardless of what was created.
        public void EndDragDrop()
        {
            bool targetsShown;

            lock (cancelShowSyncObject)
            {
                // Stops a queued key re-read so it cannot rebuild targets after they are removed.
                showTargetsTimer.Change(Timeout.Infinite, Timeout.Infinite);

                // Read before the dictionary is cleared, so the list updates only when targets
                // were actually shown.
                targetsShown = addedDropTargetContainers.Any();
                DestroyAddedDropTargets();
                commandToPerformOnDrop = CallCmdIndex.CallCmdUnassigned;
                // The keys remembered for the fallback key check are dropped, so the next drag
                // does not see keys from this one.
                Window.ForgetKeys();

                featureTargetsPending = true;
            }

            // The list shows the targets' removal; with none shown it stays as it is.
            if (targetsShown)
            {
                listManager.UpdateList();
            }

            RemoveTargets?.Invoke(this, EventArgs.Empty);

            // Set last, after the targets are removed and RemoveTargets was raised, so a waiting
            // CnKCal_Changed starts from an empty dictionary.
            manualResetEvent.Set();
        }

        // Destroys all instances of ContactDropTargets from the control.
        private void DestroyAddedDropTargets()
        {
            lock (syncObject)
            {
                foreach (var contactDropTargets in addedDropTargetContainers.Values)
                {
                    contactDropTargets.Dispose();
                }
                addedDropTargetContainers.Clear();
            }
        }

        // Rebuilds the targets if the key combination has changed.
        private void ShowTargetsCallback(object state)
        {
            lock (cancelShowSyncObject)
            {
                // The drag and drop has ended once its targets were removed.
                if (!addedDropTargetContainers.Any())
                {
                    return;
                }

                var previousCommand = commandToPerformOnDrop;

                // With an unchanged command the targets stay. A new command rebuilds them, because
                // the command decides which types are offered.
                GetCommandForKeyCombination();
                if (previousCommand == commandToPerformOnDrop)
                {
                    return;
                }

                DestroyAddedDropTargets();
                PossiblyAddTargets();
            }

            // The list shows the rebuilt targets once the lock is released.
            listManager.UpdateList();
        }

        // Returns whether targets were created for the container and are visible.
        private bool CallShouldBeShown(DropTargetContainer subject)
        {
            ContactDropTargets contactDropTargets;
            // Called only with syncObject held, from FilterList.
            return addedDropTargetContainers.TryGetValue(subject, out contactDropTargets) && contactDropTargets.Visible;
        }

        // Determines the command to perform on drop from the keys that are held down.
        private void GetCommandForKeyCombination()
        {
            // While the feature key is down the previous command is kept, not cleared.
            if (IsFeatureKeyDown())
            {
                return;
            }

            // When several keys are held, conference wins over whisper, whisper over monitor, and
            // monitor over record.
            if (IsKeyDown(KeyboardAndMouseConfigurationElement.ConferenceKey))
            {
                commandToPerformOnDrop = CallCmdIndex.CallCmdConferenceSwitch;
            }
            else if (IsKeyDown(KeyboardAndMouseConfigurationElement.WhisperKey))
            {
                commandToPerformOnDrop = CallCmdIndex.CallCmdWhisper;
            }
            else if (IsKeyDown(KeyboardAndMouseConfigurationElement.MonitorKey))
            {
                commandToPerformOnDrop = CallCmdIndex.CallCmdMonitor;
            }
            else if (IsKeyDown(KeyboardAndMouseConfigurationElement.RecordKey))
            {
                commandToPerformOnDrop = CallCmdIndex.CallCmdRecord;
            }
            else
            {
                commandToPerformOnDrop = CallCmdIndex.CallCmdUnassigned;
            }

            if (commandToPerformOnDrop != CallCmdIndex.CallCmdUnassigned)
            {
                Logger.Instance.Log("Drop command selected from the keyboard", () => true, 1);
            }
        }

        private bool IsFeatureKeyDown()
        {
            if (KeyboardAndMouseConfigurationElement.ShowFeatureButtonTargets)
            {
                // Control is the feature key and Shift the suppress key, but only when feature
                // button targets are enabled. Otherwise neither counts.
                return IsKeyDown(Keys.ControlKey);
            }

            return false;
        }

        private bool IsSuppressKeyDown()
        {
            if (KeyboardAndMouseConfigurationElement.ShowFeatureButtonTargets)
            {
                return IsKeyDown(Keys.ShiftKey);
            }

            return false;
        }
        #endregion Drag Drop / Event Handlers
    }
}
