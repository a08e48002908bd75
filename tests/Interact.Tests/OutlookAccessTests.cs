using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using OutlookAccess;
using Xunit;

namespace Interact.Tests
{
    /// <summary>OutlookAccess as the program drives it: BelletorOutlookFactory loads OutlookAccess.dll beside itself and attaches to Outlook.</summary>
    [Collection("Registry")]
    public class OutlookAccessTests
    {
        static BelletorOutlookApplication OpenOutlook() => BelletorOutlookFactory.GetInstance().CreateApplication();

        /// <summary>
        /// Eight hex characters are appended, for example "Dentist 3f9a0c1b", so items left in the
        /// mailbox by earlier runs never match.
        /// </summary>
        static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N").Substring(0, 8);

        static BelletorOutlookAppointmentItem NewAppointment(BelletorOutlookApplication outlook, string subject)
        {
            // Saved at once, so the item exists in the calendar before the test uses it.
            var appointment = BelletorOutlookFactory.GetInstance().CreateAppointmentItemFromObject(outlook.CreateItem(BelletorOutlookItemType.Appointment));
            appointment.Subject = subject;
            appointment.Save();
            return appointment;
        }

        [Fact]
        public void FactoryLoadsTheImplementationAndAttachesToOutlook()
        {
            var factory = BelletorOutlookFactory.GetInstance();

            Assert.Equal("OutlookAccess.BelletorOutlookFactoryImpl", factory.GetType().FullName);
            using (var outlook = factory.CreateApplication())
                Assert.False(string.IsNullOrEmpty(outlook.Version));
        }

        [Fact]
        public void DefaultFoldersAreTheStoresCalendarAndContacts()
        {
            using (var outlook = OpenOutlook())
            using (var session = outlook.GetNamespace("MAPI"))
            using (var calendar = session.GetDefaultFolder(BelletorOutlookDefaultFolderType.olFolderCalendar))
            using (var contacts = session.GetDefaultFolder(BelletorOutlookDefaultFolderType.olFolderContacts))
            {
                Assert.Equal(BelletorOutlookItemType.BelletorOlAppointmentItem, calendar.DefaultItemType);
                Assert.Equal(BelletorOutlookItemType.olContactItem, contacts.DefaultItemType);
                var paths = new List<string>();
                // Only the top-level folders of each store are collected, so both default folders
                // must sit at that level.
                using (var stores = session.Folders)
                    foreach (var store in stores)
                        using (var folders = store.Folders)
                            foreach (var folder in folders)
                                paths.Add(folder.FolderPath);
                Assert.Contains(calendar.FolderPath, paths);
                Assert.Contains(contacts.FolderPath, paths);
            }
        }

        [Fact]
        public void ContactSavedInOutlookIsReadFromTheContactsFolderAndByEntryId()
        {
            var lastName = Unique("Lovelace");
            using (var outlook = OpenOutlook())
            using (var session = outlook.GetNamespace("MAPI"))
            using (var contacts = session.GetDefaultFolder(BelletorOutlookDefaultFolderType.Contacts))
            {
                // CreateItem returns Outlook's own object, set here through the interop type and
                // not through the wrapper.
                var typed = (ContactItem)outlook.CreateItem(BelletorOutlookItemType.Contact);
                typed.FirstName = "Ada";
                typed.LastName = lastName;
                typed.MobileTelephoneNumber = "+44 20 7946 0000";
                typed.Save();

                var names = new List<string>();
                // Outlook's collections are 1-based, so the index runs from 1 through Count.
                using (var items = contacts.Items)
                    for (int i = 1; i <= items.Count; i++)
                        using (var item = items[i])
                        using (var contact = item.ToContactItem())
                            names.Add(contact.FirstName + " " + contact.LastName);
                Assert.Contains("Ada " + lastName, names);

                // Looked up by the contact's EntryID within the contacts folder's store.
                using (var item = session.GetItemFromID(typed.EntryID, contacts.StoreID))
                using (var contact = item.ToContactItem())
                using (var parent = contact.GetParentFolder())
                {
                    Assert.False(item.IsAppointmentItem);
                    Assert.Equal("+44 20 7946 0000", contact.MobileTelephoneNumber);
                    Assert.Equal(contacts.EntryID, parent.EntryID);
                }
            }
        }

