using IPCInterface;
using Softphone;

namespace OutlookAddins
{
    /// <summary>
    /// The add-in's settings, kept in the Interact Sync registry values the Interact client writes as well.
    /// </summary>
    public class PresenceSettings
    {
        private const string AppointmentSyncEnabledName = "SyncAppointmentsToFensatix";
        private const string DefaultPresenceSettingName = "DefaultOutlookPresence";

        private bool _monitoring;

        public PresenceSettings()
        {
            AppointmentSyncEnabled = RegistryEntryBase<bool>.Create(AppointmentSyncEnabledName, true);
            DefaultPresenceSetting = new EnumRegistryEntry<OutlookPresenceSetting>(DefaultPresenceSettingName, OutlookPresenceSetting.InOffice);
        }

        /// <summary>
        /// Whether appointments set the Fensatix presence at all.
        /// </summary>
        public SynchronizedRegistryEntry<bool> AppointmentSyncEnabled { get; }

        /// <summary>
        /// The presence an appointment set to <see cref="OutlookPresenceSetting.DefaultSetting"/> stands for.
        /// </summary>
        public SynchronizedRegistryEntry<OutlookPresenceSetting> DefaultPresenceSetting { get; }

        /// <summary>
        /// Starts watching the registry, so that changes made by the client raise ValueChanged.
        /// </summary>
        public void StartMonitoring()
        {
            if (_monitoring)
            {
                return;
            }
            AppointmentSyncEnabled.Subscribe();
            DefaultPresenceSetting.Subscribe();
            _monitoring = true;
        }

        public void StopMonitoring()
        {
            if (!_monitoring)
            {
                return;
            }
            AppointmentSyncEnabled.Unsubscribe();
            DefaultPresenceSetting.Unsubscribe();
            _monitoring = false;
        }
    }
}
