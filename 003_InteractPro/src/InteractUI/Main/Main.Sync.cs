using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.Logic.Sync;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Fensatix.Interact.Logic.Sync.StatusMappers;
using OutlookAccess;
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
        private OutlookHelper outlookHelper;
        private OutlookPresenceHelper appointmentPresence;
        private System.Threading.Timer appointmentTimer;
        private readonly object appointmentLock = new object();
        private Presence? presenceBeforeAppointment;

        /// <summary>True on the thread that applies a Lync availability to the phone.</summary>
        [ThreadStatic]
        private static bool applyingLyncAvailability;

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
                {
                    if (applyingLyncAvailability)
                    {
                        return;
                    }
                    lyncSync.UpdateLyncServerWithAvailabilityInfo(toLync.GetLyncAvailabilityFor(new PresenceDNDPair(
                        e.PresenceInfo.Presence ?? presenceSync.GetPresenceInfo().Presence, e.PresenceInfo.DoNotDisturb)));
                };
                // what Lync shows is not sent back to it: the presence set before the DND would turn Lync's DND into Busy
                lyncSync.AvailabilityInfoChanged += (sender, e) =>
                {
                    applyingLyncAvailability = true;
                    try
                    {
                        presenceSync.UpdateFensatixSystemWithPresenceInfo(
                            toFensatix.GetFensatixPresenceFor(e.AvailabilityInfo, e.CustomActivity), "Lync availability changed");
                    }
                    finally
                    {
                        applyingLyncAvailability = false;
                    }
                };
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
            if (presenceSync.AppointmentSyncEnabled)
            {
                StartAppointmentSync();
            }
        }

        /// <summary>
        /// The Outlook appointments set the presence: each one's presence from its start to its end, then the presence
        /// before it again. Outlook is kept open for them; when it quits the user is asked to restart it.
        /// </summary>
        private void StartAppointmentSync()
        {
            OutlookAppMonitor.Instance.PromptForOutlookRestart = (checkForOutlook, sendResult) =>
                BeginInvoke(new Action(() => new OutlookRestartPromptForm(checkForOutlook, sendResult).Show(this)));
            OutlookAppMonitor.Instance.ShouldPersistForAppointments = true;

            outlookHelper = new OutlookHelper();
            appointmentPresence = new OutlookPresenceHelper(presenceSync);
            appointmentTimer = new System.Threading.Timer(state => UpdatePresenceFromAppointments());
            outlookHelper.AppointmentsChanged += (sender, e) => ThreadPool.QueueUserWorkItem(state => UpdatePresenceFromAppointments());
            outlookHelper.OutlookAppRestarted += (sender, e) => ThreadPool.QueueUserWorkItem(state => UpdatePresenceFromAppointments());
            ThreadPool.QueueUserWorkItem(state => UpdatePresenceFromAppointments());
        }

        /// <summary>
        /// Reads the next appointments, sets the presence of the one running now (or restores the presence from before
        /// the appointments once none runs) and wakes again at the next start or end.
        /// </summary>
        private void UpdatePresenceFromAppointments()
        {
            lock (appointmentLock)
            {
                if (presenceSync == null || outlookHelper == null)
                {
                    return;
                }

                // none while Outlook is away: its restart reads them again
                List<OutlookAppt> appointments = outlookHelper.GetNextAppointmentsList();
                if (appointments == null)
                {
                    return;
                }
                DateTime now = DateTime.UtcNow;
                OutlookAppt running = appointments.FirstOrDefault(a => a.Start <= now && now < a.End && !IsIgnored(a)
                                                                       && appointmentPresence.GetPresence(a) != null);
                if (running != null)
                {
                    if (presenceBeforeAppointment == null)
                    {
                        presenceBeforeAppointment = systemFacade.Presence;
                    }
                    presenceSync.UpdateFensatixSystemWithPresence(appointmentPresence.GetPresence(running), "Appointment " + running.Subject + " started");
                }
                else if (presenceBeforeAppointment != null)
                {
                    presenceSync.UpdateFensatixSystemWithPresence(presenceBeforeAppointment, "Appointments ended");
                    presenceBeforeAppointment = null;
                }

                DateTime next = appointments.SelectMany(a => new[] { a.Start, a.End }).Where(t => t > now).DefaultIfEmpty(now.AddHours(1)).Min();
                appointmentTimer.Change(next - now + TimeSpan.FromSeconds(1), Timeout.InfiniteTimeSpan);
            }
        }

        private bool IsIgnored(OutlookAppt appointment)
        {
            return (appointment.BusyStatus == BelletorOutlookBusyStatus.Free && presenceSync.ShouldIgnoreFree)
                || (appointment.BusyStatus == BelletorOutlookBusyStatus.Tentative && presenceSync.ShouldIgnoreTentative);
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
            if (outlookHelper != null)
            {
                appointmentTimer.Dispose();
                OutlookAppMonitor.Instance.ShouldPersistForAppointments = false;
                outlookHelper.Dispose();
                outlookHelper = null;
            }
            presenceSync.Stop();
            Configuration.Instance.UnRegisterConfigurationElement(syncElement);
            presenceSync = null;
        }
    }
}