        [Fact]
        public void AppointmentCreatedThroughOutlookAccessIsFoundInTheCalendar()
        {
            var subject = Unique("Quarterly review");
            // DateTime equality below compares ticks only, not Kind.
            var start = new DateTime(2026, 12, 24, 9, 0, 0, DateTimeKind.Utc);
            using (var outlook = OpenOutlook())
            using (var appointment = NewAppointment(outlook, subject))
            using (var session = outlook.GetNamespace("MAPI"))
            using (var calendar = session.GetDefaultFolder(BelletorOutlookDefaultFolderType.Calendar))
            using (var items = calendar.Items)
            {
                // Saved again so that the times and status reach the stored item before the
                // search.
                appointment.StartUTC = start;
                appointment.EndUTC = start.AddHours(1);
                appointment.BusyStatus = BelletorOutlookBusyStatus.OutOfOffice;
                appointment.Save();

                // A single quote in the subject would end the filter's string. The subjects built
                // here contain none.
                using (var found = items.Restrict("[Subject] = '" + subject + "'"))
                {
                    // The unique suffix makes exactly one match expected. found[1] is the first,
                    // 1-based.
                    Assert.Equal(1, found.Count);
                    using (var item = found[1])
                    using (var saved = item.ToAppointmentItem())
                    {
                        Assert.False(string.IsNullOrEmpty(saved.ItemId));
                        Assert.Equal(appointment.ItemId, saved.ItemId);
                        Assert.Equal(start, saved.StartUTC);
                        Assert.Equal(start.AddHours(1), saved.EndUTC);
                        Assert.Equal(BelletorOutlookBusyStatus.OutOfOffice, saved.BusyStatus);
                    }
                }
            }
        }

        [Fact]
        public void UserPropertyIsWrittenReadBackAndRaisesCustomPropertyChange()
        {
            using (var outlook = OpenOutlook())
            using (var appointment = NewAppointment(outlook, Unique("Dentist")))
            {
                var changed = new List<string>();
                // Attached before the property is added so the addition is seen. Exactly one
                // notification is expected for the add and the write.
                appointment.CustomPropertyChange += (sender, name) => changed.Add(name);
                using (var properties = appointment.GetUserProperties())
                {
                    // Find gives null for a property that does not exist yet.
                    Assert.Null(properties.Find("FensatixPresence"));
                    using (var property = properties.Add("FensatixPresence", BelletorOutlookUserPropertyType.Text))
                        property.ValueAsString = "busy";
                    using (var property = properties.Find("FensatixPresence"))
                        Assert.Equal("busy", property.ValueAsString);
                }
                Assert.Equal(new[] { "FensatixPresence" }, changed);
            }
        }

        [Fact]
        public void CalendarItemsRaiseAddChangeAndRemoveAndTheItemBeforeDelete()
        {
            var subject = Unique("Stand-up");
            var seen = new List<string>();
            using (var outlook = OpenOutlook())
            using (var session = outlook.GetNamespace("MAPI"))
            using (var calendar = session.GetDefaultFolder(BelletorOutlookDefaultFolderType.Calendar))
            using (var items = calendar.Items)
            {
                // The handlers are attached before the appointment is created, so its addition is
                // seen.
                items.ItemAdd += (sender, item) => seen.Add("add " + item.IsAppointmentItem);
                items.ItemChange += (sender, item) =>
                {
                    using (var changed = item.ToAppointmentItem())
                        seen.Add("change " + changed.Subject);
                };
                items.ItemRemove += (sender, e) => seen.Add("remove");
                using (var appointment = NewAppointment(outlook, subject))
                {
                    appointment.BeforeDelete += (sender, e) => seen.Add("before delete");
                    appointment.Subject = subject + " (moved)";
                    appointment.Save();
                    appointment.Delete();
                }
            }
            // The exact list in order: any extra or missing event fails the test.
            Assert.Equal(new[] { "add True", "change " + subject + " (moved)", "before delete", "remove" }, seen);
        }

