// Does Outlook's part for the Presence Synchronization add-in: starts the Outlook stand-in with one appointment, loads
// the add-in module, selects the appointment, picks a presence in the calendar tab's gallery and in the appointment's
// context menu, opens the appointment (showing the add-in's form region) and prints the presence property each time.
using System;
using System.Linq;
using AddinExpress.MSO;
using AddinExpress.OL;
using IPCInterface;
using Microsoft.Office.Interop.Outlook;
using OutlookAddins;
using OutlookPresenceSyncAddIn;

namespace PresenceSyncExample
{
    internal static class Program
    {
        private static int Main()
        {
            var outlook = new ApplicationClass();
            var appointment = (AppointmentItem)outlook.CreateItem(OlItemType.olAppointmentItem);
            appointment.Subject = "Customer visit";
            appointment.Save();

            var addin = new AddinModule();
            addin.OnConnection(outlook);
            addin.OnStartupComplete();
            Console.WriteLine("Add-in started: " + addin.AddinName);

            Explorer calendar = outlook.ActiveExplorer();
            calendar.ClearSelection();
            calendar.AddToSelection(appointment);
            Console.WriteLine("Selected \"" + appointment.Subject + "\", presence property: " + PresenceOf(appointment));

            ADXRibbonGallery gallery = addin.GetContainer().Components.OfType<ADXRibbonTab>()
                .Single(tab => tab.IdMso == "TabCalendarTableView")
                .Controls.OfType<ADXRibbonGroup>().Single()
                .Controls.OfType<ADXRibbonGallery>().Single();
            gallery.SelectItem(PresenceInfoMapper.SettingSelections.IndexOf(OutlookPresenceSetting.AtAMeeting), calendar);
            Console.WriteLine("Gallery: picked \"At a Meeting\", presence property: " + PresenceOf(appointment)
                              + ", gallery shows: " + gallery.GetShownValue(ADXRibbonControlPropertyType.ADXLabel));

            ADXRibbonMenu menu = addin.GetContainer().Components.OfType<ADXRibbonContextMenu>().Single()
                .Controls.OfType<ADXRibbonMenu>().Single();
            ADXRibbonButton onVacation = menu.Open(calendar).OfType<ADXRibbonButton>().Single(button => button.Id == "menuBtnOnVacation");
            onVacation.PerformClick(calendar);
            Console.WriteLine("Context menu: picked \"" + onVacation.Caption + "\", presence property: " + PresenceOf(appointment));

            appointment.Display();
            ADXOlForm region = addin.GetContainer().Components.OfType<ADXOlFormsCollectionItem>().Single().GetForm(outlook.ActiveInspector());
            Console.WriteLine("Form region shows: " + region?.Controls["lblPresence"].Text);

            addin.OnBeginShutdown();
            addin.OnDisconnection();
            addin.Dispose();
            outlook.Quit();
            return PresenceOf(appointment) == "onvacation" ? 0 : 1;
        }

        private static string PresenceOf(AppointmentItem appointment)
        {
            return appointment.UserProperties.Find(PresencePropertyHelper.PresencePropertyName)?.Value as string ?? "(none)";
        }
    }
}
