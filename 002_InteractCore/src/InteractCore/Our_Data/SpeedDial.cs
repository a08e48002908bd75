using System;

namespace Fensatix.Interact.Data {
	/// <summary>
	/// Kind of a speed dial: to an extension of the system or to an outside number.
	/// </summary>
	public enum LegacySpeedDialType {
		Internal,
		External
	}

	/// <summary>
	/// A speed dial entry: the number dialed, its name, and the outside number it stands for (if any)
	/// </summary>
	public class SpeedDial {
		private readonly string number;
		private readonly string displayName;
		private readonly string destination;
		private bool isFavorite;

		public SpeedDial(string number, string displayName, string destination) {
			this.number = number ?? String.Empty;
			this.displayName = displayName ?? String.Empty;
			this.destination = destination ?? String.Empty;
		}

		public string Number {
			get { return number; }
		}

		public string DisplayName {
			get { return displayName; }
		}

		/// <summary>
		/// Outside number the speed dial reaches; empty for a speed dial to an extension
		/// </summary>
		public string Destination {
			get { return destination; }
		}

		public bool IsFavorite {
			get { return isFavorite; }
			set { isFavorite = value; }
		}

		public LegacySpeedDialType Type {
			get { return String.IsNullOrEmpty(destination) ? LegacySpeedDialType.Internal : LegacySpeedDialType.External; }
		}

		/// <summary>
		/// The speed dial as a system extension (as the configuration stores speed dials)
		/// </summary>
		public SystemExt ToSystemExt() {
			return new SystemExt(number, displayName, destination, RedDot.UserStatus.Unknown, SystemExt.ExtensionType.SpeedDial) { IsFavorite = isFavorite };
		}

		public override string ToString() {
			return String.IsNullOrEmpty(displayName) ? number : String.Format("{0} ({1})", displayName, number);
		}
	}
}
