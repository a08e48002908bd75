namespace Fensatix.Interact.UI.Framework.Contacts
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using Fensatix.Interact.Utility;
	using Fensatix.Interact.Data;
	using Fensatix.Interact.Data.Contacts;
	using Fensatix.Interact.UI.Invoke;

	/// <summary>
	/// How a contact tile is sized and drawn: its mouse handlers, zoom level, fonts and avatar.
	/// </summary>
	public abstract partial class ContactControlProxy
	{
		/// <summary>
		/// Raised when the UI control of the tile has been made (the tile became visible).
		/// </summary>
		internal event System.EventHandler ContactControlCreated;

		/// <summary>
		/// The mouse handlers of the main form, called for clicks on this tile.
		/// </summary>
		private readonly ContactMouseEvents _MouseEvents;

		/// <summary>
		/// Constructs a tile proxy.
		/// </summary>
		/// <param name="mouseEvents">The mouse handlers of the main form.</param>
		/// <param name="controlName">The name of the control (the contact's full name), or null.</param>
		/// <param name="tinyFlag">1 if the tile has no company line, 0 if it shows one, null if unknown.</param>
		protected ContactControlProxy(ContactMouseEvents mouseEvents, string controlName, int? tinyFlag)
			: base(0, CalculateHeight(DensityLevel.Relaxed, tinyFlag == 0))
		{
			_MouseEvents = mouseEvents;
			ControlName = controlName;

			if (mouseEvents != null)
			{
				MouseClick += (sender, e) => _MouseEvents.SpecialMouseClickHandler?.Invoke(sender, e);
				MouseDown += (sender, e) => _MouseEvents.SpecialMouseDownHandler?.Invoke(sender, e);
				MouseEnter += (sender, e) => _MouseEvents.SpecialMouseEnter?.Invoke(sender, e);
			}

			MouseEnter += (sender, e) => RegisterToolTip(sender as System.Windows.Forms.Control);
		}

		/// <summary>
		/// The controls the tooltip has been set on.
		/// </summary>
		private System.Windows.Forms.Control _ToolTipControl;

		/// <summary>
		/// Sets the tooltip shown over the tile.
		/// </summary>
		public void SetToolTip(DevComponents.DotNetBar.SuperTooltip toolTip)
		{
			ToolTip = toolTip;
			_ToolTipControl = null;
			if (HasControl())
			{
				RegisterToolTip(GetControl());
			}
		}

		/// <summary>
		/// Shows the tooltip over the control of the tile (its text is filled in when it is shown).
		/// </summary>
		private void RegisterToolTip(System.Windows.Forms.Control control)
		{
			DevComponents.DotNetBar.SuperTooltip toolTip = ToolTip;
			if (toolTip == null || control == null || ReferenceEquals(control, _ToolTipControl))
			{
				return;
			}
			_ToolTipControl = control;
			toolTip.SetSuperTooltip(control, new DevComponents.DotNetBar.SuperTooltipInfo());
		}

		/// <summary>
		/// Shows the names in the order and sorts by it.
		/// </summary>
		public void SetDisplayOrder(DisplayOrder order)
		{
			if (DisplayOrder != order)
			{
				UpdateNameOrder(order);
			}
		}

		/// <summary>
		/// The name the lists sort and show the tile by.
		/// </summary>
		public string DisplayName => ContactLabelText ?? Contact?.FullName ?? string.Empty;

		/// <summary>
		/// The contact's default number.
		/// </summary>
		public ReadonlyContactPhoneNumberData PrimaryPhoneNumber => Contact?.DefaultNumber ?? DefaultNumber;

		/// <summary>
		/// The control id meaning "no particular control" when asking the cache for a control.
		/// </summary>
		protected const int ShadowContactId = ContactControl.ShadowContactId;

		/// <summary>
		/// The text of the tile's name button: its first line, else the contact's name.
		/// </summary>
		protected string GetButtonText()
		{
			return ContactLabelText ?? ControlName ?? Contact?.FullName ?? string.Empty;
		}

		/// <summary>
		/// The mouse handlers of the main form, or null.
		/// </summary>
		internal ContactMouseEvents MouseEvents => _MouseEvents;

		/// <summary>
		/// The zoom level the tile is shown at.
		/// </summary>
		public DensityLevel ZoomLevel => DensityLevel;

		/// <summary>
		/// True once the UI control of the tile exists.
		/// </summary>
		private bool IsControlCreated => _ContactControl != null;

		/// <summary>
		/// The font size of the contact's name.
		/// </summary>
		public float ContactFontSize => Line1FontSize;

		/// <summary>
		/// The font size of the number line.
		/// </summary>
		public float NumberFontSize => Line2FontSize;

		/// <summary>
		/// The picture of the contact, or its ghost image if it has none.
		/// </summary>
		public Image AvatarImage => UsingGhostImage || SmallImage == null ? SmallGhostImage : SmallImage;

		/// <summary>
		/// The name shown on the first line of the tile.
		/// </summary>
		public string Title => ContactLabelText;

		/// <summary>
		/// The background colour of the tile.
		/// </summary>
		private Color _BgColor = Color.Empty;

		/// <summary>
		/// The background colour of the tile; setting it repaints the tile.
		/// </summary>
		protected Color BgColor
		{
			get
			{
				return _BgColor;
			}
			set
			{
				_BgColor = value;
				CommonAreaDirtyRect();
			}
		}

		/// <summary>
		/// The contact data the tile shows.
		/// </summary>
		public ReadonlyContactData ContactData => Contact;

		/// <summary>
		/// How much of the contact the tile shows: a tile in the list names the contact once, on its contact label.
		/// </summary>
		public DisplayType DisplayType => DisplayType.ContactCompact;

		/// <summary>
		/// True if the tiles are stacked one per row (no room for a picture in the tooltip).
		/// </summary>
		protected bool IsVertical => IsSingleLine;

		/// <summary>
		/// The picture shown in the tooltip.
		/// </summary>
		protected Image ContactStatusIcon => AvatarImage;

		/// <summary>
		/// The zoom level the tile's layout is worked out for.
		/// </summary>
		protected DensityLevel CurrentAnalyticDensityLevel => ZoomLevel;

		/// <summary>
		/// The bold name at the top of the tooltip.
		/// </summary>
		protected string NameAndTitle => ToolTipBold + HtmlEncode(FullNameForToolTip) + ToolTipEndBold;

		/// <summary>
		/// The name on the first line of the tile: read from the contact, so that a changed contact changes it.
		/// </summary>
		protected string FullNameForLabel
		{
			get
			{
				return Contact?.FullName ?? ContactLabelText;
			}
			set
			{
				ContactLabelText = value;
			}
		}

		/// <summary>
		/// The number on the second line of the tile.
		/// </summary>
		protected string PrimaryNumberForLabel
		{
			get
			{
				return NumberLabelText;
			}
			set
			{
				NumberLabelText = value;
			}
		}

		/// <summary>
		/// The caller id the phone shows for the contact's default number.
		/// </summary>
		protected ContactCallerId CallerID => new ContactCallerId(Contact?.DefaultNumber?.PhoneNumber);

		/// <summary>
		/// Sets whether the contact starts as a favorite.
		/// </summary>
		protected void SetInitialIsFavoriteFlag(bool isFavorite)
		{
			IsFavorite = isFavorite;
		}

		/// <summary>
		/// Puts plain text into the tooltip markup.
		/// </summary>
		protected string Translate(string text)
		{
			return HtmlEncode(text ?? string.Empty);
		}

		/// <summary>
		/// The state of the tile's contact; setting it tells the tile's control.
		/// </summary>
		protected UserState userstate
		{
			get
			{
				return _State;
			}
			set
			{
				_State = value;
				_ContactControl?.OnUserStateChanged(value);
			}
		}

		/// <summary>
		/// The state of the tile's contact.
		/// </summary>
		public UserState UserState => State;

		/// <summary>
		/// When the state shown in the tooltip began.
		/// </summary>
		protected System.DateTime ToolTipTicks { get; set; }

		/// <summary>
		/// True if the tile shows its ghost image (the contact has no picture).
		/// </summary>
		public bool IsGhost => UsingGhostImage || SmallImage == null;

		/// <summary>
		/// True if the tile shows the default image rather than the contact's picture.
		/// </summary>
		public bool IsDefaultImage => IsGhost;

		/// <summary>
		/// The picture shown in the tooltip.
		/// </summary>
		protected Image ToolTipImage => IsGhost ? LargeGhostImage : LargeImage;

		/// <summary>
		/// The name shown on the first line of the tile.
		/// </summary>
		protected string ContactName
		{
			get
			{
				return ContactLabelText;
			}
			set
			{
				ContactLabelText = value;
			}
		}

		/// <summary>
		/// Whether the tile's user (else its contact) is a favorite.
		/// </summary>
		protected bool GetIsFavorite()
		{
			return User != null ? User.IsFavorite : Contact != null && Contact.IsFavorite;
		}

		/// <summary>
		/// Modifies this proxy from the given contact data (its own contact if none is given), without the user preferences.
		/// </summary>
		public void ModifyFromContact(ReadonlyContactData contact)
		{
			ModifyFromContact(contact ?? Contact, false);
		}

		/// <summary>
		/// Sets the zoom level every tile is laid out for.
		/// </summary>
		public static void SetDensityLevel(DensityLevel level)
		{
			SetHighlightWidth(level);
		}

		/// <summary>
		/// True if the tile shows its names shortened (one line).
		/// </summary>
		public bool AbbreviatedNamesVisible => IsSingleLine;

		/// <summary>
		/// Removes the search highlights.
		/// </summary>
		public void UnboldStrings()
		{
			ClearSearchMatches();
		}

		/// <summary>
		/// Highlights the text the search matched.
		/// </summary>
		public void BoldStringsToMatch(IReadOnlyList<SearchResultInfo> matches)
		{
			HighlightSearchMatches(matches);
		}

		/// <summary>
		/// The system extension number of the tile, or an empty string.
		/// </summary>
		public string StationNumber => Extension?.Extension ?? string.Empty;

		/// <summary>
		/// The number shown on the tile.
		/// </summary>
		public string PhoneTypeNumber => DisplayedNumber;

		/// <summary>
		/// The e-mail address of the tile's user, or an empty string.
		/// </summary>
		public string EmailAddress => User?.EMail ?? string.Empty;

		/// <summary>
		/// All the numbers of the tile.
		/// </summary>
		public IEnumerable<string> PhoneNumbers => PhoneNumberDataList.Where(number => number != null && !string.IsNullOrEmpty(number.PhoneNumber)).Select(number => number.PhoneNumber).ToList();

		/// <summary>
		/// The fax number of the tile, or null.
		/// </summary>
		public ReadonlyContactPhoneNumberData FaxNumber => PhoneNumberDataList.FirstOrDefault(number =>
			number != null && (number.Type == PhoneNumberType.Fax || number.Type == PhoneNumberType.FaxWork || number.Type == PhoneNumberType.FaxHome));

		/// <summary>
		/// The number that reaches the voicemail of the tile's extension (the server's voicemail prefix and the extension), or an empty string.
		/// </summary>
		public string VoicemailNumber
		{
			get
			{
				string extension = StationNumber;
				bool voicemail = User?.VoiceMailEnabled ?? Contact?.VoiceMailEnabled ?? false;
				if (!voicemail || string.IsNullOrEmpty(extension))
				{
					return string.Empty;
				}
				string prefix = Server.FensatixServer.Instance?.Config?.GetString(Server.ServerConfigEnums.VoiceMailPrefixPlan);
				return string.IsNullOrEmpty(prefix) ? string.Empty : prefix + extension;
			}
		}

		/// <summary>
		/// Marks the area of the tile as needing a repaint.
		/// </summary>
		private void CommonAreaDirtyRect()
		{
			ContactControl control = _ContactControl;
			control?.InvokeIfRequired(() => control.Invalidate());
		}

		/// <summary>
		/// Tells the tile that the phone presence of its contact changed, so it redraws its presence images.
		/// </summary>
		internal void NotifyIsPhonePresenceChanged()
		{
			RefreshContactControl();
		}

		/// <summary>
		/// Sets whether the tile has a company line (0) or not (1) and sizes it to match.
		/// </summary>
		/// <param name="tinyFlag">1 if the tile has no company line, 0 if it shows one.</param>
		protected void SetIsTinyFlag(int tinyFlag)
		{
			Height = CalculateHeight(ZoomLevel, tinyFlag == 0);
		}
	}

	/// <summary>
	/// The control id hints of the proxies that keep one control type each.
	/// </summary>
	public enum ControlCacheId
	{
		None = ContactControl.ShadowContactId,
		UserContactControlProxy = -1
	}

	/// <summary>
	/// How much of a contact a tile shows.
	/// </summary>
	public enum DisplayType
	{
		ContactCompact,
		ContactFull
	}

	/// <summary>
	/// The caller id of a number: the number as the phone shows it.
	/// </summary>
	public class ContactCallerId
	{
		public ContactCallerId(string number)
		{
			PhoneName = ContactCache.PhoneNumbers.Translate(number) ?? string.Empty;
		}

		public string PhoneName { get; }
	}

	/// <summary>
	/// Numbers already put into display form.
	/// </summary>
	public static class ContactCache
	{
		public static readonly PhoneNumberDisplayCache PhoneNumbers = new PhoneNumberDisplayCache();

		public class PhoneNumberDisplayCache
		{
			private readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> _Numbers =
				new System.Collections.Concurrent.ConcurrentDictionary<string, string>();

			/// <summary>
			/// The number as the lists show it, or null for no number.
			/// </summary>
			public string Translate(string number)
			{
				if (number == null)
				{
					return null;
				}
				return _Numbers.GetOrAdd(number, PhoneNumberHelper.FormatPhoneNumberForDisplay);
			}
		}
	}

	/// <summary>
	/// Works out a tile's height class.
	/// </summary>
	public static class ContactStructHelper
	{
		/// <summary>
		/// 1 (the small height) for a one-line zoom level or a tile without a company line, else 0.
		/// </summary>
		public static int DetermineDensity(DensityLevel densityLevel, int withoutOrganization)
		{
			return densityLevel == DensityLevel.Compact || densityLevel == DensityLevel.SingleLine || withoutOrganization != 0 ? 1 : 0;
		}
	}

	/// <summary>
	/// The background colour of a contact tile.
	/// </summary>
	public static class StatusConverter
	{
		/// <summary>
		/// Favorites get the highlight background, other contacts the plain one.
		/// </summary>
		public static Color ToColor(ReadonlyContactData contact)
		{
			return contact != null && contact.IsFavorite ? ThemeSupport.FensatixHighlightYellow : ThemeSupport.ContactBackground;
		}
	}
}
