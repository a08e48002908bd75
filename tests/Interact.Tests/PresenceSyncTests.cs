using System.Linq;
using AddinExpress.MSO;
using IPCInterface;
using Microsoft.Office.Interop.Outlook;
using OutlookAccess;
using OutlookAddins;
using OutlookPresenceSyncAddIn;
using Xunit;

namespace Interact.Tests
{
    /// <summary>
    /// Runs serially with the other tests that share Outlook and the add-in's stored settings.
    /// </summary>
    [Collection("Registry")]
    public class PresenceSyncTests
    {
        static AppointmentItem NewSavedAppointment(Application outlook)
        {
            var appointment = (AppointmentItem)outlook.CreateItem(OlItemType.olAppointmentItem);
            appointment.Subject = "Team meeting";
            appointment.Save();
            return appointment;
        }

        [Fact]
        public void PickingAPresenceInTheContextMenuWritesItOnTheSelectedAppointment()
        {
            var outlook = new ApplicationClass();
            var appointment = NewSavedAppointment(outlook);
            var explorer = outlook.ActiveExplorer();
            explorer.ClearSelection();
            explorer.AddToSelection(appointment);
            var addin = new AddinModule();
            addin.OnConnection(outlook);
            addin.OnStartupComplete();
            try
            {
                var menu = addin.GetContainer().Components.OfType<ADXRibbonContextMenu>().Single().Controls.OfType<ADXRibbonMenu>().Single();
                // Open builds the menu's items for the explorer's current selection. Single throws
                // if no button has this id.
                menu.Open(explorer).OfType<ADXRibbonButton>().Single(b => b.Id == "menuBtnBusy").PerformClick(explorer);

                // Find returns null when the property is absent, so the assertion compares null
                // instead of throwing.
                Assert.Equal("busy", appointment.UserProperties.Find(PresencePropertyHelper.PresencePropertyName)?.Value);
            }
            finally
            {
                addin.OnBeginShutdown();
                addin.OnDisconnection();
                addin.Dispose();
                explorer.ClearSelection();
            }
        }

        [Fact]
        public void APresenceSetOnAnAppointmentIsReadBack()
        {
            var outlook = new ApplicationClass();
            using (var appointment = BelletorOutlookFactory.GetInstance(outlook).CreateAppointmentItemFromObject(NewSavedAppointment(outlook)))
            {
                // A fresh appointment reads back as an empty id, not null.
                Assert.Equal(string.Empty, PresencePropertyHelper.GetPresenceIdForAppointment(appointment));

                PresencePropertyHelper.SetPresenceTo(appointment, OutlookPresenceSetting.OnVacation);

                Assert.Equal("onvacation", PresencePropertyHelper.GetPresenceIdForAppointment(appointment));

                // Choosing DefaultSetting clears the id, so it reads back empty again.
                PresencePropertyHelper.SetPresenceTo(appointment, OutlookPresenceSetting.DefaultSetting);

                Assert.Equal(string.Empty, PresencePropertyHelper.GetPresenceIdForAppointment(appointment));
            }
        }

        /// <summary>
        /// Ids are matched as written, "ShowAs" included. An unknown or empty id gives
        /// DefaultSetting instead of failing.
        /// </summary>
        [Theory]
        [InlineData("atameeting", OutlookPresenceSetting.AtAMeeting)]
        [InlineData("ShowAs", OutlookPresenceSetting.SameStatus)]
        [InlineData("lunch", OutlookPresenceSetting.DefaultSetting)]
        [InlineData("", OutlookPresenceSetting.DefaultSetting)]
        public void AnIdNamesItsSettingAndAnUnknownIdTheDefault(string id, OutlookPresenceSetting expected)
        {
            Assert.Equal(expected, OutlookPresenceSettings.IdToSetting(id));
        }
    }
}
