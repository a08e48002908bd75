/*
 * Shows a branded status or prompt window: an icon and bold message text, with up to two buttons
 * whose captions, results and handlers depend on a DisplayType. Callers show it modally with
 * ShowDialog or modelessly with Show, or auto-hide it with delayedMsgHide; each path first calls
 * setDisplay to wire the buttons and then updateMessage or updatePhaseMessage to fill the icon and
 * text. Most public entry points run their work through InvokeIfRequired, so worker threads can
 * call them. A change in message height raises ContentsResized, which resizes the window. On every
 * close, the optional callback is posted to the UI invoker with the final DialogResult.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Validation;
using UIStrings = Fensatix.Interact.UI.UIStrings;
using System.Threading.Tasks;
using Fensatix.Interact.UI.Invoke;

namespace Fensatix.Interact.UI
{
    public partial class MessageForm : BrandedForm
    {
        /// <summary>
        /// Per-instance sentinel objects stored in button Tag properties; cancel_Click compares
        /// them by reference, so a tag from another MessageForm never matches this form's keys.
        /// </summary>
        private readonly object ABORT_KEY = new object();
        private readonly object CONTINUE_KEY = new object();
        private readonly object CANCEL_KEY = new object();
        private readonly object DETAILS_KEY = new object();
        /// <summary>
        /// Disposed in OnFormClosing; the null-conditional call there lets it stay unassigned.
        /// </summary>
        private System.Windows.Forms.Timer closeTimer;
        /// <summary>
        /// The last failed phase kept by updatePhaseMessage; cancel_Click reads it to build the
        /// details window.
        /// </summary>
        private ProgressIndicator progress;
        private readonly Action<DialogResult> callback;
        private const int defaultHideTime = 2000;
        /// <summary>
        /// Height of a one-line message box; ContentsResized grows the window by how far the
        /// content exceeds this.
        /// </summary>
        private const int minHeight = 20;
        private const int iconSize = 35;
        /// <summary>
        /// With iconSize this gives the collapsed client height: 35 + 61 = 96.
        /// </summary>
        private const int buttonPanelHeight = 61;
        private EventHandler m_cancelRequest;
        /// <summary>
        /// Backing value for _controlsVisible; starts false, so the first set_controlsVisible =
        /// false does no resizing.
        /// </summary>
        private bool m_controlsVisible;

        public MessageForm()
        {
            // Controls must exist before initControls and updateMessage touch them.
            InitializeComponent();
            initControls();
            updateMessage(new StatusState());
            // Starts the spinner, so a form built and shown without setDisplay looks like a
            // progress window.
            isProgressIndicator = true;
            // Pressing Enter clicks okBtn, whatever caption setDisplay gave it.
            AcceptButton = okBtn;
        }

        /// <summary>
        /// Runs the parameterless constructor first; the callback is then invoked from
        /// OnFormClosing with the DialogResult.
        /// </summary>
        public MessageForm(Action<DialogResult> callback)
            : this()
        {
            this.callback = callback;
        }

        /// <summary>
        /// Fires on a cancel dialog click
        /// </summary>
        public event EventHandler CancelRequest
        {
            // Lock-free subscription: reads the current delegate, builds the combined one, and
            // swaps it in only if no other thread changed the field meanwhile, retrying otherwise.
            add { EventHandler handler = m_cancelRequest, h2; do { h2 = handler; EventHandler h3 = (EventHandler)Delegate.Combine(h2, value); handler = System.Threading.Interlocked.CompareExchange(ref m_cancelRequest, h3, h2); } while(handler != h2); }
            // Same compare-and-swap retry as add, using Delegate.Remove.
            remove { EventHandler handler = m_cancelRequest, h2; do { h2 = handler; EventHandler h3 = (EventHandler)Delegate.Remove(h2, value); handler = System.Threading.Interlocked.CompareExchange(ref m_cancelRequest, h3, h2); } while(handler != h2); }
        }
        #region Properties
        private bool isProgressIndicator
        {
            set
            {
                // Narrower panel (350) while the spinner runs, wider (396) otherwise.
                controlsPanel.Width = value ? 350 : 396;
                controlsPanel.Refresh();
                // Only toggles the spinner when its state actually changes.
                if(circularProgress_Progress.IsRunning != value)
                {
                    circularProgress_Progress.IsRunning = value;
                }
            }
        }

        /// <summary>
        /// Read by ContentsResized to choose the base height of 128 or 61.
        /// </summary>
        private bool _controlsVisible
        {
            get
            {
                return m_controlsVisible;
            }
            set
            {
                m_controlsVisible = value;
            }
        }

        private bool set_controlsVisible
        {
            set
            {
                // Skips the resize when the value is unchanged, so repeated calls from setDisplay
                // cost nothing.
                if(value != _controlsVisible)
                {
                    _controlsVisible = value;
                    var height = value ? 128 : buttonPanelHeight;
                    detailsPanel.Height = height;
                    // Example: hiding controls gives 35 + 61 = 96 client pixels in height; showing
                    // them gives 35 + 128 = 163.
                    ClientSize = new Size(ClientSize.Width, iconSize + height);
                }
            }
        }

        /// <summary>
        /// Setter for main body of msg box message.
        /// </summary>
        public string Message
        {
            // A change in the text's laid-out height raises ContentsResized, which resizes the
            // window.
            set { message_RichTextBox.Text = value; }
        }
        #endregion Properties
        #region Public UI methods
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }

            set
            {
               // Routes through the overridden SetVisibleCore, which marshals to the UI thread and
               // re-enables okBtn.
               SetVisibleCore(value);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Mono's ShowDialog disables every open form, this one too when it was shown (and hidden) before
            if (Visible && Modal && !Enabled)
                Enabled = true;
            // Runs on every visibility change, hiding included.
            Activate();
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// This will Show() the form.
        /// </summary>
        /// <param name="displayType">The buttons to show</param>
        /// <param name="state">The message</param>
        public DialogResult ShowDialogTopMost(Form parent, DisplayType displayType, StatusState state)
        {
            return this.InvokeIfRequired(() =>
            {
                try
                {
                    // TopMost is set only for the span of the modal call; finally resets it even
                    // if showing throws.
                    TopMost = true;
                    return ShowDialog(displayType, state, parent);
                }
                finally
                {
                    TopMost = false;
                }
            });
        }

        public DialogResult ShowDialog(DisplayType displayType, StatusState state, Form parent = null)
        {
            if(parent == null)
            {
                // A null parent falls back to the application's main form, which
                // setFormStartPosition then checks for visibility.
                parent = UIInvoker.Instance.MainForm;
            }
            return this.InvokeIfRequired(() =>
            {
                if(Visible)
                {
                    // WinForms refuses ShowDialog on a form that is already visible, so any
                    // earlier modeless display is hidden first.
                    Hide();
                }
                setFormStartPosition(parent);
                setDisplay(displayType);
                updateMessage(state);
                if(!Visible)
                {
                    return base.ShowDialog(parent);
                }
                // Reached only if the form became visible again during setup; no modal loop runs
                // then.
                return System.Windows.Forms.DialogResult.None;
            });
        }

        public void Show(System.Windows.Forms.Form parent, DisplayType displayType, StatusState state)
        {
            // Marshals to the UI thread; ShowWithoutInvoke itself must already be called there.
            this.InvokeIfRequired(() => ShowWithoutInvoke(parent, displayType, state));
        }

        public void ShowWithoutInvoke(Form parent, DisplayType displayType, StatusState state)
        {
            if(Visible)
            {
                this.Hide();
            }
            setFormStartPosition(parent);
            setDisplay(displayType);
            updateMessage(state);
            // Modeless: returns at once, with parent as owner.
            base.Show(parent);
        }

        private void setFormStartPosition(Form parent)
        {
            // A null parent, a hidden one, or one at opacity 0.01 or less counts as absent; e.g. a
            // visible parent at opacity 0.5 gives CenterParent.
            bool showOnParent = parent?.Visible == true && (parent?.Opacity ?? 1) > .01;
            StartPosition = showOnParent ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            // A form centred on a visible parent stays off the taskbar; one centred on screen gets
            // its own entry.
            ShowInTaskbar = showOnParent == false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // Re-centers explicitly after load; any exception from centering is swallowed so
                // loading still completes.
                if(StartPosition == FormStartPosition.CenterParent)
                    CenterToParent();
                else
                    CenterToScreen();
            }
            catch
            {
            }
        }
        #endregion Public UI methods
        #region Private UI methods
        

        public void setDisplay(DisplayType displayType)
        {
            // Resets shared state first, so each layout starts from the same base no matter what
            // the previous call set.
            ControlBox = false;
            set_controlsVisible = false;
            okBtn.Text = UIStrings.Logon_Cancel;
            // Remove-then-add keeps exactly one detailsBtn_Click subscription across repeated
            // calls.
            cancelbtn.Click -= detailsBtn_Click;
            cancelbtn.Click += detailsBtn_Click;
            // Drops handlers from earlier calls so clicks do not run them twice; detailsBtn_Click
            // stays attached to cancelbtn in every case.
            okBtn.Click -= okBtn_Click;
            okBtn.Click -= cancel_Click;
            cancelbtn.Click -= cancel_Click;
            // Cases that do not assign a button's DialogResult, Text or Tag keep whatever an
            // earlier call or initControls left there.
            switch(displayType)
            {
                case DisplayType.OK:
                    isProgressIndicator = false;
                    cancelbtn.Visible = false;
                    okBtn.Click += okBtn_Click;
                    okBtn.Visible = true;
                    okBtn.DialogResult = DialogResult.OK;
                    okBtn.Text = UIStrings.OK;
                    break;
                case DisplayType.Cancel:
                    isProgressIndicator = false;
                    // okBtn here routes to cancel_Click, which raises CancelRequest because okBtn
                    // carries ABORT_KEY.
                    okBtn.Click += cancel_Click;
                    okBtn.Visible = true;
                    cancelbtn.DialogResult = DialogResult.Cancel;
                    okBtn.Tag = ABORT_KEY;
                    cancelbtn.Visible = false;
                    break;
                case DisplayType.DetailsCancel:
                    isProgressIndicator = false;
                    cancelbtn.Visible = true;
                    cancelbtn.Click += cancel_Click;
                    // DETAILS_KEY makes cancel_Click open a second window with the stored failure
                    // details.
                    cancelbtn.Tag = DETAILS_KEY;
                    cancelbtn.Text = UIStrings.Logon_Details;
                    okBtn.Visible = true;
                    okBtn.Click += cancel_Click;
                    okBtn.Tag = ABORT_KEY;
                    break;
                case DisplayType.ContinueExit:
                    isProgressIndicator = false;
                    cancelbtn.Visible = true;
                    cancelbtn.DialogResult = DialogResult.Cancel;
                    cancelbtn.Text = UIStrings.Logon_Continue;
                    okBtn.Click += okBtn_Click;
                    okBtn.Visible = true;
                    okBtn.DialogResult = DialogResult.OK;
                    okBtn.Text = UIStrings.Logon_Exit;
                    break;
                case DisplayType.RestartContinue:
                    isProgressIndicator = false;
                    cancelbtn.Visible = true;
                    cancelbtn.DialogResult = DialogResult.No;
                    cancelbtn.Text = UIStrings.Logon_Restart;
                    okBtn.Click += okBtn_Click;
                    okBtn.Visible = true;
                    okBtn.DialogResult = DialogResult.Yes;
                    okBtn.Text = UIStrings.Logon_Continue;
                    break;
                case DisplayType.YesNo:
                    isProgressIndicator = false;
                    cancelbtn.Visible = true;
                    // The left button (cancelbtn) answers Yes and okBtn answers No.
                    cancelbtn.DialogResult = DialogResult.Yes;
                    cancelbtn.Text = UIStrings.Yes;
                    okBtn.Click += okBtn_Click;
                    okBtn.Visible = true;
                    okBtn.DialogResult = DialogResult.No;
                    okBtn.Text = UIStrings.No;
                    break;
                case DisplayType.OkLearnMore:
                    isProgressIndicator = false;
                    cancelbtn.Visible = true;
                    cancelbtn.DialogResult = DialogResult.OK;
                    cancelbtn.Text = UIStrings.OK;
                    okBtn.Click += okBtn_Click;
                    okBtn.Visible = true;
                    okBtn.DialogResult = DialogResult.No;
                    okBtn.Text = UIStrings.LearnMore;
                    break;
                case DisplayType.OkCancel:
                    isProgressIndicator = false;
                    cancelbtn.Visible = true;
                    cancelbtn.DialogResult = DialogResult.OK;
                    cancelbtn.Text = UIStrings.OK;
                    okBtn.Click += cancel_Click;
                    okBtn.Visible = true;
                    okBtn.DialogResult = DialogResult.No;
                    okBtn.Text = UIStrings.Cancel;
                    break;
                case DisplayType.Closeable:
                    // No buttons; the user closes through the title-bar control box.
                    ControlBox = true;
                    isProgressIndicator = false;
                    set_controlsVisible = false;
                    okBtn.Visible = false;
                    cancelbtn.Visible = false;
                    break;
                case DisplayType.MessageOnly:
                    isProgressIndicator = false;
                    set_controlsVisible = false;
                    okBtn.Visible = false;
                    cancelbtn.Visible = false;
                    break;
                case DisplayType.Exit:
                    isProgressIndicator = false;
                    cancelbtn.Visible = false;
                    okBtn.Click += okBtn_Click;
                    okBtn.Visible = true;
                    okBtn.DialogResult = DialogResult.OK;
                    okBtn.Text = UIStrings.Logon_Exit;
                    break;

            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Without a callback the handler does nothing more, leaving the result to the button's
            // own DialogResult.
            if(callback == null)
                return;

            // Copies the result chosen by setDisplay, e.g. Yes for RestartContinue, before
            // closing.
            DialogResult = okBtn.DialogResult;
            Close();
        }

        private void detailsBtn_Click(object sender, EventArgs e)
        {
            // Like okBtn_Click, but reports cancelbtn's result.
            if(callback == null)
                return;

            DialogResult = cancelbtn.DialogResult;
            Close();
        }

        private void initControls()
        {
            okBtn.Text = UIStrings.Logon_Cancel;
            cancelbtn.Text = UIStrings.Logon_Continue;
            okBtn.Tag = ABORT_KEY;
            cancelbtn.Tag = CONTINUE_KEY;
            // Both text controls share one bold extra-small font from FontHelper.
            message_RichTextBox.Font = FontHelper.Instance.CreateFont(FontStyle.Bold, FontSize.ExtraSmall.Size());
            errorDetail_txt.Font = FontHelper.Instance.CreateFont(FontStyle.Bold, FontSize.ExtraSmall.Size());
        }

        /// <summary>
        /// Signature matches an event handler taking a ProgressIndicator, so it can be subscribed
        /// directly.
        /// </summary>
        public void UpdatePhase(Object sender, ProgressIndicator e)
        {
            updatePhaseMessage(e);
        }
        #endregion Private UI methods

        #region Public Methods
        protected override void SetVisibleCore(bool value)
        {
            this.InvokeIfRequired(() =>
            {
                base.SetVisibleCore(value);
                // Re-enables okBtn on every show or hide, undoing a disable left by cancel_Click.
                okBtn.Enabled = true;
            });
        }

        public void delayedMsgHide(StatusState state)
        {
            // Shows for 2000 ms and blocks the UI thread meanwhile.
            delayedMsgHide(state, 2000, true);
        }

        public void delayedMsgHide(StatusState state, int time)
        {
            delayedMsgHide(state, time, true);
        }

        public void delayedMsgHide(StatusState state, int time, bool blocking)
        {
            this.InvokeIfRequired(() =>
            {
                // Always switches to a single OK button before showing the state.
                BringToFront();
                setDisplay(DisplayType.OK);
                updateMessage(state);
                if(!Visible)
                {
                    Show();
                }
                // Lets the form paint before the blocking sleep below holds up the UI thread.
                Application.DoEvents();
                if(blocking)
                {
                    delayedHide(time);
                }
                else
                {
                    // Sleeps on a pool thread, then hides on the UI thread through the captured
                    // synchronization context, so the UI stays responsive.
                    Task.Factory.StartNew((Action)(() => Thread.Sleep(time))).ContinueWith((Action<Task>)(t => Hide()), TaskScheduler.FromCurrentSynchronizationContext());
                }
            });
        }

        public void updatePhaseMessage(ProgressIndicator e)
        {
            this.InvokeIfRequired(() =>
            {
                // Shows the form first if hidden, so a phase update makes it visible.
                if(!Visible)
                {
                    Show();
                }

                string title;
                Image imgIcon;
                MessageHelper.GetPhaseStatus(e.Phase, out title, out imgIcon);

                if(!string.IsNullOrEmpty(e.PhaseMessage))
                {
                    // The phase message is appended to the phase title with no separator.
                    title += e.PhaseMessage;
                }

                icon_PictureBox.Image = imgIcon;
                Message = title;

                if(e.Code != ErrorCode.OpSuccess)
                {
                    // Only failures in these two phases switch to a closeable warning; other
                    // failures get the normal phase icon and text.
                    if(e.Phase == CurrentPhase.CrossCompatibilityCheck || e.Phase == CurrentPhase.CheckForUpdate)
                    {
                        errorDetail_txt.Visible = true;
                        icon_PictureBox.Image = UIResource.ic_warning_interact;
                        // Kept so the details button in cancel_Click can show this failure.
                        progress = e;
                        setDisplay(DisplayType.Closeable);
                        // Early return keeps errorDetail_txt visible; every other path hides it.
                        return;
                    }
                }
                errorDetail_txt.Visible = false;
            });
        }

        public void updateMessage(StatusState state)					 
        {
            this.InvokeIfRequired(() =>
            {
                string title;
                string detail;
                Image imgIcon;

                // Title, detail and icon all come from MessageHelper for the given state.
                MessageHelper.GetStatusMessage(state, out title, out detail, out imgIcon);

                icon_PictureBox.Image = imgIcon;

                Message = title;

                // The detail text becomes the window caption, not body text.
                Text = detail;

                errorDetail_txt.Visible = false;
            });
        }
        #endregion Public Methods

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            closeTimer?.Dispose();
            base.OnFormClosing(e);
            try
            {
                // Posted asynchronously, so the callback runs after closing finishes; a null
                // callback is skipped and any exception from posting is swallowed.
                UIInvoker.Instance.BeginInvoke(new Action(() => callback?.Invoke(DialogResult)));
            }
            catch
            {
            }
        }

        public void delayedHide(int time)
        {
            // Blocks the calling thread for the whole delay; Hide then passes through
            // SetVisibleCore, which marshals to the UI thread.
            Thread.Sleep(time);
            this.Hide();
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            Control btn = (sender as Control);
            if(btn == null) return;
            // A details button opens a nested modal MessageForm; without a stored failure it shows
            // an OpSuccess state with null details.
            if(btn.Tag == DETAILS_KEY)
            {
                using(MessageForm msgFrom = new MessageForm())
                {
                    StateDetails details = progress?.Results.Details;
                    ErrorCode errorCode = progress?.Code ?? ErrorCode.OpSuccess;
                    StatusState state = new StatusState(State.ErrorReported, details)
                    {
                        Error = errorCode,
                        SoftphoneMessage = progress?.SoftphoneMessage,
                    };
                    
                    msgFrom.ShowDialog(DisplayType.Closeable, state);
                }
            }
            else if(okBtn.Tag == ABORT_KEY)
            {
                // okBtn is disabled while subscribers run so it cannot be clicked again meanwhile.
                okBtn.Enabled = false;
                if(m_cancelRequest != null)
                {
                    m_cancelRequest(this, EventArgs.Empty);
                }
                DialogResult = DialogResult.Abort;
                okBtn.Enabled = true;
            }
            else
            {
                // CANCEL_KEY yields Cancel; any other tag yields Abort.
                DialogResult = okBtn.Tag == CANCEL_KEY ? DialogResult.Cancel : DialogResult.Abort;
            }
        }

        private void message_RichTextBox_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            // Base height without message growth: 35 + 61 = 96 when details are hidden, 35 + 128 =
            // 163 when shown.
            var height = iconSize + (_controlsVisible ? 128 : buttonPanelHeight);
            // Content of 22 pixels or less counts as one line; e.g. content of 40 with hidden
            // details sets the box to 40 and the client height to 96 + 20 = 116.
            if(e.NewRectangle.Height > 22)
            {
                message_RichTextBox.Height = e.NewRectangle.Height;
                ClientSize = new Size(ClientSize.Width, height + (e.NewRectangle.Height - minHeight));
            }
            else if(ClientSize.Height != height)
            {
                message_RichTextBox.Height = minHeight;
                ClientSize = new Size(ClientSize.Width, height);
            }
        }

        /// <summary>
        /// Aliases below reuse the ten base values, so setDisplay handles, for example, Progress
        /// exactly like MessageOnly and Problem like OkCancel.
        /// </summary>
        public enum DisplayType
        {
            MessageOnly = 0,
            OK = 1,
            Cancel = 2,
            DetailsCancel = 3,
            ContinueExit = 4,
            RestartContinue = 5,
            YesNo = 6,
            Exit = 7,
            Closeable = 8,
            OkCancel = 9,
            OkLearnMore = 10,
            Information = OK, DISPLAY_TYPE_INFORMATION = OK, Error = OK, Progress = MessageOnly, WORKING = Cancel, UPDATE = Cancel,
            Problem = OkCancel, RESTART = OkCancel, LOW_POWER = OkCancel, IDLE = OkCancel, WarnAndContinue = YesNo,
            Ok = OK, SYNC_INSTALL_EXECUTABLE_NOT_FOUND = OK, SYNC_INSTALL_EXECUTABLE_CANT_RUN = OK, SYNC_INSTALL_SUCCESS = OK,
            LOG_MESSAGE = MessageOnly, ConfirmPresenceRule = OK,
        }

        /// <summary>A message form for an error (its icon and text come from the state shown).</summary>
        public static MessageForm CreateErrorMessageForm()
        {
            // Builds the same form as CreateInformationMessageForm; nothing here differs by kind.
            return new MessageForm();
        }

        /// <summary>A message form for information (its icon and text come from the state shown).</summary>
        public static MessageForm CreateInformationMessageForm()
        {
            return new MessageForm();
        }

        /// <summary>Shows the message on the form and waits for the user's answer.</summary>
        public static DialogResult Show(MessageForm form, DisplayType displayType, StatusState state, Form parent)
        {
            // Modal variant: returns the user's DialogResult.
            return form.ShowDialog(displayType, state, parent);
        }

        /// <summary>Shows the message on the form without waiting.</summary>
        public static void Show(MessageForm form, Form parent, DisplayType displayType, StatusState state)
        {
            // Modeless variant, differing from the modal overload only in parameter order and
            // return type.
            form.Show(parent, displayType, state);
        }
    }
}
