/*
 * Shows a phone line as a square checkable button whose look follows the line's call state. Line
 * state events arrive through OnLineStateChanged and MapLineState folds them into a smaller
 * LineDisplayState. A change of that value queues SetState for this control. SetState checks the
 * button for a line in use, clears it for idle or unknown, and for ringing starts a timer that
 * flips Checked every half second. SetColorTables builds this button's own Office 2007 colour
 * entries and the four gradient tables that SetBackgroundColors later swaps in, depending on
 * whether the button is checked.
 */
using System;
using System.Drawing;
using System.Threading;
using Fensatix.Interact.Phone;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using Singletons;

namespace Fensatix.Interact.UI
{
    public class LineButton : CheckedUIButtonX
    {
        /// <summary>
        /// Key of the ButtonItemColors entry that every colour method here reads and writes, read
        /// once from the embedded string table when the type initialises.
        /// </summary>
        static readonly string buttonColorTableName = EmbeddedStringTable.ReadString(1371749);

        /// <summary>
        /// Last display state seen; the DisplayState setter compares against it, so repeated events
        /// with the same state do no UI work.
        /// </summary>
        LineDisplayState state = 0;
        /// <summary>
        /// Blink timer, null while not ringing; reached through ringTimer.
        /// </summary>
        ThreadingTimerWrapper timer;
        /// <summary>
        /// Milliseconds used as both the first delay and the period of the blink timer, so a full
        /// on-off blink cycle takes 1000 ms.
        /// </summary>
        private const int blinkInterval = 500;
        private const int blinkTimerPeriod = 100;
        /// <summary>
        /// Built in SetColorTables and swapped into the Pressed and MouseOver entries by
        /// SetBackgroundColors, so SetColorTables must run first for these to hold tables.
        /// </summary>
        LinearGradientColorTable activeStateTable, hotStateTable, holdStateTable, pushedStateTable;

        public LineButton(Appearance appearance)
        {
            this.SuspendLayout();
            this.AutoSize = false;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            // AutoSize is off, so this fixed 42 by 42 size holds despite the GrowAndShrink mode.
            this.Size = new Size(42, 42);
            this.Shape = new RoundRectangleShapeDescriptor(2);
            this.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.ResumeLayout(false);
            Appearance = appearance;
            // Goes through the setter, which calls SetState only if Unknown differs from the
            // field's current value.
            this.DisplayState = LineDisplayState.Unknown;
            Text = StringUtility.RDT(appearance);
        }


        internal LineDisplayState DisplayState
        {
            get { return state; }
            private set
            {
                // Only a real change reaches SetState, so a line that stays Ringing keeps its
                // running timer instead of restarting it.
                if (value != state)
                {
                    state = value;
                    SetState(value);
                }
            }
        }

        private ThreadingTimerWrapper ringTimer
        {
            get { return this.timer; }
            set { this.timer = value; }
        }

        public Appearance Appearance { get; set; }


        /// <summary>
        /// True for a ringing or in-use line; Idle and Unknown count as NoCallState instead.
        /// </summary>
        internal bool IsAlerting => IsInUse || IsRinging;
        internal bool IsInUse => DisplayState == LineDisplayState.InUse;
        internal bool IsRinging => DisplayState == LineDisplayState.Ringing;
        internal bool NoCallState => DisplayState == LineDisplayState.Idle || DisplayState == LineDisplayState.Unknown;
        /// <summary>
        /// Null when the appearance is not a LineAppearance.
        /// </summary>
        internal LineAppearance Line => Appearance as LineAppearance;

        static Office2007ButtonItemStateColorTable Clone(Office2007ButtonItemStateColorTable table) => Fensatix.Interact.UI.Framework.ColorTablePreparer.CopyButtonItemColorTable(table);

