using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.OL;
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic.Sync;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Fensatix.Interact.Logic.Sync.StatusMappers;
using IPCInterface;
using Microsoft.Lync.Model;
using Microsoft.Office.Interop.Outlook;
using OutlookAddins;
using OutlookPresenceSyncAddIn;
using Singletons;
using Xunit;
using Application = System.Windows.Forms.Application;

namespace Interact.Tests
{
    /// <summary>The presence sync's jobs as the program joins them: Lync to the phone, appointments to the phone, the add-in's settings.</summary>
    [Collection("RpcPort")]
    public class PresenceSyncJobsTests
    {
        readonly MainWindowFixture window;
        public PresenceSyncJobsTests(MainWindowFixture window) { this.window = window; }

        /// <summary>
        /// EndPublishContactInformation blocks until Lync has taken the availability, so the next
        /// publish or assertion starts from it.
        /// </summary>
        static void PublishInLync(ContactAvailability availability)
        {
            var self = LyncClient.GetClient().Self;
            self.EndPublishContactInformation(self.BeginPublishContactInformation(
                new Dictionary<PublishableContactInformationType, object> { { PublishableContactInformationType.Availability, (int)availability } }, null, null));
        }

        [Fact]
        public void AnAvailabilitySetInLyncReachesTheSynchronizer()
        {
            var sync = new LyncAvailabilitySynchronizerImpl(new LyncAvailabilityAdapter(new SyncConfigurationElement()));
            var seen = new ConcurrentQueue<ContactAvailability>();
            sync.AvailabilityInfoChanged += (sender, e) => seen.Enqueue(e.AvailabilityInfo.Availability);
            sync.Start();
            try
            {
                // Publishing Free first makes Busy a change even if Lync already showed Busy, so
                // the event is raised.
                PublishInLync(ContactAvailability.Free);
                PublishInLync(ContactAvailability.Busy);
                // The handler runs on Lync's event thread. The concurrent queue lets this poll
                // read it while it is being filled.
                Assert.True(MainWindowFixture.WaitFor(() => seen.Contains(ContactAvailability.Busy), 5));
            }
            finally
            {
                sync.Stop();
                // Put Lync back to Free so later tests don't start out Busy.
                PublishInLync(ContactAvailability.Free);
            }
        }

        [Fact]
        public void AnAwayPickedInLyncReachesTheSynchronizerAsOutOfOffice()
        {
            var sync = new LyncAvailabilitySynchronizerImpl(new LyncAvailabilityAdapter(new SyncConfigurationElement()));
            var seen = new ConcurrentQueue<PresenceDNDPair>();
            // The mapping runs inside the handler, so the queue holds what the phone would be
            // given. Here Away has to arrive as OutOfOffice.
            sync.AvailabilityInfoChanged += (sender, e) => seen.Enqueue(new LyncToFensatixStatusMapper().GetFensatixPresenceFor(e.AvailabilityInfo, e.CustomActivity));
            sync.Start();
            try
            {
                PublishInLync(ContactAvailability.Away);
                Assert.True(MainWindowFixture.WaitFor(() => seen.Any(p => p.Presence == Presence.OutOfOffice), 5));
            }
            finally
            {
                sync.Stop();
                PublishInLync(ContactAvailability.Free);
            }
        }

        [Fact]
        public void APresenceTheSyncSetDoesNotBlockTheNextOne()
        {
            var phone = window.Main.Phone;
            var sync = new FensatixPresenceSynchronizerImpl(new FensatixSystemFacadeImpl(phone, new SyncConfigurationElement()));
            // Two updates in a row with the same reason: the second must still be accepted and
            // reach the phone.
            Assert.True(sync.UpdateFensatixSystemWithPresence(Presence.Busy, "Lync availability changed"));
            Assert.True(MainWindowFixture.WaitFor(() => phone.CurrentPresence == (int)Presence.Busy, 5));

            Assert.True(sync.UpdateFensatixSystemWithPresence(Presence.Free, "Lync availability changed"));
            Assert.True(MainWindowFixture.WaitFor(() => phone.CurrentPresence == (int)Presence.Free, 5));
        }

        [Fact]
        public void AnAppointmentRunningNowSetsItsPresenceUntilItIsDeleted()
        {
            var phone = window.Main.Phone;
            // The starting presence must differ from OnBusinessTrip, or the appointment's effect
            // could not be seen. 0 is used when the phone already shows it.
            int before = phone.CurrentPresence == (int)Presence.OnBusinessTrip ? 0 : phone.CurrentPresence;
            // Setting it explicitly gives the final check a known value to return to.
            Assert.True(phone.SetPresenceState(before));
            Assert.True(MainWindowFixture.WaitFor(() => phone.CurrentPresence == before, 5));

            var outlook = new ApplicationClass();
            var appointment = (AppointmentItem)outlook.CreateItem(OlItemType.olAppointmentItem);
            appointment.Subject = "Site visit " + Guid.NewGuid().ToString("N");
            // Starting a minute ago makes the appointment one that is running now.
            appointment.Start = DateTime.Now.AddMinutes(-1);
            appointment.End = DateTime.Now.AddMinutes(10);
            appointment.BusyStatus = OlBusyStatus.olOutOfOffice;
            // The id is the lower-case form PresencePropertyHelper writes, as "onvacation" is for
            // OnVacation.
            appointment.UserProperties.Add(PresencePropertyHelper.PresencePropertyName, OlUserPropertyType.olText).Value = "onbusinesstrip";
            appointment.Save();
            try
            {
                Assert.True(MainWindowFixture.WaitFor(() => phone.CurrentPresence == (int)Presence.OnBusinessTrip, 15));
            }
            finally
            {
                // Deleted in finally so a failed wait doesn't leave a running appointment holding
                // the presence.
                appointment.Delete();
            }
            // Once the appointment is gone, the presence must fall back to the one set before it.
            Assert.True(MainWindowFixture.WaitFor(() => phone.CurrentPresence == before, 15));
        }
    }

