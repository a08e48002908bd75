/*
 * Extends SystemExt with a description and owner, built from positional arguments or from a string
 * dictionary. Dictionary loading reads each field by key, using an empty string or the base
 * default when a key is absent. ContactLabelText returns the description.
 */
using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Data {
	public class Extension : SystemExt {
		private const string EXT_PROP = "ext";
		private const string DISPLAY_PROP = "displayName";
		private const string SITE_PROP = "siteName";

		public Extension() {
		}

		public Extension(Dictionary<string, string> extInfo) : this() {
			LoadFromExtensionDictionary(extInfo);
		}

		public Extension(string ext, string descript = "", string owner = "", int displayValue = 0) : base(ext, displayValue) {
			Owner = owner;
			Description = descript;
		}

		/// <summary>
		/// Null input becomes an empty extension, and surrounding whitespace is trimmed, so " 123 "
		/// yields "123".
		/// </summary>
		public static Extension Parse(string ext) {
			return new Extension(ext?.Trim() ?? string.Empty);
		}

		private string description;
		private string owner;

		public string Description {
			get { return description; }
			set { description = value; }
		}

		public string Owner {
			get { return owner; }
			set { owner = value; }
		}

		private void LoadFromExtensionDictionary(Dictionary<string, string> extInfo) {
			Extension = extInfo.ContainsKey(EXT_PROP) ? extInfo[EXT_PROP] : String.Empty;
			Description = extInfo.ContainsKey(DISPLAY_PROP) ? extInfo[DISPLAY_PROP] : String.Empty;
			Owner = extInfo.ContainsKey(SITE_PROP) ? extInfo[SITE_PROP] : String.Empty;
			// Int32.Parse throws a FormatException if the stored value is not a whole number.
			DisplayValue = extInfo.ContainsKey(PAIRED_ROLE_ID) ? Int32.Parse(extInfo[PAIRED_ROLE_ID]) : IS_DEFAULT_EXT;
			// Parkable keeps its current value when the key is absent.
			if (extInfo.ContainsKey(PARKABLE_PROP)) Parkable = extInfo[PARKABLE_PROP] == TRUE;
		}

		public override string ContactLabelText {
			get { return Description; }
		}
	}
}