        /// <summary>
        /// When checked (in use), pressing shows silver and hovering shows white, both with the
        /// checked text colour. When unchecked, pressing and hovering use the two red shades with
        /// the default text colour. Does nothing without a renderer, and repaints only when redraw
        /// is set.
        /// </summary>
        public override void SetBackgroundColors(bool isChecked, bool redraw = false)
        {
            if (this.Renderer != null)
            {
                Office2007ColorTable ct = ((Office2007Renderer)this.Renderer).ColorTable;
                if (isChecked)
                {
                    ct.ButtonItemColors[buttonColorTableName].Pressed.Background = holdStateTable;
                    ct.ButtonItemColors[buttonColorTableName].MouseOver.Background = activeStateTable;
                    ct.ButtonItemColors[buttonColorTableName].Pressed.Text = ct.ButtonItemColors[buttonColorTableName].MouseOver.Text = ct.ButtonItemColors[buttonColorTableName].Checked.Text;
                }
                else
                {
                    ct.ButtonItemColors[buttonColorTableName].Pressed.Background = pushedStateTable;
                    ct.ButtonItemColors[buttonColorTableName].MouseOver.Background = hotStateTable;
                    ct.ButtonItemColors[buttonColorTableName].Pressed.Text = ct.ButtonItemColors[buttonColorTableName].MouseOver.Text = ct.ButtonItemColors[buttonColorTableName].Default.Text;
                }
                if (redraw) Invalidate();
            }
        }

        internal void OnLineStateChanged(object sender, LineStateChangedEventArgs args)
        {
            Trace.Instance.WriteLine(String.Format("Parent.StateChanged {0} = {1}", StringUtility.RDT(Appearance), args.NewState.ControlState.ToString()));
            // The setter drops repeats, so only a changed mapped state reaches SetState.
            DisplayState = MapLineState(args.NewState.ControlState);
        }

        protected override void SetColorTables(Office2007ColorTable ct, bool redraw = false)
        {
            // Returns early when the global renderer is not an Office 2007 one, leaving ct
            // untouched.
            Office2007Renderer renderer = GlobalManager.Renderer as Office2007Renderer;
            if (renderer == null)
                return;
            Office2007ColorTable currentTable = renderer.ColorTable;
            // Default, Disabled and Expanded are taken over as they are and not edited here. The
            // three entries edited below first go through Clone, so the changes land on Clone's
            // result rather than on the global renderer's tables.
            ct.ButtonItemColors[buttonColorTableName].Default = currentTable.ButtonItemColors[buttonColorTableName].Default;
            ct.ButtonItemColors[buttonColorTableName].Disabled = currentTable.ButtonItemColors[buttonColorTableName].Disabled;
            ct.ButtonItemColors[buttonColorTableName].Expanded = currentTable.ButtonItemColors[buttonColorTableName].Expanded;
            ct.ButtonItemColors[buttonColorTableName].MouseOver = Clone(currentTable.ButtonItemColors[buttonColorTableName].MouseOver);
            ct.ButtonItemColors[buttonColorTableName].Pressed = Clone(currentTable.ButtonItemColors[buttonColorTableName].Pressed);
            ct.ButtonItemColors[buttonColorTableName].Checked = Clone(currentTable.ButtonItemColors[buttonColorTableName].Checked);

            Color gradientTop = Color.Empty;
            gradientTop = ThemeSupport.FensatixRed;

            activeStateTable = new LinearGradientColorTable(Color.White);
            hotStateTable = new LinearGradientColorTable(ThemeSupport.FensatixRed1);
            holdStateTable = new LinearGradientColorTable(Color.Silver);
            pushedStateTable = new LinearGradientColorTable(ThemeSupport.FensatixRed2);

            ct.ButtonItemColors[buttonColorTableName].MouseOver.OuterBorder = ct.ButtonItemColors[buttonColorTableName].Default.OuterBorder;

            // Checked is drawn flat: red fill, no highlight, no borders and white text.
            ct.ButtonItemColors[buttonColorTableName].Checked.Background = new LinearGradientColorTable(gradientTop);
            ct.ButtonItemColors[buttonColorTableName].Checked.BottomBackgroundHighlight = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[buttonColorTableName].Checked.InnerBorder = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[buttonColorTableName].Checked.OuterBorder = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[buttonColorTableName].Checked.OuterBorderWidth = 0;
            ct.ButtonItemColors[buttonColorTableName].Checked.Text = ThemeSupport.WhiteText;

            // The starting hover and press look matches the unchecked case of SetBackgroundColors.
            ct.ButtonItemColors[buttonColorTableName].MouseOver.Background = hotStateTable;
            ct.ButtonItemColors[buttonColorTableName].MouseOver.OuterBorderWidth = ct.ButtonItemColors[buttonColorTableName].Default.OuterBorderWidth;
            ct.ButtonItemColors[buttonColorTableName].MouseOver.BottomBackgroundHighlight = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[buttonColorTableName].MouseOver.Text = ct.ButtonItemColors[buttonColorTableName].Default.Text;

            ct.ButtonItemColors[buttonColorTableName].Pressed.Background = pushedStateTable;
            ct.ButtonItemColors[buttonColorTableName].Pressed.Text = ct.ButtonItemColors[buttonColorTableName].Default.Text;
        }

