using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Utility;
using Fensatix.Interact.UI.Invoke;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// The product name as the contact tiles label system numbers with it.
    /// </summary>
    public static class ProductName
    {
        public const string SHORT = "Fensatix";
    }

    /// <summary>
    /// Whether a contact tile is being resized.
    /// </summary>
    public enum ResizeState
    {
        NotResizing,
        Resizing
    }

    public abstract partial class ContactControl
    {
        /// <summary>
        /// Layout values shared by every contact tile.
        /// </summary>
        public static class LayoutSettings
        {
            /// <summary>
            /// The left indent (in pixels) of a tile's contents.
            /// </summary>
            public static int Indent { get; set; }
        }

        /// <summary>
        /// The control id meaning "no particular control" when a proxy asks the cache for a control.
        /// </summary>
        public const int ShadowContactId = 0;

        /// <summary>
        /// The name the system numbers are labelled with (hides the Control property of the same name).
        /// </summary>
        protected new static class ProductName
        {
            public const string SHORT = global::Fensatix.Interact.UI.Framework.Contacts.ProductName.SHORT;
        }

        /// <summary>
        /// Space between a label and the next item.
        /// </summary>
        protected const int LabelHorizontalMargin = LabelSpacing;

        /// <summary>
        /// How much shorter than the tile the highlight panel is (it leaves the bottom line).
        /// </summary>
        protected const int HighlightHeightOffset = 1;

        private const int GearsButtonSize = 16;

        /// <summary>
        /// The width of the gears button and the margin to its right.
        /// </summary>
        protected const int _buttonWidthAndRightMargin = GearsButtonSize + LabelSpacing;

        private ImageRenderer gearsButton;

        private int _indent = -1;

        /// <summary>
        /// The contact the tile shows.
        /// </summary>
        protected ReadonlyContactData Contact => ContactControlProxy.Contact;

        /// <summary>
        /// True while the tiles show the routing log view.
        /// </summary>
        internal bool IsRoutingLogMode => ContactMouseEvents.IsRoutingLogMode;

        /// <summary>
        /// True if the tile shows the contact's own picture (not its ghost image).
        /// </summary>
        internal bool IsProfilePictureMode => ContactAvatar.Visible && !ContactControlProxy.UsingGhostImage;

        /// <summary>
        /// The alignment of the name label.
        /// </summary>
        protected ContentAlignment NameLabelTextAlign => _contactLabel.TextAlign;

        /// <summary>
        /// The gears button at the right of the tile (routing log view), placed for the current size.
        /// </summary>
        protected ImageRenderer _gearsButton
        {
            get
            {
                if (gearsButton == null)
                {
                    gearsButton = new ImageRenderer
                    {
                        Name = "_gearsButton",
                        BackColor = Color.Transparent,
                        Size = new Size(GearsButtonSize, GearsButtonSize),
                        SizeMode = PictureBoxSizeMode.Zoom,
                        Image = PlaceholderArt.GetImage("gears", GearsButtonSize)
                    };
                    Renderers.Add(gearsButton);
                }

                gearsButton.Location = new Point(Width - _buttonWidthAndRightMargin, (Height - GearsButtonSize) / 2);
                return gearsButton;
            }
        }

        /// <summary>
        /// Whether the tile is being resized (it then paints a blank area).
        /// </summary>
        protected ResizeState ResizeState => Resizing ? ResizeState.Resizing : ResizeState.NotResizing;

        /// <summary>
        /// The top of the tile's contents.
        /// </summary>
        protected int TopContentOffset => LabelTopOffset;

        /// <summary>
        /// How far below the top of the contents the default-number marker sits.
        /// </summary>
        protected const int DefaultMarkerOffset = 2;

        /// <summary>
        /// The smallest size a label of the control needs: the control's width less the margins, one line of the font high.
        /// </summary>
        protected static Size MinimumSizeForLabel(Control control, Font font)
        {
            return new Size(Math.Max(0, control.Width - 2 * LabelMargin), GetLabelHeight(font));
        }

        /// <summary>
        /// Sizes and places the labels and images again for the current fonts.
        /// </summary>
        protected void UpdateHeights()
        {
            InitializeComponent_ContactControl();
            Invalidate();
        }

        /// <summary>
        /// The background of a tile in the plain (not themed) look.
        /// </summary>
        protected static Color VistaBackcolor => ThemeSupport.ContactBackground;

        /// <summary>
        /// The second colour of the tile's background gradient.
        /// </summary>
        protected Color AlternateBackColor
        {
            get { return Style.BackColor2.Color; }
            set { Style.BackColor2.Color = value; }
        }

        /// <summary>
        /// Runs the action on the control's UI thread; a failure is logged, not thrown.
        /// </summary>
        protected void SafeExecute(Action action)
        {
            InvokeOnControl(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Fensatix.Utility.Trace.Instance.Log(e);
                }
            });
        }

        /// <summary>
        /// Runs the action on the control's UI thread.
        /// </summary>
        protected void Execute(Action action)
        {
            InvokeOnControl(action);
        }

        /// <summary>
        /// Runs the action on the control's UI thread.
        /// </summary>
        protected void InvokeOnControl(Action action)
        {
            this.InvokeIfRequired(action);
        }

        /// <summary>
        /// Binds the cached control to another proxy.
        /// </summary>
        internal ContactControl Bind(ContactControlProxy contactControlProxy)
        {
            return Repurpose(contactControlProxy);
        }

        /// <summary>
        /// Shows the favorite state again after it was toggled.
        /// </summary>
        internal void UpdateFavorite()
        {
            DisplayFavorite();
        }

        /// <summary>
        /// A double click on the tile goes to the main form's double click handler.
        /// </summary>
        private void ContactControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Clicks > 1)
            {
                ContactControlProxy?.MouseEvents?.SpecialMouseDoubleClickHandler?.Invoke(ContactControlProxy, e);
            }
        }

        /// <summary>
        /// Sets the font, size, place and visibility of the number label.
        /// </summary>
        private void SetNumberLabelAttributes()
        {
            _numberLabel.Font = NumberFont;
            _numberLabel.Size = new Size(ContactLabelWidth(), GetLabelHeight(_numberLabel.Font));
            _numberLabel.Location = NumberLabelLocation();
            _numberLabel.Visible = IsNumberVisible || !IsSingleLine;
        }

        /// <summary>
        /// Moves the tile's contents to the given left indent.
        /// </summary>
        private void SetIndent(int indent)
        {
            if (_indent == indent)
            {
                return;
            }

            _indent = indent;
            InitializeComponent_ContactControl();
        }

        /// <summary>
        /// Shows the phone presence of the contact from its user state.
        /// </summary>
        private void UpdateImageOnStateChangedBase()
        {
            UserState state = ContactControlProxy.State;
            bool online = state != UserState.Unregistered && state != UserState.Unknown;
            PresenceImageGroup = online
                ? new ImageGroup { Small = SmallPhoneOnline, Medium = MediumPhoneOnline, Large = LargePhoneOnline }
                : new ImageGroup { Small = SmallPhoneOffline, Medium = MediumPhoneOffline, Large = LargePhoneOffline };
            Invalidate();
        }

        /// <summary>
        /// Shows the office image of a favorite contact next to its phone presence; other contacts show none.
        /// </summary>
        private void SetImageArrowStyle()
        {
            _presenceImageArrow.Image = ContactControlProxy.IsFavorite ? OfficeOnlineImage : null;
        }

        /// <summary>
        /// The presence images of the tile (null for none).
        /// </summary>
        protected ImageGroup AvatarImages
        {
            set { PresenceImageGroup = value; }
        }

        /// <summary>
        /// Shows the tile's name, its favorite mark (dimmed under do-not-disturb) and the label colours of the state.
        /// </summary>
        protected void SetFavoriteDisplay(bool isFavorite, UserState state, bool isDnd)
        {
            _contactLabel.Text = ContactControlProxy.Title;
            _presenceImageArrow.Image = !isFavorite ? null : isDnd ? OfficeOfflineImage : OfficeOnlineImage;
            SetText(state);
            Invalidate();
        }

        /// <summary>
        /// Marks the tile as the target of a drag (or removes the mark).
        /// </summary>
        internal void ShowDropIndicator(bool show)
        {
            InvokeOnControl(() =>
            {
                DrawBorder(show ? ThemeSupport.FensatixBlue : Color.Empty);
                Invalidate();
            });
        }

        /// <summary>
        /// Draws the tile's border in the colour, or no border for an empty colour.
        /// </summary>
        protected void DrawBorder(Color color)
        {
            Style.BorderColor.Color = color;
            Style.Border = color.IsEmpty ? eBorderType.None : eBorderType.SingleLine;
        }
    }
}
