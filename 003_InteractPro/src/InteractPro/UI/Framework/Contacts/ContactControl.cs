/*
 * Draws one contact entry as a panel that paints its avatar, name label, number label, status
 * image and arrow image itself, through the Renderers list, rather than hosting child controls.
 * Every size, offset and font is worked out from the proxy's Density: Small, Medium (the row
 * layout) or Large. The constructor and Repurpose both store a proxy and run the same layout pass,
 * and OnSizeChanged runs that pass again. The setters update renderer properties and then
 * Invalidate, and OnPaint draws the renderers and any drop targets. Drag-and-drop hit testing goes
 * to ContactDropTargets, and search highlighting goes to the label renderers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Data.Contacts;
using DevComponents.DotNetBar;
using Fensatix.Interact.Data.BroadSoft;
using Fensatix.Interact.StartupProvider;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public abstract partial class ContactControl : DraggableClickPanel
    {
        /// <summary>
        /// One image per density; ImageLarge picks Large for Large density, Medium for the row
        /// layout and Small otherwise.
        /// </summary>
        public class ImageGroup
        {
            public Image Small;
            public Image Medium;
            public Image Large;
        }

        /// <summary>
        /// Unique id of this control instance.
        /// </summary>
        public readonly int ControlId;

        private const int LabelSpacing = 5;
        private const int LabelMargin = 15;
        private const int SmallSize = 27;
        
        /// <summary>
        /// Static, so the value is shared by every contact control; the setter is public while the
        /// getter is protected.
        /// </summary>
        private static bool _highVisibility;
        
        // controls
        private ImageRenderer _statusImageArrow;
        /// <summary>
        /// Sits at the right edge; its width feeds ArrowXOffset, and the status image is placed to
        /// the left of it.
        /// </summary>
        private ImageRenderer _presenceImageArrow;
        protected LabelRenderer _contactLabel;
        protected LabelRenderer _numberLabel;

        // Small
        private static Image _smallPhoneOnline;
        private static Image _smallPhoneOffline;
        private static Image _smallOfficeOnline;
        private static Image _smallOfficeOffline;
        // Medium
        private static Image _mediumPhoneOnline;
        private static Image _mediumPhoneOffline;
        private static Image _mediumOfficeOnline;
        private static Image _mediumOfficeOffline;
        // Large
        private static Image _largePhoneOnline;
        private static Image _largePhoneOffline;
        private static Image _largeOfficeOnline;
        private static Image _largeOfficeOffline;

        protected ContactImageRenderer ContactAvatar;

        /// <summary>
        /// While true, OnPaint only fills the background and skips every renderer.
        /// </summary>
        private bool _resizing;
        private ImageGroup _presenceImageGroup;

        /// <summary>
        /// Null means the control takes no part in drag-and-drop; Repurpose, Dispose and
        /// RemoveDropTargets all reset it.
        /// </summary>
        private ContactDropTargets dropTargets;

        public static bool HighVisibility
        {
            protected get { return _highVisibility; }
            set { _highVisibility = value; }
        }

        // Text
        protected virtual Color LabelsForeColor => Color.Black;

        protected virtual Color ContactBackground => Color.White;

        private float _lastNumberFontFontSize;
        private Font _numberFont;
        protected Font NumberFont
        {
            get
            {
                // The font is cached and rebuilt only when the requested size differs by 0.1 or
                // more, so repeated layout passes reuse one Font; for example 9.0 then 9.05 reuses
                // it, while 9.0 then 10.0 builds a new one.
                if (Math.Abs(_lastNumberFontFontSize - NumberFontSize) < 0.1)
                    return _numberFont;

                _lastNumberFontFontSize = NumberFontSize;
                _numberFont = FontHelper.Instance.GetFontFromStyle(FontStyle.Regular,
                    NumberFontSize);
                
                return _numberFont;
            }
        }

        private float _lastContactFontSize;
        private Font _contactFont;

        protected Font ContactFont
        {
            get
            {
                // Same size-keyed cache as NumberFont, using ContactFontStyle.
                if (Math.Abs(_lastContactFontSize - ContactFontSize) < 0.1)
                    return _contactFont;

                _lastContactFontSize = ContactFontSize;
                _contactFont = FontHelper.Instance.GetFontFromStyle(ContactFontStyle,
                    ContactFontSize);

                return _contactFont;
            }
        }

        /// <summary>
        /// Renderers drawn by this control.
        /// </summary>
        protected readonly List<ControlRenderer> Renderers = new List<ControlRenderer>();

        public ContactControlProxy ContactControlProxy { get; private set; }

        #region New Layout

        /// <summary>
        /// Density mapping used below: Medium is the row layout, Large is the large layout, and
        /// Small is neither.
        /// </summary>
        public bool IsSingleLine => ContactControlProxy.IsSingleLine;

        private bool _isRowLayout => ContactControlProxy.Density == DensityLevel.Medium;

        /// <summary>
        /// In the base class the number label is visible only in the Medium (row) layout; derived
        /// types may override.
        /// </summary>
        protected virtual bool IsNumberVisible => _isRowLayout;

        private bool IsLargeLayout => ContactControlProxy.Density == DensityLevel.Large;

        /// <summary>
        /// Added to the label X offset and subtracted from the arrow and status image X offsets, so
        /// a wider highlight pushes labels right and images left.
        /// </summary>
        public virtual int HighlightWidth { get; set; } = 0;
        
        #endregion

        #region Image Properties

        private Size AvatarSmallSize
        {
            get
            {
                // 16, 20 or 24 pixels square; both the arrow and the status image use this size.
                switch (ContactControlProxy.Density)
                {
                    case DensityLevel.Small:
                        return new Size(16, 16);
                    case DensityLevel.Medium:
                        return new Size(20, 20);
                    default:
                        return new Size(24, 24);
                }
            }
        }

        private int RowYOffset
        {
            get
            {
                switch (ContactControlProxy.Density)
                {
                    case DensityLevel.Small:
                        return 4;
                    case DensityLevel.Medium:
                        return 6;
                    default:
                        return 8;
                }
            }
        }

        public int RowXOffset
        {
            get
            {
                switch (ContactControlProxy.Density)
                {
                    case DensityLevel.Small:
                        return 4;
                    case DensityLevel.Medium:
                        return 6;
                    default:
                        return 8;
                }
            }
        }

        /// <summary>
        /// Row layout puts the label after the avatar. For example, with Indent 10 and
        /// HighlightWidth 0 in Medium: (10 + 4) + 27 + 15 = 56. Small and Large start at 5 +
        /// HighlightWidth, because their avatar is not shown to the left of the label.
        /// </summary>
        protected int LabelXOffset => (_isRowLayout ? AvatarXOffset + AvatarSize + LabelMargin : LabelSpacing) + HighlightWidth;

        protected int LabelYOffset => LabelTopOffset;

        protected int ContactLabelXOffset => LabelXOffset;

        private int RowLabelXOffset
        {
            get
            {
                // X of the number label: in Medium it is 150 pixels right of the name, on the same
                // line; in Small it is nudged 2 pixels; in Large it lines up with the name.
                switch (ContactControlProxy.Density)
                {
                    case DensityLevel.Small:
                        return LabelXOffset + 2;
                    case DensityLevel.Medium:
                        return LabelXOffset + 150;
                    default:
                        return LabelXOffset;
                }
            }
        }

        private FontStyle ContactFontStyle => FontStyle.Regular;

        private float ContactFontSize => ContactControlProxy.ContactFontSize;

        protected float NumberFontSize => ContactControlProxy.NumberFontSize;

        protected virtual ContentAlignment NumberLabelTextAlign => ContentAlignment.MiddleCenter;

        /// <summary>
        /// Read only by the Small and Medium branches of ContactLabelYCenter.
        /// </summary>
        private int ContactLabelYOffset => IsLargeLayout ? 8 : 4;

        private int LabelTopOffset => IsLargeLayout ? LabelSpacing : 0;

        /// <summary>
        /// Follows the shared layout indent, so changing LayoutSettings.Indent moves the avatar
        /// and, in the row layout, the labels too.
        /// </summary>
        private int AvatarXOffset => ContactControlProxy.Density == DensityLevel.Small
            ? LayoutSettings.Indent + 2
            : LayoutSettings.Indent + 4;

        /// <summary>
        /// Fixed at 27 regardless of density, unlike the 16/20/24 presence image sizes.
        /// </summary>
        protected int AvatarSize => SmallSize;

        /// <summary>
        /// Location for the avatar.
        /// </summary>
        private Point AvatarLocation
        {
            get { return new Point(AvatarXOffset, LabelTopOffset); }
        }

        private Image ImageLarge
        {
            get
            {
                // Returns null when no image group has been assigned yet, which leaves the status
                // image blank.
                if (IsLargeLayout)
                    return _presenceImageGroup?.Large;

                return _isRowLayout ? _presenceImageGroup?.Medium : _presenceImageGroup?.Small;
            }
        }

        protected ImageGroup PresenceImageGroup
        {
            set
            {
                // Applies straight to the status image, so a new group shows without a full layout
                // pass.
                _presenceImageGroup = value;
                _statusImageArrow.Image = ImageLarge;
            }
        }

        #endregion

        private Size PresencePictureSize => AvatarSmallSize;

        /// <summary>
        /// Example: Width 300, Large density (arrow 24 wide), HighlightWidth 4 gives ArrowXOffset =
        /// 300 - 24 - 4 = 272 and this value = 272 - 24 - 4 = 244; HighlightWidth is subtracted
        /// twice.
        /// </summary>
        protected int PresencePictureXOffset => ArrowXOffset - AvatarSmallSize.Width - HighlightWidth;

        private int PresencePictureYOffset => RowYOffset;

        private Size StatusImageSize => AvatarSmallSize;

        /// <summary>
        /// Reads the arrow's current Width, so the arrow must be sized before this is used to place
        /// it; SetArrowAttributes does that.
        /// </summary>
        private int ArrowXOffset => Width - _presenceImageArrow.Width - HighlightWidth;

        private int ArrowYOffset => RowYOffset;

        /// <summary>
        /// The four image choosers pick the Large, Medium or Small variant with the same density
        /// test as ImageLarge.
        /// </summary>
        private Image OfficeOnlineImage => IsLargeLayout ? LargeOfficeOnline : (_isRowLayout ? MediumOfficeOnline : SmallOfficeOnline);

        private Image OfficeOfflineImage => IsLargeLayout ? LargeOfficeOffline : (_isRowLayout ? MediumOfficeOffline : SmallOfficeOffline);

        private Image PhoneOnlineImage => IsLargeLayout ? LargePhoneOnline : (_isRowLayout ? MediumPhoneOnline : SmallPhoneOnline);

        private Image PhoneOfflineImage => IsLargeLayout ? LargePhoneOffline : (_isRowLayout ? MediumPhoneOffline : SmallPhoneOffline);

        #region Image Holders
        /// <summary>
        /// Presence images, loaded on first use.
        /// </summary>
        private static Image SmallPhoneOnline => _smallPhoneOnline ?? (_smallPhoneOnline = ContactPictures.smallphoneonline);

        private static Image SmallPhoneOffline => _smallPhoneOffline ?? (_smallPhoneOffline = ContactPictures.smallphoneoffline);

        private static Image SmallOfficeOnline => _smallOfficeOnline ?? (_smallOfficeOnline = ContactPictures.smallofficeonline);

        private static Image SmallOfficeOffline => _smallOfficeOffline ?? (_smallOfficeOffline = ContactPictures.smallofficeoffline);

        private static Image MediumPhoneOnline => _mediumPhoneOnline ?? (_mediumPhoneOnline = ContactPictures.mediumphoneonline);

        private static Image MediumPhoneOffline => _mediumPhoneOffline ?? (_mediumPhoneOffline = ContactPictures.mediumphoneoffline);

        private static Image MediumOfficeOnline => _mediumOfficeOnline ?? (_mediumOfficeOnline = ContactPictures.mediumofficeonline);

        private static Image MediumOfficeOffline => _mediumOfficeOffline ?? (_mediumOfficeOffline = ContactPictures.mediumofficeoffline);

        private static Image LargePhoneOnline => _largePhoneOnline ?? (_largePhoneOnline = ContactPictures.largephoneonline);

        private static Image LargePhoneOffline => _largePhoneOffline ?? (_largePhoneOffline = ContactPictures.largephoneoffline);

        private static Image LargeOfficeOnline => _largeOfficeOnline ??
                                                     (_largeOfficeOnline =
                                                         ContactPictures.largeofficeonline);

        private static Image LargeOfficeOffline => _largeOfficeOffline ??
                                                    (_largeOfficeOffline = ContactPictures.largeofficeoffline);

        #endregion

        /// <summary>
        /// True only with at least two numbers; with the base PhoneNumbers, which is always empty,
        /// it is false.
        /// </summary>
        public virtual bool SupportsDefaultNumber => PhoneNumbers.Count() > 1;

        public abstract ReadonlyContactPhoneNumberData DialNumber { get; }

        protected internal virtual bool Resizing { get => _resizing; set => _resizing = value; }

        public virtual IEnumerable<ReadonlyContactPhoneNumberData> PhoneNumbers => new List<ReadonlyContactPhoneNumberData>();

        /// <summary>
        /// Toggles a FixedSingle border on the two image renderers and both labels; the avatar is
        /// left as it is.
        /// </summary>
        public bool ShowLines
        {
            get => _showLines;
            set
            {
                _showLines = value;
                var border = _showLines ? BorderStyle.FixedSingle : BorderStyle.None;
                _statusImageArrow.BorderStyle = border;
                _presenceImageArrow.BorderStyle = border;
                _contactLabel.BorderStyle = border;
                _numberLabel.BorderStyle = border;
            }
        }

        private bool _showLines;

        /// <summary>
        /// Sealed so that the assignment in the constructor cannot dispatch into an override in a
        /// derived class.
        /// </summary>
        protected sealed override bool DoubleBuffered
        {
            get { return base.DoubleBuffered; }
            set { base.DoubleBuffered = value; }
        }

        protected ContactControl(ContactControlProxy contactControlProxy) : base(contactControlProxy)
        {
            // Ids start at 1 and grow by one per instance; a repurposed control keeps its id.
            ControlId = (nextControlId += 1);
            LoadControl(contactControlProxy);
            // Double clicks are routed to the same handler as single clicks.
            MouseDoubleClick += ContactControl_MouseClick;
            DoubleBuffered = true;
        }

        private static int nextControlId = 0;

        /// <summary>
        /// Reuses this instance for another proxy. The LocationChanged handlers are detached while
        /// the layout pass sets locations and attached again afterwards, and because each is
        /// removed before it is added, repeated calls leave exactly one subscription of each.
        /// </summary>
        public virtual ContactControl Repurpose(ContactControlProxy contactControlProxy)
        {
            _presenceImageArrow.LocationChanged -= _presenceImage_LocationChanged;
            _statusImageArrow.LocationChanged -= _statusImageArrow_LocationChanged;
            LoadControl(contactControlProxy);
            RefreshContent();
            // Drop targets belong to the previous contact; a caller that still needs them must
            // call AddDropTargets again.
            dropTargets = null;
            _presenceImageArrow.Refresh();
            _statusImageArrow.Refresh();
            _presenceImageArrow.LocationChanged += _presenceImage_LocationChanged;
            _statusImageArrow.LocationChanged += _statusImageArrow_LocationChanged;

            return this;
        }

        /// <summary>
        /// Snaps the status image back to its computed position whenever something moves it.
        /// </summary>
        private void _statusImageArrow_LocationChanged(object sender, EventArgs e)
        {
            _statusImageArrow_LocationChanged();
        }

        /// <summary>
        /// Snaps the arrow back to its computed position whenever something moves it.
        /// </summary>
        private void _presenceImage_LocationChanged(object sender, EventArgs e)
        {
            _presenceImage_LocationChanged();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The size can change before LoadControl has stored a proxy, and every layout property
            // reads the proxy's Density, so layout is skipped until then.
            if (ContactControlProxy != null)
            {
                InitializeComponent_ContactControl();
            }
            // Lets the drop targets recompute their areas for the new size.
            dropTargets?.OnControlAdded(this, e);
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Stores the proxy and sets up the child components.
        /// </summary>
        /// <param name="contactControlProxy"></param>
        private void LoadControl(ContactControlProxy contactControlProxy)
        {
            // The proxy is stored before layout because every offset and size below reads it.
            ContactControlProxy = contactControlProxy;

            InitializeComponent_ContactControl();
        }

        /// <summary>
        /// Initializes controls for this container.
        /// </summary>
        private void InitializeComponent_ContactControl()
        {
            // The order matters: the number label is placed from the name label's Top or Bottom,
            // so the name label must be laid out first; the arrow must be sized before the status
            // image, whose X is derived from ArrowXOffset.
            SetLabelAttributes();
            SetNumberLabelAttributes();
            SetContactAvatarAttributes();
            SetArrowAttributes();
            SetPresenceImageAttributes();
        }

        /// <summary>
        /// Sets the lable attributes.
        /// </summary>
        private void SetLabelAttributes()
        {
            // The font is set first because the label height is measured from it, and in Large
            // density the Y position is centred using that height.
            _contactLabel.Font = ContactFont;
            _contactLabel.Size = ContactLabelSize(_contactLabel.Font);
            _contactLabel.Location = new Point(ContactLabelXOffset, ContactLabelYCenter());
        }

        private int ContactLabelYCenter()
        {
            // Small gives 4 - 2 = 2 and Medium 4 - 4 = 0; Large centres the label on the 27-pixel
            // avatar height, e.g. a 17-pixel label gives (27 - 17) / 2 = 5.
            switch (ContactControlProxy.Density)
            {
                case DensityLevel.Small:
                    return ContactLabelYOffset - 2;
                case DensityLevel.Medium:
                    return ContactLabelYOffset - 4;
                default:
                    return (SmallSize - _contactLabel.Height) / 2;
            }
        }

        protected Size ContactLabelSize(Font font) => 
            new Size(ContactLabelWidth(), GetLabelHeight(font));

        /// <summary>
        /// The name stops 15 pixels short of the status image; for example, status image X 244 and
        /// label X 5 give 224.
        /// </summary>
        protected virtual int ContactLabelWidth() => PresencePictureXOffset - LabelXOffset - 15;

        /// <summary>
        /// Gets the height of a label with the given font.
        /// </summary>
        /// <param name="font"></param>
        /// <returns></returns>
        protected static int GetLabelHeight(Font font)
        {
            // Measures a single "A" on a throwaway 1x1 bitmap and rounds the height up, so the
            // result depends only on the font and never on the label's text.
            var bitmap = new Bitmap(1, 1);
            var graphics = Graphics.FromImage(bitmap);
            var size = graphics.MeasureString("A", font);
            graphics.Dispose();
            bitmap.Dispose();
            return (int) System.Math.Ceiling(size.Height);
        }

        /// <summary>
        /// Depends on the name label already being positioned, since the vertical offset is read
        /// from it.
        /// </summary>
        protected virtual Point NumberLabelLocation()
        {
            return new Point(RowLabelXOffset, NumberLabelVerticalOffset());
        }

        private int NumberLabelVerticalOffset()
        {
            // Medium puts the number on the name's line (using the name's Top); Small and Large
            // put it underneath (using the name's Bottom).
            switch (ContactControlProxy.Density)
            {
                case DensityLevel.Medium:
                    // beside the name, on its line
                    return _contactLabel.Top;
                default:
                    // under the name
                    return _contactLabel.Bottom;
            }
        }

        /// <summary>
        /// Sets the attributes for the presence arrow.
        /// </summary>
        private void SetArrowAttributes()
        {
            // Zoom keeps the arrow image's aspect ratio inside the 16/20/24 square.
            _presenceImageArrow.Size = StatusImageSize;
            _presenceImageArrow.SizeMode = PictureBoxSizeMode.Zoom;
            _presenceImage_LocationChanged();
        }

        private void _presenceImage_LocationChanged()
        {
            _presenceImageArrow.Location = new Point(ArrowXOffset, ArrowYOffset);
        }

        /// <summary>
        /// Sets the contact avatar attributes.
        /// </summary>
        private void SetContactAvatarAttributes()
        {
            // The avatar shows only on single-line entries and is hidden while the base reports a
            // resize in progress.
            ContactAvatar.Visible = IsSingleLine && ResizeState != ResizeState.Resizing;
            ContactAvatar.Location = AvatarLocation;

            SetAvatarImage();
            // Read-only contacts are flagged on the avatar renderer from the proxy.
            ContactAvatar.IsReadOnly = ContactControlProxy.IsReadOnlyContact;
        }

        /// <summary>
        /// Sets the avatar's image from the contact.
        /// </summary>
        protected virtual void SetAvatarImage()
        {
            // Virtual so derived controls can supply a different avatar source.
            ContactAvatar.Image = ContactControlProxy.AvatarImage;
        }

        /// <summary>
        /// Sets the attributes for the presence image.
        /// </summary>
        private void SetPresenceImageAttributes()
        {
            // images
            _statusImageArrow.Size = PresencePictureSize;

            // The size is set first so the location and image use the final bounds.
            _statusImageArrow_LocationChanged();

            _statusImageArrow.Image = ImageLarge;
        }

        private void _statusImageArrow_LocationChanged()
        {
            _statusImageArrow.Location = new Point(PresencePictureXOffset, PresencePictureYOffset);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Clears any cursor this control set so it does not carry over once the pointer has
            // left.
            if (Cursor != null)
                Cursor = null;
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // While resizing, only the background colour is painted, so stale renderer positions
            // never show mid-resize.
            if (_resizing)
            {
                // Fill in a blank area while resizing.
                using (var brush = new SolidBrush(BackColor))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                return;
            }

            base.OnPaint(e);
            e.Graphics.Render(Renderers);
            // Drop targets are drawn after the renderers, so they appear on top of the contact's
            // content.
            dropTargets?.OnPaint(e.Graphics);
        }

        protected override void allocateComponents()
        {
            // Creates the five renderers; layout dereferences them, so they must exist before
            // LoadControl runs.
            ContactAvatar = new ContactImageRenderer();
            _statusImageArrow = new ImageRenderer();
            _presenceImageArrow = new ImageRenderer();
            _contactLabel = new LabelRenderer();
            _numberLabel = new LabelRenderer();
        }

        /// <summary>
        /// Sets the attributes for the child components.
        /// </summary>
        protected override void setComponentAttributes()
        {
            // Default properties; most sizes and locations here are overwritten by the
            // density-based layout pass.
            ContactAvatar.Anchor = AnchorStyles.None;
            ContactAvatar.Location = new Point(0, 0);
            ContactAvatar.Name = "_contactDefaultAvatar";
            ContactAvatar.Size = new Size(27, 27);
            ContactAvatar.SizeMode = PictureBoxSizeMode.AutoSize;
            ContactAvatar.TabIndex = 0;
            ContactAvatar.TabStop = false;

            // _presenceImage
            _statusImageArrow.Anchor = AnchorStyles.None;
            _statusImageArrow.BackColor = Color.Transparent;
            _statusImageArrow.Name = "_presenceImage";
            _statusImageArrow.Size = new Size(40, 40);
            _statusImageArrow.SizeMode = PictureBoxSizeMode.AutoSize;
            _statusImageArrow.TabIndex = 0;
            _statusImageArrow.TabStop = false;

            // presenceImage
            _presenceImageArrow.AccessibleRole = AccessibleRole.Pane;
            _presenceImageArrow.Anchor = AnchorStyles.Left;
            _presenceImageArrow.BackColor = Color.Transparent;
            _presenceImageArrow.Name = "presenceImage";
            _presenceImageArrow.Size = new Size(100, 70);
            _presenceImageArrow.TabIndex = 3;
            _presenceImageArrow.TabStop = false;

            // 
            // _contactLabel
            // 
            _contactLabel.Anchor = AnchorStyles.Left;
            _contactLabel.BackColor = Color.Transparent;
            _contactLabel.ForeColor = Color.Black;
            _contactLabel.Size = new Size(150, 23);
            _contactLabel.TextAlign = ContentAlignment.MiddleLeft;
            _numberLabel.AutoSize = false;
            _contactLabel.AutoEllipsis = true;
            _contactLabel.TabIndex = 0;
            _contactLabel.Text = "";
            _contactLabel.Margin = new Padding(0, 0, 0, 0);
            _contactLabel.Padding = new Padding(1, 0, 1, 0);

            // 
            // _numberLabel
            // 
            _numberLabel.Anchor = AnchorStyles.Left;
            _numberLabel.BackColor = Color.Transparent;
            _numberLabel.ForeColor = Color.Black;
            _numberLabel.Name = "_numberLabel";
            _numberLabel.Size = new Size(150, 20);
            _numberLabel.TextAlign = ContentAlignment.MiddleLeft;
            _numberLabel.AutoSize = false;
            _numberLabel.TabIndex = 0;
            _numberLabel.Text = "";
            _numberLabel.Margin = new Padding(0, 0, 0, 0);
            _numberLabel.Padding = new Padding(1, 0, 1, 0);
        }


        private void SetIsPhoneImageState()
        {
            // Only notifies the proxy; no images change here.
            ContactControlProxy.NotifyIsPhonePresenceChanged();
        }

        /// <summary>
        /// Adds the controls to this controls control collection.
        /// </summary>
        protected override void addToControls()
        {
            // Registers the five renderers in the paint list, with the avatar first.
            Renderers.Add(ContactAvatar);
            Renderers.Add(_statusImageArrow);
            Renderers.Add(_presenceImageArrow);
            Renderers.Add(_contactLabel);
            Renderers.Add(_numberLabel);
        }

        #region Update UI based on state

        /// <summary>
        /// Refreshes the display and the layout.
        /// </summary>
        internal virtual void RefreshContent()
        {
            // Marshals onto the control's thread; colours are applied before the layout pass.
            InvokeOnControl(() =>
            {
                SetDisplay();
                RefreshLayout();
            });
        }
        
        /// <summary>
        /// Displays the favorite and its detais.
        /// </summary>
        protected internal virtual void DisplayFavorite()
        {
            InvokeOnControl(() =>
            {
                // Shows the proxy's title and restyles the arrow, then repaints.
                _contactLabel.Text = ContactControlProxy.Title;
                SetImageArrowStyle();
                Invalidate();
            });
        }

        /// <summary>
        /// Reapplies the indent and updates the image.
        /// </summary>
        private void RefreshLayout()
        {
            InvokeOnControl(() =>
            {
                // Reapplies the shared indent, then updates the state image through the base.
                SetIndent(LayoutSettings.Indent);
                UpdateImageOnStateChangedBase();
            });
        }

        /// <summary>
        /// Sets the display of this container.
        /// </summary>
        protected virtual void SetDisplay()
        {
            ApplyDisplay();
        }

        /// <summary>
        /// Applies the background, border and label colors.
        /// </summary>
        private void ApplyDisplay()
        {
            // Always passes Available, so in the base class the label colours never depend on the
            // real user state; an empty colour is passed to DrawBorder.
            BackColor = ContactBackground;
            DrawBorder(Color.Empty);
            SetText(UserState.Available);
            Invalidate();
        }

        /// <summary>
        /// Sets the label text based on a users state and other values.
        /// </summary>
        /// <param name="state"></param>
        protected virtual void SetText(UserState state)
        {
            // The base ignores the state and applies LabelsForeColor to both labels; overrides may
            // colour by state.
            _contactLabel.ForeColor = _numberLabel.ForeColor = LabelsForeColor;
            Invalidate();
        }

        /// <summary>
        /// Called when the user state changes.
        /// </summary>
        /// <param name="state"></param>
        internal virtual void OnUserStateChanged(UserState state)
        {
        }

        /// <summary>
        /// Sets the text of the contact label.
        /// </summary>
        /// <param name="text"></param>
        internal void SetContactLabelText(string text)
        {
            InvokeOnControl(() =>
            {
                // Only the text changes here; the label keeps its current size and position.
                _contactLabel.Text = text;
                Invalidate();
            });
        }

        /// <summary>
        /// Sets the text of the number label and lays out the labels again.
        /// </summary>
        /// <param name="text"></param>
        internal void SetNumberLabelText(string text)
        {
            InvokeOnControl(() =>
            {
                _numberLabel.Text = text;
                // Both labels are laid out again because the number label's position is derived
                // from the name label's bounds.
                SetLabelAttributes();
                SetNumberLabelAttributes();

                Invalidate();
            });
        }

        /// <summary>
        /// Lets the proxy fill in the tooltip.
        /// </summary>
        /// <param name="e"></param>
        internal void ForwardTooltip(DevComponents.DotNetBar.SuperTooltipEventArgs e)
        {
            // The proxy fills the tooltip itself; this control adds nothing of its own.
            ContactControlProxy.PopulateTooltip(e);
        }

        /// <summary>
        /// Sets the default number of the contact.
        /// </summary>
        /// <param name="number"></param>
        public virtual void SetDefaultNumber(ReadonlyContactPhoneNumberData number)
        { }

        #endregion

        #region Disposal

        /// <summary>
        /// Disposes of all resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(
            bool disposing)
        {
            // dispose resources
            _statusImageArrow.Dispose();
            _presenceImageArrow.Dispose();
            _contactLabel.Dispose();
            _numberLabel.Dispose();

            dropTargets = null;

            base.Dispose(disposing);
        }

        #endregion

        #region Drag-and-Drop

        /// <summary>
        /// Sets the drop targets for this control.
        /// </summary>
        public void AddDropTargets(ContactDropTargets targets)
        {
            // Passing null is allowed and acts like RemoveDropTargets; otherwise the targets are
            // told about this control so they can size themselves to it.
            dropTargets = targets;
            targets?.OnControlAdded(this, EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// Remove the drop targets.
        /// </summary>
        public void RemoveDropTargets()
        {
            dropTargets = null;
            Invalidate();
        }

        public void DoDragEnter(DragEventArgs drgevent)
        {
            if (dropTargets == null) return;
            // Drag coordinates arrive in screen space and are converted to client coordinates
            // before hit testing.
            dropTargets.DoDragOver(PointToClient(new Point(drgevent.X, drgevent.Y)));
            // over a feature target the drop performs it; elsewhere on the contact it transfers the call there
            if (dropTargets.Over != ContactDropTargets.DropTargetType.None)
                drgevent.Effect = DragDropEffects.Copy;
        }

        public void DoDragLeave()
        {
            if (dropTargets == null) return;
            // Lets the targets clear whatever they marked as hovered.
            dropTargets.DoDragLeave();
        }

        public void DoDragOver(DragEventArgs drgevent)
        {
            if (dropTargets == null) return;
            // Same handling as DoDragEnter, repeated on every move so the hovered target follows
            // the pointer.
            dropTargets.DoDragOver(PointToClient(new Point(drgevent.X, drgevent.Y)));
            // over a feature target the drop performs it; elsewhere on the contact it transfers the call there
            if (dropTargets.Over != ContactDropTargets.DropTargetType.None)
                drgevent.Effect = DragDropEffects.Copy;
        }
        #endregion

        public void HighlightSearchMatches(IReadOnlyList<SearchResultInfo> matches)
        {
            // Each label is checked against every match. The first match found clears the old
            // highlights, so matches accumulate instead of stacking on stale ones; a label with no
            // match loses any highlights it had. For example, label "Alice Smith" with matches
            // "Ali" and "Smi" ends with both highlights, while the number label is cleared.
            foreach (var lr in GetLabelRenderers())
            {
                var anyMatches = false;
                foreach (var match in matches)
                {
                    // string.Contains is an ordinal, case-sensitive test, so "ali" does not match
                    // "Alice".
                    if (lr.Text.Contains(match.Text))
                    {
                        if (!anyMatches)
                        {
                            lr.ClearHighlights();
                        }
                        lr.AddHighlight(match.Highlight);
                        anyMatches = true;
                        Invalidate();
                    }
                }

                // An empty matches list therefore clears every highlighted label.
                if (!anyMatches)
                {
                    if (lr.Highlights.Any())
                    {
                        lr.ClearHighlights();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Virtual so derived controls can add their own labels to search highlighting and
        /// clearing.
        /// </summary>
        protected virtual List<LabelRenderer> GetLabelRenderers()
        {
            return new List<LabelRenderer>
            {
                _contactLabel, _numberLabel
            };
        }

        public void ClearSearchMatches()
        {
            foreach (var labelRenderer in GetLabelRenderers())
            {
                // Repaints only when a label actually had highlights, so clearing an unhighlighted
                // control costs no paint.
                if (!labelRenderer.Highlights.Any()) continue;
                labelRenderer.ClearHighlights();
                Invalidate();
            }
        }
    }
}
