/*
 * Renders one call-history row as a panel that paints its own lightweight renderers: an avatar
 * with a hidden-state overlay, a call icon, and labels for caller, number, status, start time and
 * duration. A control is built or repurposed for a CallHistoryEntry, after which fonts are applied
 * and the entry's current call is pushed onto the UI thread to fill in text, images and colours.
 * The start time is cached in three lengths, and on each resize or layout the longest form that
 * fits is shown; the tooltip then carries the full time whenever something was shortened or
 * hidden. While a contact is dragged over the row, attached drop targets get mouse positions,
 * decide the drag effect and are painted on top, and search results can mark matching offsets in
 * the caller, number and start-time labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Data;
using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
    public partial class CallHistoryEntryControl : DraggableClickPanel
    {
        /// <summary>
        /// Left margin of the avatar, in pixels; the text column starts at x = 60, just past the
        /// 51-pixel avatar.
        /// </summary>
        const int DefaultCallerImageMargined = 5;
        const string FontCloser = "</font>";
        const string Space = "  ";

        /// <summary>
        /// Localized format read once per control; the tooltip fills it with the start time as {0}
        /// and the duration as {1}.
        /// </summary>
        readonly string callDateAndDurationFormat = ResourceUtility.GetLocalizedString(Strings.CallDateAndDurationFormat);
        /// <summary>
        /// Inside this class Controls names this list rather than the panel's child-control
        /// collection, so addToControls fills it with renderers and OnPaint draws them itself.
        /// </summary>
        readonly List<ControlRenderer> Controls = new List<ControlRenderer>();

        protected LabelRenderer callerLabel, numberLabel, startTimeLabel, durationLabel, callStatusLabel;
        protected ContactImageRenderer contactAvatar;
        ImageRenderer callerImage, hiddenImage;
        CallHistoryEntry cCallEntry;
        /// <summary>
        /// Full, abbreviated and tiny start-time texts cached by setState so setRepresentation can
        /// switch between them on every resize without needing the call again.
        /// </summary>
        string cStartTimeRemembered, cStartTimeAbbreviated, cStartTimeTiny;
        /// <summary>
        /// Null whenever no drag targets are attached; every drag and paint path checks for null
        /// first.
        /// </summary>
        ContactDropTargets cDropTargets;

        public CallHistoryEntryControl(CallHistoryEntry entry) : this(entry, new TimeSpan(9, 5, 0))
        {
        }
        /// <summary>
        /// The renderers must already exist when this body runs, because setupFonts and
        /// LoadAvatarAsync dereference them.
        /// </summary>
        public CallHistoryEntryControl(CallHistoryEntry entry, TimeSpan delta) : base(entry)
        {
            // Each new control takes the next number from the shared counter, starting at 0;
            // Repurpose keeps the number.
            int incremented = controlCounter++;
            ControlId = incremented;
            cCallEntry = entry;

            setupFonts();
            LoadAvatarAsync(cCallEntry.CurrentPointOnCall);

            DoubleBuffered = false;
        }
        private static int controlCounter = 0;
        /// <summary>
        /// Closes the currently open font tag, then starts a new line in small type; GetToolTipText
        /// puts it before the start-time text.
        /// </summary>
        static readonly string lineBreak = FontCloser + "<font>" + Environment.NewLine + "<font size='small'>";
        /// <summary>
        /// Both font sizes are read from the Normal density entry on every access, whatever density
        /// the list uses.
        /// </summary>
        static float ContactLine1FontSize => ContactDisplaySettingsElement.ContactDisplaySettings.DefaultParametersList[DensityLevel.Normal].ContactLine1FontSize;

        static float ContactLine2FontSize => ContactDisplaySettingsElement.ContactDisplaySettings.DefaultParametersList[DensityLevel.Normal].ContactLine2FontSize;

        public CallHistoryEntry Entry { get { return cCallEntry; } }
        public readonly int ControlId;

        /// <summary>
        /// Sealed so the assignment in the constructor can't reach a derived override while the
        /// derived part is not yet built.
        /// </summary>
        protected sealed override bool DoubleBuffered { get => base.DoubleBuffered; set => base.DoubleBuffered = value; }

        /// <summary>
        /// Reuses this control for another entry: drops any drag targets from the previous row,
        /// then reapplies fonts and reloads state, and returns itself so callers can use it inline.
        /// </summary>
        public CallHistoryEntryControl Repurpose(CallHistoryEntry entry)
        {
            cDropTargets = null;
            cCallEntry = entry;
            setupFonts();
            LoadAvatarAsync(cCallEntry.CurrentPointOnCall);
            return this;
        }
        private void setupFonts()
        {
            FontHelper fonts = FontHelper.Instance;
            callerLabel.Font = fonts.CreateCssFont(FontStyle.Bold, ContactLine1FontSize);
            numberLabel.Font = fonts.CreateCssFont(FontStyle.Regular, ContactLine2FontSize);
            startTimeLabel.Font = fonts.CreateCssFont(FontStyle.Regular, ContactLine2FontSize);
            durationLabel.Font = fonts.CreateCssFont(FontStyle.Regular, ContactLine2FontSize);
            callStatusLabel.Font = fonts.CreateCssFont(FontStyle.Regular, ContactLine2FontSize);
            hiddenImage.Image = Properties.Resources.hiddenSmall;
        }
        /// <summary>
        /// Despite the name, this does the work through DoIfRequired, on the UI thread; any
        /// exception thrown out of that call is traced, not rethrown. setState runs before setText,
        /// and setText colours by the missed status of cCallEntry rather than of the call passed
        /// in.
        /// </summary>
        internal void LoadAvatarAsync(HistoriedCall call)
        {
            try
            {
                this.DoIfRequired(() =>
                {
                    setState(call);
                    contactAvatar.SetContact(call.Contact);
                    // Calls without their own image fall back to the default contact picture.
                    contactAvatar.Image = call.ContactImage ?? Properties.Resources.DefaultContactImage;
                    setText();
                });
            }
            catch (Exception e)
            {
                Trace.Instance.Exception(e);
            }
        }
        /// <summary>
        /// The three cached start-time forms must be set before handleCallChanges, because it ends
        /// in setRepresentation, which picks among them.
        /// </summary>
        protected virtual void setState(HistoriedCall call)
        {
            callerImage.Image = extractIcon(call);
            callerLabel.Text = extractCaller(call);
            numberLabel.Text = extractDisplayNumber(call);
            startTimeLabel.Text = extractStartTimeString(call);
            cStartTimeRemembered = extractStartTimeString(call);
            // The abbreviated form comes from the same call as the full form, so the first
            // fallback leaves the text unchanged and only the tiny hh:mm form can be shorter.
            cStartTimeAbbreviated = extractAbreviatedStatedString(call);
            cStartTimeTiny = extractTinyStartString(call);
            durationLabel.Text = extractDisplayDuration(call);
            handleCallChanges(call);
            hiddenImage.Visible = extractHiddenState(call);

            Invalidate();
        }
        /// <summary>
        /// Gives nothing while the call is still running; afterwards the duration goes in brackets
        /// with a leading space, so a duration that prints as 00:03:15 becomes " (00:03:15)".
        /// </summary>
        private static string extractDisplayDuration(HistoriedCall call)
        {
            if (!call.CallEnded)
            {
                return String.Empty;
            }
            return String.Format(" ({0})", call.CallDuration);
        }
        private void handleCallChanges(HistoriedCall call)
        {
            callStatusLabel.Text = extractCallStatus(call);
            ensureRepresentationUpdates();
        }
        protected virtual void updateDisplay()
        {
            this.DoIfRequired(setDisplay);
        }
        /// <summary>
        /// Setting ForeColor to Color.Empty makes a WinForms control take its parent's colour
        /// again, unless the panel already carries a colour of its own.
        /// </summary>
        protected virtual void setDisplay()
        {
            this.SetBackColorIfNotSupplied(ThemeSupport.PanelBackground);
            this.SetForeColorIfNotSupplied(Color.Empty);
            CallHistoryEntryPrimarySelectionHandler.Set(this);
            Invalidate();
        }
        protected virtual void setText()
        {
            // Missed calls show caller and number in red; the status label and the time and
            // duration labels keep the theme colours.
            callerLabel.ForeColor = buildDisplayColor();
            numberLabel.ForeColor = buildDisplayColor();
            callStatusLabel.ForeColor = ThemeSupport.Typical;
            startTimeLabel.ForeColor = ThemeSupport.SecondaryTypical;
            durationLabel.ForeColor = ThemeSupport.SecondaryTypical;
        }
        private Color buildDisplayColor()
        {
            if (extractMissedCallStatus(cCallEntry))
            {
                return ThemeSupport.FensatixRed;
            }
            return ThemeSupport.Typical;
        }
        protected override void allocateComponents()
        {
            callerImage = new ImageRenderer();
            hiddenImage = new ImageRenderer();
            contactAvatar = new ContactImageRenderer();
            callerLabel = new LabelRenderer();
            numberLabel = new LabelRenderer();
            startTimeLabel = new LabelRenderer();
            durationLabel = new LabelRenderer();
            callStatusLabel = new LabelRenderer();
        }
        /// <summary>
        /// Fixed pixel layout: avatar at (5,5) sized 51x53; caller and time labels on the row at y
        /// = 5, number and duration at y = 29, status at y = 48; text starts at x = 60 and times at
        /// x = 200. callerImage gets no location here; PositionIcon sets it.
        /// </summary>
        protected override void setComponentAttributes()
        {
            contactAvatar.Anchor = AnchorStyles.Left;
            contactAvatar.Location = new System.Drawing.Point(DefaultCallerImageMargined, 5);
            contactAvatar.Name = "picCallerAvatar";
            contactAvatar.Size = new System.Drawing.Size(51, 53);
            contactAvatar.SizeMode = PictureBoxSizeMode.StretchImage;
            contactAvatar.TabIndex = 0;
            contactAvatar.TabStop = false;
            callerImage.Anchor = AnchorStyles.Left;
            callerImage.BackColor = System.Drawing.Color.Transparent;
            callerImage.Name = "picHiddenIndicator";
            callerImage.Size = new System.Drawing.Size(16, 16);
            callerImage.SizeMode = PictureBoxSizeMode.AutoSize;
            callerImage.TabIndex = 1;
            callerImage.TabStop = false;
            // Placed at (5,10) and sized 45x40, this image sits over the avatar and centres its
            // picture there.
            hiddenImage.BackColor = System.Drawing.Color.Transparent;
            hiddenImage.Location = new System.Drawing.Point(5, 10);
            hiddenImage.Name = "picCallerState";
            hiddenImage.Size = new System.Drawing.Size(45, 40);
            hiddenImage.SizeMode = PictureBoxSizeMode.CenterImage;
            hiddenImage.TabIndex = 1;
            hiddenImage.TabStop = false;
            callerLabel.Anchor = AnchorStyles.Left;
            callerLabel.AutoEllipsis = true;
            callerLabel.ForeColor = ThemeSupport.Typical;
            callerLabel.BackColor = System.Drawing.Color.Transparent;
            callerLabel.Location = new System.Drawing.Point(60, 5);
            callerLabel.Name = "lblCaller";
            callerLabel.Size = new System.Drawing.Size(103, 23);
            callerLabel.TabIndex = 2;
            callerLabel.Text = "callerLabel";
            callerLabel.TextAlign = ContentAlignment.TopLeft;
            numberLabel.Anchor = AnchorStyles.Left;
            numberLabel.BackColor = System.Drawing.Color.Transparent;
            numberLabel.ForeColor = ThemeSupport.Typical;
            numberLabel.Location = new System.Drawing.Point(60, 29);
            numberLabel.Name = "lblCallNumber";
            numberLabel.Size = new System.Drawing.Size(201, 17);
            numberLabel.TextAlign = ContentAlignment.TopLeft;
            numberLabel.AutoSize = false;
            numberLabel.TabIndex = 3;
            numberLabel.Text = "";
            startTimeLabel.Anchor = AnchorStyles.Left;
            startTimeLabel.ForeColor = ThemeSupport.Typical;
            startTimeLabel.BackColor = System.Drawing.Color.Transparent;
            startTimeLabel.Location = new System.Drawing.Point(200, 5);
            startTimeLabel.AutoEllipsis = true;
            startTimeLabel.Size = new System.Drawing.Size(98, 23);
            startTimeLabel.TabIndex = 4;
            startTimeLabel.Text = "";
            startTimeLabel.TextAlign = ContentAlignment.TopLeft;
            durationLabel.Anchor = AnchorStyles.Left;
            durationLabel.ForeColor = ThemeSupport.Typical;
            durationLabel.BackColor = System.Drawing.Color.Transparent;
            durationLabel.Location = new System.Drawing.Point(200, 29);
            durationLabel.AutoEllipsis = true;
            durationLabel.Size = new System.Drawing.Size(86, 17);
            durationLabel.TabIndex = 5;
            durationLabel.Text = "";
            durationLabel.TextAlign = ContentAlignment.TopLeft;
            callStatusLabel.Anchor = AnchorStyles.Left;
            callStatusLabel.ForeColor = ThemeSupport.Typical;
            callStatusLabel.BackColor = System.Drawing.Color.Transparent;
            callStatusLabel.Location = new System.Drawing.Point(60, 48);
            callStatusLabel.Size = new System.Drawing.Size(201, 17);
            callStatusLabel.TabIndex = 6;
            callStatusLabel.Text = "";
            callStatusLabel.TextAlign = ContentAlignment.TopLeft;
        }
        /// <summary>
        /// Moves the call icon 9 pixels right for missed calls and leaves it at x = 0 otherwise,
        /// including when no entry is set, then refits the texts to the new size.
        /// </summary>
        internal void PositionIcon()
        {
            callerImage.Location = new Point(cCallEntry == null ? 0 : (extractMissedCallStatus(cCallEntry) ? 9 : 0), 10);
            ensureRepresentationUpdates();
            Invalidate();
        }
        protected override void addToControls()
        {
            Controls.Add(contactAvatar);
            Controls.Add(callerImage);
            Controls.Add(hiddenImage);
            Controls.Add(callerLabel);
            Controls.Add(numberLabel);
            Controls.Add(startTimeLabel);
            Controls.Add(durationLabel);
            Controls.Add(callStatusLabel);
        }
        /// <summary>
        /// Resizing changes the room the labels have, so the icon is repositioned and the start
        /// time refitted.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            PositionIcon();
            setRepresentation();
        }
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            setRepresentation();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The renderers are drawn first, so drop targets, when attached, are painted over
            // them.
            Controls.DrawForParent(e.Graphics);
            // The field is read once, so the null check and the draw use the same instance even if
            // the targets are removed in between.
            var dropTargets = cDropTargets;
            if (dropTargets == null)
            {
                return;
            }
            dropTargets.Draw(e.Graphics);
        }
        /// <summary>
        /// Tries the full text, then the abbreviated, then the tiny form, keeping the first that
        /// fits. With a 98-pixel label, a full time that needs 140 pixels falls through to "14:05";
        /// if even that is wider than the label, the label is hidden. The duration is never
        /// shortened, only hidden when it doesn't fit.
        /// </summary>
        private void setRepresentation()
        {
            startTimeLabel.Text = cStartTimeRemembered;
            if (startTimeLabel.Width < startTimeLabel.PreferredWidth)
            {
                startTimeLabel.Text = cStartTimeAbbreviated;
                if (startTimeLabel.Width < startTimeLabel.PreferredWidth)
                {
                    startTimeLabel.Text = cStartTimeTiny;
                }
            }
            startTimeLabel.Visible = !(startTimeLabel.Width < startTimeLabel.PreferredWidth);
            durationLabel.Visible = !(durationLabel.Width < durationLabel.PreferredWidth);
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            Cursor = null;
            base.OnMouseLeave(e);
        }
        private string startDateFormatted
        {
            // Ended calls show start time and duration together, with the duration in its default
            // TimeSpan text.
            get { return String.Format(callDateAndDurationFormat, extractStartTimeString(cCallEntry.CurrentPointOnCall), cCallEntry.CurrentPointOnCall.CallDuration.ToString()); }
        }
        private string startTimeFormatted
        {
            // Running calls show only the start time, wrapped in its own small-font tag.
            get { return String.Format("<font size='small'>{0}" + FontCloser, extractStartTimeString(cCallEntry.CurrentPointOnCall)); }
        }
        private string startTimeText
        {
            get
            {
                if (!cCallEntry.CurrentPointOnCall.CallEnded)
                {
                    return startTimeFormatted;
                }
                return startDateFormatted;
            }
        }
        /// <summary>
        /// Returns empty when the row already shows the full start time and both time labels are
        /// visible. Otherwise the result is lineBreak, then the time text, then a closing tag; for
        /// a running call that gives lineBreak + "&lt;font size='small'&gt;" + time +
        /// "&lt;/font&gt;&lt;/font&gt;".
        /// </summary>
        public string GetToolTipText()
        {
            if (startTimeLabel.Text == cStartTimeRemembered && startTimeLabel.Visible && durationLabel.Visible)
            {
                return String.Empty;
            }
            return lineBreak + startTimeText + FontCloser;
        }
        /// <summary>
        /// Resets the targets' earlier matches before this row starts drawing them.
        /// </summary>
        public void AddDropTargets(ContactDropTargets targets)
        {
            cDropTargets = targets;
            cDropTargets.ResetMatches();
            Invalidate();
        }
        /// <summary>
        /// Clears whichever targets are attached, whatever is passed in.
        /// </summary>
        public void RemoveDropTargets(ContactDropTargets targets)
        {
            cDropTargets = null;
            Invalidate();
        }
        public void DoDragEnter(DragEventArgs drgevent)
        {
            var dropTargets = cDropTargets;
            if (dropTargets == null)
            {
                return;
            }
            // Drag event coordinates are in screen space, so they are turned into this panel's
            // client coordinates before hit-testing the targets.
            dropTargets.DoMouseMove(PointToClient(new Point(drgevent.X, drgevent.Y)));
            // A copy is offered only while the pointer is over a matching target; elsewhere the
            // drop is refused.
            drgevent.Effect = dropTargets.GetHasMatches() ? DragDropEffects.Copy : DragDropEffects.None;
        }

        public void DoDragLeave()
        {
            var dropTargets = cDropTargets;
            if (dropTargets == null)
            {
                return;
            }
            dropTargets.DoMouseLeave();
        }

        /// <summary>
        /// Does the same as DoDragEnter, so the effect keeps tracking the pointer as it moves
        /// inside the row.
        /// </summary>
        public void DoDragOver(DragEventArgs drgevent)
        {
            var dropTargets = cDropTargets;
            if (dropTargets == null)
            {
                return;
            }
            dropTargets.DoMouseMove(PointToClient(new Point(drgevent.X, drgevent.Y)));
            drgevent.Effect = dropTargets.GetHasMatches() ? DragDropEffects.Copy : DragDropEffects.None;
        }
        /// <summary>
        /// For each of the three labels, each result whose value begins with the label's current
        /// text adds its offset; the first such result clears the label's earlier offsets. For
        /// example, label "Anna" with results "Anna Smith" at 2 and "Annabel" at 0 ends with
        /// offsets [2, 0]. A label with empty text matches every result, since every string starts
        /// with "". Labels matching nothing lose their old offsets.
        /// </summary>
        public void HighlightSearchMatches(IReadOnlyList<SearchResultInfo> matches)
        {
            foreach (var r in new[] {callerLabel, numberLabel, startTimeLabel})
            {
                var highlighted = false;
                foreach (var m in matches)
                {
                    if (m.CurrentValue.StartsWith(r.Text))
                    {
                        if (!highlighted)
                        {
                            r.ResetSearchMatch();
                        }
                        r.UnformattedMatchingTextOffsets.Add(m.CurrentOffset);
                        highlighted = true;
                        Invalidate();
                    }
                }
                if (!highlighted)
                {
                    if (r.UnformattedMatchingTextOffsets.Any())
                    {
                        r.ResetSearchMatch();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Only labels that hold offsets are reset, so rows with no highlights aren't repainted.
        /// </summary>
        public void ClearSearchMatches()
        {
            foreach (var r in new List<LabelRenderer>{callerLabel, numberLabel, startTimeLabel})
            {
                if (r.UnformattedMatchingTextOffsets.Any())
                {
                    r.ResetSearchMatch();
                    Invalidate();
                }
            }
        }

        private string extractCallStatus(HistoriedCall call)
        {
            return ResourceUtility.GetLocalizedString(call.CallStatus);
        }
        private string extractCaller(HistoriedCall call)
        {
            // A display override wins; the formatted number is used only when the override is
            // null.
            return call.CallerDisplayOverride ?? PhoneNumberHelper.FormatPhoneNumberForDisplay(call.CallerDisplay);
        }
        private Image extractIcon(HistoriedCall call)
        {
            return call.IconImage;
        }
        private string extractDisplayNumber(HistoriedCall call)
        {
            return call.CalledNumberDisplayOverride ?? PhoneNumberHelper.FormatPhoneNumberForDisplay(call.CalledNumber);
        }
        private string extractAbreviatedStatedString(HistoriedCall call)
        {
            return extractStartTimeString(call);
        }
        private string extractTinyStartString(HistoriedCall call)
        {
            return extractStartTimeOnlyString(call);
        }
        /// <summary>
        /// Time of day in 24-hour hours and minutes; the colon is escaped because TimeSpan custom
        /// formats need it, so 14:05:33 gives "14:05".
        /// </summary>
        private string extractStartTimeOnlyString(HistoriedCall call)
        {
            return call.CallStartTime.TimeOfDay.ToString(@"hh\:mm");
        }
        private string extractStartTimeString(HistoriedCall call)
        {
            // Default ToString, so both the date and time layout follow the current culture.
            return call.CallStartTime.ToString();
        }
        private bool extractMissedCallStatus(CallHistoryEntry entry)
        {
            return entry.Missed;
        }
        private bool extractHiddenState(HistoriedCall call)
        {
            return call.Hidden;
        }
        /// <summary>
        /// Run the action on the UI thread
        /// </summary>
        private void DoIfRequired(Action action)
        {
            // Fully qualified because, inside a Control, the bare name Invoke would mean the
            // Control.Invoke method, not the namespace.
            global::Fensatix.Interact.UI.Invoke.InvokeExtensions.InvokeIfRequired(this, action);
        }
        /// <summary>
        /// Take the colour unless the panel was given one of its own (one that differs from its parent's)
        /// </summary>
        private void SetBackColorIfNotSupplied(Color color)
        {
            if (Parent == null || BackColor == Parent.BackColor) BackColor = color;
        }
        /// <summary>
        /// Like SetBackColorIfNotSupplied, but for the text colour: it is taken only when the panel
        /// has no parent or still has its parent's colour.
        /// </summary>
        private void SetForeColorIfNotSupplied(Color color)
        {
            if (Parent == null || ForeColor == Parent.ForeColor) ForeColor = color;
        }
        /// <summary>
        /// Fit the start time and duration texts to the room the labels have now
        /// </summary>
        private void ensureRepresentationUpdates()
        {
            setRepresentation();
        }
    }
}
