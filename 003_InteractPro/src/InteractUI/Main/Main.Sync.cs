using Fensatix.Interact.Data;
using Fensatix.Interact.Logic.Sync;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Fensatix.Interact.Logic.Sync.StatusMappers;
using Singletons;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The presence synchronization of the Pro main window: the phone presence and DND kept in step with the
    /// locking of the PC and, when Sync connects to Lync, with the Lync availability both ways.
    /// </summary>
    public partial class Main
    {
        private SyncConfigurationElement syncElement;
        private FensatixSystemFacade systemFacade;
        private FensatixPresenceSynchronizer presenceSync;
        private LyncClientAdapter lyncClient;
        private LyncAvailabilitySynchronizer lyncSync;
        private CallStateToLyncAvailabilitySynchronizer callStateSync;

        /// <summary>
        /// Creates and starts the synchronizers over the phone of this logon; they stop when the window closes.
        /// </summary>
        private void StartPresenceSync()
        {
            if (Phone == null || presenceSync != null)
            {
                return;
            }

            syncElement = new SyncConfigurationElement();
            Configuration.Instance.RegisterConfigurationElement(syncElement);

            systemFacade = new FensatixSystemFacadeImpl(Phone, syncElement);
            presenceSync = new FensatixPresenceSynchronizerImpl(systemFacade);
            presenceSync.PcLocked += (sender, e) => presenceSync.GoInactiveAway(systemFacade.Presence);
            presenceSync.PcUnlocked += (sender, e) => presenceSync.GoActive();
            FormClosed += (sender, e) => StopPresenceSync();

            if (ProConfigExpert.IsLyncSync)
            {
                LyncClientProvider.Start();
                lyncClient = new LyncAvailabilityAdapter(syncElement);
                lyncSync = new LyncAvailabilitySynchronizerImpl(lyncClient);
                callStateSync = new CallStateToLyncAvailabilitySynchronizerImpl(systemFacade);

                var toLync = new FensatixToLyncStatusMapper(lyncClient);
                var toFensatix = new LyncToFensatixStatusMapper();
                var selectionToLync = new UserSelectableAvailabilityToLyncAvailabilityMapper();

                // a DND change comes without a presence: Lync shows the phone presence with the DND now set
                presenceSync.PresenceInfoChanged += (sender, e) =>
                    lyncSync.UpdateLyncServerWithAvailabilityInfo(toLync.GetLyncAvailabilityFor(new PresenceDNDPair(
                        e.PresenceInfo.Presence ?? presenceSync.GetPresenceInfo().Presence, e.PresenceInfo.DoNotDisturb)));
                lyncSync.AvailabilityInfoChanged += (sender, e) =>
                    presenceSync.UpdateFensatixSystemWithPresenceInfo(
                        toFensatix.GetFensatixPresenceFor(e.AvailabilityInfo, e.CustomActivity), "Lync availability changed");
                lyncSync.InACall += (sender, e) => presenceSync.GoInACallInLync();
                lyncSync.BecomeInactiveAway += (sender, e) => presenceSync.GoInactiveAway(systemFacade.Presence);
                lyncSync.BecomeActive += (sender, e) => presenceSync.GoActive();
                callStateSync.CallActivityStateChanged += (sender, e) =>
                {
                    // no selection for the state: Lync shows the phone presence again
                    UserSelectableLyncAvailability selection = callStateSync.GetUserSelectedAvailabilityFor(e.State);
                    lyncSync.UpdateLyncServerWithAvailabilityInfo(selection == UserSelectableLyncAvailability.BasedOnFensatixPresence
                        ? toLync.GetLyncAvailabilityFor(presenceSync.GetPresenceInfo())
                        : selectionToLync.GetLyncAvailabilityFor(selection));
                };
            }

            systemFacade.Start();
            presenceSync.Start();
            lyncSync?.Start();
            callStateSync?.Start();
        }

        private void StopPresenceSync()
        {
            if (presenceSync == null)
            {
                return;
            }

            callStateSync?.Stop();
            lyncSync?.Stop();
            if (lyncClient != null)
            {
                LyncClientProvider.Stop();
            }
            presenceSync.Stop();
            Configuration.Instance.UnRegisterConfigurationElement(syncElement);
            presenceSync = null;
        }
    }
}
