/*
 * Holds an immutable snapshot of a Lync contact's availability with either an activity text or a
 * custom activity id, and derives presence flags from them. Each constructor fills one of the two
 * and sets the other to an empty string or -1, so IsCustom tells which form an instance has.
 * Equality and hashing use all three fields, so instances can be compared or used as dictionary
 * keys.
 */
using Microsoft.Lync.Model;

namespace Fensatix.Interact.Logic.Sync.DataClasses
{
	public class LyncAvailabilityInfo
	{
		/// <summary>
		/// Sentinel meaning no custom activity; a caller passing -1 as a real id gets IsCustom
		/// false.
		/// </summary>
		private const int InvalidCustomActivityId = -1;

		private readonly ContactAvailability _availability;
		private readonly string _activity;
		private readonly int _customActivityId;

		public LyncAvailabilityInfo(ContactAvailability availability, string activity)
		{
			_availability = availability;
			_activity = activity;
			_customActivityId = InvalidCustomActivityId;
		}

		public LyncAvailabilityInfo(ContactAvailability availability, int customActivityId)
		{
			_availability = availability;
			_activity = string.Empty;
			_customActivityId = customActivityId;
		}

		/// <summary>
		/// Built with the id constructor, so Activity is empty and IsCustom is false; IsInvalid is
		/// true.
		/// </summary>
		public static readonly LyncAvailabilityInfo InvalidAvailabilityInfo = new LyncAvailabilityInfo((ContactAvailability)ContactAvailability.Invalid, InvalidCustomActivityId);

		/// <summary>The availability with the activity text Lync shows beside it</summary>
		public static LyncAvailabilityInfo Presence(ContactAvailability availability, string activity)
		{
			return new LyncAvailabilityInfo(availability, activity);
		}

		public ContactAvailability Availability { get { return _availability; } }
		public ContactAvailability AvailabilityId { get { return Availability; } }
		public string Details { get { return Activity; } }
		public string Activity { get { return _activity; } }
		public bool IsCustom { get { return CustomActivityId != InvalidCustomActivityId; } }
		public int CustomActivityId { get { return _customActivityId; } }
		/// <summary>
		/// Busy also counts as do-not-disturb when the activity text equals "non-fensatix",
		/// ignoring case; an instance built from a custom id has empty Activity and never matches
		/// this branch.
		/// </summary>
		public bool IsDoNotDisturb { get { return Availability == ContactAvailability.DoNotDisturb || ((Availability == ContactAvailability.Busy) && string.Equals(Activity, "non-fensatix", System.StringComparison.InvariantCultureIgnoreCase)); } }
		/// <summary>
		/// Unlike the other text checks, this comparison is exact and case-sensitive.
		/// </summary>
		public bool IsInACall { get { return Activity == "ACTIVITY_IN_A_CALL"; } }
		public bool IsInCall { get { return IsInACall; } }
		/// <summary>Lync's own idle states; an Away the user picks is an availability like the others</summary>
		public bool IsInactiveOrAway() { return Availability == ContactAvailability.FreeIdle || Availability == ContactAvailability.BusyIdle || Availability == ContactAvailability.TemporarilyAway; }
		public bool IsBeRightBack { get { return Availability == ContactAvailability.Free && string.Equals(Activity, "be right back", System.StringComparison.InvariantCultureIgnoreCase); } }
		public bool IsInvalid { get { return Availability == ContactAvailability.Invalid; } }

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			var otherLyncAvailabilityInfo = (LyncAvailabilityInfo)obj;
			// GetType equality above means a subclass instance never equals a base instance.
			return otherLyncAvailabilityInfo.Availability == Availability
				&& otherLyncAvailabilityInfo.CustomActivityId == CustomActivityId
				&& otherLyncAvailabilityInfo.Activity == Activity;
		}

		public override int GetHashCode()
		{
			// Mixes all three fields that Equals compares, so equal instances give equal hashes.
			return ((int)Availability * 397 + Activity.GetHashCode()) * 397 + CustomActivityId;
		}

		public override string ToString()
		{
			return "{ " + Availability + ", " + Activity + ", " + CustomActivityId + " }";
		}
	}
}
