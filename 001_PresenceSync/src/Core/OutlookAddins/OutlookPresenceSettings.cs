using System;
using System.Collections.Generic;
using IPCInterface;

namespace OutlookAddins
{
    /// <summary>
    /// The ids stored in an appointment's presence property. They are the option strings the Interact client's
    /// appointment sync maps to a presence; an empty id means the default setting.
    /// </summary>
    public static class OutlookPresenceSettings
    {
        private static readonly Dictionary<OutlookPresenceSetting, string> SettingIds = new Dictionary<OutlookPresenceSetting, string>
        {
            { OutlookPresenceSetting.Unmodified, "unmodified" },
            { OutlookPresenceSetting.SameStatus, "showas" },
            { OutlookPresenceSetting.InOffice, "inoffice" },
            { OutlookPresenceSetting.AtAMeeting, "atameeting" },
            { OutlookPresenceSetting.OnVacation, "onvacation" },
            { OutlookPresenceSetting.OnBusinessTrip, "onbusinesstrip" },
            { OutlookPresenceSetting.AtHome, "athome" },
            { OutlookPresenceSetting.Away, "away" },
            { OutlookPresenceSetting.Busy, "busy" }
        };

        public static string SettingToId(OutlookPresenceSetting setting)
        {
            return SettingIds.TryGetValue(setting, out string id) ? id : string.Empty;
        }

        /// <summary>
        /// The setting an id stands for; an empty or unknown id is the default setting.
        /// </summary>
        public static OutlookPresenceSetting IdToSetting(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return OutlookPresenceSetting.DefaultSetting;
            }
            string trimmed = id.Trim();
            foreach (KeyValuePair<OutlookPresenceSetting, string> pair in SettingIds)
            {
                if (string.Equals(pair.Value, trimmed, StringComparison.OrdinalIgnoreCase))
                {
                    return pair.Key;
                }
            }
            return OutlookPresenceSetting.DefaultSetting;
        }
    }
}
