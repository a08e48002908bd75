using System;

namespace Fensatix.Interact.Data {
	/// <summary>
	/// An extension of the phone system (base of Extension, User and PagingZone)
	/// </summary>
	public class SystemExt {
		public enum ExtensionType {
			Extension,
			User,
			PAGING,
			SpeedDial
		}

		// Keys of the server's extension dictionaries
		protected const string PAIRED_ROLE_ID = "pairedRoleId";
		protected const string PARKABLE_PROP = "parkable";
		protected const string TRUE = "true";

		// Display value of an extension that is not paired to a role
		protected const int IS_DEFAULT_EXT = 0;

		// Presence index meaning "no presence message set"
		protected const int Available = -1;

		private string extension = String.Empty;
		private int displayValue = IS_DEFAULT_EXT;
		private bool parkable;
		private bool isFavorite;
		private readonly ExtensionType type = ExtensionType.Extension;

		public SystemExt() {
		}

		public SystemExt(string ext, int displayValue) {
			Extension = ext;
			DisplayValue = displayValue;
		}

		public SystemExt(string ext, ExtensionType type) {
			Extension = ext;
			this.type = type;
		}

		// An extension known by its number, the name it is shown with, the number it forwards to (speed dials) and its user's status
		public SystemExt(string ext, string name, string destination, Fensatix.Interact.Data.RedDot.UserStatus status, ExtensionType type = ExtensionType.Extension) : this(ext, type) {
			this.name = name;
			Destination = destination ?? String.Empty;
			ExtUserStatus = status;
		}

		private string name;

		public string Destination { get; private set; } = String.Empty;

		public Fensatix.Interact.Data.RedDot.UserStatus ExtUserStatus { get; set; }

		/// <summary>
		/// Extension number
		/// </summary>
		public string Extension {
			get { return extension; }
			set { extension = value ?? String.Empty; }
		}

		/// <summary>
		/// Number to dial for this extension
		/// </summary>
		public string Number {
			get { return Extension; }
		}

		public int DisplayValue {
			get { return displayValue; }
			set { displayValue = value; }
		}

		public bool Parkable {
			get { return parkable; }
			set { parkable = value; }
		}

		public bool IsFavorite {
			get { return isFavorite; }
			set { isFavorite = value; }
		}

		public virtual ExtensionType Type {
			get { return type; }
		}

		/// <summary>
		/// Text shown on the contact's label
		/// </summary>
		public virtual string ContactLabelText {
			get { return String.IsNullOrEmpty(name) ? Extension : name; }
		}

		/// <summary>
		/// Name of the extension as known on this system
		/// </summary>
		public string LocalUserName {
			get { return ContactLabelText; }
		}

		/// <summary>
		/// Label followed by the extension number, e.g. "Front Desk (100)"
		/// </summary>
		public string ContactDisplayName {
			get {
				string label = ContactLabelText;
				if (String.IsNullOrEmpty(label) || label == Extension)
					return Extension;
				return String.Format("{0} ({1})", label, Extension);
			}
		}

		public override string ToString() {
			return ContactDisplayName;
		}
	}
}