    /// <summary>The add-in's settings dialog and an inspector's presence gallery, with Outlook's part played by its stand-in.</summary>
    [Collection("Registry")]
    public class PresenceSyncAddinJobsTests
    {

        /// <summary>
        /// Reads a private field by name. A renamed field fails here at run time, as a null
        /// reference, not at compile time.
        /// </summary>
        static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>Runs the add-in on an STA thread with a message loop, as Outlook hosts it.</summary>
        static void InOutlook(Action<ApplicationClass, AddinModule, Explorer, AppointmentItem> play)
        {
            // Exceptions are caught on the add-in thread and rethrown after Join. The test
            // framework only sees exceptions on the test's own thread.
            System.Exception failure = null;
            var thread = new Thread(() =>
            {
                var outlook = new ApplicationClass();
                var appointment = (AppointmentItem)outlook.CreateItem(OlItemType.olAppointmentItem);
                appointment.Subject = "Customer call " + Guid.NewGuid().ToString("N");
                appointment.Save();
                var addin = new AddinModule();
                addin.OnConnection(outlook);
                addin.OnStartupComplete();
                var explorer = outlook.ActiveExplorer();
                explorer.ClearSelection();
                // The appointment is the only selection, so ribbon controls that act on the
                // selection act on it.
                explorer.AddToSelection(appointment);
                try { play(outlook, addin, explorer, appointment); }
                catch (System.Exception e) { failure = e; }
                finally
                {
                    // The inspectors are copied to a list first, because closing one changes the
                    // 1-based Inspectors collection and shifts the indexes.
                    foreach (var inspector in Enumerable.Range(1, outlook.Inspectors.Count).Select(i => outlook.Inspectors[i]).ToList())
                        inspector.Close(OlInspectorClose.olDiscard);
                    explorer.ClearSelection();
                    addin.OnBeginShutdown();
                    addin.OnDisconnection();
                    addin.Dispose();
                    appointment.Delete();
                }
            });
            // WinForms dialogs and Office COM objects need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Join's limit makes a dialog left open fail the test instead of hanging it.
            Assert.True(thread.Join(TimeSpan.FromSeconds(30)));
            // The thread's exception is kept as the inner exception, so its stack trace survives.
            if (failure != null) throw new System.Exception("The add-in failed.", failure);
        }

        [Fact]
        public void TheSettingsLauncherOpensTheDialogAndOkWritesTheDefaultPresence()
        {
            var setting = PresenceInfoMapper.PresenceSettingsInstance.DefaultPresenceSetting;
            var was = setting.GetValue();
            // The chosen setting always differs from the stored one, so the assertion can pass
            // only if OK wrote it.
            var chosen = was == OutlookPresenceSetting.AtHome ? OutlookPresenceSetting.Away : OutlookPresenceSetting.AtHome;
            try
            {
                InOutlook((outlook, addin, explorer, appointment) =>
                {
                    // A WinForms timer ticks on this thread's message loop. The modal dialog runs
                    // that loop while PerformClick blocks. So the timer has to be started before
                    // the click.
                    var timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += (sender, e) =>
                    {
                        var dialog = Application.OpenForms.OfType<AppointmentSyncSettings>().FirstOrDefault(f => f.Visible);
                        // Early ticks can come before the dialog is shown. The timer keeps polling
                        // until it is visible.
                        if (dialog == null) return;
                        // Stopped first so a later tick cannot act on the dialog a second time.
                        timer.Stop();
                        ((ComboBox)Field(dialog, "cboDefault")).SelectedIndex = PresenceInfoMapper.SettingSelections.IndexOf(chosen);
                        ((Button)Field(dialog, "btnOk")).PerformClick();
                    };
                    timer.Start();
                    ((ADXRibbonDialogBoxLauncher)Field(addin, "launchMainSettings")).PerformClick(explorer);
                    // PerformClick returns only after the dialog has closed, so the timer is no
                    // longer needed.
                    timer.Dispose();
                });
                Assert.Equal(chosen, setting.GetValue());
            }
            finally
            {
                // The default presence is stored outside the test, so the old value is put back.
                setting.SetValue(was);
            }
        }

        [Fact]
        public void AnInspectorsGalleryIsAskedAgainAndItsPickShowsInTheFormRegion()
        {
            InOutlook((outlook, addin, explorer, appointment) =>
            {
                // With nothing selected, the gallery's state has to come from the inspector.
                explorer.ClearSelection();
                appointment.Display();
                var inspector = outlook.ActiveInspector();
                var gallery = (ADXRibbonGallery)Field(addin, "galPresence");
                Assert.True((bool)gallery.GetShownValue(ADXRibbonControlPropertyType.ADXEnabled));

                // The item index is the setting's position in SettingSelections, the same list the
                // settings dialog's combo box is indexed by.
                gallery.SelectItem(PresenceInfoMapper.SettingSelections.IndexOf(OutlookPresenceSetting.OnVacation), inspector);

                // Single throws unless the add-in holds exactly one forms collection item. GetForm
                // returns the region shown in this inspector.
                var region = addin.GetContainer().Components.OfType<ADXOlFormsCollectionItem>().Single().GetForm(inspector);
                Assert.Equal(PresenceInfoMapper.LabelForSetting(OutlookPresenceSetting.OnVacation), region.Controls["lblPresence"].Text);
            });
        }
    }
}
