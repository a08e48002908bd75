/*
 * Shows calls in a DotNetBar balloon window, with one LiteCallEntry control per call stacked
 * top-down in a FlowLayoutPanel. For the primary phone it also shows a top bar with a missed-call
 * and voicemail summary, and blinks the taskbar button using a progress-state overlay. Call events
 * and phone count events update the shared DisplayedCalls dictionary and the counters.
 * TaskBarIndicatorStates then recomputes a display mode and alert level from them and restarts the
 * blink timer. Configuration changes rerun ConfigurationUpdated, and UI work from other threads is
 * marshalled through InvokeIfRequired.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Utility;

using Microsoft.WindowsAPICodePack.Taskbar;
using WingUIManager = Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager;

using IPCInterface;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Class for displaying call events in a balloon control.
    /// </summary>
    public class LiteCallDisplayMgr : Balloon
    {
        const int ShadowAlpha = 80;

        const double ActionThreshold = 0.05;

        #region ActiveCallHandler
        /// <summary>
        /// Update handler for showing/hiding active call panel
        /// </summary>
        public ActiveCallHandler ActiveCallUpdate;
        #endregion

        #region Fields
        /// <summary>
        /// Created only for the primary phone; TaskBarIndicatorStates returns early for other phone
        /// types, so the timer is only started where it exists.
        /// </summary>
        private readonly ThreadingTimerWrapper m_Timer;

        /// <summary>
        /// Timeout for active call balloon and notifications
        /// </summary>
        private int m_Timeout;

        /// <summary>
        /// Opacity of notifications, overall
        /// </summary>
        private double m_DisplayOpacity;

        /// <summary>
        /// Get/set if timeout is supported.
        /// </summary>
        private bool m_TimerSupported;

        /// <summary>
        /// Is balloon shown by the user
        /// </summary>
        private bool m_UserShown;

        /// <summary>
        /// Whether the balloon closes itself after the timeout
        /// </summary>
        private bool m_AutoHide;

        /// <summary>
        /// Is UserShown
        /// </summary>
        private bool UserShown { get { return m_UserShown; } set { m_UserShown = value; } }

        /// <summary>
        /// Container of calls currently on display
        /// </summary>
        private Dictionary<CallID, LiteCallEntry> m_DisplayedCalls;

        /// <summary>
        /// Protected Container of calls currently on display
        /// </summary>
        protected Dictionary<CallID, LiteCallEntry> DisplayedCalls { get { return m_DisplayedCalls; } set { m_DisplayedCalls = value; } }

        /// <summary>
        /// Notification Location for the display
        /// </summary>
        private DisplayLocation m_NotificationDisplayLocation;

        /// <summary>
        /// Get/set the current notification location
        /// </summary>
        internal DisplayLocation Placement { get { return m_NotificationDisplayLocation; } set { DisplayLocationDecider(value); } }

        /// <summary>
        /// Internal container for all entries.
        /// </summary>
        private FlowLayoutPanel m_DisplayContainer;

        private readonly BaseFramework m_BaseFramework;

        /// <summary>
        /// Supplies placement, timeout, opacity and notification period; its ChangesApplied event
        /// reruns ConfigurationUpdated.
        /// </summary>
        private readonly NotificationConfigurationElement m_Config;

        /// <summary>
        /// When true, m_AutoHide is forced off, so the balloon never auto-closes while the
        /// application is hidden.
        /// </summary>
        private bool m_ApplicationHidden;
        private PhoneType m_PhoneType;

        /// <summary>
        /// The phone type whose notification settings the window follows: the phone's own, which the options window writes.
        /// </summary>
        private PhoneType SettingsPhoneType => m_BaseFramework.Phone?.PhoneType ?? m_PhoneType;

        /// <summary>
        /// Set to true in DoAddCall and never reset here; missed calls are only added to
        /// m_State_CallCount once it is set.
        /// </summary>
        private bool m_bAtLeastOneCall = false;

        /// <summary>
        /// Last WindowState seen by the Resize handler, so it only reacts to actual state changes
        /// such as a restore from minimized.
        /// </summary>
        private FormWindowState m_lastWindowState;

        private TableLayoutPanel m_TopBar;
        private Button m_NotificationClose;

        /// <summary>
        /// Background captured at the end of Layout, restored whenever the blink turns off or no
        /// alert applies.
        /// </summary>
        private Color m_SaveBackgroundColor = Color.Empty;
        /// <summary>
        /// Background used while the blink is on; TaskBarIndicatorStates picks green, yellow or red
        /// from the alert level.
        /// </summary>
        private Color m_currentOverrideColor = ThemeSupport.FensatixGreen;

        /// <summary>
        /// Caption colour used when the background shows the override colour.
        /// </summary>
        private static readonly Color DarkShadeColorDefault = Color.FromArgb(30, 30, 30);

        /// <summary>
        /// Hidden means no indicator, Full blinks every 500 ms and Compact every 1000 ms (see
        /// TaskBarIndicatorStates).
        /// </summary>
        private enum DisplayMode : int
        {
            Hidden = 0,
            Compact = 1,
            Full = 2,
        }

        /// <summary>
        /// Maps to the taskbar progress state in WingUIManager_TrayIconsOverlayed: Normal, Paused
        /// or Error; None leaves the button without progress.
        /// </summary>
        private enum AlertLevel : int
        {
            None = 0,
            Normal = 1,
            Warning = 2,
            Critical = 3,
        }

        private DisplayMode m_DisplayMode = DisplayMode.Hidden;
        private AlertLevel m_AlertLevel = AlertLevel.None;

        /// <summary>
        /// Flipped on every timer tick, so successive ticks alternate the indicator on and off.
        /// </summary>
        private bool m_IndicatorOn;

        /// <summary>
        /// Last total missed-call count reported by the phone; used to compute the change on the
        /// next report.
        /// </summary>
        private int m_State_MissedCalls = 0;
        /// <summary>
        /// Missed calls counted since the last reset; cleared by ResetMissedCounts or when the
        /// phone reports zero missed calls.
        /// </summary>
        private int m_State_CallCount = 0;
        /// <summary>
        /// Last new-message count reported by the phone, seeded in the constructor.
        /// </summary>
        private int m_VoicemailCount;
        /// <summary>
        /// New voicemails counted since the last reset, never allowed below zero.
        /// </summary>
        private int m_State_VoicemailCount = 0;
        /// <summary>
        /// When set, the voicemail part of the summary uses the pending-message text instead of the
        /// count.
        /// </summary>
        private bool m_ActiveVoicemailPending;
        #endregion

        #region Constructor
        /// <summary>
        /// Construct a call balloon and show it.
        /// </summary>
        /// <param name="_baseFramework">The applications base framework</param>
        /// <param name="config">NotificationConfiguration</param>
        /// <param name="_phoneType"></param>
        public LiteCallDisplayMgr(BaseFramework _baseFramework, NotificationConfigurationElement config, PhoneType _phoneType)
        {
            m_SaveBackgroundColor = Color.Empty;

            m_BaseFramework = _baseFramework;
            m_Config = config;
            m_PhoneType = _phoneType;

            // Runs before Layout and before DisplayedCalls exists; CheckUpdateBalloonVisibility
            // tolerates the null dictionary for this reason.
            ConfigurationUpdated();
            Layout();
            Appearance();

            DisplayedCalls = new Dictionary<CallID, LiteCallEntry>();

            this.TimerSupported = true;

            // Only the primary phone gets the taskbar presence, blink timer, top bar handlers and
            // missed-call and voicemail tracking.
            if (m_PhoneType == PhoneType.Primary)
            {
                // Created with Infinite due time and period, so it stays idle until
                // TaskBarIndicatorStates calls Change.
                this.m_Timer = new ThreadingTimerWrapper(NotificationTimerCallback, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite, global::App.Strings.ReadString(73649));

                // Configuration
                this.ShowInTaskbar = true;
                this.Icon = UIResource.Interact_Tray;
                this.Text = "";
                this.AutoClose = false;

                this.CloseButtonClick += new EventHandler(Balloon_CloseButtonClick);
                this.Resize += new EventHandler(LiteCallDisplayMgr_Resize);

                m_BaseFramework.Phone.MissedCallUpdate += new EventHandler<int>(Phone_MissedCallUpdate);
                // Seeding the count means the first VoicemailCountUpdate only counts messages that
                // arrived after construction.
                m_VoicemailCount = m_BaseFramework.Phone.NewMessagesCount;

                m_BaseFramework.Phone.VoicemailCountUpdate += new Fensatix.Interact.Phone.Phone.VoicemailCountUpdateHandler(Phone_VoicemailCountUpdate);

                this.PaintCaptionText += new CustomPaintEventHandler(Balloon_PaintCaptionText);
                this.PaintText += new CustomPaintEventHandler(Balloon_PaintText);
            }

            // Handle reconfiguration
            m_Config.ChangesApplied += new EventHandler(OnConfigurationUpdated);
        }
        #endregion
        #region Accessors

        /// <summary>
        /// Length of time in milliseconds to keep the balloon displayed.
        /// </summary>
        public int Timeout { get { return m_Timeout; } set { m_Timeout = value; } }
        /// <summary>
        /// Opacity (0 to 1) of notification balloons.
        /// </summary>
        public double DisplayOpacity { get { return m_DisplayOpacity; } set { m_DisplayOpacity = value; } }
        /// <summary>
        /// Get/set if timeout is supported.
        /// </summary>
        public bool TimerSupported { get { return m_TimerSupported; } set { m_TimerSupported = value; } }

        /// <summary>
        /// Whether there is anything for the balloon to show.
        /// </summary>
        internal bool CanDisplay { get { return (DisplayedCalls.Values.Count > 0) || (m_State_CallCount > 0) || (m_State_VoicemailCount > 0); } }

        #endregion
        #region Overridden Properties
        /// <summary>
        /// Gets if the form should show without activating it. Adds
        /// no activate flag.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
        /// <summary>
        /// Gets create params used for CreateWindowEx call.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams createParams = base.CreateParams;
                // Ex style WS_EX_NOACTIVATE to make sure that
                // we don't get any activation when showing
                createParams.ExStyle = createParams.ExStyle | 0x8000000;
                
                return createParams;
            }
        }
        #endregion

        public bool ApplicationHidden
        {
            private get { return m_ApplicationHidden; }
            set
            {
                // Skips the reconfiguration when the value is unchanged; otherwise the new value
                // changes m_AutoHide through ConfigurationUpdated.
                if (m_ApplicationHidden == value)
                {
                    return;
                }
                m_ApplicationHidden = value;
                ConfigurationUpdated();
            }
        }
        public bool atLeastOneCall
        {
            get { return m_bAtLeastOneCall; }
            private set { m_bAtLeastOneCall = value; }
        }
        #region Event Handlers
        private void LiteCallDisplayMgr_Resize(object sender, EventArgs e)
        {
            // Resize also fires on ordinary size changes; only a change of window state is
            // handled.
            if (WindowState == m_lastWindowState)
            {
                return;
            }

            m_lastWindowState = WindowState;
            // Restoring from minimized refits the form to its entries and moves it back to the
            // configured corner.
            if (WindowState == FormWindowState.Normal)
            {
                ResizeFormToContent();
            }
        }

        private void Balloon_PaintCaptionText(object sender, CustomPaintEventArgs e)
        {
            Font captionFont = CaptionFont;
            Color captionColor = CaptionColor;
            string captionText = CaptionText;
            Rectangle rectPaint = e.PaintRectangle;
            StringAlignment HAlign = StringAlignment.Near;

            // An empty caption draws nothing.
            if (captionText != "")
            {
                if (!rectPaint.IsEmpty)
                {
                    DevComponents.DotNetBar.eTextFormat fmt = eTextFormat.EndEllipsis;
                    // HAlign is fixed at Near, so only the EndEllipsis flag is applied.
                    if (HAlign == StringAlignment.Center)
                        fmt |= eTextFormat.HorizontalCenter;
                    else if (HAlign == StringAlignment.Far)
                        fmt |= eTextFormat.Right;

                    Font f = captionFont;
                    if (f == null)
                        f = this.Font;

                    // The background equals the override colour while the blink is on, so the
                    // caption switches to the dark colour. A light copy is drawn first, offset by
                    // one pixel, beneath it.
                    if (this.BackColor == m_currentOverrideColor)
                    {
                        captionColor = DarkShadeColorDefault;

                        Rectangle rectangle = rectPaint;
                        rectangle.X += 1;
                        rectangle.Y += 1;

                        Color c = Color.FromArgb(180, 220, 180);
                        TextDrawing.DrawString(e.Graphics, captionText, f, c, rectangle, fmt);
                    }

                    TextDrawing.DrawString(e.Graphics, captionText, f, captionColor, rectPaint, fmt);
                }
            }
        }

        private void Balloon_PaintText(object sender, CustomPaintEventArgs e)
        {
            return;
        }

        private void OnConfigurationUpdated(object sender, System.EventArgs e)
        {
            ConfigurationUpdated();
        }

        private void ConfigurationUpdated()
        {
            // Setting Placement only moves the window when the location actually changes, and the
            // move is delayed.
            Placement = m_Config.DisplayLocation;
            Timeout = m_Config.GetPeriodSeconds(SettingsPhoneType);
            DisplayOpacity = ((double)(m_Config.Opacity) / 100.0);

            // Auto-hide applies only when the application is not hidden and the notification
            // period for the phone type is Nowhere.
            m_AutoHide = (ApplicationHidden) ? false : m_Config.GetNotificationPeriod(SettingsPhoneType) == NotificationSetting.Nowhere;
            // Config opacity is a percentage, so 80 gives 0.8.
            this.Opacity = DisplayOpacity;
            CheckUpdateBalloonVisibility();
        }

        /// <summary>
        /// Check and update balloon visability depending on configuration
        /// </summary>
        private void CheckUpdateBalloonVisibility()
        {
            // Applies only to a visible balloon that holds calls and was not opened by the user; a
            // user-shown balloon keeps its close behaviour.
            if ((m_DisplayedCalls != null) && (m_DisplayedCalls.Count != 0) && !UserShown && Visible)
            {
                // Zero clears any earlier auto-close before deciding whether auto-hide applies
                // now.
                this.AutoCloseTimeOut = 0;

                if (TimerSupported && m_AutoHide)
                {
                    this.AutoCloseTimeOut = Timeout;
                    // A zero timeout hides immediately. Hide(false) leaves UserShown untouched.
                    if (Timeout == 0)
                    {
                        Hide(false);
                    }
                }
            }
        }

        /// <summary>
        /// Show the call balloon.
        /// </summary>
        public void Show(bool setUserShown = true)
        {
            // A true result means the balloon is not shown at all: UserShown is left as it was and
            // nothing else changes.
            if (QueryCanUpdate())
            {
                return;
            }

            // The user-shown flag is recorded even when there is nothing to display and the method
            // returns next.
            if (setUserShown)
            {
                UserShown = true;
            }

            if (!CanDisplay)
            {
                return;
            }

            base.Show();
        }

        private bool QueryCanUpdate()
        {
            // A critical alert (a ringing call) always lets the balloon show, whatever the
            // configuration.
            if (m_AlertLevel == AlertLevel.Critical)
            {
                return false;
            }

            // With a zero timeout and the Tooltip notification setting, showing is suppressed; in
            // every other case it is allowed.
            if (Timeout == 0)
            {
                return m_Config.GetNotificationPeriod(SettingsPhoneType) == NotificationSetting.Tooltip;
            }

            return false;
        }
        /// <summary>
        /// Hide the Call balloon.
        /// </summary>
        public void Hide(bool userHide)
        {
            if (!Visible)
            {
                return;
            }

            if (m_PhoneType == PhoneType.Primary)
            {
                // The primary balloon has a taskbar button, so it is minimized while there is
                // still something to show. This keeps the taskbar button and its blink; it is
                // fully hidden only when nothing is left.
                if (CanDisplay)
                {
                    WindowState = FormWindowState.Minimized;
                }
                else
                {
                    base.Hide();
                }
            }
            else
            {
                base.Hide();
            }

            // Only a user hide clears UserShown; automatic hides let auto-hide keep managing the
            // balloon.
            if (userHide)
            {
                UserShown = false;
            }
        }

        /// <summary>
        /// Handle a new call entering the system.
        /// </summary>
        /// <param name="sender">The Call class, where the newly starting call originated</param>
        /// <param name="call">The new call. Can be inbound or outbound.</param>
        public void NewCall(object sender, Call call)
        {
            // Calls parked by this user, and active calls on a phone in do-not-disturb, are never
            // shown.
            if (call.ParkedByMe || ((call.State.EffectiveState == CallState.State.Active) && (call.Phone.DNDState)))
            {
                return;
            }

            AddCall(call);
        }

        /// <summary>
        /// Initializes the fonts and colors used in the UI.
        /// </summary>
        private void Appearance()
        {
            CaptionFont = Fensatix.Interact.UI.FontHelper.Instance.CreateFont(FontStyle.Regular, (float)8.25);
            CaptionColor = ThemeSupport.ImportantText;

            CaptionText = UIStrings.Title_InteractTools;
        }

        private void FireActiveCallEvent()
        {
            if (ActiveCallUpdate != null)
            {
                // Subscribers receive CanDisplay, so the active call panel also follows the
                // missed-call and voicemail counts, not only displayed calls.
                ActiveCallEventArgs ae = new ActiveCallEventArgs(CanDisplay);
                ActiveCallUpdate(this, ae);
            }
        }

        private void DisplayLocationDecider(DisplayLocation newDisplayLocation)
        {
            // Re-applying the same location does nothing, so only a change triggers a move.
            if (m_NotificationDisplayLocation != newDisplayLocation)
            {
                m_NotificationDisplayLocation = newDisplayLocation;
                DisplayLocationAlterVisualDelayed();
            }
        }

        private void DisplayLocationAlterVisualDelayed()
        {
            // The move runs 1776 ms later on a task continuation, off the UI thread;
            // DisplayLocationAlterVisual marshals its work back with InvokeIfRequired.
            Task.Delay(1776).ContinueWith(OurDisplayLocationAlterVisualTask);
        }

        /// <summary>
        /// Move the displayed balloon
        /// </summary>
        private void DisplayLocationAlterVisual()
        {
            InvokeExtensions.InvokeIfRequired(this, () =>
            {
                // Uses the working area of the screen holding the main framework form, which
                // excludes the taskbar.
                Rectangle screenRect = Screen.GetWorkingArea(m_BaseFramework);

                switch (Placement)
                {
                    case DisplayLocation.Center:
                        CenterToScreen();
                        break;
                    case DisplayLocation.LowerLeft:
                        Location = new Point(screenRect.X, screenRect.Bottom - this.Height);
                        break;
                    // Example: with a working area of 0,0 to 1920x1040 and a 200x120 form, the
                    // form is placed at 1720,920.
                    case DisplayLocation.LowerRight:
                        Location = new Point(screenRect.Right - this.Width, screenRect.Bottom - this.Height);
                        break;
                    case DisplayLocation.UpperLeft:
                        Location = new Point(screenRect.X, screenRect.Y);
                        break;
                    case DisplayLocation.UpperRight:
                        Location = new Point(screenRect.Right - this.Width, screenRect.Y);
                        break;
                }
            });
        }

        internal void AddCall(Call call)
        {
            // Call events may arrive off the UI thread; the entry controls must be created on it.
            InvokeExtensions.InvokeIfRequired(this, () =>
            {
                DoAddCall(call);
            });
        }

        private void TaskBarIndicatorStates()
        {
            // Only the primary phone has the timer and the taskbar indicator.
            if (m_PhoneType != PhoneType.Primary)
            {
                return;
            }

            DisplayMode cmode = DisplayMode.Hidden;
            AlertLevel clevel = AlertLevel.None;
            bool anyCall = false, callup = false, ringing = false, reminder = false;

            // Scans the displayed calls to classify the overall situation; the first active call
            // ends the scan because an active call decides the result.
            foreach (LiteCallEntry entry in DisplayedCalls.Values)
            {
                anyCall = true;

                Call eCall = entry.Call;
                if (eCall.State.EffectiveState == CallState.State.Active)
                {
                    callup = true;
                    break;
                }

                // Any call that is neither active nor holding is counted as ringing.
                if (eCall.State.EffectiveState != CallState.State.Holding)
                {
                    ringing = true;
                }

                if (eCall.GetHasReminder())
                {
                    reminder = true;
                }
            }

            // Priority order: an active call gives Full and Normal. All calls holding gives
            // Compact and Warning. Any ringing call gives Critical, and Full only if a
            // ringing-scan call has a reminder.
            if (anyCall)
            {
                if (callup)
                {
                    cmode = DisplayMode.Full;
                    clevel = AlertLevel.Normal;
                }
                else if (!ringing)
                {
                    cmode = DisplayMode.Compact;
                    clevel = AlertLevel.Warning;
                }
                else if (ringing)
                {
                    cmode = reminder ? DisplayMode.Full : DisplayMode.Compact;
                    clevel = AlertLevel.Critical;
                }
            }

            // With no calls, pending missed calls or voicemails still keep a Compact indicator,
            // with no alert level.
            if (cmode == DisplayMode.Hidden)
            {
                if (m_State_CallCount > 0 || m_State_VoicemailCount > 0)
                {
                    cmode = DisplayMode.Compact;
                    clevel = AlertLevel.None;
                }
            }

            // Only used to limit tracing to actual changes; the timer is restarted on every call.
            bool changed = m_DisplayMode != cmode || m_AlertLevel != clevel;
            m_DisplayMode = cmode;
            m_AlertLevel = clevel;

            if (m_AlertLevel == AlertLevel.Normal)
            {
                m_currentOverrideColor = ThemeSupport.FensatixGreen;
            }
            else if (m_AlertLevel == AlertLevel.Warning)
            {
                m_currentOverrideColor = ThemeSupport.FensatixYellow;
            }
            else if (m_AlertLevel == AlertLevel.Critical)
            {
                m_currentOverrideColor = ThemeSupport.FensatixRed;
            }

            int period = m_DisplayMode == DisplayMode.Full ? 500 : 1000;
            // Starting with the flag on makes the immediate first tick draw the indicator. In
            // Hidden mode the flag starts off, and later on-ticks get AlertLevel None, so the
            // progress state is NoProgress and the saved colour is kept.
            m_IndicatorOn = m_DisplayMode != DisplayMode.Hidden;

            if (changed)
            {
                Fensatix.Utility.Trace.Instance.TraceInformation("m_OverallStatus : " + m_DisplayMode);
                Fensatix.Utility.Trace.Instance.TraceInformation("m_OverallFocus : " + m_AlertLevel);
            }

            // Due time 0 fires the first blink at once, then repeats every 500 or 1000 ms.
            m_Timer.Change(0, period);
        }

        private void ResizeFormToContent()
        {
            Size size = m_DisplayContainer.Size;
            // The extra 2 pixels in each direction leave a border around the auto-sized container.
            size.Width += 2;
            size.Height += 2;
            ClientSize = size;
            // Moves immediately so the resized form stays in its corner, then again after the
            // delay.
            DisplayLocationAlterVisual();
            DisplayLocationAlterVisualDelayed();
        }
        internal void OnCallUpdated(object sender, Call call)
        {
            // Only softphone call updates refresh the indicator state.
            if ((call != null) && call.Phone.IsSoftphone)
            {
                TaskBarIndicatorStates();
            }
        }
        internal void OnCallEnded(object sender, Call call)
        {
            HandleCallEnded(call);
        }
        internal virtual void HandleCallEnded(Call call)
        {
            // The call must be displayed here and also report Ended; otherwise the end event is
            // ignored.
            if (DisplayedCalls.ContainsKey(call.ID))
            {
                if (call.Ended)
                {
                    RemoveCall(call);
                }
            }
        }

        private void UpdateCallDisplayForUserShown(bool userRequested)
        {
            bool shouldShow = CanDisplay;
            bool hasCalls = DisplayedCalls.Values.Count > 0;

            // Without call entries there is nothing for an auto-close timeout to act on, so it is
            // cleared.
            if (!hasCalls)
            {
                base.AutoCloseTimeOut = 0;
            }

            // Nothing to do when visibility already matches what CanDisplay calls for.
            if (shouldShow == Visible)
            {
                return;
            }

            InvokeExtensions.InvokeIfRequired(this, () =>
            {
                if (shouldShow)
                {
                    // Passing userRequested through means an automatic show does not mark the
                    // balloon as user-shown.
                    this.Show(userRequested);
                }
                else
                {
                    this.Hide(userRequested);
                }
            });
        }

        internal void RemoveCall(Call call)
        {
            InvokeExtensions.InvokeIfRequired(this, () =>
            {
                // Unknown or null calls are ignored, so a repeated end event is harmless.
                if ((call == null) || !DisplayedCalls.ContainsKey(call.ID))
                {
                    return;
                }

                LiteCallEntry lce = DisplayedCalls[call.ID];
                // Detaches the handlers hooked in DoAddCall, then removes and disposes the control
                // and drops the dictionary entry.
                lce.GetControl().Click -= new System.EventHandler(this.OnVisibilityButton);
                call.CallUpdate -= new CallUpdateHandler(OnCallUpdated);

                m_DisplayContainer.Controls.Remove(lce.GetControl());
                lce.Dispose();
                DisplayedCalls.Remove(call.ID);

                // These steps run after the removal because the resize, the counts, CanDisplay and
                // the event all read the updated container and dictionary.
                ResizeFormToContent();
                Update_CallsMissingAndActive();
                UpdateCallDisplayForUserShown(false);
                FireActiveCallEvent();
            });
        }

        private void Update_CallsMissingAndActive()
        {
            // m_NotificationClose exists only for the primary phone, and UpdateCountTextOnUi
            // writes to it.
            if (m_PhoneType != PhoneType.Primary)
            {
                return;
            }

            // The number of displayed calls is read before marshalling and drives the window
            // title.
            int callCount = (DisplayedCalls != null) ? DisplayedCalls.Count : 0;

            InvokeExtensions.InvokeIfRequired(this, () =>
            {
                UpdateCountTextOnUi(callCount);
            });

            TaskBarIndicatorStates();
        }

        private void UpdateCountTextOnUi(int callCount)
        {
            string calls_active = "";
            string calls_missed = "";

            // The plural suffix string is added only for counts above one; the formatted text
            // takes the count and the suffix.
            if (m_State_CallCount != 0)
            {
                string plurality = m_State_CallCount > 1 ? global::App.Strings.ReadString(6273) : "";
                calls_active = string.Format(global::App.Strings.ReadString(152763), m_State_CallCount, plurality);
            }

            calls_missed = "";
            // A pending active voicemail takes precedence over the voicemail count in the summary.
            if (m_ActiveVoicemailPending)
            {
                string noti_instance = global::App.Strings.ReadString(152808);
                calls_missed += noti_instance;
            }
            else if (m_State_VoicemailCount != 0)
            {
                string plurality = m_State_VoicemailCount > 1 ? global::App.Strings.ReadString(6273) : "";
                calls_missed = string.Format(global::App.Strings.ReadString(152835), m_State_VoicemailCount, plurality);
            }

            // The separator appears only when both the call part and the voicemail part are
            // non-empty.
            string flowMessage_sep = (m_State_CallCount != 0 && (m_State_VoicemailCount != 0 || m_ActiveVoicemailPending)) ? global::App.Strings.ReadString(152872) : "";
            string _flowMessage = calls_active + flowMessage_sep + calls_missed;

            string _withCountText;
            // With no calls displayed the title shows the summary. Otherwise it shows the
            // displayed-call count, e.g. 2 with the plural suffix.
            if (callCount == 0)
            {
                _withCountText = _flowMessage;
            }
            else
            {
                string plurality2 = callCount > 1 ? global::App.Strings.ReadString(6273) : "";
                _withCountText = string.Format(global::App.Strings.ReadString(152879), callCount, plurality2);
            }

            Title_Text_Update(_withCountText);

            // The top bar button always shows the summary, even while calls are displayed.
            m_NotificationClose.Text = _flowMessage;
        }

        [System.Diagnostics.DebuggerHidden]
        private void Title_Text_Update(string text)
        {
            base.Text = text;
        }

        /// <summary>
        /// Handle the new call timer callback.
        /// </summary>
        /// <param name="state">Timer state</param>
        private void NotificationTimerCallback(object state)
        {
            // Runs on the timer thread; the overlay method marshals to the UI thread, and toggling
            // after each call alternates on and off.
            WingUIManager_TrayIconsOverlayed(m_IndicatorOn);
            m_IndicatorOn = !m_IndicatorOn;
        }

        private void ResetMissedCounts(bool force)
        {
            // Counts are cleared only while no alert is active, unless forced; a forced reset
            // comes from the summary button or the balloon close button.
            if ((m_AlertLevel == AlertLevel.None) | force)
            {
                m_State_CallCount = 0;
                m_State_VoicemailCount = 0;

                Update_CallsMissingAndActive();
            }
        }

        private void OnVisibilityButton(object sender, System.EventArgs e)
        {
            if (m_PhoneType != PhoneType.Primary)
            {
                return;
            }

            // Only the summary button forces a reset; the pop-out button and call entries reset
            // counts only when there is no alert.
            bool newVisibility = sender == m_NotificationClose;
            ResetMissedCounts(newVisibility);

            // Brings the main application window back before deciding whether the balloon is still
            // needed.
            m_BaseFramework.RestoreHiddenApplication();
            m_BaseFramework.showForm(true);
            // Hide(false) minimizes or hides without clearing UserShown.
            if (!CanDisplay)
            {
                Hide(false);
            }
        }
        private void Balloon_CloseButtonClick(object sender, System.EventArgs e)
        {
            // Closing the balloon clears the missed and voicemail counts and records a user hide.
            ResetMissedCounts(true);
            Hide(true);
        }
        #endregion
        #region Event Querys
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Closes for reasons other than the user, such as shutdown, proceed normally. A user
            // close, or a close whose arguments carry no reason, is cancelled.
            FormClosingEventArgs closingArgs = e as FormClosingEventArgs;
            if ((closingArgs != null) && (closingArgs.CloseReason != CloseReason.UserClosing))
            {
                return;
            }
            // Cancelling keeps the form alive so later calls can show it again; it is only hidden.
            e.Cancel = true;
            Hide(false);
        }
        #endregion
        #region Utility Methods
        private void Layout()
        {
            m_DisplayContainer = new FlowLayoutPanel();

            SuspendLayout();

            // Only the primary phone gets the top bar with the summary button and the pop-out
            // button.
            if (m_PhoneType == PhoneType.Primary)
            {
                Button closeButton = new Button();
                closeButton.Image = ThemeSupport.NotificationPopoutIcon;
                closeButton.ImageAlign = closeButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                closeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                closeButton.FlatStyle = FlatStyle.Flat;
                closeButton.FlatAppearance.BorderSize = 0;
                closeButton.TabStop = false;
                closeButton.FlatAppearance.BorderColor = this.BackColor;
                closeButton.BackColor = ThemeSupport.BaseShade0;
                closeButton.Click += new EventHandler(this.OnVisibilityButton);
                closeButton.AutoSize = false;
                closeButton.Dock = DockStyle.Fill;
                closeButton.ForeColor = ThemeSupport.ImportantText;
                closeButton.BackgroundImage = null;
                closeButton.Name = "closeButton";
                closeButton.TabIndex = 0;
                closeButton.Text = "";
                closeButton.Margin = new System.Windows.Forms.Padding(0);
                closeButton.Padding = new System.Windows.Forms.Padding(2);
                closeButton.TextAlign = ContentAlignment.MiddleCenter;

                // Its text is set by UpdateCountTextOnUi; clicking it forces a count reset in
                // OnVisibilityButton.
                m_NotificationClose = new Button();
                m_NotificationClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                m_NotificationClose.FlatStyle = FlatStyle.Flat;
                m_NotificationClose.FlatAppearance.BorderSize = 0;
                m_NotificationClose.TabStop = false;
                m_NotificationClose.FlatAppearance.BorderColor = this.BackColor;
                m_NotificationClose.BackColor = ThemeSupport.BaseShade0;
                m_NotificationClose.Click += new EventHandler(this.OnVisibilityButton);
                m_NotificationClose.AutoSize = false;
                m_NotificationClose.Dock = DockStyle.Fill;
                m_NotificationClose.ForeColor = ThemeSupport.ImportantText;
                m_NotificationClose.BackgroundImage = null;
                m_NotificationClose.Name = "NotificationClose";
                m_NotificationClose.TabIndex = 2;
                m_NotificationClose.Text = "";
                m_NotificationClose.Margin = new System.Windows.Forms.Padding(0);
                m_NotificationClose.Padding = new System.Windows.Forms.Padding(2);
                m_NotificationClose.TextAlign = ContentAlignment.MiddleCenter;

                m_TopBar = new TableLayoutPanel();
                m_TopBar.ColumnCount = 2;
                m_TopBar.RowCount = 1;
                m_TopBar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                // The summary fills the remaining width and the pop-out button gets a fixed
                // 28-pixel column. The bar is at least 180 pixels wide.
                m_TopBar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 28F));
                m_TopBar.Dock = DockStyle.Fill;
                m_TopBar.Margin = new System.Windows.Forms.Padding(0);
                m_TopBar.Padding = new System.Windows.Forms.Padding(0);
                m_TopBar.BackColor = ThemeSupport.BaseShade0;
                m_TopBar.AutoSize = false;
                m_TopBar.MinimumSize = new System.Drawing.Size(180, closeButton.Size.Height + closeButton.Padding.Vertical);
                m_TopBar.Size = new System.Drawing.Size(180, closeButton.Size.Height + closeButton.Padding.Vertical);

                m_TopBar.Controls.Add(m_NotificationClose);
                m_TopBar.Controls.Add(closeButton);

                // The top bar is the first child of the container; call entries are inserted above
                // it by DoAddCall.
                m_DisplayContainer.Controls.Add(m_TopBar);
            }

            m_DisplayContainer.Location = new Point(0, 0);
            m_DisplayContainer.Dock = DockStyle.None;
            // The container sizes itself to its children, and ResizeFormToContent copies that size
            // to the form.
            m_DisplayContainer.AutoSize = true;
            m_DisplayContainer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_DisplayContainer.FlowDirection = FlowDirection.TopDown;
            m_DisplayContainer.WrapContents = false;

            // Balloon Layout
            AcceptButton = null;
            AlertAnimation = eAlertAnimation.None;
            this.AutoSize = false;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor2 = Color.FromArgb(21, 21, 21);
            BorderColor = Color.Empty;
            Controls.Add(m_DisplayContainer);
            this.ForeColor = ThemeSupport.Text;
            Location = new Point(0, 0);
            Name = "LiteCallDisplayMgr";
            Opacity = DisplayOpacity;
            Style = eBallonStyle.Balloon;
            TopMost = true;
            ResumeLayout(false);

            // Captured after layout so the blink can restore the balloon's own background.
            m_SaveBackgroundColor = BackColor;
        }

        private void WingUIManager_TrayIconsOverlayed(bool newState)
        {
            InvokeExtensions.InvokeIfRequired(this, () =>
            {
                try
                {
                    // Maps the alert level to a taskbar progress state. A full 1-of-1 value makes
                    // the state colour fill the button.
                    if (newState)
                    {
                        TaskbarProgressBarState m_CallAppearanceBarStatus = TaskbarProgressBarState.NoProgress;
                        if (m_AlertLevel == AlertLevel.Normal)
                        {
                            m_CallAppearanceBarStatus = TaskbarProgressBarState.Normal;
                        }
                        else if (m_AlertLevel == AlertLevel.Warning)
                        {
                            m_CallAppearanceBarStatus = TaskbarProgressBarState.Paused;
                        }
                        else if (m_AlertLevel == AlertLevel.Critical)
                        {
                            m_CallAppearanceBarStatus = TaskbarProgressBarState.Error;
                        }

                        WingUIManager.Instance.SetProgressState(m_CallAppearanceBarStatus, this.Handle);
                        WingUIManager.Instance.SetProgressValue(1, 1, this.Handle);
                    }
                    else
                    {
                        // Turning the indicator off clears the progress state entirely.
                        WingUIManager.Instance.SetProgressValue(1, 1, this.Handle);
                        WingUIManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress, this.Handle);
                    }

                    if (newState)
                    {
                        // The override colour shows during on-ticks for any alert, and for Compact
                        // mode with no alert, as when only counts are pending.
                        if (m_AlertLevel != AlertLevel.None || m_DisplayMode == DisplayMode.Compact)
                        {
                            this.BackColor = m_currentOverrideColor;
                        }
                        else
                        {
                            this.BackColor = m_SaveBackgroundColor;
                        }
                    }
                    else
                    {
                        this.BackColor = m_SaveBackgroundColor;
                    }
                }
                catch (PlatformNotSupportedException)
                {
                    // Not on win 7
                }
            });
        }

        private void OurDisplayLocationAlterVisualTask(Task ackToken)
        {
            DisplayLocationAlterVisual();
        }
        /// <summary>
        /// Add a call to UI, not call event.
        /// </summary>
        /// <param name="call">The call to display</param>
        private void DoAddCall(Call call = null)
        {
            if (call == null)
            {
                return;
            }
            // Enables missed-call counting in Phone_MissedCallUpdate from now on.
            atLeastOneCall = true;

            LiteCallEntry ce = new LiteCallEntry(call);
            // Clicking an entry behaves like the pop-out button: it brings back the main window.
            ce.GetControl().Click += new System.EventHandler(this.OnVisibilityButton);

            m_DisplayContainer.Controls.Add(ce.GetControl());
            // Index 0 puts the newest call first, above older calls and the top bar.
            m_DisplayContainer.Controls.SetChildIndex(ce.GetControl(), 0);
            m_DisplayContainer.FlowDirection = FlowDirection.TopDown;
            // Dictionary.Add throws ArgumentException if a call with this ID is already displayed.
            DisplayedCalls.Add(call.ID, ce);
            call.CallEndUpdate += new CallUpdateHandler(OnCallEnded);
            call.CallUpdate += new CallUpdateHandler(OnCallUpdated);

            ResizeFormToContent();

            // Shows without touching UserShown, unless the Tooltip-only setting suppresses it.
            if (!Visible && !QueryCanUpdate())
            {
                base.Show();
            }

            // Restores a minimized balloon; the Resize handler sees the state change and refits
            // the form.
            WindowState = FormWindowState.Normal;
            ResizeFormToContent();
            FireActiveCallEvent();
            Update_CallsMissingAndActive();
            // Applies auto-hide last, once the balloon is visible and holds the new call.
            CheckUpdateBalloonVisibility();
        }

        #region New Phone Stat Process
        private void Phone_MissedCallUpdate(object sender, int number)
        {
            // The summary button exists only for the primary phone, so other balloons ignore
            // missed-call updates.
            if (m_NotificationClose == null)
            {
                return;
            }
            // The phone reports a total; an unchanged total carries no new information.
            if (number == m_State_MissedCalls)
            {
                return;
            }

            // Adds the change in the total, e.g. a previous total of 3 and a new total of 5 adds
            // 2. A decrease subtracts.
            if (atLeastOneCall)
            {
                int numcalls = number - m_State_MissedCalls;
                m_State_CallCount += numcalls;
            }

            m_State_MissedCalls = number;

            // A reported total of zero clears the accumulated missed calls as well.
            if (m_State_MissedCalls == 0)
            {
                m_State_CallCount = 0;
            }

            Update_CallsMissingAndActive();

            // With no missed calls left, the balloon may no longer have anything to show, so its
            // visibility is rechecked.
            if (m_State_MissedCalls == 0)
            {
                UpdateCallDisplayForUserShown(false);
            }
        }

        #endregion
        private void Phone_VoicemailCountUpdate(object sender, int total, int newMessages, bool bActive)
        {
            // Recorded even when the count is unchanged; the summary text picks it up on its next
            // refresh.
            m_ActiveVoicemailPending = bActive;

            int oldTotal = m_VoicemailCount;

            // Tracks the new-message count, not the total, so the change reflects new messages
            // arriving or being read.
            m_VoicemailCount = newMessages;
            if (m_VoicemailCount == oldTotal)
            {
                return;
            }

            // Example: going from 2 to 4 new messages adds 2; going from 4 to 1 subtracts 3.
            int numgrown = m_VoicemailCount - oldTotal;
            m_State_VoicemailCount += numgrown;

            // The accumulated count is clamped to zero, and is cleared when the phone reports no
            // new messages.
            if (m_VoicemailCount <= 0 || m_State_VoicemailCount <= 0)
            {
                m_State_VoicemailCount = 0;
            }

            Update_CallsMissingAndActive();

            // Rechecks visibility because voicemail counts alone can keep the balloon showing.
            UpdateCallDisplayForUserShown(false);

            InvokeExtensions.InvokeIfRequired(this, () => { ResizeFormToContent(); });
        }
        #endregion
    }
}