        void SetState(LineDisplayState state)
        {
            try
            {
                // The work is handed to Invoker.QueueOperation for this control rather than done
                // inline. The lambda uses the parameter captured at queue time, not the field.
                Invoker.QueueOperation(this, () =>
                {
                    switch (state)
                    {
                        // Ringing leaves Checked as it is and lets the timer toggle it.
                        case LineDisplayState.Ringing:
                            SetRingTimer();
                            break;
                        case LineDisplayState.InUse:
                            ClearRingTimer();
                            Checked = true;
                            break;
                        case LineDisplayState.Idle:
                        case LineDisplayState.Unknown:
                        default:
                            ClearRingTimer();
                            Checked = false;
                            break;
                    };
                });
            }
            catch (Exception ex)
            {
                // Failures while queueing are only traced, so the state field may already hold the
                // new value even though the button never changes.
                Trace.Instance.WriteLine(ex);
            }
        }
        /// <summary>
        /// Folds the detailed LineState into InUse, Ringing, Idle and Unknown. For example, OnHold
        /// or Parked become InUse, a line ringing at another station still shows Ringing, and any
        /// unlisted value falls to Unknown.
        /// </summary>
        LineDisplayState MapLineState(LineState state)
        {
            LineDisplayState uiLineState = LineDisplayState.Unknown;
            switch (state)
            {
                case LineState.Idle:
                    uiLineState = LineDisplayState.Idle;
                    break;
                case LineState.InUseThisStation:
                case LineState.InUseOtherStation:
                case LineState.Parked:
                case LineState.OnHold:
                    uiLineState = LineDisplayState.InUse;;
                    break;
                case LineState.RingingThisStation:
                case LineState.RingingOtherStation:
                    uiLineState = LineDisplayState.Ringing;;
                    break;
                case LineState.Unknown:
                default:
                    uiLineState = LineDisplayState.Unknown;
                    break;
            }
            return uiLineState;
        }

        void SetRingTimer()
        {
            if (ringTimer == null)
            {
                // Created on the first ring only and reused while it exists.
                ringTimer = new ThreadingTimerWrapper(this.OnRingTick, "Line Button Blink timer");
            }
            // Calling this again on an existing timer restarts both the 500 ms first delay and the
            // period.
            ringTimer.Change(blinkInterval, blinkInterval);
        }

        void OnRingTick(object state)
        {
            // Flips Checked on the control's thread. With ticks every 500 ms, the button
            // alternates between the checked red look and the unchecked look.
            bool ret = this.InvokeIfRequired(() =>
            {
                return Checked = Checked == false;
            });

        }

        void ClearRingTimer()
        {
            if (ringTimer != null)
            {
                // Infinite due time and period stop further ticks, and dropping the reference
                // means the next ring builds a new timer.
                ringTimer.Change(Timeout.Infinite, Timeout.Infinite);
                ringTimer = null;
            }
        }
    }

}
