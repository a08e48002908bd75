using System;
using System.Collections.Generic;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Logic.Sync.Helpers
{
    /// <summary>
    /// Reads the synchronization choices the Lync adapters share, and tells every adapter when any of them changes.
    /// </summary>
    public static class SharedConfiguration
    {
        private static readonly List<SyncConfigurationElement> known = new List<SyncConfigurationElement>();

        /// <summary>Raised when a synchronization configuration seen here changed (the sender is the configuration)</summary>
        public static event EventHandler SyncConfigurationChanged;

        /// <summary>Presence synchronization with Lync is on</summary>
        public static bool IsPresenceSyncEnabled(SyncConfigurationElement configuration)
        {
            Watch(configuration);
            return configuration.Enabled && configuration.ShouldSynchronize && configuration.SyncPresence;
        }

        /// <summary>Any configuration seen here has presence synchronization on</summary>
        public static bool IsPresenceSyncSetEnabled()
        {
            lock (known)
            {
                return known.Exists(c => c.Enabled && c.ShouldSynchronize && c.SyncPresence);
            }
        }

        /// <summary>The Lync presence starts from the Interact presence</summary>
        public static bool StartSignedIn(SyncConfigurationElement configuration)
        {
            Watch(configuration);
            return configuration.InitializeFromFensatixPresence;
        }

        /// <summary>Interact may show the user signed out in Lync (presence goes from Interact to Lync)</summary>
        public static bool IsSignedOutAllowed(SyncConfigurationElement configuration)
        {
            Watch(configuration);
            return configuration.SyncPresenceFromFensatix;
        }

        /// <summary>The Lync presence is left as it is until Interact first publishes one</summary>
        public static bool StartPresenceBlank(SyncConfigurationElement configuration)
        {
            Watch(configuration);
            return !configuration.InitializeFromFensatixPresence;
        }

        private static void Watch(SyncConfigurationElement configuration)
        {
            lock (known)
            {
                if (configuration == null || known.Contains(configuration))
                    return;
                known.Add(configuration);
            }
            configuration.ConfigurationChanged += (sender, e) => SyncConfigurationChanged?.Invoke(sender, e);
        }
    }
}
