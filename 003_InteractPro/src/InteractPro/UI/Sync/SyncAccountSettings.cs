using System;
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic;
using Fensatix.Interact.Logic.Sync.Adapters;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// What the sync settings page hands to its "Sync installed" view: the sync settings, the Lync client, and
    /// notifications when the Outlook add-in (client adapter) was installed or removed, or the contact
    /// settings changed.
    /// </summary>
    public class SyncAccountSettings
    {
        private readonly Func<SyncConfigurationElement> configElement;
        private readonly Func<LyncClientAdapter> lyncClient;
        private bool clientAdapterInstalled;

        public SyncAccountSettings(Func<SyncConfigurationElement> configElement, Func<LyncClientAdapter> lyncClient)
        {
            this.configElement = configElement;
            this.lyncClient = lyncClient;
            clientAdapterInstalled = SyncManager.IsClientAdapterInstalled;
        }

        public event EventHandler ContactConflictsUpdated;

        public event EventHandler ClientAdapterInstallChanged;

        public SyncConfigurationElement ConfigElement
        {
            get { return configElement(); }
        }

        public LyncClientAdapter LyncClient
        {
            get { return lyncClient(); }
        }

        /// <summary>Reads the installation state again; ClientAdapterInstallChanged is raised when the add-in came or went</summary>
        public void Refresh()
        {
            SyncManager.RefreshInstallState();
            bool installed = SyncManager.IsClientAdapterInstalled;
            if (installed == clientAdapterInstalled)
            {
                return;
            }
            clientAdapterInstalled = installed;
            ClientAdapterInstallChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Tells the views that the settings of the synchronized contacts changed</summary>
        public void OnContactConflictsUpdated()
        {
            ContactConflictsUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
