/*
 * Shows one call as a row with up to three command buttons and a "More" drop-down, and lets the
 * user drag the row elsewhere. SetState picks a command for each button from the call's state;
 * setButtonDisplay stores that command in the button's Tag and sets its text and submenu;
 * layoutButtons then places the visible buttons from right to left. A mouse press starts a drag: a
 * translucent copy of the row (CallEntryPopup) follows the pointer, and a MousePositionWatcher
 * polls the cursor and mouse buttons. The first move calls DragStart, and the release goes through
 * endDrag to DragEnd, with _lockObject guarding the drag flags. Two timers animate a thin drag
 * handle on the left edge and shift the row's labels to match its width.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Utility;
using Fensatix.Utility.IPC;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
    public partial class FrameworkCallEntryControl : CallEntryControl
    {
        #region Private fields

        /// <summary>
        /// Shared by every instance and loaded from embedded resources on first use through
        /// DragImage and DragPanelCursor.
        /// </summary>
        private static Cursor _dragImage;
        private static Cursor _dragPanelCursor;
        private const int AddMoreButtonWidth = 20;
        private const int SnapWidth = 4;

        /// <summary>
        /// Hidden at first; SetDurationLabelVisible and SetDurationLabelText drive it from any
        /// thread.
        /// </summary>
        private PassThroughLabel _callNumLabel;
        /// <summary>
        /// Like button1..button3, its Tag always holds the CallCmdIndex it currently shows, because
        /// setButtonDisplay casts Tag back to that type.
        /// </summary>
        private MetroUIButtonX _moreButton;
        private ButtonItem _coachCallButtonItem;
        private ButtonItem _donotdisturbButtonItem;
        private ButtonItem _bargeCallButtonItem;
        private ButtonItem _blindTransferButtonItem;
        private ButtonItem _changeCalleridButtonItem;
        private ButtonItem _privacyButtonItem;
        private ButtonItem _privateHoldButtonItem;
        private ButtonItem _quickRecordButtonItem;
        private ButtonItem _warmTransferButtonItem;
        private ButtonItem _pickupButtonItem;
        private ButtonItem _publicHoldButtonItem;
        private ButtonItem _setFocusButtonItem;
        private ButtonItem _thirdPartyParkButtonItem;
        private ButtonItem _conferenceButtonItem;

        /// <summary>
        /// Backs DefaultCursor. SetCanDrag switches it between DragImage and Arrow.
        /// </summary>
        private Cursor _currentCursor;
        /// <summary>
        /// The popup that follows the pointer during a drag. It is null when no drag is running.
        /// </summary>
        private CallEntryPopup _dragForm;
        /// <summary>
        /// Set from a press until endDrag. A new press that finds it still set ends the old drag
        /// first.
        /// </summary>
        private MousePositionWatcher _mouseWatcher;
        /// <summary>
        /// Handle on the left edge. Its width rests at 4 and the animation steps it in fours.
        /// </summary>
        private DragHandle _dragPanel;
        /// <summary>
        /// Direction read by _showTimer_Tick: true grows the handle, false shrinks it.
        /// </summary>
        private bool _dragShow;

        /// <summary>
        /// One-shot 500 ms delay; its tick hands over to _showTimer.
        /// </summary>
        private readonly Timer _hideTimer;

        /// <summary>
        /// Animation step timer; each 20 ms tick changes the handle width by 4 px.
        /// </summary>
        private readonly Timer _showTimer;

        /// <summary>
        /// Set on the first animation step so the layout below is captured only once. Later steps
        /// offset from these saved values, not the current ones, so offsets never add up.
        /// </summary>
        private bool _dragHide;
        private int _contactAvatarLeft;
        private int _nameLabelLeft;
        private int _nameLabelWidth;
        private int _callNumLabelLeft;
        private int _callNumLabelWidth;
        private int _appearanceLabelLeft;
        private int _appearanceLabelWidth;
        private int _statusContainerLeft;
        /// <summary>
        /// Becomes true on the first pointer move after a press, so DragStart runs once per press.
        /// </summary>
        private bool _dragging;
        /// <summary>
        /// True from a press until endDrag. It makes endDrag do nothing when repeated, so DragEnd
        /// runs once per drag.
        /// </summary>
        private bool _dragActive;
        /// <summary>
        /// Null until the first read of _callQualityIndicatorAvailableOnce. After that it caches
        /// the server's answer.
        /// </summary>
        private bool? _callQualityIndicatorAvailable;

        /// <summary>
        /// Guards _dragging, _dragActive and the popup/watcher pair, so a press, a pointer move and
        /// a release cannot interleave their checks and updates.
        /// </summary>
        private readonly object _lockObject = new object();

        private readonly FrameworkCallEntry _frameworkCallEntry;

        #endregion Private fields

        #region Public constructors
        /// <summary>
        /// initializeControl dereferences the components created in allocateComponents, so those
        /// must already exist when it runs here.
        /// </summary>
        public FrameworkCallEntryControl(FrameworkCallEntry frameworkCallEntry)
            : base(frameworkCallEntry)
        {
            // Must be set before initializeControl, which assigns this.Cursor from DefaultCursor.
            _currentCursor = Cursors.Arrow;
            // Assigned directly rather than through SetCanDrag, so the row starts draggable but
            // keeps the Arrow cursor until SetCanDrag changes the value.
            CanDrag = true;

            _frameworkCallEntry = frameworkCallEntry;

            initializeControl();

            _hideTimer = new Timer { Interval = 500 };
            _hideTimer.Tick += _hideTimer_Tick;

            // With 4 px per tick, growing the handle from 4 to 20 px takes four ticks, about 80
            // ms.
            _showTimer = new Timer { Interval = 20 };
            _showTimer.Tick += _showTimer_Tick;
        }
        #endregion Public constructors

        #region Private methods

        /// <summary>
        /// On first access, a failed resource load falls back to Arrow and that fallback is cached
        /// too, so the load is not retried and the property never returns null.
        /// </summary>
        private static Cursor DragImage
        {
            get
            {
                return _dragImage ?? (_dragImage = GetCursor(Resources.Cursors.GetDragImage()) ?? Cursors.Arrow);
            }
        }

        /// <summary>
        /// Falls back to DragImage, which in turn falls back to Arrow.
        /// </summary>
        private static Cursor DragPanelCursor
        {
            get
            {
                return _dragPanelCursor ?? (_dragPanelCursor = GetCursor(Resources.Cursors.GetDragPanel()) ?? DragImage);
            }
        }

        /// <summary>
        /// Adds the More button to the base count; layoutButtons divides the row width by this
        /// total.
        /// </summary>
        protected override int visibleButtonCount
        {
            get
            {
                return buttonVisibleCount(_moreButton) + base.visibleButtonCount;
            }
        }

        /// <summary>
        /// Drives the Control's default cursor. Other code compares Cursor against it to decide
        /// whether a drag or transfer cursor needs resetting.
        /// </summary>
        protected override Cursor DefaultCursor
        {
            get
            {
                return _currentCursor;
            }
        }

        public FrameworkCallEntry FrameworkCallEntry
        {
            get
            {
                return _frameworkCallEntry;
            }
        }

        /// <summary>
        /// Asks the server about the feature only on the first read; every later read returns the
        /// cached answer.
        /// </summary>
        private bool _callQualityIndicatorAvailableOnce
        {
            get
            {
                if (!_callQualityIndicatorAvailable.HasValue)
                    _callQualityIndicatorAvailable = MeetingPlaceSettings.Instance.ServerSupports(ServerFeature.Dx80A);

                return _callQualityIndicatorAvailable.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Builds a cursor from raw resource bytes. Any exception is logged and null is returned,
        /// so callers supply their own fallback.
        /// </summary>
        private static Cursor GetCursor(byte[] pix)
        {
            try
            {
                using (var stream = new System.IO.MemoryStream(pix))
                {
                    return new Cursor(stream);
                }
            }
            catch (Exception ex)
            {
                Fensatix.Utility.Trace.Instance.Error(ex);
                return null;
            }
        }

        #region Initialization

        /// <summary>
        /// Runs after setComponentAttributes has set placeholder texts, and overwrites them with
        /// localized strings.
        /// </summary>
        private void initializeControl()
        {
            _moreButton.Text = Resources.Strings.More;
            _moreButton.ForeColor = colorTable.LabelTextColor;   // the bar's own text colour is white
            _coachCallButtonItem.Text = Resources.Strings.CoachItem;
            _donotdisturbButtonItem.Text = Resources.Strings.DoNotDisturbItem;
            _bargeCallButtonItem.Text = Resources.Strings.BargeItem;
            _blindTransferButtonItem.Text = Resources.Strings.BlindTransferItem;
            _changeCalleridButtonItem.Text = Resources.Strings.ChangeCallerIDItem;
            _privateHoldButtonItem.Text = Resources.Strings.PrivateHoldItem;
            _privacyButtonItem.Text = Resources.Strings.PrivacyItem;
            _quickRecordButtonItem.Text = Resources.Strings.Record;
            _warmTransferButtonItem.Text = Resources.Strings.WarmTransfer;
            _pickupButtonItem.Text = Resources.Strings.PickUp;
            _publicHoldButtonItem.Text = Resources.Strings.PublicHoldItem;
            _setFocusButtonItem.Text = Resources.Strings.Focus;
            _thirdPartyParkButtonItem.Text = Resources.Strings.Park;
            _conferenceButtonItem.Text = Resources.Strings.Conference;
            _callNumLabel.Font = FontHelper.Instance.GetFont(FontStyle.Bold, 8.25F);

            // The row body carries the drag cursor while the buttons keep the plain default, so
            // only the body reads as draggable.
            this.Cursor = DefaultCursor;
            button1.Cursor = Cursors.Default;
            button2.Cursor = Cursors.Default;
            button3.Cursor = Cursors.Default;
            _moreButton.Cursor = Cursors.Default;

            // Entering any button hides the drag handle through showDragHandle, and leaving it
            // shows the handle again.
            button1.MouseEnter += button_MouseEnter;
            button2.MouseEnter += button_MouseEnter;
            button3.MouseEnter += button_MouseEnter;
            _moreButton.MouseEnter += button_MouseEnter;

            button1.MouseLeave += button_MouseLeave;
            button2.MouseLeave += button_MouseLeave;
            button3.MouseLeave += button_MouseLeave;
            _moreButton.MouseLeave += button_MouseLeave;

            // Attached to the row itself; presses on child buttons raise their own events, not
            // this one.
            this.MouseDown += FrameworkCallEntryControl_MouseDown;
        }

        /// <summary>
        /// Only creates the extra components after the base ones; their properties are set in
        /// setComponentAttributes and they are added to Controls in addComponents.
        /// </summary>
        protected override void allocateComponents()
        {
            base.allocateComponents();
            _moreButton = new MetroUIButtonX();
            _callNumLabel = new PassThroughLabel();
            _coachCallButtonItem = new ButtonItem();
            _donotdisturbButtonItem = new ButtonItem();
            _bargeCallButtonItem = new ButtonItem();
            _blindTransferButtonItem = new ButtonItem();
            _changeCalleridButtonItem = new ButtonItem();
            _quickRecordButtonItem = new ButtonItem();
            _privacyButtonItem = new ButtonItem();
            _privateHoldButtonItem = new ButtonItem();
            _warmTransferButtonItem = new ButtonItem();
            _pickupButtonItem = new ButtonItem();
            _publicHoldButtonItem = new ButtonItem();
            _setFocusButtonItem = new ButtonItem();
            _thirdPartyParkButtonItem = new ButtonItem();
            _conferenceButtonItem = new ButtonItem();

            _dragPanel = new DragHandle();
        }

        protected override void setComponentAttributes()
        {
            base.setComponentAttributes();

            //
            // _nameLabel
            //
            nameLabel.Size = new Size(92, 16);

            //
            // callNumLabel
            //
            callNumLabel.Size = new Size(89, 16);

            //
            // _moreButton
            //
            _moreButton.AccessibleRole = AccessibleRole.PushButton;
            // Only the vertical anchor matters here; layoutButtons overwrites Left and Width each
            // time it runs.
            _moreButton.Anchor = (AnchorStyles)((int)((AnchorStyles.Bottom | AnchorStyles.Left)));
            _moreButton.AutoExpandOnClick = true;
            _moreButton.Name = "_moreButton";
            _moreButton.Visible = false;
            // Sits on the bottom edge using the row height at this moment, 14 px tall.
            _moreButton.Location = new Point(0, Height - 14);
            _moreButton.Size = new Size(20, 14);
            //
            // _moreButton.SubItems
            // 
            _moreButton.SubItems.AddRange(new BaseItem[] {
                    _coachCallButtonItem,
                    _donotdisturbButtonItem,
                    _privateHoldButtonItem,
                    _privacyButtonItem,
                    _quickRecordButtonItem,
                    _warmTransferButtonItem,
                    _blindTransferButtonItem,
                    _pickupButtonItem,
                    _publicHoldButtonItem,
                    _setFocusButtonItem,
                    _thirdPartyParkButtonItem,
                    _conferenceButtonItem,
                });
            _moreButton.TabIndex = 7;
            // Starts as UndoneCmdIndex, so a first setButtonDisplay call with RegularIndex is not
            // skipped by the unchanged-command check.
            _moreButton.Tag = CallCmdIndex.UndoneCmdIndex;
            _moreButton.Visible = false;

            #region Menu items
            //
            // _blindTransferButtonItem
            // 
            _blindTransferButtonItem.GlobalItem = false;
            // Each placeholder Text below is replaced by initializeControl. All items share
            // buttonItemCmdClick and carry their command in Tag.
            _blindTransferButtonItem.Name = "_blindTransferButtonItem";
            _blindTransferButtonItem.Text = "_blindTransferButtonItem";
            _blindTransferButtonItem.Tag = CallCmdIndex.BlindTransferCmdIndex;
            _blindTransferButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _changeCalleridButtonItem
            //
            _changeCalleridButtonItem.GlobalItem = false;
            _changeCalleridButtonItem.Name = "_changeCalleridButtonItem";
            _changeCalleridButtonItem.Text = "_changeCalleridButtonItem";
            _changeCalleridButtonItem.Tag = CallCmdIndex.ChangeCallerIDCmdIndex;
            _changeCalleridButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _bargeCallButtonItem
            //
            _bargeCallButtonItem.GlobalItem = false;
            _bargeCallButtonItem.Name = "_bargeCallButtonItem";
            _bargeCallButtonItem.Text = "_bargeCallButtonItem";
            _bargeCallButtonItem.Tag = CallCmdIndex.BargeCmdIndex;
            _bargeCallButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _coachCallButtonItem
            //
            _coachCallButtonItem.GlobalItem = false;
            _coachCallButtonItem.Name = "_coachCallButtonItem";
            _coachCallButtonItem.Text = "_coachCallButtonItem";
            _coachCallButtonItem.Tag = CallCmdIndex.CoachCmdIndex;
            _coachCallButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _doNotDisturbButtonItem
            //
            _donotdisturbButtonItem.GlobalItem = false;
            _donotdisturbButtonItem.Name = "_doNotDisturbButtonItem";
            _donotdisturbButtonItem.Text = "_doNotDisturbButtonItem";
            _donotdisturbButtonItem.Tag = CallCmdIndex.DndCmdIndex;
            _donotdisturbButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _privateHoldButtonItem
            //
            _privateHoldButtonItem.GlobalItem = false;
            _privateHoldButtonItem.Name = "_privateHoldButtonItem";
            _privateHoldButtonItem.Text = "_privateHoldButtonItem";
            _privateHoldButtonItem.Tag = CallCmdIndex.HoldCmdIndex;
            _privateHoldButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _privacyButtonItem
            //
            _privacyButtonItem.GlobalItem = false;
            _privacyButtonItem.Name = "_privacyButtonItem";
            _privacyButtonItem.Text = "_privacyButtonItem";
            _privacyButtonItem.Tag = CallCmdIndex.PrivacyOnCmdIndex;
            _privacyButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _quickRecordButtonItem
            //
            _quickRecordButtonItem.GlobalItem = false;
            _quickRecordButtonItem.Name = "_quickRecordButtonItem";
            _quickRecordButtonItem.Text = "_quickRecordButtonItem";
            _quickRecordButtonItem.Tag = CallCmdIndex.RecordCmdIndex;
            _quickRecordButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _warmTransferButtonItem
            //
            _warmTransferButtonItem.GlobalItem = false;
            _warmTransferButtonItem.Name = "_warmTransferButtonItem";
            _warmTransferButtonItem.Text = "_warmTransferButtonItem";
            _warmTransferButtonItem.Tag = CallCmdIndex.WarmTransferCmdIndex;
            _warmTransferButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _pickupButtonItem
            //
            _pickupButtonItem.GlobalItem = false;
            _pickupButtonItem.Name = "_pickupButtonItem";
            _pickupButtonItem.Text = "_pickupButtonItem";
            _pickupButtonItem.Tag = CallCmdIndex.PickupCmdIndex;
            _pickupButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _publicHoldButtonItem
            //
            _publicHoldButtonItem.GlobalItem = false;
            _publicHoldButtonItem.Name = "_publicHoldButtonItem";
            _publicHoldButtonItem.Text = "_publicHoldButtonItem";
            _publicHoldButtonItem.Tag = CallCmdIndex.ParkCmdIndex;
            _publicHoldButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _setFocusButtonItem
            //
            _setFocusButtonItem.GlobalItem = false;
            _setFocusButtonItem.Name = "_setFocusButtonItem";
            _setFocusButtonItem.Text = "_setFocusButtonItem";
            _setFocusButtonItem.Tag = CallCmdIndex.FocusCmdIndex;
            _setFocusButtonItem.Click += new EventHandler(buttonItemCmdClick);

            //
            // _thirdPartyParkButtonItem
            //
            _thirdPartyParkButtonItem.GlobalItem = false;
            _thirdPartyParkButtonItem.Name = "_thirdPartyParkButtonItem";
            _thirdPartyParkButtonItem.Text = "_thirdPartyParkButtonItem";
            _thirdPartyParkButtonItem.Tag = CallCmdIndex.ParkCmdIndex;
            _thirdPartyParkButtonItem.Click += new EventHandler(buttonItemCmdClick);
            //
            // _conferenceButtonItem
            //
            _conferenceButtonItem.GlobalItem = false;
            _conferenceButtonItem.Name = "_conferenceButtonItem";
            // No placeholder text; initializeControl sets the localized one.
            _conferenceButtonItem.Tag = CallCmdIndex.ConferenceCmdIndex;
            _conferenceButtonItem.Click += new EventHandler(buttonItemCmdClick);
            #endregion Menu items

            //
            // _callNumLabel
            //
            _callNumLabel.Anchor = ((AnchorStyles)((((AnchorStyles.Bottom | AnchorStyles.Left)
                                        | AnchorStyles.Right))));
            // Replaced later by the FontHelper font in initializeControl, which runs after this
            // method.
            _callNumLabel.Font = new Font("Microsoft Sans Serif", 8.25F, ((FontStyle)(FontStyle.Bold)),
                GraphicsUnit.Point, ((byte)(0)));
            _callNumLabel.BackColor = Color.Transparent;
            _callNumLabel.ForeColor = colorTable.LabelTextColor;
            _callNumLabel.Visible = false;
            _callNumLabel.TextAlign = ContentAlignment.MiddleLeft;
            _callNumLabel.Location = new Point(124, 18);
            _callNumLabel.Name = "_callNumLabel";
            _callNumLabel.Size = new Size(92, 16);
            _callNumLabel.TabIndex = 13;
            _callNumLabel.Text = "label2";

            //
            // dragPanel
            // 
            _dragPanel.Location = new Point(0, 0);
            // Leaves the bottom strip for the buttons: with Height 40 and button1.Height 14, the
            // handle is 26 px tall. Its 4 px width is the resting width the animation returns to.
            _dragPanel.Size = new Size(4, this.Height - button1.Height);
            _dragPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        }

        protected override void addComponents()
        {
            base.addComponents();
            Controls.Add(_moreButton);
            Controls.Add(_callNumLabel);
            // Moves the label to position 5 in the z-order; lower indexes draw on top in Windows
            // Forms.
            Controls.SetChildIndex(_callNumLabel, 5);
            // Added last, so it sits at the bottom of the z-order beneath earlier controls where
            // they overlap.
            Controls.Add(_dragPanel);
        }

        #endregion  Initialization

        /// <summary>
        /// Does nothing when the value is unchanged. Otherwise it swaps the cursor the row shows
        /// and applies it at once.
        /// </summary>
        protected override void SetCanDrag(bool canDrag)
        {
            if (CanDrag == canDrag)
                return;

            CanDrag = canDrag;

            _currentCursor = canDrag ? DragImage : Cursors.Arrow;
            this.Cursor = DefaultCursor;
        }

        /// <summary>
        /// reset=true restores the More button before it gets its "More" menu back. Relayout
        /// follows because its visibility may have changed.
        /// </summary>
        protected override void setCancelOperationButton()
        {
            setButtonDisplay(_moreButton, CallCmdIndex.RegularIndex, true);
            layoutButtons();
        }

        /// <summary>
        /// Every transfer kind except blind shows the No cursor via OnTransferDrag. The buttons
        /// switch and relayout before the call is told its operation.
        /// </summary>
        protected override void setupTransfer(CallCmdIndex cmdIndex)
        {
            if (cmdIndex != CallCmdIndex.BlindTransferCmdIndex)
                OnTransferDrag(Cursors.No);
            DoQuickTransfer = false;
            staticModeOnlyButtonClick(cmdIndex);
            layoutButtons();
            Call.setOperation(cmdIndex);
        }

        /// <summary>
        /// Only barge, coach, record, park and transfer relabel the state line. Blind/warm
        /// transfer, focus, pickup and any unlisted command leave cmdString empty, so the label
        /// keeps its text and colour.
        /// </summary>
        protected override void setOperation(CallCmdIndex cmd)
        {
            var cmdString = string.Empty;

            switch (cmd)
            {
                case CallCmdIndex.BargeCmdIndex:
                    cmdString = Resources.Strings.Barge;
                    break;
                case CallCmdIndex.CoachCmdIndex:
                    cmdString = Resources.Strings.Coach;
                    break;
                case CallCmdIndex.BlindTransferCmdIndex:
                case CallCmdIndex.WarmTransferCmdIndex:
                case CallCmdIndex.FocusCmdIndex:
                case CallCmdIndex.PickupCmdIndex:
                    break;
                case CallCmdIndex.RecordCmdIndex:
                    cmdString = Resources.Strings.Record;
                    break;
                case CallCmdIndex.ParkCmdIndex:
                    cmdString = Resources.Strings.Park;
                    break;
                case CallCmdIndex.TransferCmdIndex:
                    cmdString = Resources.Strings.Transfer;
                    break;
            }

            if (!string.IsNullOrEmpty(cmdString))
            {
                stateLabel.ForeColor = colorTable.OperationTextColor;
                stateLabel.Text = cmdString;
            }
        }

        /// <summary>
        /// Refills the More button's own list whichever button setButtonDisplay was called with,
        /// since setting any other command on it clears its submenu.
        /// </summary>
        protected override void restoreMoreButton()
        {
            _moreButton.SubItems.Clear();
            _moreButton.SubItems.AddRange(new BaseItem[] {
                    _coachCallButtonItem,
                    _donotdisturbButtonItem,
                    _privateHoldButtonItem,
                    _privacyButtonItem,
                    _quickRecordButtonItem,
                    _warmTransferButtonItem,
                    _blindTransferButtonItem,
                    _pickupButtonItem,
                    _publicHoldButtonItem,
                    _setFocusButtonItem,
                    _thirdPartyParkButtonItem,
                    _conferenceButtonItem,
                });
            _moreButton.AutoExpandOnClick = true;
        }

        /// <summary>
        /// Turns the More button into Switch and clears drag state once the call is released.
        /// </summary>
        public override void setReleaseState()
        {
            setButtonDisplay(_moreButton, CallCmdIndex.GotoIndex, true);
            resetDragState();
        }

        #region Event Handlers

        private void button_MouseLeave(object sender, EventArgs e)
        {
            showDragHandle(true);
        }

        private void button_MouseEnter(object sender, EventArgs e)
        {
            showDragHandle(false);
        }

        /// <summary>
        /// Acts as a one-shot delay: it stops itself, then starts the animation.
        /// </summary>
        private void _hideTimer_Tick(object sender, EventArgs e)
        {
            _hideTimer.Stop();
            _showTimer.Start();
        }

        /// <summary>
        /// Growing goes 4→8→12→16→20, and the next tick sees &gt;=20 and stops. Shrinking goes
        /// 20→16→…→4; at &lt;=4 the width is clamped to 4 and the timer stops. Each change is
        /// followed by CallPanelMoveOffset.
        /// </summary>
        private void _showTimer_Tick(object sender, EventArgs e)
        {
            if (_dragShow)
            {
                if (_dragPanel.Width >= 20)
                {
                    _showTimer.Stop();
                    return;
                }

                _dragPanel.Width += 4;
            }

            else
            {
                if (_dragPanel.Width <= 4)
                {
                    _dragPanel.Width = 4;
                    _showTimer.Stop();
                    return;
                }

                _dragPanel.Width -= 4;
            }

            CallPanelMoveOffset();
        }

        /// <summary>
        /// The offset is the whole handle width, not the step. With width 12 and a saved name label
        /// at left 40, width 92, the label becomes left 52, width 80, so its right edge stays put.
        /// The avatar and status panel just move.
        /// </summary>
        private void CallPanelMoveOffset()
        {
            var offset = _dragPanel.Width;

            if (!_dragHide)
            {
                _dragHide = true;

                _contactAvatarLeft = contactAvatar.Left;
                _nameLabelLeft = nameLabel.Left;
                _nameLabelWidth = nameLabel.Width;
                _callNumLabelLeft = callNumLabel.Left;
                _callNumLabelWidth = callNumLabel.Width;
                _appearanceLabelLeft = appearanceLabel.Left;
                _appearanceLabelWidth = appearanceLabel.Width;
                _statusContainerLeft = statusContainterPanel.Left;
            }

            contactAvatar.Left = _contactAvatarLeft + offset;
            nameLabel.Left = _nameLabelLeft + offset;
            nameLabel.Width = _nameLabelWidth - offset;
            callNumLabel.Left = _callNumLabelLeft + offset;
            callNumLabel.Width = _callNumLabelWidth - offset;
            appearanceLabel.Left = _appearanceLabelLeft + offset;
            appearanceLabel.Width = _appearanceLabelWidth - offset;
            statusContainterPanel.Left = _statusContainerLeft + offset;
        }

        /// <summary>
        /// Does nothing unless the row is draggable. Under the lock it ends any leftover drag,
        /// shows the popup at the press point in screen coordinates, and starts polling.
        /// Re-entering _lockObject inside endDrag is allowed because C# locks are reentrant.
        /// </summary>
        private void FrameworkCallEntryControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (!CanDrag)
                return;

            lock (_lockObject)
            {
                if (_mouseWatcher != null) endDrag();

                showDragForm(PointToScreen(new Point(e.X, e.Y)));
                this.Cursor = DragPanelCursor;
                startMouseWatcher();
                // Reset so the first pointer move of this press calls DragStart.
                _dragging = false;
                _dragActive = true;
            }

            // Runs after the lock on every press of a draggable row, whether or not the pointer
            // then moves.
            FrameworkCallEntry.SetHasFocus();
        }

        /// <summary>
        /// The watcher starts polling in its constructor, and both handlers are attached right
        /// after.
        /// </summary>
        private void startMouseWatcher()
        {
            _mouseWatcher = new MousePositionWatcher();
            _mouseWatcher.PointerMoved += new EventHandler<Point>(MouseWatcher_PointerMoved);
            _mouseWatcher.ButtonReleased += new EventHandler(MouseWatcher_ButtonReleased);
        }

        /// <summary>
        /// The popup's bottom edge sits 2 px above the pointer and 2 px to its right. A pointer at
        /// (500,300) with Height 40 gives location (502,258).
        /// </summary>
        private void showDragForm(Point location)
        {
            _dragForm?.Dispose();

            _dragForm = new CallEntryPopup(FrameworkCallEntry, Call)
            {
                StartPosition = FormStartPosition.Manual,
                Location = new Point(location.X + 2, location.Y - Height - 2)
            };
            // Owned by the form holding this row.
            _dragForm.Show(FindForm());
        }

        /// <summary>
        /// The popup move is queued to the UI thread with the same offset as showDragForm. Only the
        /// first move after a press sets _dragging and calls DragStart, outside the lock; later
        /// moves only reposition.
        /// </summary>
        private void MouseWatcher_PointerMoved(object sender, Point anchorPoint)
        {
            this.SafeBeginInvoke(() =>
                {
                    _dragForm?.SetDesktopLocation(anchorPoint.X + 2, anchorPoint.Y - Height - 2);
                });

            lock (_lockObject)
            {
                if (_dragging) return;

                _dragging = true;
            }

            DragStart();
        }

        /// <summary>
        /// Runs endDrag on the control's thread before returning.
        /// </summary>
        private void MouseWatcher_ButtonReleased(object sender, EventArgs e)
        {
            this.SafeInvoke(endDrag);
        }

        /// <summary>
        /// Returns early when no drag is active, so calls from a release, a RELEASE state, a new
        /// press or Dispose end each drag once. DragEnd runs after the lock is released, unless the
        /// caller already holds it.
        /// </summary>
        private void endDrag()
        {
            lock (_lockObject)
            {
                if (!_dragActive) return;

                Cursor = DefaultCursor;
                cleanupDragForm();
                cleanupMouseWatcher();
                _dragActive = false;
            }

            DragEnd();
        }

        private void cleanupDragForm()
        {
            _dragForm?.Dispose();

            _dragForm = null;
        }

        /// <summary>
        /// Removing a fresh delegate works because delegate equality compares target and method.
        /// Handlers go before Dispose so the owner stops hearing the watcher.
        /// </summary>
        private void cleanupMouseWatcher()
        {
            if (_mouseWatcher == null) return;

            _mouseWatcher.PointerMoved -= new EventHandler<Point>(MouseWatcher_PointerMoved);
            _mouseWatcher.ButtonReleased -= new EventHandler(MouseWatcher_ButtonReleased);
            _mouseWatcher.Dispose();
            _mouseWatcher = null;
        }

        #endregion Event Handlers

        /// <summary>
        /// Reads the state from the call passed in, but InOperation, IsIncoming and Operation from
        /// the Call property. Buttons are set with reset=false, so an unchanged command keeps its
        /// text and submenu. Afterwards it updates the state text, DoQuickTransfer and cursor, and
        /// finally calls RestoreTransferState.
        /// </summary>
        protected override void SetState(Call call)
        {
            var showNonTransferState = false;

            // button3 is hidden first, so only the states that assign it show it.
            setButtonDisplay(button3, CallCmdIndex.UndoneCmdIndex, false);
            // the further commands (record, warm transfer, conference...) are offered on a connected call
            setButtonDisplay(_moreButton, CallState.GetState(call.State) == CallState.State.CONNECTED || Call.InOperation ? CallCmdIndex.RegularIndex : CallCmdIndex.UndoneCmdIndex, false);

            switch (CallState.GetState(call.State))
            {
                case CallState.State.CONNECTED:
                    FrameworkCallEntry.Framework.Appearance.setImageIndicator(this, call);
                    FrameworkCallEntry.Framework.Appearance.restore(this, call);

                    // With HomeFlash, button1 takes the RegularIndex command ("More") and button2
                    // shows Do Not Disturb.
                    if (FrameworkCallEntry.Framework.ConfigurationSettings.UserConfigurationSettings.HomeFlash)
                    {
                        setButtonDisplay(button1, CallCmdIndex.RegularIndex, false);
                        setButtonDisplay(button2, CallCmdIndex.DndCmdIndex, false);
                    }
                    else
                    {
                        // Drop when the framework holds a control for this call, otherwise Switch.
                        setButtonDisplay(button1, FrameworkCallEntry.Framework.Control.getControl(FrameworkCallEntry.Call) != null ? CallCmdIndex.DropCmdIndex : CallCmdIndex.GotoIndex, false);

                        // With a single call, Hold and Park are offered; otherwise button2 shows
                        // Do Not Disturb and button3 stays hidden unless a transfer call is
                        // pending.
                        if (CallState.SingleCall(FrameworkCallEntry.Framework.CallManager.getSrCallCount()))
                        {
                            setButtonDisplay(button2, CallCmdIndex.HoldCmdIndex, false);
                            setButtonDisplay(button3, CallCmdIndex.ParkCmdIndex, false);
                        }
                        else
                        {
                            setButtonDisplay(button2, CallCmdIndex.DndCmdIndex, false);
                        }
                    }

                    if (call.TransferCall != null)
                        setButtonDisplay(button3, CallCmdIndex.Transfer, false);   // the consult call completes its transfer

                    // For a full-duplex call, the row cursor is reapplied from DefaultCursor.
                    if (FrameworkCallEntry.Framework.Speaker.FullDuplex(call))
                        this.Cursor = DefaultCursor;

                    break;

                case CallState.State.HELD:
                case CallState.State.MAY_HOLD:
                case CallState.State.MAY_RESUME:
                case CallState.State.FAR_HOLD:
                case CallState.State.LOCAL_FAR_HOLD:
                case CallState.State.PRIV_HOLD:
                    FrameworkCallEntry.Framework.Appearance.setImageIndicator(this, call);
                    FrameworkCallEntry.Framework.Appearance.restore(this, call);

                    // With HomeFlash, button1 shows Redial for a call this side originated and
                    // Answer otherwise; button2 shows Switch and the rest is skipped.
                    if (FrameworkCallEntry.Framework.ConfigurationSettings.UserConfigurationSettings.HomeFlash)
                    {
                        if (Call.isOriginated(call))
                            setButtonDisplay(button1, CallCmdIndex.RedialCmdIndex, false);
                        else
                            setButtonDisplay(button1, CallCmdIndex.AnswerCmdIndex, false);

                        setButtonDisplay(button2, CallCmdIndex.GotoIndex, false);
                        break;
                    }

                    setButtonDisplay(button1, CallCmdIndex.DropCmdIndex, false);

                    // With a single call, button2 shows Resume and button3 shows Switch; otherwise
                    // button2 shows Switch.
                    if (CallState.SingleCall(FrameworkCallEntry.Framework.CallManager.getSrCallCount()))
                    {
                        setButtonDisplay(button2, CallCmdIndex.ResumeCmdIndex, false);
                        setButtonDisplay(button3, CallCmdIndex.GotoIndex, false);
                        break;
                    }

                    setButtonDisplay(button2, CallCmdIndex.GotoIndex, false);
                    break;

                case CallState.State.LOADED:
                case CallState.State.LOADED_HELD:
                    // When idle, an inbound call enables quick transfer, and the buttons depend on
                    // whether the framework holds a control for the call. During an operation only
                    // the operation text is shown.
                    if (!Call.InOperation)
                    {
                        showNonTransferState = (call.Direction() == CallState.Direction.IN) ? true : false;
                        setComponentMode();
                        FrameworkCallEntry.Framework.Appearance.setLoadedState(this, call);
                        FrameworkCallEntry.Framework.Appearance.restore(this, call);

                        if (FrameworkCallEntry.Framework.Control.getControl(FrameworkCallEntry.Call) != null)
                        {
                            setButtonDisplay(button1, CallCmdIndex.DropCmdIndex, false);
                            setButtonDisplay(button2, CallCmdIndex.GotoIndex, false);
                            break;
                        }

                        setGotoButton(button1);
                        setButtonDisplay(button2, CallCmdIndex.GotoIndex, false);
                        break;
                    }

                    setOperation(Call.Operation);
                    break;

                // The cursor is reset and any drag is ended, so no popup or watcher outlives the
                // call.
                case CallState.State.RELEASE:
                case CallState.State.MAY_RELEASE:
                    FrameworkCallEntry.Framework.Appearance.restore(this, call);
                    resetCursor();
                    setButtonDisplay(button1, CallCmdIndex.DropCmdIndex, false);
                    setButtonDisplay(button2, CallCmdIndex.RedialCmdIndex, false);
                    endDrag();
                    break;

                // Quick transfer is enabled here whether or not an operation is running.
                case CallState.State.ANSWER:
                    showNonTransferState = true;
                    FrameworkCallEntry.Framework.Appearance.restore(this, call);

                    if (Call.InOperation)
                    {
                        setOperation(Call.Operation);
                        break;
                    }

                    setGotoButton(button1);
                    setButtonDisplay(button2, CallCmdIndex.DropCmdIndex, false);
                    break;

                // Incoming: Answer, Drop, and Redirect to voicemail. Outgoing: Drop only, since
                // UndoneCmdIndex hides the other two.
                case CallState.State.RINGING:
                    setButtonDisplay(button1, Call.IsIncoming ? CallCmdIndex.AnswerCmdIndex : CallCmdIndex.DropCmdIndex, false);
                    setButtonDisplay(button2, Call.IsIncoming ? CallCmdIndex.DropCmdIndex : CallCmdIndex.UndoneCmdIndex, false);
                    setButtonDisplay(button3, Call.IsIncoming ? CallCmdIndex.CCI_SENDTOUVMAIL : CallCmdIndex.UndoneCmdIndex, false);
                    break;

                case CallState.State.NEW:
                    setButtonDisplay(button1, CallCmdIndex.DropCmdIndex, false);
                    setButtonDisplay(button2, CallCmdIndex.RedialCmdIndex, false);
                    break;

                // Only button2 is set, so button1 keeps whatever command it already showed; PRESET
                // and any unlisted state change nothing beyond button3 and the More button.
                case CallState.State.HELD_FARENDDROP:
                    setButtonDisplay(button2, CallCmdIndex.DropCmdIndex, false);
                    break;

                case CallState.State.PRESET:
                    break;

                case CallState.State.DIALING:
                    FrameworkCallEntry.Framework.Appearance.setLoadedState(this, call);
                    FrameworkCallEntry.Framework.Appearance.restore(this, call);
                    setGotoButton(button1);
                    setButtonDisplay(button2, CallCmdIndex.DropCmdIndex, false);
                    break;

                case CallState.State.LOCAL_HELD_FARENDDROP:
                    FrameworkCallEntry.Framework.Appearance.restore(this, call);
                    setButtonDisplay(button1, CallCmdIndex.DropCmdIndex, false);
                    break;

                case CallState.State.DONE:
                    FrameworkCallEntry.Framework.Appearance.restore(this, call);
                    setButtonDisplay(button1, CallCmdIndex.DropCmdIndex, false);
                    break;
            }

            // Skipped during an operation so the text from setOperation is not overwritten.
            if (!Call.InOperation)
            {
                setStateText(CallState.GetState(call.State));
            }

            // True only for ANSWER and for an idle inbound LOADED call; every other path leaves it
            // false.
            DoQuickTransfer = showNonTransferState;

            // A leftover cursor is reset only when no operation runs and the framework holds no
            // control for the call.
            if (!Call.InOperation)
            {
                if (FrameworkCallEntry.Framework.Control.getControl(FrameworkCallEntry.Call) == null)
                {
                    if (this.Cursor != DefaultCursor)
                    {
                        resetCursor();
                    }
                }
            }

            RestoreTransferState();
        }

        /// <summary>
        /// Puts back a cursor left changed by a drag or transfer (such as DragPanelCursor or No)
        /// before the base raises MouseLeave.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (Cursor != null)
            {
                if (Cursor != DefaultCursor)
                {
                    Cursor = DefaultCursor;
                }
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Places buttons right to left and gives button1 the rest of the row. With Width 300 and
        /// four visible buttons, buttonWidth is 50: More sits at 250, button3 at 200 (width 51),
        /// button2 at 150 (width 51), and button1 at 0 with width 50+1+100=151. With zero visible
        /// buttons nothing moves.
        /// </summary>
        protected override void layoutButtons()
        {
            var displayedButtons = visibleButtonCount;

            if (displayedButtons > 0)
            {
                var buttonWidth = 0;
                // Caps buttons at 50 px. Width 150 with four buttons gives 150/4 = 37 each.
                if (Width > displayedButtons * 50)
                    buttonWidth = 50;
                else
                    buttonWidth = Width / displayedButtons;

                var xbuttonBase = Width - buttonWidth;

                var widthAdd = 0;
                if (_moreButton.Visible)
                {
                    _moreButton.Left = xbuttonBase;
                    _moreButton.Width = buttonWidth + widthAdd;
                    // After the first placed button, each later one is 1 px wider and so overlaps
                    // its right neighbour by 1 px.
                    widthAdd = 1;
                    xbuttonBase -= buttonWidth;
                }
                if (button3.Visible)
                {
                    int width = WidthForText(button3, buttonWidth);   // "Redirect to voicemail", "Do Not Disturb"
                    // A wider text shifts this button further left. With base 200, width 80 and
                    // buttonWidth 50, Left becomes 170 and the base moves to 120.
                    xbuttonBase -= width - buttonWidth;
                    button3.Left = xbuttonBase;
                    button3.Width = width + widthAdd;
                    widthAdd = 1;
                    xbuttonBase -= buttonWidth;
                }
                if (button2.Visible)
                {
                    int width = WidthForText(button2, buttonWidth);   // "Redirect to voicemail", "Do Not Disturb"
                    xbuttonBase -= width - buttonWidth;
                    button2.Left = xbuttonBase;
                    button2.Width = width + widthAdd;
                    widthAdd = 1;
                    xbuttonBase -= buttonWidth;
                }
                if (button1.Visible)
                {
                    // Takes the leftover xbuttonBase, so button1 stretches from 0 to the next
                    // button.
                    button1.Width = buttonWidth + widthAdd + xbuttonBase;
                    button1.Left = 0;
                }
            }
        }

        /// <summary>
        /// Marshalled with SafeInvoke so callers on other threads can update the label.
        /// </summary>
        public void SetDurationLabelVisible(bool value)
        {
            this.SafeInvoke(() => _callNumLabel.Visible = value);
        }

        public void SetDurationLabelText(string value)
        {
            this.SafeInvoke(() => _callNumLabel.Text = value);
        }

        /// <summary>
        /// Enabled is recomputed on every call, even when the command is unchanged. The early
        /// return then skips rebuilding text and submenu when Tag already holds cmd.
        /// </summary>
        public override void setButtonDisplay(ButtonX button, CallCmdIndex cmd, bool reset)
        {
            var lastCmd = (CallCmdIndex) button.Tag;

            button.Enabled = DragCanExecute() ? true : false;

            if (cmd == lastCmd)
                return;

            var visible = true;
            string buttonText = string.Empty;
            // reset restores the button before its submenu is dealt with.
            if (reset) restoreButton(button);
            // Any command but RegularIndex makes the button a plain button with no drop-down,
            // unless a case below adds items again.
            if (cmd != CallCmdIndex.RegularIndex)
            {
                clearSubItems(button);
                button.AutoExpandOnClick = false;
            }
            button.Tag = cmd;
            switch (cmd)
            {
                case CallCmdIndex.ResumeCmdIndex:
                    buttonText = Resources.Strings.Resume;
                    break;
                case CallCmdIndex.DropCmdIndex:
                case CallCmdIndex.HangUpFailedCmdIndex:
                    buttonText = Resources.Strings.Drop;
                    break;
                case CallCmdIndex.AnswerCmdIndex:
                    buttonText = Resources.Strings.Answer;
                    break;
                case CallCmdIndex.CCI_SENDTOUVMAIL:
                    buttonText = UIStrings.CallEntry_RedirectToVm;
                    break;
                // For incoming calls, Switch gets a drop-down with blind transfer and change
                // caller ID, plus barge when the skin flag is set; outgoing calls get a plain
                // Switch.
                case CallCmdIndex.GotoIndex:
                    buttonText = Resources.Strings.Switch;
                    button.AutoExpandOnClick = Call.IsIncoming;
                    if (Call.IsIncoming)
                    {
                        clearSubItems(button);

                        int subItemAdd = button.SubItems.Add(_blindTransferButtonItem);
                        int indexChangeCid = button.SubItems.Add(_changeCalleridButtonItem);

                        if (FrameworkCallEntry.Framework.CurrentSkin.FileTransferAvailable)
                        {
                            int indexBarge = button.SubItems.Add(_bargeCallButtonItem);
                        }
                    }
                    break;
                case CallCmdIndex.HoldCmdIndex:
                    buttonText = Resources.Strings.Hold;

                    // Hold gets public and private hold items only when the user settings allow
                    // it.
                    if (FrameworkCallEntry.Framework.ConfigurationSettings.UserConfigurationSettings.HoldAvailable)
                    {
                        int indexHoldPubHoldItem = button.SubItems.Add(publicHoldButtonItem);
                        int indexHoldPrivHoldItem = button.SubItems.Add(privateHoldButtonItem);
                    }
                    break;
                case CallCmdIndex.RedialCmdIndex:
                    buttonText = Resources.Strings.Redial;
                    break;
                case CallCmdIndex.BlindTransferCmdIndex:
                    buttonText = Resources.Strings.BlindTransfer;
                    break;
                case CallCmdIndex.Transfer:
                    buttonText = Resources.Strings.Transfer;
                    break;
                case CallCmdIndex.ChangeCallerIDCmdIndex:
                    buttonText = Resources.Strings.ChangeCallerID;
                    break;
                case CallCmdIndex.WarmTransferCmdIndex:
                    buttonText = Resources.Strings.WarmTransfer;
                    break;
                case CallCmdIndex.PickupCmdIndex:
                    buttonText = Resources.Strings.PickUp;
                    break;
                case CallCmdIndex.ConferenceCmdIndex:
                    buttonText = Resources.Strings.Conference;
                    break;
                case CallCmdIndex.RegularIndex:
                    buttonText = Resources.Strings.More;
                    restoreMoreButton();
                    break;
                case CallCmdIndex.CoachCmdIndex:
                    buttonText = Resources.Strings.Coach;
                    break;
                case CallCmdIndex.FocusCmdIndex:
                    buttonText = Resources.Strings.Focus;
                    break;
                case CallCmdIndex.ParkCmdIndex:
                    buttonText = Resources.Strings.Park;
                    break;
                case CallCmdIndex.RecordCmdIndex:
                    buttonText = Resources.Strings.Record;
                    break;
                case CallCmdIndex.BargeCmdIndex:
                    buttonText = Resources.Strings.Barge;
                    break;
                case CallCmdIndex.DndCmdIndex:
                    buttonText = Resources.Strings.DndCmdText;
                    break;
                // The only case that hides the button. An unlisted command leaves it visible with
                // empty text.
                case CallCmdIndex.UndoneCmdIndex:
                    visible = false;
                    break;
            }

            button.Visible = visible;
            button.Text = buttonText;
            // Repaints at once rather than waiting for the next paint cycle.
            button.Refresh();

        }

        /// <summary>
        /// Same result as the GotoIndex case of setButtonDisplay, but it always restores and
        /// rebuilds whatever Tag holds, and runs on the UI thread via SafeInvoke.
        /// </summary>
        private void setGotoButton(ButtonX button)
        {
            this.SafeInvoke(() =>
            {
                button.Enabled = DragCanExecute() ? true : false;
                restoreButton(button);
                if (Call.IsIncoming)
                {
                    clearSubItems(button);
                    button.SubItems.Add(_blindTransferButtonItem);
                    button.SubItems.Add(_changeCalleridButtonItem);
                    if (FrameworkCallEntry.Framework.CurrentSkin.FileTransferAvailable)
                    {
                        button.SubItems.Add(_bargeCallButtonItem);
                    }
                }
                button.AutoExpandOnClick = Call.IsIncoming;
                button.Visible = true;
                button.Tag = CallCmdIndex.GotoIndex;
                button.Text = Resources.Strings.Switch;
                button.Refresh();
            });
        }

        /// <summary>
        /// endDrag runs first, so the popup and watcher are released and DragEnd is called before
        /// the timers and base components go away.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            endDrag();

            _showTimer?.Dispose();
            _hideTimer?.Dispose();

            base.Dispose(disposing);
        }

        #endregion Private methods

        /// <summary>
        /// Borderless form at 80% opacity holding a second FrameworkCallEntryControl for the same
        /// entry, sized to the entry's own control, used as the picture dragged under the pointer.
        /// </summary>
        private class CallEntryPopup : Form
        {
            private FrameworkCallEntryControl _control;
            private Call _call;

            public CallEntryPopup(FrameworkCallEntry frameworkCallEntry, Call call)
            {
                _call = call;
                FormBorderStyle = FormBorderStyle.None;
                ControlBox = false;
                MaximizeBox = false;
                MaximizeBox = false;
                // A full new row for the same entry, with its own buttons and handlers.
                _control = new FrameworkCallEntryControl(frameworkCallEntry);
                _control.Dock = DockStyle.Fill;
                this.Controls.Add(_control);
                this.Width = frameworkCallEntry.Control.Width;
                this.Height = frameworkCallEntry.Control.Height;
                Opacity = 0.8;
            }

            /// <summary>
            /// Applies the call's state to the copy once, when the form is first shown.
            /// </summary>
            protected override void OnShown(EventArgs e)
            {
                _control.SetState(_call);
                base.OnShown(e);
            }
        }

        /// <summary>
        /// Polls every 25 ms on a threading timer and marshals each poll to the UI thread through
        /// UIInvoker. It raises PointerMoved when the cursor position changes and ButtonReleased
        /// when neither mouse button is down or Escape is pressed.
        /// </summary>
        private class MousePositionWatcher : IDisposable
        {
            private const int PollInterval = 25;
            private readonly ThreadingTimerWrapper _timer;
            private Point _lastPosition;
            private bool _disposed;
            private bool _buttonDown;

            [DllImport("user32.dll", EntryPoint = "GetAsyncKeyState")]
            private static extern ushort GetAsyncKeyState(int key);

            public MousePositionWatcher()
            {
                // Starts true because a watcher is created on a press.
                _buttonDown = true;
                // Seeded with the current position, so only real motion raises PointerMoved.
                _lastPosition = Cursor.Position;
                // Due time 0: the first poll fires at once, then every PollInterval ms.
                _timer = new ThreadingTimerWrapper(new System.Threading.TimerCallback(OnTimer), null, 0, PollInterval, nameof(MousePositionWatcher));
            }

            public event EventHandler<Point> PointerMoved;

            public event EventHandler ButtonReleased;

            private void OnTimer(object state)
            {
                UIInvoker.Instance.SafeInvoke(new Action(Poll));
            }

            private void Poll()
            {
                // Polls already queued when Dispose runs return here.
                if (_disposed)
                    return;

                var point = Cursor.Position;

                // && binds tighter than ||, so this reads (neither left nor right down) or Escape
                // down. Holding only the right button without Escape is no release. The owner
                // disposes the watcher on the first release, which stops later polls.
                if (!IsKeyDown(Keys.LButton) && !IsKeyDown(Keys.RButton) || IsKeyDown(Keys.Escape))
                {
                    _buttonDown = false;
                    ButtonReleased(this, EventArgs.Empty);
                }

                // Compares with the last reported point, so a pointer that stays still raises
                // nothing.
                if (point.X != _lastPosition.X || point.Y != _lastPosition.Y)
                {
                    _lastPosition = point;
                    PointerMoved?.Invoke(this, _lastPosition);
                }
            }

            /// <summary>
            /// The flag goes first so queued polls stop at once. The timer is told to stop without
            /// waiting for a running callback.
            /// </summary>
            public void Dispose()
            {
                _disposed = true;
                _timer.StopThreadNoWait();
            }

            private static bool IsKeyDown(Keys key)
            {
                try
                {
                    // The high bit 0x8000 of GetAsyncKeyState's result is set while the key is
                    // down at the time of the call.
                    return (GetAsyncKeyState((int)key) & 0x8000) != 0;
                }
                catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
                {
                    // off Windows (Mono) there is no user32: Windows Forms knows the mouse buttons (not the Escape key)
                    MouseButtons buttons = System.Windows.Forms.Control.MouseButtons;
                    // In this fallback, Escape always reads as not pressed, so only releasing both
                    // mouse buttons ends a drag.
                    return key == Keys.LButton ? (buttons & MouseButtons.Left) != 0 : key == Keys.RButton && (buttons & MouseButtons.Right) != 0;
                }
            }
        }
    }
}
