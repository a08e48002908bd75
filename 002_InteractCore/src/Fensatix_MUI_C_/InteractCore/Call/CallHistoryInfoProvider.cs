/*
 * Turns a call-history record into the text, icon, number and name shown for it. Status text and
 * icons come from two fixed tables keyed by CallStatus, and each has a fallback for statuses that
 * are not in its table. A parked call with an orbit is the one case handled before the table
 * lookup. The number and name come straight from the call's CID fields, with formatting or a
 * placeholder applied.
 */
using System.Collections.Generic;
using System.Drawing;

using Fensatix.Interact.Phone;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI.Framework
{
	public static class CallHistoryInfoProvider
	{
		#region Static Fields

		/// <summary>
		/// CallStatus.Answer has no entry here, so an answered call gets the Call Ended default
		/// from GetStatusString.
		/// </summary>
		private static readonly Dictionary<CallStatus, string> STATUS = new Dictionary<CallStatus, string>
		{
			{CallStatus.AnsweredElsewhere, UIStrings.CallHistory_AnsweredElsewhere},
			{CallStatus.Busy, UIStrings.CallHistory_Busy},
			{CallStatus.CheckNumber, UIStrings.CallHistory_CheckNumber},
			{CallStatus.Disconnect, UIStrings.CallHistory_CallEnded},
			{CallStatus.Miss, UIStrings.CallHistory_MissedCall},
			{CallStatus.NoAnswer, UIStrings.CallHistory_NoAnswer},
			{CallStatus.Parked, UIStrings.CallHistory_Parked},
			{CallStatus.Transfer, UIStrings.CallHistory_Transferred}
		};

		/// <summary>
		/// Disconnect, Transfer, Parked and AnsweredElsewhere have no entry here, so those calls
		/// get the plain outbound or inbound icon.
		/// </summary>
		private static readonly Dictionary<CallStatus, Image> STATUS_IMAGE = new Dictionary<CallStatus, Image>
		{
			{CallStatus.Answer, UIResource.InCall},
			{CallStatus.Busy, UIResource.OutCall_NoAnswer},
			{CallStatus.CheckNumber, UIResource.OutCall_NoAnswer},
			{CallStatus.Miss, UIResource.InCall_Missed},
			{CallStatus.NoAnswer, UIResource.OutCall_NoAnswer}
		};

		private static readonly Image OUTBOUND_IMAGE = UIResource.OutCall;
		private static readonly Image INBOUND_IMAGE = UIResource.InCall;

		#endregion Static Fields

		#region Methods

		public static Image GetCallStateImage(HistoriedCall call)
		{
			// first, check for states that have specific icons
			if (STATUS_IMAGE.TryGetValue(call.CallStatus, out Image image))
			{
				return image;
			}

			// use the default outbound/inbound icon
			return call.OutBound ? OUTBOUND_IMAGE : INBOUND_IMAGE;
		}

		public static string GetStatusString(HistoriedCall call)
		{
			// A parked call with a null or empty Orbit skips this branch and gets the plain Parked
			// text from the table.
			if (call.CallStatus == CallStatus.Parked && !string.IsNullOrEmpty(call.Orbit))
			{
				return string.Format(UIStrings.CallHistory_ParkedAtOrbit, call.Orbit);
			}

			string status;
			// is it in our table?
			if (STATUS.TryGetValue(call.CallStatus, out status))
			{
				return status;
			}

			// default to the Call Ended
			return UIStrings.CallHistory_CallEnded;
		}

		public static string GetPhoneNumber(HistoriedCall call)
		{
			return PhoneNumberUtils.FormatStandardInternalNumber(call.CIDNum);
		}

		public static string GetCallerName(HistoriedCall call)
		{
			// A null or empty CIDName shows the unknown-user text in its place.
			return string.IsNullOrEmpty(call.CIDName) ? UIStrings.UnknownUser : call.CIDName;
		}

		#endregion Methods
	}
}
