/*
 * Draws a row or column of labelled drop zones over a contact tile's control during a drag, tracks
 * which zone is under the cursor, and animates the hovered zone larger while the others give up
 * space. OnAddedToControl builds one DropTargetItem per requested type once the container's
 * control exists. MakeTarget and UpdateLayout share the control's width or height equally among
 * the items, and PaintToOtherControl draws them. Drag and mouse calls go through UpdateOver, which
 * marks the hovered item, records its type in Over and starts a WinForms timer whose ticks resize
 * one item at a time through ApplyExistingSize. Opacity and tip visibility are static and shared
 * by every instance: StartDragDropOperation and StartFade set them, and FadeStepTimerTick lowers
 * the opacity and raises a static event that each instance handles by posting an update through
 * UIInvoker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// Owns the items and the size-animation timer, and must be disposed to detach from the
    /// container, its control and the static FadeChanged event.
    /// </summary>
    public class ContactDropTargets : IDisposable
    {
        #region Fields

        /// <summary>
        /// Items in the same order as _targetTypes; empty until OnAddedToControl succeeds. The
        /// order decides where each item sits and which ones get the full outer gap.
        /// </summary>
        private readonly List<DropTargetItem> _targets = new List<DropTargetItem>();
        /// <summary>
        /// Drives the size animation in FadeTimer_Tick every 100 ms on the UI thread; the opacity
        /// fade runs on _fadeStepTimer instead.
        /// </summary>
        private readonly Timer _fadeTimer;
        private readonly DropTargetContainer _container;
        /// <summary>
        /// Private copy of the requested types. Its length, not _targets.Count, sets the equal
        /// share in layout and decides which index counts as last.
        /// </summary>
        private readonly DropTargetType[] _targetTypes;
        /// <summary>
        /// Set once the items have been created, so OnAddedToControl never creates them twice.
        /// </summary>
        private bool _added;
        /// <summary>
        /// Set by any call to OnAddedToControl, even one made while the control is still null, so
        /// OnControlAdded can finish the job once the control appears.
        /// </summary>
        private bool _shown;
        private DropTargetHelper.Flow _flow;
        /// <summary>
        /// When false, hovering changes no size: TargetPosition falls back to BaseDimension and
        /// FadeTimer_Tick stops on its first tick.
        /// </summary>
        private bool _animate = true;
        /// <summary>
        /// Shared by every instance; MakeTarget copies it into each item's ShowTip, and StartFade
        /// turns it off.
        /// </summary>
        private static bool _showTips;
        private readonly Data.KeyboardAndMouseConfigurationElement _configuration;
        /// <summary>
        /// Shared base opacity between 0 and MAX_OPACITY. It is read when items are created and by
        /// FadeChanged handlers, and written by the static start methods and FadeStepTimerTick.
        /// </summary>
        private static double _opacity;
        /// <summary>
        /// Amount FadeStepTimerTick subtracts from _opacity per tick, computed by StartFade.
        /// </summary>
        private static double _opacityStep;
        /// <summary>
        /// Static, so every live instance is subscribed; the event's delegate list keeps each
        /// subscriber reachable until Dispose removes it.
        /// </summary>
        private static event EventHandler FadeChanged;
        /// <summary>
        /// One fade timer for the whole type, shared by all instances: StartFade arms it with
        /// Change and FadeStepTimerTick disarms it with Timeout.Infinite.
        /// </summary>
        private static readonly ThreadingTimerWrapper _fadeStepTimer = new ThreadingTimerWrapper(FadeStepTimerTick, "DropTargetFade");
        /// <summary>
        /// Pixels between targets. MakeTarget pads outer edges by the full 6 and inner edges by 3,
        /// so neighbours end up 3 + 3 = 6 apart, and ApplyExistingSize starts each target 6 past
        /// the previous one's end.
        /// </summary>
        private const int TARGET_GAP = 6;

        /// <summary>
        /// Used as a step count, not a time: each FadeTimer_Tick moves a target by one hundredth of
        /// its total growth.
        /// </summary>
        private const int TARGET_ADD_DURATION = 100;

        private const int TARGET_POSITION_PADDING_RATIO = 7;

        /// <summary>
        /// Total fade length in milliseconds; with the 100 ms interval the step size is computed
        /// for 500 / 100 = 5 ticks.
        /// </summary>
        private const int FADE_TIMER = 500;

        private const int PARENT_BOTTOM_GROW_RATIO = 5;

        /// <summary>
        /// Base opacity at the start of a drag; GetActualColor turns 0.9 into alpha (int)(0.9 *
        /// 255) = 229.
        /// </summary>
        private const double MAX_OPACITY = 0.9;

        /// <summary>
        /// Shared by the size-animation timer and the fade step timer.
        /// </summary>
        private const int FADE_TIMER_INTERVAL = 100;

        /// <summary>
        /// Static styles keyed by type, shared by all instances and items. Text is localized once,
        /// when the type is initialized. The first six tips embed a setting from the static
        /// Settings, and UpdateResources rewrites them from each instance's own configuration; the
        /// call* tips stay fixed. Colours are left unset here and filled by UpdateResources, which
        /// the constructor runs before any item reads them. DropTargetType.None has no entry, so an
        /// item of that type would throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<DropTargetType, DropTargetStyle> _targetProperties = new Dictionary<DropTargetType, DropTargetStyle>
                                                                                                  {
                                                                                                      {
                                                                                                          DropTargetType.ParkTo, new DropTargetStyle
                                                                                                                                 {
                                                                                                                                     Text = "Drag_To_Park".Localize(),
                                                                                                                                     TipText = String.Format("Lbl_DragPark_Tip".Localize(), Data.KeyboardAndMouseConfigurationElement.Settings.ParkTo)
                                                                                                                                 }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.AttendedTransfer,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_AttendedTransfer".Localize(),
                                                                                                                  TipText = String.Format("Lbl_DragTransfer_Tip".Localize(), Data.KeyboardAndMouseConfigurationElement.Settings.AttendedTransfer)
                                                                                                              }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.BlindTransfer,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_BlindTransfer".Localize(),
                                                                                                                  TipText = String.Format("Lbl_DragTransfer_Tip".Localize(), Data.KeyboardAndMouseConfigurationElement.Settings.BlindTransfer)
                                                                                                              }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.VmTransfer,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_Vm".Localize(),
                                                                                                                  TipText = String.Format("LblNewVoicemail_DragDropTip".Localize(), Data.KeyboardAndMouseConfigurationElement.Settings.NewVoiceMail)
                                                                                                              }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.SystemPark,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_Park".Localize(),
                                                                                                                  TipText = String.Format("LblNewVoicemail_DragDropTip".Localize(), Data.KeyboardAndMouseConfigurationElement.Settings.NewVoiceMail)
                                                                                                              }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.ParkToSelf,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_Park".Localize(),
                                                                                                                  TipText = String.Format("LblNewVoicemail_DragDropTip".Localize(), Data.KeyboardAndMouseConfigurationElement.Settings.NewVoiceMail)
                                                                                                              }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.callRetrieve,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_Retrieve".Localize(),
                                                                                                                  TipText = "Drag_To_Retrieve_Tip".Localize()
                                                                                                              }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.callWhisper,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_Whisper".Localize(),
                                                                                                                  TipText = "Drag_To_Whisper_Tip".Localize()
                                                                                                              }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.callConference,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_Conference".Localize(),
                                                                                                                  TipText = "Drag_To_Conference_Tip".Localize()
                                                                                                              }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.callRecord,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_Record".Localize(),
                                                                                                                  TipText = "Drag_To_Record_Tip".Localize()
                                                                                                              }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.callMonitor,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_Monitor".Localize(),
                                                                                                                  TipText = "Drag_To_Monitor_Tip".Localize()
                                                                                                              }
                                                                                                      },
                                                                                                      {
                                                                                                          DropTargetType.callSwap,
                                                                                                              new DropTargetStyle
                                                                                                              {
                                                                                                                  Text = "Drag_To_Swap".Localize(),
                                                                                                                  TipText = "Drag_To_Swap_Tip".Localize()
                                                                                                              }
                                                                                                      }
                                                                                                  };

        #endregion Fields

        /// <summary>
        /// None is only a result value for Over and GetHasMatches; every other value keys an entry
        /// in _targetProperties.
        /// </summary>
        public enum DropTargetType
        {
            None = 0,
            BlindTransfer = 1,
            AttendedTransfer = 2,
            VmTransfer = 3,
            ParkTo = 4,
            SystemPark = 5,
            ParkToSelf = 6,
            callRetrieve = 7,
            callWhisper = 8,
            callConference = 9,
            callRecord = 10,
            callMonitor = 11,
            callSwap = 12
        }

        /// <summary>
        /// One drop zone. It holds its own layout box, set from outside through write-only
        /// properties, and paints a filled rectangle with either the hover label or the tip.
        /// Colours and label text are copied from _targetProperties when the item is created, so
        /// later UpdateResources calls don't reach existing items.
        /// </summary>
        private sealed class DropTargetItem : IDisposable
        {
            /// <summary>
            /// Opacity used while hovered in place of the shared base opacity; 0.95 gives alpha
            /// 242.
            /// </summary>
            private const double EMPHASIS_OPACITY = 0.95;
            /// <summary>
            /// Used as a multiplier: a hovered target grows to 1.2 times its share, for example
            /// from 100 to 120.
            /// </summary>
            private const double SPACING_DIVISOR = 1.2;
            /// <summary>
            /// Static, so all items share one Font instance and no item disposes it.
            /// </summary>
            private static readonly Font TextFont = Interact.UI.FontHelper.Instance.GetFont(FontStyle.Bold, 12F);
            // a tip is a sentence: it wraps in the target in a smaller font
            private static readonly Font TipFont = Interact.UI.FontHelper.Instance.GetFont(FontStyle.Regular, 8F);

            #region Constructors

            /// <summary>
            /// Label drawn only while the item is hovered, centred on the span the item takes when
            /// grown.
            /// </summary>
            private readonly LabelRenderer _emphasisLabel;
            /// <summary>
            /// Tip label that fills the item when it is not hovered and ShowTip is set.
            /// </summary>
            private readonly LabelRenderer _label;
            
            /// <summary>
            /// AutoSize is turned off on both labels because PaintEmphasisLabel and PaintTipLabel
            /// set their sizes on every paint.
            /// </summary>
            public DropTargetItem(DropTargetType type)
            {
                _emphasisLabel = new LabelRenderer();
                _label = new LabelRenderer();
                Type = type;
                _backColor = _targetProperties[type].BackColor;
                _textColor = _targetProperties[type].TextColor;
                _emphasisLabel.AutoSize = false;
                _emphasisLabel.Text = _targetProperties[type].Text;
                _emphasisLabel.Font = TextFont;

                _label.AutoSize = false;
                _label.Text = _targetProperties[type].TipText;
                _label.Font = TipFont;
            }

            #endregion Constructors

            public DropTargetType Type { get; private set; }

            #region Fields

            /// <summary>
            /// Opacity while not hovered; set at creation from the shared _opacity and refreshed by
            /// FadeChanged_Changed.
            /// </summary>
            private double _baseOpacity;

            public double BaseOpacity
            {
                set { _baseOpacity = value; }
                private get { return _baseOpacity; }
            }

            /// <summary>
            /// Hover overrides the fade, so the hovered target stays at 0.95 while the rest dim.
            /// </summary>
            private double _actualOpacity
            {
                get { return _over ? EMPHASIS_OPACITY : _baseOpacity; }
            }

            private readonly Color _backColor;

            private Color BackColor
            {
                get { return _backColor; }
            }

            private readonly Color _textColor;

            private Color TextColor
            {
                get { return _textColor; }
            }

            /// <summary>
            /// _flow, _animate and _showTip are copied in by MakeTarget on every layout.
            /// </summary>
            private DropTargetHelper.Flow _flow;

            private bool _animate;

            private bool _showTip;

            #endregion Fields

            #region Properties

            /// <summary>
            /// Width and height are doubles so the animation can move them by fractions such as 0.2
            /// per tick; Bounds, Right and Bottom truncate them to ints.
            /// </summary>
            private double _width;

            public double Width
            {
                set { _width = value; }
                private get { return _width; }
            }

            private double _height;

            public double Height
            {
                set { _height = value; }
                private get { return _height; }
            }

            private int _top;

            public int Top
            {
                set { _top = value; }
                private get { return _top; }
            }

            private int _left;

            public int Left
            {
                set { _left = value; }
                private get { return _left; }
            }

            private Padding _padding;

            public Padding Padding
            {
                set { _padding = value; }
                private get { return _padding; }
            }

            /// <summary>
            /// The full box including padding, so the gaps between the filled areas still count as
            /// over the target in UpdateOver.
            /// </summary>
            public Rectangle Bounds
            {
                get { return new Rectangle(Left, Top, (int) Width, (int) Height); }
            }

            private bool _over;

            /// <summary>
            /// Set by UpdateOver and DoDragLeave; it selects which label is drawn and the opacity
            /// used.
            /// </summary>
            public bool Over
            {
                get { return _over; }
                set { _over = value; }
            }

            private int Right
            {
                get { return Left + (int) Width; }
            }

            private int Bottom
            {
                get { return Top + (int) Height; }
            }

            #endregion Properties


            /// <summary>
            /// Equal share of the container along the flow axis, set by MakeTarget; the size a
            /// target shrinks back to.
            /// </summary>
            public double BaseDimension { get; set; }

            /// <summary>
            /// Current size along the flow axis. The animation reads and writes only this, leaving
            /// the other axis at the container's size.
            /// </summary>
            public double Position
            {
                get { return _flow == DropTargetHelper.Flow.Horizontal ? Width : Height; }
                set
                {
                    if (_flow == DropTargetHelper.Flow.Horizontal) Width = value;
                    else Height = value;
                }
            }

            /// <summary>
            /// Size a hovered target grows to. Without animation it is the base share, and
            /// vertically it is 1.2 times the share. Horizontally, with several targets, it is the
            /// larger of 1.2 times the share and the hover label's preferred width plus 10, so the
            /// text fits: a share of 100 and a label 150 wide give 160. A single horizontal target
            /// keeps its share, as there is no neighbour to take space from.
            /// </summary>
            public double TargetPosition
            {
                get
                {
                    if (!_animate) return BaseDimension;
                    if (_flow == DropTargetHelper.Flow.Vertical) return BaseDimension * SPACING_DIVISOR;
                    if (TargetCount != 1) return Math.Max(BaseDimension * SPACING_DIVISOR, _emphasisLabel.PreferredWidth + 10);
                    return BaseDimension;
                }
            }

            /// <summary>
            /// Start along the flow axis; ApplyExistingSize chains these so each target follows the
            /// previous one.
            /// </summary>
            public int Offset
            {
                set
                {
                    if (_flow == DropTargetHelper.Flow.Horizontal) Left = value;
                    else Top = value;
                }
            }

            /// <summary>
            /// End of this target along the flow axis (Right or Bottom); the next target starts
            /// after it.
            /// </summary>
            public int StartCoordinate
            {
                get { return _flow == DropTargetHelper.Flow.Horizontal ? Right : Bottom; }
            }

            /// <summary>
            /// Index and TargetCount are set only at creation by OnAddedToControl, while
            /// ContainerDimension is reset by every MakeTarget.
            /// </summary>
            public int Index { private get; set; }

            public int TargetCount { private get; set; }

            public int ContainerDimension { private get; set; }

            /// <summary>
            /// Share each other target would get while this one is grown: (container - grown size)
            /// / (count - 1). With 300, 160 and 3 targets that is 70. A single target returns 0 so
            /// nothing divides by zero.
            /// </summary>
            private int _paddingGap
            {
                get
                {
                    if (TargetCount != 1) return (int) ((ContainerDimension - TargetPosition) / (TargetCount - 1));
                    return 0;
                }
            }

            /// <summary>
            /// Where this target would start if every target before it had that share: index 2 in
            /// the example above gives 2 * 70 = 140.
            /// </summary>
            private int BaseDimensionOffset
            {
                get { return Index * _paddingGap; }
            }

            public DropTargetHelper.Flow FlowDirection
            {
                private get { return _flow; }
                set { _flow = value; }
            }

            public bool Animate
            {
                private get { return _animate; }
                set { _animate = value; }
            }

            public bool ShowTip
            {
                private get { return _showTip; }
                set { _showTip = value; }
            }

            /// <summary>
            /// Fills the box less its padding, then lets DrawLabels choose at most one label.
            /// </summary>
            public void Paint(Graphics graphics)
            {
                // Sets antialiasing on the caller's Graphics and leaves it set after returning.
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                
                // Draw the background color of the drop targets.  This looks different than the main body  .
                var fillArea = new Rectangle(Left + Padding.Left, Top + Padding.Top, (int) Width - Padding.Left - Padding.Right, (int) Height - Padding.Top - Padding.Bottom);
                // The brush colour carries the item's current opacity as alpha; it is disposed
                // after both the fill and the labels are drawn.
                using (var mainBrush = new SolidBrush(GetActualColor(BackColor)))
                {
                    graphics.FillRectangle(mainBrush, fillArea);

                    // Draw the labels
                    DrawLabels(graphics);
                }
            }

            /// <summary>
            /// Draws the emphasized label while the target is under the cursor,
            /// otherwise the tip label when tips are shown.
            /// </summary>
            /// <param name="graphics"></param>
            private void DrawLabels(Graphics graphics)
            {
                if (Over)
                    PaintEmphasisLabel(graphics);
                else if (ShowTip)
                    PaintTipLabel(graphics);
            }

            /// <summary>
            /// Positions and draws the hover label, then clips it to the target.
            /// </summary>
            private void PaintEmphasisLabel(Graphics graphics)
            {
                // Write the internal label
                _emphasisLabel.ForeColor = GetActualColor(TextColor);

                // Center the text within the space given to this target
                var height = FlowDirection == DropTargetHelper.Flow.Horizontal ? _emphasisLabel.Width : _emphasisLabel.Height;
                // Centres the label on the span the target would have when grown. With offset 140,
                // a grown size of 160 and a label 100 wide, the label starts at 140 + 80 - 50 =
                // 170. The extent used is the label's size along the flow axis, which is its Width
                // when the flow is horizontal.
                var topPosition = (int) (BaseDimensionOffset + TargetPosition/2.0 - height/2.0);

                if (FlowDirection == DropTargetHelper.Flow.Horizontal)
                {
                    // Across the flow the label fills the target less one pixel and starts one
                    // pixel in.
                    _emphasisLabel.Height = (int) Height - 1;
                    _emphasisLabel.Location = new Point(topPosition, Top + 1);
                }
                else
                {
                    _emphasisLabel.Width = (int) Width - 1;
                    _emphasisLabel.Location = new Point(Left + 1, topPosition);
                }

                _emphasisLabel.TextAlign = ContentAlignment.MiddleCenter;

                // Only draw within the target
                var state = graphics.Save();
                var width = (int) Width - 1;
                // The clip spans the target's columns and the label's rows, so text centred past
                // the target's left or right edge is cut off.
                graphics.SetClip(new Rectangle(Left + 1, _emphasisLabel.Top, width, _emphasisLabel.Height));
                LabelRenderer.DrawLabelInGraphics(_emphasisLabel, graphics);
                // Restoring the saved state removes the clip, so it does not limit other targets
                // painted on the same Graphics.
                graphics.Restore(state);
            }

            private void PaintTipLabel(Graphics graphics)
            {
                // Tip text uses the colour as given, without the item's opacity, unlike the hover
                // label.
                _label.ForeColor = TextColor;
                // The tip covers the whole box, padding included, starting one pixel in from its
                // top-left corner.
                _label.Width = (int) Width - 1;
                _label.Height = (int) Height - 1;
                _label.Location = new Point(Left + 1, Top + 1);
                _label.TextAlign = ContentAlignment.MiddleCenter;
                var state = graphics.Save();
                // The graphics state is saved and restored around the draw, so the state after the
                // call matches the state before it.
                LabelRenderer.DrawLabelInGraphics(_label, graphics);
                graphics.Restore(state);
            }

            /// <summary>
            /// When fading in Interact, all the opacities move linerally towards the
            /// final opacity based on the timer tick.
            /// </summary>
            /// <param name="currentColor"></param>
            /// <returns></returns>
            private Color GetActualColor(Color currentColor)
            {
                // Keeps the RGB values and replaces alpha with opacity * 255, truncated: 0.9 gives
                // 229, 0.95 gives 242, and 0 makes the target invisible.
                return Color.FromArgb((int) (_actualOpacity*255), currentColor);
            }

            /// <summary>
            /// Releases both label renderers; the fonts are static and are not disposed here.
            /// </summary>
            public void Dispose()
            {
                _emphasisLabel.Dispose();
                _label.Dispose();
            }
        }

        /// <summary>
        /// Mutable, so UpdateResources can rewrite tips and colours in place inside the shared
        /// dictionary.
        /// </summary>
        private class DropTargetStyle
        {
            public Color BackColor { get; set; }
            public Color TextColor { get; set; }
            public string Text { get; set; }
            public string TipText { get; set; }
        }


        /// <summary>
        /// Registers with the container first, then hooks ControlAdded only if the control already
        /// exists. It also subscribes to the static FadeChanged and to the configuration's
        /// ChangesApplied.
        /// </summary>
        public ContactDropTargets(DropTargetContainer container, DropTargetType[] targetTypes,
                                  Data.KeyboardAndMouseConfigurationElement config)
        {
            _container = container;
            // ToArray copies the array, so later changes to the caller's array don't change the
            // layout or the item count.
            _targetTypes = targetTypes.ToArray();
            _configuration = config;
            
            _container.AddDropTargets(this);
            var host = _container.DropTargetContainerControl;
            if (host != null) host.ControlAdded += OnControlAdded;

            _fadeTimer = new Timer {Interval = FADE_TIMER_INTERVAL};
            _fadeTimer.Tick += FadeTimer_Tick;
            FadeChanged += FadeChanged_Changed;

            // Must run before OnAddedToControl creates items, because items copy colours that are
            // only set here.
            UpdateResources();

            // On every configuration change the tips are rebuilt with the new values; items
            // already created keep the text they copied.
            _configuration.ChangesApplied += (sender, e) => UpdateResources();
        }

        /// <summary>
        /// Writes into the static dictionary, so the last instance to run this decides the tips and
        /// colours used by every item created afterwards.
        /// </summary>
        private void UpdateResources()
        {
            _targetProperties[DropTargetType.ParkTo].TipText = string.Format("Lbl_DragPark_Tip".Localize(), _configuration.ParkTo.ToString());
            _targetProperties[DropTargetType.AttendedTransfer].TipText = string.Format("Lbl_DragTransfer_Tip".Localize(), _configuration.AttendedTransfer.ToString());
            _targetProperties[DropTargetType.BlindTransfer].TipText = string.Format("Lbl_DragTransfer_Tip".Localize(), _configuration.BlindTransfer.ToString());
            _targetProperties[DropTargetType.VmTransfer].TipText = string.Format("LblNewVoicemail_DragDropTip".Localize(), _configuration.NewVoiceMail.ToString());

            _targetProperties[DropTargetType.SystemPark].TipText = string.Format("LblNewVoicemail_DragDropTip".Localize(), _configuration.NewVoiceMail.ToString());
            _targetProperties[DropTargetType.ParkToSelf].TipText = string.Format("LblNewVoicemail_DragDropTip".Localize(), _configuration.NewVoiceMail.ToString());

            // the targets are drawn in the theme's drop target colours
            foreach (var style in _targetProperties.Values)
            {
                // Every type, including the transfer and call types, gets this same colour pair.
                style.BackColor = ThemeSupport.DropTargetsPark;
                style.TextColor = ThemeSupport.DropTargetsParkText;
            }
        }

        /// <summary>
        /// True when at least one type was requested, whether or not the items exist yet.
        /// </summary>
        public bool CanDrop
        {
            get { return _targetTypes.Any(); }
        }

        /// <summary>
        /// Type of the target under the cursor, or None; refreshed by UpdateOver and cleared by
        /// DoDragLeave.
        /// </summary>
        public DropTargetType Over { get; private set; }

        // Whether the container stays in the list: until the targets are laid out on it, and then while it has any.
        public bool Visible
        {
            // An empty type list makes this false as soon as OnAddedToControl runs, since no items
            // are created.
            get { return !_added || _targets.Count > 0; }
        }

        /// <summary>
        /// Setting the current value does nothing; a change lays out the existing items again and
        /// discards any hover growth.
        /// </summary>
        public DropTargetHelper.Flow FlowDirection
        {
            private get { return _flow; }
            set
            {
                if (_flow == value) return;
                _flow = value;
                UpdateLayout();
            }
        }

        /// <summary>
        /// Setting the current value does nothing; with false, TargetPosition equals the share and
        /// the next timer tick stops.
        /// </summary>
        public bool Animate
        {
            private get { return _animate; }
            set
            {
                if (_animate == value) return;
                _animate = value;
                UpdateLayout();
            }
        }

        /// <summary>
        /// Static: resets the shared opacity to 0.9 and takes the tip setting for every instance.
        /// Existing items pick up the tip flag only on their next layout and the opacity only on
        /// the next FadeChanged; items created afterwards start with both.
        /// </summary>
        public static void StartDragDropOperation(Data.KeyboardAndMouseConfigurationElement config)
        {
            _opacity = MAX_OPACITY;
            _showTips = config.ShowDragDropTips;
        }

        // The tile's control was made (and given these targets) or resized: once the targets are shown, a tile that had
        // no control then gets them as the others did, laid out across its control.
        internal void OnControlAdded(object sender, EventArgs e)
        {
            // OnAddedToControl returns early once the items exist, so calling it on every
            // ControlAdded creates nothing twice; UpdateLayout then refits the items to the
            // control's current size.
            if (_shown) OnAddedToControl();
            UpdateLayout();
        }

        /// <summary>
        /// Gives every item an equal share of the control along the flow axis, placed at 0, share,
        /// 2 × share and so on: 300 wide with 3 types gives 100 each at 0, 100 and 200. Sizes
        /// return to the share, so growth from hovering is lost, and the animation timer is not
        /// restarted. With no control, or before the items exist, nothing changes.
        /// </summary>
        private void UpdateLayout()
        {
            var control = _container.DropTargetContainerControl;
            if (control == null) return;
            double parentLocation = 0;
            // The share divides by the number of requested types, which equals the item count once
            // the items are created.
            var split = control.Width / (double) _targetTypes.Length;
            if (_flow != DropTargetHelper.Flow.Horizontal) split = control.Height/(double) _targetTypes.Length;
            for (int i = 0; i < _targets.Count; i++)
            {
                var target = _targets[i];
                MakeTarget(target, split, parentLocation, i);
                parentLocation += split;
            }
            control.Invalidate();
        }

        /// <summary>
        /// Copies layout and shared flags onto one item; the cross axis always spans the whole
        /// control.
        /// </summary>
        private void MakeTarget(DropTargetItem target, double split, double parentLocation, int index)
        {
            var control = _container.DropTargetContainerControl;
            if (control == null) return;

            target.BaseDimension = split;
            target.FlowDirection = _flow;
            target.Animate = _animate;
            target.ShowTip = _showTips;

            if (_flow == DropTargetHelper.Flow.Horizontal)
            {
                target.ContainerDimension = control.Width;
                target.Left = (int) parentLocation;
                target.Top = 0;
                target.Width = split;
                target.Height = control.Height;
                // Padding takes left, top, right, bottom. Horizontally the first item gets 6 on
                // its left, the last 6 on its right and inner edges 3, with 3 on top and 6 below.
                // Vertically the same rule applies to top and bottom, with 3 on each side.
                target.Padding = new Padding(index == 0 ? TARGET_GAP : TARGET_GAP / 2,
                                             TARGET_GAP / 2,
                                             index == _targetTypes.Length - 1
                                                 ? TARGET_GAP
                                                 : TARGET_GAP / 2,
                                             TARGET_GAP);
            }
            else
            {
                target.ContainerDimension = control.Height;
                target.Left = 0;
                target.Top = (int) parentLocation;
                target.Width = control.Width;
                target.Height = split;
                target.Padding = new Padding(TARGET_GAP / 2,
                                             index == 0 ? TARGET_GAP : TARGET_GAP/2,
                                             TARGET_GAP / 2,
                                             index == _targetTypes.Length - 1
                                                 ? TARGET_GAP
                                                 : TARGET_GAP/2);
            }
        }

        /// <summary>
        /// Creates the items once the container's control exists. _shown is set before the early
        /// returns, so a call made while the control was null is repeated by OnControlAdded.
        /// </summary>
        public void OnAddedToControl()
        {
            _shown = true;
            if (_added) return;
            var control = _container.DropTargetContainerControl;
            if (control == null) return;
            _added = true;
            var location = 0.0;
            var blockSplit = control.Width/(double) _targetTypes.Length;
            if (_flow != DropTargetHelper.Flow.Horizontal) blockSplit = control.Height/(double) _targetTypes.Length;

            // Create the targets
            for (var i = 0; i < _targetTypes.Length; i++)
            {
                // TargetCount, Index and the starting opacity are set only here, since MakeTarget
                // does not supply them; later layouts keep these values.
                var target = new DropTargetItem(_targetTypes[i])
                                 {
                                     TargetCount = _targetTypes.Length,
                                     Index = i,
                                     BaseOpacity = _opacity
                                 };

                MakeTarget(target, blockSplit, location, i);
                _targets.Add(target);
                location += blockSplit;
            }
        }

        /// <summary>
        /// Moves at most one item per tick, shrinking before growing. The first unhovered item
        /// still more than 1 above its share shrinks first, and only when none is left does the
        /// hovered item grow. The timer stops itself when animation is off, the control is gone,
        /// nothing is hovered, or the hovered item is within 1 of its grown size.
        /// </summary>
        private void FadeTimer_Tick(object sender, EventArgs e)
        {
            if (!Animate)
            {
                _fadeTimer.Stop();
                return;
            }
            var control = _container.DropTargetContainerControl;
            if (control == null)
            {
                _fadeTimer.Stop();
                return;
            }

            // Shrink a target that is no longer under the cursor
            var shrinking = _targets.FirstOrDefault(target => !target.Over && target.Position - target.BaseDimension > 1);
            if (shrinking != null)
            {
                // Each step is one hundredth of the item's growth range: growing from 100 to 120
                // moves 0.2 per tick at 100 ms intervals until less than 1 remains. Shrinking uses
                // the same step, so both directions run at the same rate.
                var per = (shrinking.TargetPosition - shrinking.BaseDimension)/(double) TARGET_ADD_DURATION;
                shrinking.Position = shrinking.Position - per;
                // The other items are rebalanced around the new size before the repaint.
                ApplyExistingSize(shrinking);
                control.Invalidate();
                return;
            }

            // Grow the target under the cursor
            var over = _targets.FirstOrDefault(target => target.Over);
            // Stops when nothing is hovered or the hovered item has all but reached its grown
            // size.
            if (over == null || over.TargetPosition - over.Position < 1)
            {
                _fadeTimer.Stop();
                return;
            }
            
            var newPer = (over.TargetPosition - over.BaseDimension)/(double) TARGET_ADD_DURATION;
            over.Position = over.Position + newPer;
            ApplyExistingSize(over);
            control.Invalidate();
        }

        /// <summary>
        /// Gives every other item an equal part of the space the resized item leaves, then lines
        /// the items up from the first, each starting TARGET_GAP after the previous one ends. With
        /// the control 300 wide, the resized item at 120 and 3 items, the others get 90 each. The
        /// first item's start is never moved.
        /// </summary>
        private void ApplyExistingSize(DropTargetItem dropTypeArea)
        {
            var control = _container.DropTargetContainerControl;
            if (control == null)
            {
                return;
            }

            var size = ((_flow == DropTargetHelper.Flow.Horizontal ? control.Width : control.Height) - dropTypeArea.Position)/(_targets.Count - 1);
            for (int i = 0; i < _targets.Count; i++)
            {
                var target = _targets[i];
                if (i > 0)
                {
                    // This reads the previous item's end after that item's size was set in the
                    // same loop, so the offset and size steps must stay in this order.
                    target.Offset = _targets[i - 1].StartCoordinate + TARGET_GAP;
                }
                if (target != dropTypeArea)
                {
                    target.Position = size;
                }
            }
        }

        /// <summary>
        /// Paints the items in list order onto a Graphics supplied by the caller; before the items
        /// exist it draws nothing.
        /// </summary>
        public void PaintToOtherControl(Graphics graphics)
        {
            // Draw the drop targets
            foreach (var target in _targets)
            {
                target.Paint(graphics);
            }
        }

        /// <summary>
        /// Undoes the constructor's hooks: disposes the size timer, drops ControlAdded, leaves the
        /// container and the static FadeChanged event, then disposes each item's labels. The shared
        /// _fadeStepTimer is left running for other instances.
        /// </summary>
        public void Dispose()
        {
            _fadeTimer.Dispose();
            var host = _container.DropTargetContainerControl;
            if (host != null) host.ControlAdded -= OnControlAdded;
            _container.RemoveDropTargets(this);
            FadeChanged -= FadeChanged_Changed;
            foreach (var d in _targets)
            {
                d.Dispose();
            }
        }

        public void DoDragEnter(Point pt)
        {
            UpdateOver(pt);
        }

        /// <summary>
        /// Hit-tests every item's full bounds. If bounds overlap, the last match sets Over, but
        /// each item's flag follows its own test. The repaint and the animation timer start only
        /// when some item's flag changed, so moving within one target causes no work.
        /// </summary>
        private void UpdateOver(Point pt)
        {
            var redraw = false;
            Over = DropTargetType.None;
            foreach (var target in _targets)
            {
                var isOver = target.Bounds.Contains(pt);
                if (isOver)
                {
                    Over = target.Type;
                }
                if (target.Over != isOver)
                {
                    target.Over = isOver;
                    redraw = true;
                }
            }

            var control = _container.DropTargetContainerControl;
            if (!redraw || control == null) return;
            control.Invalidate();
            // Starting the timer begins growing the newly hovered item and shrinking the previous
            // one.
            _fadeTimer.Start();
        }

        /// <summary>
        /// Clears every hover flag; the timer then shrinks the previously hovered item back to its
        /// share.
        /// </summary>
        public void DoDragLeave()
        {
            Over = DropTargetType.None;
            var redraw = false;
            foreach (var target in _targets)
            {
                if (!target.Over) continue;
                target.Over = false;
                redraw = true;
            }

            var control = _container.DropTargetContainerControl;
            if (!redraw || control == null) return;
            control.Invalidate();
            _fadeTimer.Start();
        }

        public void DoDragOver(Point pt)
        {
            UpdateOver(pt);
        }

        // The names the list entries use for the calls above.
        public void Draw(Graphics graphics) => PaintToOtherControl(graphics);
        public void OnPaint(Graphics graphics) => PaintToOtherControl(graphics);
        public void DoMouseMove(Point pt) => UpdateOver(pt);
        public void DoMouseLeave() => DoDragLeave();
        public void ResetMatches() => DoDragLeave();

        // Whether the cursor is over one of the targets.
        public bool GetHasMatches() => Over != DropTargetType.None;

        /// <summary>
        /// An instance method acting on static state: zeroes the shared opacity, hides tips for
        /// every instance, computes the step as 0.9 / (500 / 100) = 0.18, and arms the shared timer
        /// to tick every 100 ms, starting 100 ms from now.
        /// </summary>
        public void StartFade()
        {
            _opacity = 0;
            _showTips = false;
            _opacityStep = (MAX_OPACITY - 0) / (FADE_TIMER / (double) FADE_TIMER_INTERVAL);
            _fadeStepTimer.Change(FADE_TIMER_INTERVAL, FADE_TIMER_INTERVAL);
        }

        /// <summary>
        /// Runs for every instance on each fade tick. The work is posted through UIInvoker, so
        /// _opacity is read when that work runs, not when the event was raised. It hides the tips
        /// on all items and repaints.
        /// </summary>
        private void FadeChanged_Changed(object sender, EventArgs e)
        {
            UIInvoker.Instance.BeginInvoke(() =>
            {
                foreach (var t in _targets)
                {
                    t.BaseOpacity = _opacity;
                    t.ShowTip = false;
                }

                var control = _container.DropTargetContainerControl;
                if (control == null) return;
                control.Invalidate();
            });
        }

        /// <summary>
        /// Every time _fadeStepTimer hits it's interval, _fadeStepTimer will either:
        ///      * terminate - if the opacity has reached zero, or
        ///      * continue fading opacity
        /// </summary>
        /// <param name="state"></param>
        private static void FadeStepTimerTick(object state)
        {
            // Static and given no instance, so it changes only shared fields; it raises
            // FadeChanged with a null sender on every tick, including the one that clamps to 0, so
            // handlers see the final value.
            _opacity -= _opacityStep;

            if (_opacity <= 0)
            {
                _opacity = 0;
                // Change with Infinite for both the due time and the period stops further ticks
                // without disposing the timer, so StartFade can arm it again.
                _fadeStepTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }
            if (FadeChanged != null) FadeChanged(null, EventArgs.Empty);
        }
    }
}
