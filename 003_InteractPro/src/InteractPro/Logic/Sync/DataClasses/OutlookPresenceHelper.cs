using System.Collections.Generic;
using Fensatix.Interact.Data;
using OutlookAccess;
using IPCInterface;
using Fensatix.Interact.Logic.Sync;

namespace Fensatix.Interact.Logic.Sync.DataClasses
{
    /// <summary>
    /// This class has all the logic to map outlook presence to fensatix presence (for both calendar appointments and the presence settings in the prefs)
    /// </summary>
    public class OutlookPresenceHelper
    {
        /// <summary>
        /// When a Presence setting or Calendar entry is set to UNMODIFIED, that means the sync engine
        /// should leave the Fensatix Presence alone. This is the string representation of unmodified.
        /// </summary>
        private const string unmodifiedString = "unmodified";

        /// <summary>
        /// These strings correspond to the Presence setting control on the web.
        /// </summary>
        private const string optionControlShowAsString = "showas"; //show as is handled specially.
        private const string optionControlInOfficeString = "inoffice";
        private const string optionControlAtAMeetingString = "atameeting";
        private const string optionControlOnVacationString = "onvacation";
        private const string optionControlOnBusinessTripString = "onbusinesstrip";
        private const string optionControlAtHomeString = "athome";
        private const string optionControlAwayString = "away";
        private const string optionControlBusyString = "busy";

        private readonly FensatixPresenceSynchronizer fensatixPresenceSync;

        public OutlookPresenceHelper(FensatixPresenceSynchronizer fensatixPresenceSync)
        {
            this.fensatixPresenceSync = fensatixPresenceSync;
        }

        private static readonly Dictionary<BelletorOutlookBusyStatus, Presence?> outlookBusyToExhPresenceMap = new Dictionary<BelletorOutlookBusyStatus, Presence?>
        {
            { BelletorOutlookBusyStatus.Unset, null },           // should not come through
            { BelletorOutlookBusyStatus.WithoutStatus, null },   // should not come through
            { BelletorOutlookBusyStatus.Tentative, Presence.Away },
            { BelletorOutlookBusyStatus.OutOfOffice, Presence.OnVacation },
            { BelletorOutlookBusyStatus.WorkingElsewhere, Presence.OnBusinessTrip },
        };

        /// <summary>
        /// Since we pass presence from the web client as a string, we need to know how to map that
        /// to the fensatix concept of presence.
        /// </summary>
        private static readonly Dictionary<string, Presence?> presenceStringMap = new Dictionary<string, Presence?>
        {
            { string.Empty, Presence.Away },
            { unmodifiedString, null },
            { optionControlShowAsString, Presence.InOffice },
            { optionControlInOfficeString, Presence.InOffice },
            { optionControlAtAMeetingString, Presence.AtAMeeting },
            { optionControlOnVacationString, Presence.OnVacation },
            { optionControlOnBusinessTripString, Presence.OnBusinessTrip },
            { optionControlAtHomeString, Presence.AtHome },
            { optionControlAwayString, Presence.Away },
            { optionControlBusyString, Presence.Busy }
        };

        /// <summary>
        /// Gets the presence setting in preferences to default to.
        /// </summary>
		private string outlookInterfaceAwareDefaultOutlookPresenceString
		{
			get
			{
				OutlookPresenceSetting presenceSetting = fensatixPresenceSync.DefaultAppointmentPresence;
				return presenceOptionControlMap.ContainsKey(presenceSetting) ? presenceOptionControlMap[presenceSetting] : presenceOptionControlMap[OutlookPresenceSetting.InOffice];
			}
		}

        /// <summary>
        /// This allows to change what the appropriate presence is to match based on the outlook busy status.
        /// </summary>
        /// <param name="appt"></param>
        public Presence? GetPresence(OutlookAppt appt)
        {
			string optionControlString = string.Empty;
			Presence? result;
            try
            {
				optionControlString = !string.IsNullOrEmpty(appt.Presence)
					? appt.Presence
					: outlookInterfaceAwareDefaultOutlookPresenceString;
				result = GetPresenceFromOptionControl(optionControlString.ToLowerInvariant(),appt.BusyStatus);
			}
            catch (System.Exception)
            {
                result = GetPresenceFromOptionControl(optionControlString);
			}

            return result;
        }


        /// <summary>
        /// This method checks for busy status matches when the option control is set to show as.
        /// </summary>
        /// <param name="optionControlState"></param>
        /// <param name="outlookBusyStatus"></param>
        /// <returns></returns>
        private Presence? GetPresenceFromOptionControl(string optionControlState, BelletorOutlookBusyStatus outlookBusyStatus)
        {
			if (fensatixPresenceSync.IsLync && outlookBusyStatus == BelletorOutlookBusyStatus.Busy)
				return null;
			if (fensatixPresenceSync.IsOC && outlookBusyStatus == BelletorOutlookBusyStatus.Tentative)
				return null;

            if (!optionControlState.Equals(optionControlShowAsString))
            {
                return GetPresenceFromOptionControl(optionControlState);
            }

            return GetPresenceFromBusyStatus(outlookBusyStatus);
        }

        /// <summary>
        /// This method does not check to see if status matches. It should only be used if you have no
        /// idea what status is.
        /// </summary>
        /// <param name="optionControlState"></param>
        /// <returns></returns>
        private static Presence? GetPresenceFromOptionControl(string optionControlState)
        {
            if (presenceStringMap.ContainsKey(optionControlState))
            {
                return presenceStringMap[optionControlState];
            }

            return null;
        }

        /// <summary>
        /// Maps an outlook busy status to the matching presence, if any.
        /// </summary>
        /// <param name="outlookBusyStatus"></param>
        /// <returns></returns>
        private static Presence? GetPresenceFromBusyStatus(BelletorOutlookBusyStatus outlookBusyStatus)
        {
            if (outlookBusyToExhPresenceMap.ContainsKey(outlookBusyStatus))
            {
                return outlookBusyToExhPresenceMap[outlookBusyStatus];
            }

            return null;
        }

        /// <summary>
        /// Given a constant from OutlookPresence this gives us the appropriate string for our web control.
        /// </summary>
        private static readonly Dictionary<OutlookPresenceSetting, string> presenceOptionControlMap = new Dictionary<OutlookPresenceSetting, string>
        {
            { OutlookPresenceSetting.Unmodified, unmodifiedString },
            { OutlookPresenceSetting.SameStatus, optionControlShowAsString },
            { OutlookPresenceSetting.InOffice, optionControlInOfficeString },
			{ OutlookPresenceSetting.AtAMeeting, optionControlAtAMeetingString },
			{ OutlookPresenceSetting.OnVacation, optionControlOnVacationString },
			{ OutlookPresenceSetting.OnBusinessTrip, optionControlOnBusinessTripString },
			{ OutlookPresenceSetting.AtHome, optionControlAtHomeString },
			{ OutlookPresenceSetting.Away, optionControlAwayString },
			{ OutlookPresenceSetting.Busy, optionControlBusyString }
        };

		public static bool IsUnmodified(string presence)
		{
			return presence.ToLowerInvariant() == unmodifiedString;
		}
    }
}