        [Fact]
        public void CurrentAppointmentIsTheOpenInspectorsElseTheExplorersSelection()
        {
            // A second, plain Outlook application acts as the user. The wrapper under test only
            // observes it.
            var user = new ApplicationClass();
            var selected = (AppointmentItem)user.CreateItem(OlItemType.olAppointmentItem);
            selected.Subject = Unique("Selected");
            selected.Save();
            var opened = (AppointmentItem)user.CreateItem(OlItemType.olAppointmentItem);
            opened.Subject = Unique("Opened");
            opened.Save();
            // Cleared so that the first current item can come only from the selection made below.
            user.ActiveExplorer().ClearSelection();
            var events = new List<string>();
            using (var outlook = OpenOutlook())
            using (var explorer = outlook.ActiveExplorer())
            using (var inspectors = outlook.Inspectors)
            {
                explorer.SelectionChange += (sender, e) => events.Add("selection");
                inspectors.NewInspector += (sender, inspector) => events.Add("new inspector");
                try
                {
                    user.ActiveExplorer().AddToSelection(selected);
                    // With no inspector open, the current item is the explorer's selection.
                    using (var current = OutlookUtils.GetCurrentAppointmentItem(outlook))
                        Assert.Equal(selected.GlobalAppointmentID, current.ItemId);

                    // Opens an inspector. From here the open item is current even though the
                    // selection remains.
                    opened.Display();
                    using (var current = OutlookUtils.GetCurrentAppointmentItem(outlook))
                        Assert.Equal(opened.GlobalAppointmentID, current.ItemId);
                }
                finally
                {
                    // ?. because no inspector may be open if the test failed early. Changes are
                    // discarded and the selection is cleared, so later tests start with neither.
                    user.ActiveInspector()?.Close(OlInspectorClose.olDiscard);
                    user.ActiveExplorer().ClearSelection();
                }
            }
            Assert.Equal(new[] { "selection", "new inspector", "selection" }, events);
        }

        [Fact]
        public void OpeningAndClosingAnExplorerRaisesNewExplorerAndClose()
        {
            var user = new ApplicationClass();
            using (var outlook = OpenOutlook())
            using (var explorers = outlook.Explorers)
            {
                int before = explorers.Count;
                BelletorOutlookExplorer opened = null;
                bool closed = false;
                // The reference is kept past the handler so Close can be attached to it. It is
                // disposed below.
                explorers.NewExplorer += (sender, explorer) => opened = explorer.AddReference();

                // Displaying a folder from the user's side opens a new explorer.
                user.Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts).Display();
                Assert.NotNull(opened);
                Assert.Equal(before + 1, explorers.Count);

                opened.Close += (sender, e) => closed = true;
                user.ActiveExplorer().Close();
                opened.Dispose();
                Assert.True(closed);
                Assert.Equal(before, explorers.Count);
            }
        }

        [Fact]
        public void StatusesMapOntoOutlooksValuesAndUnknownOnesOntoMinusOne()
        {
            using (var outlook = OpenOutlook())
            {
                // The raw item is kept so each status can be read from Outlook's own value.
                var raw = (AppointmentItem)outlook.CreateItem(BelletorOutlookItemType.AppointmentItem);
                using (var appointment = BelletorOutlookFactory.GetInstance().CreateAppointmentItemFromObject(raw))
                {
                    var expected = new Dictionary<BelletorOutlookBusyStatus, OlBusyStatus>
                    {
                        { BelletorOutlookBusyStatus.Free, OlBusyStatus.olFree },
                        { BelletorOutlookBusyStatus.Tentative, OlBusyStatus.olTentative },
                        { BelletorOutlookBusyStatus.Busy, OlBusyStatus.olBusy },
                        { BelletorOutlookBusyStatus.OutOfOffice, OlBusyStatus.olOutOfOffice },
                        { BelletorOutlookBusyStatus.WorkingElsewhere, OlBusyStatus.olWorkingElsewhere },
                    };
                    // Each status is written through the wrapper, then read both raw and back
                    // through the wrapper.
                    foreach (var pair in expected)
                    {
                        appointment.BusyStatus = pair.Key;
                        Assert.Equal(pair.Value, raw.BusyStatus);
                        Assert.Equal(pair.Key, appointment.BusyStatus);
                    }

                    // Not a round trip: WithoutStatus is written as -1 and read back as Unset.
                    appointment.BusyStatus = BelletorOutlookBusyStatus.WithoutStatus;
                    Assert.Equal((OlBusyStatus)(-1), raw.BusyStatus);
                    Assert.Equal(BelletorOutlookBusyStatus.Unset, appointment.BusyStatus);

                    appointment.MeetingStatus = BelletorOutlookMeetingStatus.MeetingCanceled;
                    Assert.Equal(OlMeetingStatus.olMeetingCanceled, raw.MeetingStatus);
                }
            }
        }
    }
}
