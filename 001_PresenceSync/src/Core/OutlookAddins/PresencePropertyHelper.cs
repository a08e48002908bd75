using IPCInterface;
using OutlookAccess;

namespace OutlookAddins
{
    /// <summary>
    /// Reads and writes the appointment user property the Interact client's appointment sync reads the presence from.
    /// </summary>
    public static class PresencePropertyHelper
    {
        public const string PresencePropertyName = "FensatixPresence";

        /// <summary>
        /// The presence id stored on the appointment, or an empty string when it has none.
        /// </summary>
        public static string GetPresenceIdForAppointment(BelletorOutlookAppointmentItem appointment)
        {
            if (appointment == null)
            {
                return string.Empty;
            }
            using (BelletorOutlookUserProperties properties = appointment.GetUserProperties())
            using (BelletorOutlookUserProperty property = properties?.Find(PresencePropertyName))
            {
                return property?.ValueAsString ?? string.Empty;
            }
        }

        /// <summary>
        /// Stores the setting on the appointment; the caller saves the appointment.
        /// </summary>
        public static void SetPresenceTo(BelletorOutlookAppointmentItem appointment, OutlookPresenceSetting setting)
        {
            if (appointment == null)
            {
                return;
            }
            using (BelletorOutlookUserProperties properties = appointment.GetUserProperties())
            using (BelletorOutlookUserProperty property = properties.Find(PresencePropertyName)
                                                          ?? properties.Add(PresencePropertyName, BelletorOutlookUserPropertyType.Text))
            {
                property.ValueAsString = OutlookPresenceSettings.SettingToId(setting);
            }
        }
    }
}
