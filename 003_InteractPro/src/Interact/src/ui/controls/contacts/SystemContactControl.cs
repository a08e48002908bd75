/*
 * Draws a contact tile for system extensions, with a narrow highlight panel on its left edge. In
 * routing log mode, and only when no profile picture is shown, that panel paints a filled triangle
 * in the theme red. In routing log mode the number label is also shown, placed to the left of the
 * gears button, and the contact label is narrowed to make room. The file also defines read-only
 * phone number data that wraps a bare extension number.
 */
using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using Fensatix.Interact.Data.Contacts;
using Singletons;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public class SystemContactControl : ContactControl
    {
        protected HighlightPanel highlightPanel;

        public SystemContactControl(ContactControlProxy contactControlProxy)
            : base(contactControlProxy)
        {
            InitializeHighlightPanel();
            RefreshContent();
        }

        public override int HighlightWidth
        {
            // Returns 0 while the panel has not yet been created.
            get { return highlightPanel?.Width ?? 0; }
            // Goes through HighlightPanel.Width, which invalidates the panel so the triangle is
            // redrawn at the new size.
            set { highlightPanel.Width = value; }
        }

        /// <summary>
        /// Dials the contact's first ATM-type number.
        /// </summary>
        public override ReadonlyContactPhoneNumberData DialNumber => Contact.FirstATMPhoneNumber();

        /// <summary>
        /// The number label is visible only in routing log mode.
        /// </summary>
        protected override bool IsNumberVisible => ContactMouseEvents.IsRoutingLogMode ? true : false;
        protected override ContentAlignment NumberLabelTextAlign => IsRoutingLogMode ? ContentAlignment.BottomLeft : NameLabelTextAlign;

        internal sealed override void RefreshContent()
        {
            base.RefreshContent();
        }

        private void InitializeHighlightPanel()
        {
            highlightPanel = new HighlightPanel(this);

            // Layout is suspended while the panel is sized and added, and ResumeLayout(false) does
            // not force an immediate layout pass.
            SuspendLayout();

            // Size the panel and add it to the window
            highlightPanel.Height = Height - HighlightHeightOffset;
            Controls.Add(highlightPanel);

            ResumeLayout(false);
        }

        /// <summary>
        /// In routing log mode the width runs up to the number label, less the margin and the
        /// button width and right margin, plus 10: with X 120, margin 4 and 30 for the button, that
        /// gives 96.
        /// </summary>
        protected override int ContactLabelWidth()
        {
            if (IsRoutingLogMode == false)
            {
                return base.ContactLabelWidth();
            }

            // in routing log mode, we need to leave room to the right for the case we have to fit the long number
            return NumberLabelLocation().X - LabelHorizontalMargin - _buttonWidthAndRightMargin + 10;
        }

        protected override Point NumberLabelLocation()
        {
            if (IsRoutingLogMode == false)
            {
                return base.NumberLabelLocation();
            }

            // X ends the label one margin short of the gears button (button at 200, label width 60
            // and margin 4 give 136), and Y centres the label within a height read from the
            // embedded table.
            return new Point((_gearsButton.Location.X - _numberLabel.PreferredWidth - LabelHorizontalMargin),
                             ((EmbeddedBinaryReader.ReadInt32(418124) - _numberLabel.PreferredHeight) / 2));
        }

        /// <summary>
        /// Starts at 8 by 64 at the origin and is anchored top, bottom and left, so it stretches
        /// with the tile's height.
        /// </summary>
        public class HighlightPanel : PanelEx
        {
            public Color TriangleColor = UI.ThemeSupport.FensatixRed;

            public HighlightPanel(SystemContactControl control)
            {
                InitializeComponent();

                _control = control;
            }

            private SystemContactControl _control;

            /// <summary>
            /// Hides the base Width rather than overriding it, so invalidation happens only when
            /// the panel is used through this type.
            /// </summary>
            public int Width
            {
                get { return base.Width; }
                set
                {
                    base.Width = value;
                    Invalidate();
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);

                // No highlight layering if control is displaying a profile image
                // And only use the highlight layering in routing log mode
                if (!_control.IsProfilePictureMode)
                {
                    if (_control.IsRoutingLogMode)
                    {
                        DrawTriangle(e);
                    }
                }
            }

            private void InitializeComponent()
            {
                SuspendLayout();

                this.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
                this.Location = new Point(0, 0);
                this.Size = new Size(8, 64);

                ResumeLayout(false);
            }

            /// <summary>
            /// Fills a right triangle in the top-left corner whose legs equal the panel width: with
            /// Width 8 the points are (0,0), (0,8) and (8,0).
            /// </summary>
            private void DrawTriangle(PaintEventArgs drawEvent)
            {
                Point topRight = new Point(0, 0); // Relative to this control
                Point bottomRight = new Point(topRight.X, topRight.Y + Width);
                Point topLeft = new Point(topRight.X + Width, topRight.Y);

                Brush fillBrush = new SolidBrush(TriangleColor);

                try
                {
                    // Create a path that consists of three lines.
                    System.Drawing.Drawing2D.GraphicsPath firstPath = new System.Drawing.Drawing2D.GraphicsPath();
                    firstPath.AddLine(topRight, bottomRight);
                    firstPath.AddLine(bottomRight, topLeft);
                    firstPath.CloseFigure();
                    // Fill the path using FillPath.
                    drawEvent.Graphics.FillPath(fillBrush, firstPath);
                }
                finally
                {
                    // The brush is disposed even if the fill throws.
                    fillBrush?.Dispose();
                }
            }
        }

        /// <summary>
        /// Wraps one number string as an ATM-type number labelled with the product's short name.
        /// OriginalNumber equals PhoneNumber, and the speed dial destination and text type are
        /// empty.
        /// </summary>
        public class SystemPhoneNumberData : ReadonlyContactPhoneNumberData, CommonPhoneNumberFormat
        {
            private readonly string number;

            public SystemPhoneNumberData(string extension)
            {
                number = extension;
            }

            public PhoneNumberType Type => PhoneNumberType.ATM;
            public string Label => ProductName.SHORT;
            public string PhoneNumber => number;
            public string OriginalNumber => PhoneNumber;

            public string SpeedDialDestination => string.Empty;
            public string TextType => string.Empty;

        }
    }
}
