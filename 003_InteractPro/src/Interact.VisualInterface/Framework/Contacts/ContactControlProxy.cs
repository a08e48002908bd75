using System.Text.RegularExpressions;

namespace Fensatix.Interact.UI.Framework.Contacts
{
	using Fensatix.Interact.Data;
	using Fensatix.Interact.Data.Contacts;
	using Fensatix.Interact.Phone;
	using Fensatix.Interact.Utility;
	using Fensatix.Interact.UI.Dialogs;
	using Fensatix.Utility;
	using DevComponents.DotNetBar;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Net;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Acts as a common proxy between a Contact Item and its associated UI control.
	/// </summary>
	public abstract partial class ContactControlProxy : ClickPanelScrollPanelItem, CommonContactFormat, DropTargetContainer, ContactCallOperationTarget
	{
		#region Constants and Static Fields

		/// <summary>
		/// The amount of delay (in ms) between a user opening a new tooltip or hovering over an image (e.g. call quality) and when that tooltip displays.
		/// </summary>
		private const int ToolTipDelay = 1000;

		/// <summary>
		/// The string to use when placing a break in HTML.
		/// </summary>
		protected const string ToolTipLineBreak = @"<br />";
		
		/// <summary>
		/// The HTML string that starts a font.
		/// </summary>
		protected static readonly string ToolTipFont = BigBrowseNodeControl.SmallFontStart + AppVisualStyle.ColorFormat(VisualInterfaceColors.Foreground) + @""">";

		/// <summary>
		/// The HTML string that terminates a font.
		/// </summary>
		protected const string ToolTipEndFont = @"</font>";

		/// <summary>
		/// The HTML string that begins a bolded value.
		/// </summary>
		protected const string ToolTipBold = @"<b>";

		/// <summary>
		/// The HTML string that terminates a bolded value.
		/// </summary>
		protected const string ToolTipEndBold = @"</b>";

		/// <summary>
		/// The height of a control that is at the Standard zoom level, and does not display a company name.
		/// </summary>
		private const int StandardHeightWithoutCompanyName = 27;

		/// <summary>
		/// The height of a control that is at the Standard zoom level, and displays a company name.
		/// </summary>
		private const int StandardHeightWithCompanyName = 40;

		/// <summary>
		/// The height of a control that is at the Spacious zoom level, and does not display a company name.
		/// </summary>
		private const int SpaciousHeightWithoutCompanyName = 50;

		/// <summary>
		/// The height of a control that is at the Spacious zoom level, and displays a company name.
		/// </summary>
		private const int SpaciousHeightWithCompanyName = 65;

		/// <summary>
		/// The regular expression used to escape non-string format characters in an HTML string.
		/// </summary>
		private static readonly Regex EscapedHtmlCharacterRegex = new Regex(@"(&#[0-9A-Fa-f]+?;)");
		#endregion

		/// <summary>
		/// The dock container for the contact and ghost images
		/// </summary>
		private ContactDropTargets ContactDropTargets;

		/// <summary>
		/// The tooltip for this control.
		/// </summary>
		internal SuperTooltip ToolTip { private get; set; }

		/// <summary>
		/// The amount of margin on either side of the contact's name.
		/// </summary>
		private static int _HighlightWidth = 0;
		
		/// <summary>
		/// The contact control UI.
		/// </summary>
		private ContactControl _ContactControl = null;

		/// <summary>
		/// The phone number that should be shown for this contact, or null if there is no associated phone number.
		/// </summary>
		private ReadonlyContactPhoneNumberData _DefaultNumber = null;

		/// <summary>
		/// The name of the user this contact represents, if there is one, null otherwise.
		/// </summary>
		internal UserName UserName { get; set; } = null;

		/// <summary>
		/// True if the item is a favorite, false otherwise.
		/// </summary>
		private bool _IsFavorite = false;

		/// <summary>
		/// Whether or not we are currently resizing.
		/// </summary>
		private bool _Resizing = false;

		/// <summary>
		/// The label on the first line of the control.
		/// </summary>
		private string _ContactLabelText = null;

		/// <summary>
		/// The label on the second line of the control.
		/// </summary>
		private string _NumberLabelText = null;

		/// <summary>
		/// The control state associated with this control.
		/// </summary>
		private UserState _State;

		/// <summary>
		/// The way the label is sorted.
		/// </summary>
		private DisplayOrder _DisplayOrder;

		/// <summary>
		/// True if the control shows its lines, false otherwise.
		/// </summary>
		private bool _ShowLines = false;

		/// <summary>
		/// This event is fired once the favorite state of this contact has been toggled.
		/// </summary>
		internal event EventHandler<ContactControlProxy> FavoriteChanged;

		/// <summary>
		/// True if the control is using a ghost image, false otherwise.
		/// </summary>
		public bool UsingGhostImage { get; private set; } = false;

		/// <summary>
		/// The abstract small ghost image for this control.
		/// </summary>
		protected abstract Image SmallGhostImage { get; }

		/// <summary>
		/// The abstract large ghost image for this control.
		/// </summary>
		protected abstract Image LargeGhostImage { get; }

		/// <summary>
		/// The contact data for the contact that this control represents.
		/// </summary>
		public abstract ReadonlyContactData Contact { get; }

		/// <summary>
		/// Gets the contact control associated with this proxy.
		/// </summary>
		/// <returns>The contact control.</returns>
		protected abstract ContactControl GetContactControl();

		/// <summary>
		/// Modifies this proxy from the given contact data.
		/// </summary>
		/// <param name="contact">The contact data.</param>
		/// <param name="syncUserPreferences">Whether or not the user preferences should be synchronized.</param>
		public abstract void ModifyFromContact(ReadonlyContactData contact, bool syncUserPreferences);

		/// <summary>
		/// The name of the control. In this case, it is the full name of the contact. This is not displayed in the code.
		/// </summary>
		public string ControlName { private get; set; }

		/// <summary>
		/// The identifier of the contact, or null if there is no contact.
		/// </summary>
		internal string ContactIdentifier => Contact?.SipAddress;

		/// <summary>
		/// List of the search matches
		/// </summary>
		private List<SearchResultInfo> matches;

		/// <summary>
		/// We raise the <see cref="SizeChanged"/> event for our observers.
		/// </summary>
		public event EventHandler SizeChanged;
		
		/// <summary>
		/// Whether or not we are currently resizing.
		/// </summary>
		public override bool Resizing
		{
			get
			{
				return _Resizing;
			}
			set
			{
				// Setting the current value again does not touch the control.
				if (value == _Resizing)
				{
					return;
				}

				_Resizing = value;

				// Before a control exists, only the field changes.
				if (!IsControlCreated)
				{
					return;
				}

				_ContactControl.Resizing = value;
			}
		}

		/// <summary>
		/// The sort key for the label: either first name, last name, or extension.
		/// </summary>
		public override string SortKey
		{
			get
			{
				// NameIdOrder sorts by first name and IdNameOrder by the default number, which is
				// null when there is none. IdOrder sorts by DisplayedNumber, which falls back to
				// the unavailable text. Any other order sorts by last name.
				DisplayOrder order = DisplayOrder;

				switch (order)
				{
					case DisplayOrder.NameIdOrder:
						return Contact.FirstName;
					case DisplayOrder.IdNameOrder:
						return DefaultNumber?.PhoneNumber;
					case DisplayOrder.IdOrder:
						return DisplayedNumber;
				}

				return Contact.LastName;
			}
		}

		/// <summary>
		/// The label on the first line of the control.
		/// </summary>
		protected string ContactLabelText
		{
			get
			{
				return _ContactLabelText;
			}
			set
			{
				_ContactLabelText = value;
				// The text is always stored and is pushed only to a bound control.
				_ContactControl?.SetContactLabelText(value);
			}
		}

		/// <summary>
		/// The label on the second line of the control.
		/// </summary>
		public string NumberLabelText
		{
			get
			{
				return _NumberLabelText;
			}
			protected set
			{
				_NumberLabelText = value;
				// The text is always stored and is pushed only to a bound control.
				_ContactControl?.SetNumberLabelText(value);
			}
		}

		/// <summary>
		/// The abstract control state associated with this control.
		/// </summary>
		public virtual UserState State
		{
			get
			{
				return _State;
			}
			set
			{
				_State = value;
				// The state is always stored, and a bound control is notified.
				_ContactControl?.OnUserStateChanged(value);
			}
		}

		/// <summary>
		/// The way the label is sorted, either FirstName LastName or LastName, FirstName.
		/// </summary>
		public DisplayOrder DisplayOrder
		{
			protected get
			{
				return _DisplayOrder;
			}
			set
			{
				_DisplayOrder = value;
			}
		}

		/// <summary>
		/// The associated control on the UI thread.
		/// </summary>
		internal ContactControl BoundControl => _ContactControl;

		/// <summary>
		/// The display icon associated with this control.
		/// </summary>
		public Image SmallImage { get; private set; } = null;

		/// <summary>
		/// The display icon associated with this control.
		/// </summary>
		public Image LargeImage { get; private set; } = null;

		/// <summary>
		/// The common contact image format for this control.
		/// </summary>
		CommonContactImageFormat CommonContactFormat.Image => NullContactImageData.Instance;
		public Image Image => SmallImage;

		/// <summary>
		/// The control that houses this contact, used when dragging and dropping.
		/// </summary>
		public Control DropTargetContainerControl => BoundControl;

		/// <summary>
		/// The user associated with this control.
		/// </summary>
		public virtual User User => null;

		/// <summary>
		/// The extension associated with this control.
		/// </summary>
		public virtual SystemExt Extension => null;

		/// <summary>
		/// The default number for this control.
		/// </summary>
		public virtual ReadonlyContactPhoneNumberData DefaultNumber
		{
			get
			{
				return _DefaultNumber;
			}
			set
			{
				_DefaultNumber = value;
			}
		}

		/// <summary>
		/// The list of phone numbers associated with this control.
		/// </summary>
		public virtual List<string> Numbers
		{
			get
			{
				// DefaultNumber must be set, because with none this line throws.
				return new List<string> { DefaultNumber.PhoneNumber };
			}
		}

		/// <summary>
		/// True if the user is editable, false otherwise.
		/// </summary>
		public virtual bool CanEdit => true;

		/// <summary>
		/// True if the contact can be parked on the system, false otherwise.
		/// </summary>
		public bool SystemParkable => false;

		/// <summary>
		/// True if the user is parkable to self, false otherwise.
		/// </summary>
		public bool ParkableToSelf => true;

		/// <summary>
		/// True if the contact is read-only, false otherwise.
		/// </summary>
		internal virtual bool IsReadOnlyContact => false;

		/// <summary>
		/// True if this control is for the logged in user, false otherwise.
		/// </summary>
		public virtual bool IsLoggedInUser => false;

		/// <summary>
		/// True if this control can transfer messages, false otherwise.
		/// </summary>
		public virtual bool SupportsVmXferCmd => false;

		/// <summary>
		/// True if Bluetooth calling is allowed for this contact, false otherwise.
		/// </summary>
		public virtual bool IsBluetoothCallAllowed => false;

		/// <summary>
		/// True if this control can accept intercoms, false otherwise.
		/// </summary>
		public virtual bool IsIntercomAllowed => false;

		/// <summary>
		/// True if this control represents a speed dial, false otherwise.
		/// </summary>
		public virtual bool IsSpeedDial => false;

		/// <summary>
		/// True if the control shows its lines, false otherwise.
		/// </summary>
		public bool ShowLines
		{
			get
			{
				return _ShowLines;
			}
			set
			{
				_ShowLines = value;
				// The value is always stored and is pushed only to a bound control.
				if (_ContactControl != null)
				{
					_ContactControl.ShowLines = _ShowLines;
				}
			}
		}

		/// <summary>
		/// True if the contact is parkable, false otherwise.
		/// </summary>
		public virtual bool Parkable => false;

		/// <summary>
		/// True if the user is notified when the contact parks a call, false otherwise.
		/// </summary>
		public virtual bool NotifyOnPark => false;

		/// <summary>
		/// The first name of the control.
		/// </summary>
		public string FirstName => Contact.FirstName;

		/// <summary>
		/// The last name of the control.
		/// </summary>
		public virtual string LastName => Contact.LastName;

		/// <summary>
		/// The middle name of the control.
		/// </summary>
		public string MiddleName => Contact.MiddleName;

		/// <summary>
		/// The prefix of the name of the control.
		/// </summary>
		public string Prefix => Contact.Prefix;

		/// <summary>
		/// The suffix of the name of the control.
		/// </summary>
		public string Suffix => Contact.Suffix;

		/// <summary>
		/// The nickname of the control.
		/// </summary>
		public string Nickname => Contact.Nickname;

		/// <inheritdoc />
		IEnumerable<CommonPhoneNumberFormat> CommonContactFormat.PhoneNumbers => PhoneNumberDataList;

		/// <inheritdoc />
		CommonPhoneNumberFormat CommonContactFormat.DefaultNumber => DefaultNumber;

		/// <summary>
		/// The phone numbers associated with this control.
		/// </summary>
		internal virtual List<ReadonlyContactPhoneNumberData> PhoneNumberDataList => new List<ReadonlyContactPhoneNumberData> { DefaultNumber };
		public virtual string Organization => string.Empty;

		/// <summary>
		/// The phone number that should be displayed. This is the number that should be used (or displayed) if the contact is dialed or referenced.
		/// </summary>
		public virtual string DisplayedNumber => DefaultNumber?.PhoneNumber ?? Resources.UnavailableBang;

		/// <summary>
		/// True if the control is a favorite, false otherwise.
		/// </summary>
		public virtual bool IsFavorite
		{
			get
			{
				return _IsFavorite;
			}
			protected set
			{
				_IsFavorite = value;
			}
		}

		/// <summary>
		/// True if something is ringing and this is the first contact image, false otherwise.
		/// </summary>
		public virtual bool IsRinging => false;
		
		/// <summary>
		/// Returns whether or not the control is displayed on a single line.
		/// </summary>
		public bool IsSingleLine => ZoomLevel == DensityLevel.Compact;

		/// <summary>
		/// The layout of the tile at its zoom level: a single line is laid out as a row, the densest tiles as small ones.
		/// </summary>
		public DensityLevel Density => IsSingleLine ? DensityLevel.Medium : ZoomLevel == DensityLevel.Normal ? DensityLevel.Small : ZoomLevel;

		/// <summary>
		/// Gets or sets the amount of margin on either side of the contact's name. This is shared across all contact controls.
		/// </summary>
		public static int HighlightWidth
		{
			get
			{
				return _HighlightWidth;
			}
			set
			{
				_HighlightWidth = value;
			}
		}

		/// <summary>
		/// Toggles whether or not the control is a favorite.
		/// </summary>
		public void ToggleFavorite()
		{
			// The flag flips first, so the control's redraw and the FavoriteChanged observers
			// raised in UpdateFavoriteFeatureUsage both see the new value.
			IsFavorite = IsFavorite == false;
			_ContactControl?.UpdateFavorite();
			// This runs on every toggle, so removing a favorite is counted as well.
			UpdateFavoriteFeatureUsage();
		}

		/// <summary>
		/// Returns whether or not the contact supports the given transfer type.
		/// </summary>
		/// <param name="call">The call being transferred.</param>
		/// <returns>True if the contact can have contact transfer of the given type, false otherwise.</returns>
		public bool AllowsTransfer(Call call)
		{
			// && binds tighter than ||, so a null call is always allowed. Otherwise the call must
			// be active, must not be on this contact's extension, and its remote user must not be
			// this contact's user. The cast throws if the call does not implement
			// IInteractPhoneCall.
			return call == null || 
					((IInteractPhoneCall)call).IsActive &&
					((IInteractPhoneCall)call).Line != Extension &&
					((IInteractPhoneCall)call).RemoteUser != User;
		}

		/// <summary>
		/// Refreshes the contents of the associated control.
		/// </summary>
		internal virtual void RefreshContactControl()
		{
			_ContactControl?.RefreshContent();
		}

		/// <inheritdoc />
		protected override Control CreateNewControl()
		{
			// Label text set while no control existed was only stored, so it is pushed here onto
			// the new or reused control.
			_ContactControl = GetContactControl();
			_ContactControl.SetContactLabelText(ContactLabelText);
			_ContactControl.SetNumberLabelText(NumberLabelText);
			_ContactControl.SizeChanged += OnControlSizeChanged;
			// Drop targets registered before the control existed are attached now.
			_ContactControl.AddDropTargets(ContactDropTargets);
			// Raised only after the control has its labels, size handler and drop targets.
			ContactControlCreated?.Invoke(this, EventArgs.Empty);
			return _ContactControl;
		}

		/// <inheritdoc />
		protected override void DisposeControlInternal()
		{
			// Unhook before pooling, so that the pooled control, once rebound to another proxy, no
			// longer raises this proxy's SizeChanged.
			_ContactControl.SizeChanged -= OnControlSizeChanged;

			Cache.MakeControlAvailable(_ContactControl);

			// Clearing the field makes the setters' null checks stop writing labels, state and
			// lines into a control that another proxy may now own.
			_ContactControl = null;
		}

		/// <summary>
		/// The cache for contact controls.
		/// </summary>
		public class ContactControlCache : IDisposable
		{
			/// <summary>
			/// The dictionary of keys to value pairs of found contact controls.
			/// </summary>
			private readonly Dictionary<Type, List<ContactControl>> _Cache = new Dictionary<Type, List<ContactControl>>();

			/// <summary>
			/// The sync lock.
			/// </summary>
			private readonly object _SyncLock = new object();

			/// <summary>
			/// Constructs a new ContactControlCache.
			/// </summary>
			public ContactControlCache()
			{
				
			}

			/// <summary>
			/// Gets an available control of type T, without creating a new one.
			/// </summary>
			/// <param name="contactControlProxy">The proxy for the control.</param>
			/// <param name="controlIdHint">Hint for Control ID for new ContactControls</param>
			/// <typeparam name="T">Type of ContactControl</typeparam>
			/// <returns>A contact control of the appropriate type.</returns>
			public T GetAvailableControl<T>(ContactControlProxy contactControlProxy, int controlIdHint) where T : ContactControl
			{
				lock (_SyncLock)
				{
					Type contactControlType = typeof(T);

					// A default (null) result means nothing is pooled for T, and the caller has to
					// build a new control itself.
					if (!_Cache.ContainsKey(contactControlType))
					{
						return default(T);
					}

					if (_Cache[contactControlType].Count == 0)
					{
						return default(T);
					}

					// A pooled control that last had the hinted ControlId is preferred. Otherwise
					// the most recently returned control is reused.
					ContactControl control = _Cache[contactControlType].FirstOrDefault(cdf => cdf.ControlId == controlIdHint);
					if (control == null)
					{
						// Last() returns the control added most recently by MakeControlAvailable.
						control = _Cache[contactControlType].Last();
					}

					// The control leaves the pool before Bind, so two proxies cannot be handed the
					// same instance.
					_Cache[contactControlType].Remove(control);

					// The control is bound to the requesting proxy before it is handed out.
					return (control.Bind(contactControlProxy) as T);
				}
			}

			/// <summary>
			/// Makes a control available to be used again.
			/// </summary>
			/// <param name="control">The control to make available.</param>
			public void MakeControlAvailable(ContactControl control)
			{
				// Controls are keyed by their runtime type, not by a type parameter.
				// GetAvailableControl<T> therefore only returns controls whose exact type is T,
				// never a subclass of T. Nothing stops the same control being added twice, and if
				// it is, it is listed twice.
				lock (_SyncLock)
				{
					Type contactControlType = control.GetType();

					if (!_Cache.ContainsKey(contactControlType))
					{
						// The first control of a type creates that type's list.
						_Cache.Add(contactControlType, new List<ContactControl>());
					}

					_Cache[contactControlType].Add(control);
				}
			}

			/// <inheritdoc />
			public void Dispose()
			{
				// Only controls sitting in the pool are disposed. Controls currently bound to a
				// proxy are not in the pool and are left alone.
				lock (_SyncLock)
				{
					foreach (ContactControl control in _Cache.Values.SelectMany(controls => controls))
					{
						control.Dispose();
					}

					_Cache.Clear();
				}
			}
		}

		/// <summary>
		/// The cache for contact controls.
		/// </summary>
		protected static readonly ContactControlCache Cache = new ContactControlCache();
		
		/// <summary>
		/// We pass along the size change event from the control we're proxying.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void OnControlSizeChanged(object sender, EventArgs e)
		{
			// The original sender is passed along, so observers see the control, not this proxy.
			SizeChanged?.Invoke(sender, e);
		}

		/// <summary>
		/// initializes the tool tip when a mouse is moved over a tooltip.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		internal virtual void PopulateTooltip(SuperTooltipEventArgs e)
		{
			// The body is wrapped in the shared small font and foreground colour.
			e.TooltipInfo.BodyText = ToolTipFont + ToolTipFirstLines + ToolTipEndFont;
			// A ghost image is never shown in the tooltip, so a contact without a picture gets a
			// text-only tooltip.
			if (!UsingGhostImage)
			{
				e.TooltipInfo.BodyImage = SmallImage;
			}
		}
		
		/// <summary>
		/// The lines at the top of the text at the tool tip.
		/// </summary>
		protected virtual string ToolTipFirstLines
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				builder.Append(ToolTipBold);
				// The name is HTML-encoded because the tooltip renders markup.
				builder.Append(HtmlEncode(FullNameForToolTip));
				builder.Append(ToolTipEndBold);
				builder.Append(ToolTipLineBreak);
				builder.Append(DisplayedNumber);
				return builder.ToString();
			}
		}

		/// <summary>
		/// The full name of the contact shown in the tool tip.
		/// </summary>
		protected virtual string FullNameForToolTip => Contact.FullName;

		/// <summary>
		/// Extra info on the tool tip.
		/// </summary>
		protected virtual string ToolTipExtraInfo => HtmlEncode(Organization);
		
		/// <summary>
		/// Updates the control's height based on its zoom level and whether or not it is displaying company name.
		/// </summary>
		/// <param name="densityLevel">The current density level in the preferences.</param>
		/// <param name="hasCompanyName">Whether or not the control has a company name.</param>
		/// <param name="height">The height override.</param>
		/// <returns>The appropriate height value.</returns>
		protected static int CalculateHeight(DensityLevel densityLevel, bool hasCompanyName = false, int? height = null)
		{
			// An explicit height wins over the density level.
			if (height != null)
			{
				return height.Value;
			}

			switch (densityLevel)
			{
				// Compact ignores the company name and is always 27.
				case DensityLevel.Compact:

					return StandardHeightWithoutCompanyName;
				case DensityLevel.Standard:

					return hasCompanyName ? StandardHeightWithCompanyName : StandardHeightWithoutCompanyName;
				// Every level other than Compact and Standard uses the spacious heights, 65 with a
				// company name and 50 without.
				default:

					return hasCompanyName ? SpaciousHeightWithCompanyName : SpaciousHeightWithoutCompanyName;
			}
		}
		
		/// <summary>
		/// Sets the value of the HighlightWidth depending on the given's density level.
		/// </summary>
		/// <param name="densityLevel">The density level.</param>
		public static void SetHighlightWidth(DensityLevel densityLevel)
		{
			// The width is static, so this changes the margin for every contact control at once:
			// 60 for Spacious and 35 for any other level.
			if (densityLevel == DensityLevel.Spacious)
			{
				HighlightWidth = 60;
				return;
			}

			HighlightWidth = 35;
		}

		/// <inheritdoc />
		protected override void OnZoomLevelParametersChanged()
		{
			CommonAreaDirtyRect();

			// Only the zoom level is passed here, so hasCompanyName is false. Compact and Standard
			// both give 27, and the other levels give 50.
			Height = CalculateHeight(ZoomLevel);
		}

		/// <summary>
		/// Updates the name order.
		/// </summary>
		/// <param name="order">The updated name order.</param>
		public virtual void UpdateNameOrder(DisplayOrder order)
		{
			DisplayOrder = order;
			// Only LastNameFirstNameOrder puts the last name first. The Id orders pass false.
			Contact.UpdateNameOrder(order == DisplayOrder.LastNameFirstNameOrder);
		}
		
		/// <summary>
		/// Updates the feature usage for adding a new favorite.
		/// </summary>
		private void UpdateFavoriteFeatureUsage()
		{
			FeatureUsageTracker tracker = FeatureUsageTracker.Instance;
			tracker.Increment(@"Favorite", toBeRemovedCallback: () => false);

			//Notify all observers that the favorite state of this Contact has changed
			FavoriteChanged?.Invoke(this, this);
		}

		/// <summary>
		/// Applies the given phone number data object to this contact.
		/// </summary>
		/// <param name="number">The phone number data object.</param>
		internal virtual void ApplyPhoneNumber(ReadonlyContactPhoneNumberData number)
		{
		}

		/// <summary>
		/// Specifies the given phone number data object as the specified default number.
		/// 
		/// If the number is null, the user's default number will be used.
		/// 
		/// Has no effect on cases where users are not logged in or if the given contact is not a logged in user.
		/// </summary>
		/// <param name="number">The phone number data object.</param>
		public virtual void SetDefaultNumber(ReadonlyContactPhoneNumberData number)
		{
		}

		/// <summary>
		/// Sets the image to the given bytes.
		/// </summary>
		/// <param name="bytes">The image.</param>
		public void SetImage(byte[] bytes)
		{
			// No bytes or an empty array falls back to the ghost images.
			if (bytes == null || bytes.Length == 0)
			{
				StopUsingImage();
				return;
			}
			
			try
			{
				// A decode that fails, or one that yields an image that is not a Bitmap, throws,
				// and the catch below switches to the ghost images.
				Bitmap bitmap = (Bitmap)new ImageConverter().ConvertFrom(bytes);

				SmallImage = bitmap;
				// Small and large share one Bitmap instance.
				LargeImage = SmallImage;

				UsingGhostImage = false;
			}
			catch (Exception e)
			{
				// Any image will do, as long as it's not null...
				StopUsingImage();
				Trace.Instance.Log(e);
			}
		}

		/// <summary>
		/// Reverts the image to the default image (typically a ghost to the one used by this display) and sets 
		/// UsingGhostImage to true.
		/// </summary>
		private void StopUsingImage()
		{
			SmallImage = SmallGhostImage;
			LargeImage = LargeGhostImage;

			UsingGhostImage = true;
		}
		
		/// <summary>
		/// HTML-encodes the given string but escapes valid format strings.
		/// </summary>
		/// <param name="str">The string to encode.</param>
		/// <returns>The HTML-encoded string.</returns>
		protected string HtmlEncode(string str)
		{
			// WebUtility.HtmlEncode writes characters in the 160 to 255 range as numeric entities,
			// and this regex turns each of those back into the literal character, while &lt;,
			// &gt;, &amp; and &quot; stay encoded. For example, "Zoë <x>" encodes to "Zo&#235;
			// &lt;x&gt;" and comes back as "Zoë &lt;x&gt;". str must not be null, because
			// HtmlEncode passes null through and Regex.Replace throws on a null input.
			return EscapedHtmlCharacterRegex.Replace(WebUtility.HtmlEncode(str), m =>
			{
				// Remove the HTML-encoding from this string for special characters.
				return WebUtility.HtmlDecode(m.Value);
			});
		}

		/// <summary>
		/// Adds the given contact drop targets to this contact.
		/// </summary>
		/// <param name="targets">The drop targets interface with which the contact should register itself.</param>
		public void AddDropTargets(ContactDropTargets targets)
		{
			// The targets are kept so that a control created later picks them up in
			// CreateNewControl.
			ContactDropTargets = targets;
			BoundControl?.AddDropTargets(ContactDropTargets);
		}

		/// <summary>
		/// Removes the given contact drop targets from this contact.
		/// </summary>
		/// <param name="targets">The drop targets interface with which the contact is registered.</param>
		public void RemoveDropTargets(ContactDropTargets targets)
		{
			// A mismatch is only logged. The targets are cleared either way.
			if (ContactDropTargets != targets)
			{
				Trace.Instance.Log(@"Removing from foreign drop targets!");
			}

			ContactDropTargets = null;
			BoundControl?.RemoveDropTargets();
		}

		/// <summary>
		/// Performs a drag-over.
		/// </summary>
		/// <param name="dragEventArgs">The drag event args.</param>
		public void DoDragOver(DragEventArgs dragEventArgs)
		{
			BoundControl?.DoDragOver(dragEventArgs);
		}

		/// <summary>
		/// Performs a drag-enter.
		/// </summary>
		/// <param name="dragEventArgs">The drag event args.</param>
		public void DoDragEnter(DragEventArgs dragEventArgs)
		{
			BoundControl?.DoDragEnter(dragEventArgs);
		}

		/// <summary>
		/// Performs a drag-leave.
		/// </summary>
		public void DoDragLeave()
		{
			BoundControl?.DoDragLeave();
		}

		/// <summary>
		/// Toggles the state of NotifyOnPark for this contact.
		/// </summary>
		public virtual void ToggleNotifyOnPark()
		{
			
		}

		public void HighlightSearchMatches(IReadOnlyList<SearchResultInfo> matches)
		{
			// ToList keeps a copy, so later changes to the caller's list do not affect it. matches
			// must not be null.
			this.matches = matches.ToList();
			ContactControl control = BoundControl;
			if (control == null)
			{
				return;
			}

			control.HighlightSearchMatches(matches);
		}

		public void ClearSearchMatches()
		{
			// The field is null until HighlightSearchMatches has run once.
			matches?.Clear();
			ContactControl control = BoundControl;
			if (control == null)
			{
				return;
			}
			control.ClearSearchMatches();
		}
	}
}
