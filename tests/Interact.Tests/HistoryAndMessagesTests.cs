using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.CallHistory;
using Fensatix.Interact.UI.Framework.Contacts;
using Xunit;
using static Interact.Tests.MainWindowFixture;

namespace Interact.Tests
{
    /// <summary>Call history, voicemail, emergency alerts and park reminders of the logged-on main window.</summary>
    [Collection("RpcPort")]
    public class HistoryAndMessagesTests
    {
        /// <summary>
        /// These flags reach the private fields and methods of the UI classes the tests drive.
        /// </summary>
        static readonly BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindowFixture window;
        /// <summary>
        /// xUnit runs the tests of one collection one after another, so these tests share the one
        /// logged-on window and server without overlapping.
        /// </summary>
        public HistoryAndMessagesTests(MainWindowFixture window) { this.window = window; }


        /// <summary>
        /// First throws when the menu has no item of that name, which fails the test there.
        /// </summary>
        static BaseItem Item(object menu, string name) => ((ButtonItem)menu).SubItems.Cast<BaseItem>().First(i => i.Name == name);

        /// <summary>
        /// The calls are counted rather than just looked for, so a call from the same number left
        /// by an earlier test does not satisfy the waits. The server's reply has the call id as its
        /// second word.
        /// </summary>
        uint RingAndHangUp(string from)
        {
            Func<int> calls = () => window.Main.Phone.Calls.Values.Count(c => c.CIDNum == from);
            int before = calls();
            var id = window.Server.Ring(from, "alice").Split(' ')[1];
            Assert.True(MainWindowFixture.WaitFor(() => calls() == before + 1));
            window.Server.Command("hangup " + id);
            Assert.True(MainWindowFixture.WaitFor(() => calls() == before));
            return uint.Parse(id);
        }

        [Fact]
        public void MissedCallsShowInTheCallHistoryAndItsMenuShowsDetailsAndCallsBack()
        {
            RingAndHangUp("5551000");
            RingAndHangUp("5552000");
            var bar = window.Part<CallHistoryBar>();
            var list = (HistoryDisplayMgr)Get(bar, "CallHistoryCtrl");
            Func<string, object> entry = number => window.UI(() => list.Entries.FirstOrDefault(e => ((HistoriedCall)Get(e, "Call")).CIDNum == number));
            Assert.True(MainWindowFixture.WaitFor(() => entry("5551000") != null && entry("5552000") != null));
            // A call that rang and was hung up without an answer is recorded as Missed.
            Assert.Equal(CallStatus.Missed, ((HistoriedCall)Get(entry("5552000"), "Call")).CallStatus);

            // the entry's menu: Details opens the call's details, Callback dials its number
            var menu = Get(bar, "contextMenu");
            // The menu's items act on the entry held in this private field, so it is set before
            // each click.
            window.UI(() => bar.GetType().GetField("currentHistoryEntry", Any).SetValue(bar, entry("5551000")));
            window.UI(() => Item(menu, "details").RaiseClick());
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Application.OpenForms.OfType<CallHistoryDetailsForm>().Any(f => f.Visible))));
            window.UI(() => Application.OpenForms.OfType<CallHistoryDetailsForm>().ToList().ForEach(f => f.Close()));
            // With every call released, the callback is the only call and can be picked out.
            window.UI(() => window.Main.Phone.Calls.Values.ToList().ForEach(c => window.Main.Phone.Release(c)));   // no other call up
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Count == 0));
            window.UI(() => Item(menu, "cmdCall").RaiseClick());
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Values.Any(c => c.Outbound && c.CIDNum == "5551000")));
            // The callback is released so later tests start with no call from this number.
            window.UI(() => window.Main.Phone.Calls.Values.Where(c => c.CIDNum == "5551000").ToList().ForEach(c => window.Main.Phone.Release(c)));
        }

        [Fact]
        public void ACallHistoryRowShowsItsNumberStatusAndDuration()
        {
            RingAndHangUp("5551100");
            var list = (HistoryDisplayMgr)Get(window.Part<CallHistoryBar>(), "CallHistoryCtrl");
            Control row = null;
            Assert.True(MainWindowFixture.WaitFor(() => (row = window.UI(() => list.Controls.OfType<CallHistoryEntryControl>()
                .FirstOrDefault(c => ((HistoriedCall)Get(c.Entry, "Call")).CIDNum == "5551100"))) != null, 30));
            foreach (var label in new[] { "numberLabel", "callStatusLabel", "startTimeLabel", "durationLabel" })
            {
                var shown = (Control)Get(row, label);
                var bounds = window.UI(() => shown.Bounds);
                // Each label must lie within the row's height and be no narrower than its
                // preferred width, so its text is not clipped.
                Assert.True(bounds.Bottom <= window.UI(() => row.Height) && bounds.Width >= window.UI(() => shown.PreferredSize.Width) && bounds.Height > 0, label + " " + bounds);
                // Brightness runs from 0 to 1. Black text on white differs by 1, and anything
                // within 0.3 of the background is taken as unreadable.
                Assert.True(window.UI(() => Math.Abs(shown.ForeColor.GetBrightness() - row.BackColor.GetBrightness())) > 0.3, label + " " + window.UI(() => shown.ForeColor));
            }
        }

        [Fact]
        public void CreateContactAndTheDetailsAddContactOpenTheContactFormWithTheCallsNumber()
        {
            RingAndHangUp("5551300");
            var bar = window.Part<CallHistoryBar>();
            var list = (HistoryDisplayMgr)Get(bar, "CallHistoryCtrl");
            object entry = null;
            Assert.True(MainWindowFixture.WaitFor(() => (entry = window.UI(() => list.Entries.FirstOrDefault(e => ((HistoriedCall)Get(e, "Call")).CIDNum == "5551300"))) != null));
            var menu = Get(bar, "contextMenu");
            ContactEditForm form = null;
            Func<bool> formShown = () => (form = window.UI(() => Application.OpenForms.OfType<ContactEditForm>().FirstOrDefault(f => f.Visible))) != null;

            // Create contact: the contact form with the number; Save adds the contact on the server
            window.UI(() => { bar.GetType().GetField("currentHistoryEntry", Any).SetValue(bar, entry); Item(menu, "createContact").RaiseClick(); });
            Assert.True(MainWindowFixture.WaitFor(formShown));
            window.UI(() =>
            {
                // The form opens already holding the call's number.
                Assert.Contains(All(form).OfType<TextBox>(), t => t.Text == "5551300");
                All(form).Single(c => c.Name == "firstNameBox").Text = "Hal";
                All(form).Single(c => c.Name == "lastNameBox").Text = "Hill";
                ((Button)All(form).Single(c => c.Name == "saveButton")).PerformClick();
            });
            // The server's contact list shows the saved name and number.
            Assert.True(MainWindowFixture.WaitFor(() => window.Server.Command("contacts alice").Contains("Hal Hill |  | 5551300"), 15), window.Server.Command("contacts alice"));
            // the panel is filtered by the new name, shown in the search box: the user clears it
            window.UI(() => All(window.Part<ContactsDisplayMgr>()).Single(c => c.Name == "SearchInput").Text = string.Empty);

            // the details window's Add Contact: the same form; once it is closed the main window takes clicks again
            window.UI(() => Item(menu, "details").RaiseClick());
            CallHistoryDetailsForm details = null;
            Assert.True(MainWindowFixture.WaitFor(() => (details = window.UI(() => Application.OpenForms.OfType<CallHistoryDetailsForm>().FirstOrDefault(f => f.Visible))) != null));
            window.UI(() => ((Button)Get(details, "_addContactButton")).PerformClick());
            Assert.True(MainWindowFixture.WaitFor(formShown));
            Assert.Contains(window.UI(() => All(form).OfType<TextBox>().ToList()), t => window.UI(() => t.Text) == "5551300");
            window.UI(() => form.Close());
            // Once the form is closed, no modal form is left and the main window is enabled again.
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => window.Main.Enabled && !Application.OpenForms.OfType<Form>().Any(f => f.Visible && f.Modal))));
        }

        [Fact]
        public void TheCallDetailsWindowShowsTheCallsTimeAndItsButtonsAndClosesWithEscape()
        {
            // This call is built in the test, not taken from the server.
            var call = new HistoriedCall("details-1") { CIDNum = "5551200" };
            var form = window.UI(() => new CallHistoryDetailsForm(call, window.Main.Phone));
            window.UI(() => form.Show());
            var close = window.UI(() => (Control)Get(form, "_closeButton"));
            var table = window.UI(() => (Control)Get(form, "_detailsTableLayoutPanel"));
            // The Close button lies wholly inside the form, and the table layout panel does not
            // cover it.
            Assert.True(window.UI(() => close.Visible && form.ClientRectangle.Contains(form.RectangleToClient(close.RectangleToScreen(close.ClientRectangle)))));
            Assert.False(window.UI(() => form.GetChildAtPoint(form.PointToClient(close.PointToScreen(new System.Drawing.Point(5, 5))), GetChildAtPointSkip.Invisible) == table));
            // As the CancelButton, Close is what Escape triggers.
            Assert.Same(close, window.UI(() => form.CancelButton));
            var time = window.UI(() => (Control)Get(form, "_callOrigination"));
            Assert.True(window.UI(() => time.Parent.ClientRectangle.Contains(time.Bounds) && ((Control)Get(form, "_transferHeadingLabel")).Visible));
            window.UI(() => form.Close());
        }

        [Fact]
        public void CallbackIsNotOfferedForAnEntryWithoutANumber()
        {
            var bar = window.Part<CallHistoryBar>();
            var menu = (ButtonItem)Get(bar, "contextMenu");
            var entry = new CallHistoryEntry(new HistoriedCall("no-number-1"));
            // The private method that fills the menu is called with an entry whose call has no
            // number.
            window.UI(() => menu.GetType().GetMethod("ShowForEntryAndPhone", Any).Invoke(menu, new object[] { entry, window.Main.Phone, true }));
            Assert.False(window.UI(() => Item(menu, "cmdCall").Visible));
            Assert.True(window.UI(() => Item(menu, "details").Visible));
        }

        [Fact]
        public void VoicemailIsDownloadedAndMarkReadAndDeleteReachTheServer()
        {
            var bar = window.Part<MessagesBar>();
            var manager = (VoicemailManager)Get(bar, "voicemailManager");
            // The count from before lets the end of the test check that the message added here is
            // gone again.
            int before = manager.GetInboundVoiceMessages().Count;
            window.Server.Command("message alice 102");
            Assert.True(MainWindowFixture.WaitFor(() => manager.GetInboundVoiceMessages().Any(m => m.CallbackNumber == "102" && !m.IsRead)));
            var left = manager.GetInboundVoiceMessages().First(m => m.CallbackNumber == "102");
            // The message arrives with the caller's name, and its audio is downloaded to a file
            // with a positive length.
            Assert.Equal("Bob Baker", left.CallerName);
            Assert.True(left.AudioFile.Exists && left.LengthMs > 0);
            Assert.True(MainWindowFixture.WaitFor(() => bar.NumMessagesTotal == manager.GetInboundVoiceMessages().Count));

            // Mark read and Delete in the message's menu are done on the server, which reports the new counts
            int unread = window.Main.Phone.NewMessagesCount;
            var menu = Get(bar, "contextMenu");
            var proxy = window.UI(() => Get(bar, "voicemailList").GetType().GetMethod("FindById", Any).Invoke(Get(bar, "voicemailList"), new object[] { left.Id }));
            // The menu acts on the voicemail set last, so it is set again before each click.
            window.UI(() => { menu.GetType().GetMethod("SetVoicemail", Any).Invoke(menu, new[] { manager, proxy }); Item(menu, "MarkRead").RaiseClick(); });
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.NewMessagesCount == unread - 1));
            window.UI(() => { menu.GetType().GetMethod("SetVoicemail", Any).Invoke(menu, new[] { manager, proxy }); Item(menu, "Delete").RaiseClick(); });
            Assert.True(MainWindowFixture.WaitFor(() => manager.GetInboundVoiceMessages().All(m => m.Id != left.Id)));
            // Deleting also removes the downloaded audio file.
            Assert.False(System.IO.File.Exists(left.AudioFile.FullName));
            Assert.Equal(before, manager.GetInboundVoiceMessages().Count);
        }

        [Fact]
        public void AHistoryRowShowsTheNameOfAContactSavedWithItsNumber()
        {
            RingAndHangUp("5554100");
            var list = (HistoryDisplayMgr)Get(window.Part<CallHistoryBar>(), "CallHistoryCtrl");
            string Caller() => window.UI(() => list.Entries.Where(e => e.Call.CIDNum == "5554100" && e.HasControl())
                .Select(e => ((LabelRenderer)Get(e.GetControl(), "callerLabel")).Text).FirstOrDefault());
            // Before any contact holds the number, the row shows "Outside caller".
            Assert.True(MainWindowFixture.WaitFor(() => Caller() == "Outside caller"));

            // the contacts change: the row takes the contact's name
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.IsInitialized == true, 30));
            var lou = new ContactParameters { FirstName = "Lou", LastName = "Lane" };
            // The number is both added to the contact and made its default.
            lou.AddPhoneNumber(lou.DefaultNumber = new ContactPhoneNumberParameters(PhoneNumberType.OfficeNumber) { PhoneNumber = "5554100" });
            window.Main.ContactsManager.AddAlworxBasedContact(lou);
            // The existing row changes to the contact's name without any new call.
            Assert.True(MainWindowFixture.WaitFor(() => Caller()?.Trim() == "Lou Lane", 40), Caller());
            Assert.True(MainWindowFixture.WaitFor(() => window.Server.Command("contacts alice").Contains("Lou Lane"), 15));
            ContactControlProxy proxy = null;
            Assert.True(MainWindowFixture.WaitFor(() => (proxy = window.Main.ContactsManager.GetFilteredList(new System.Collections.Generic.Dictionary<DisplayFilterType, bool>
                { { DisplayFilterType.Personal, true } }).FirstOrDefault(p => p.DisplayName.Trim() == "Lou Lane")) != null, 40));
            // The contact is removed so later tests do not see it. The wait covers both the server
            // and the local list.
            window.Main.ContactsManager.RemoveFensatixBasedContact(proxy.Contact);
            Assert.True(MainWindowFixture.WaitFor(() => !window.Server.Command("contacts alice").Contains("Lou Lane") && !window.Main.ContactsManager.GetFilteredList(
                new System.Collections.Generic.Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } }).Contains(proxy), 15));
        }

        [Fact]
        public void AnOutgoingHistoryRowShowsTheNameOfTheContactCalled()
        {
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.IsInitialized == true, 30));
            window.UI(() => window.Main.Phone.Calls.Values.ToList().ForEach(c => window.Main.Phone.Release(c)));   // no other call up
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Count == 0));
            window.UI(() => window.Main.Phone.Dial("5551000"));   // Dave Diaz, a saved contact
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Values.Any(c => c.Outbound && c.CIDNum == "5551000")));
            window.UI(() => window.Main.Phone.Calls.Values.Where(c => c.CIDNum == "5551000").ToList().ForEach(c => window.Main.Phone.Release(c)));
            var list = (HistoryDisplayMgr)Get(window.Part<CallHistoryBar>(), "CallHistoryCtrl");
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => list.Entries.Any(e => e.Call.OutBound && e.Call.CIDNum == "5551000" && e.HasControl()
                && ((LabelRenderer)Get(e.GetControl(), "callerLabel")).Text.Trim() == "Dave Diaz")), 30));

            // the search box, in its Name mode, finds the row by that name
            var search = window.UI(() => All(window.Part<CallHistoryBar>()).Single(c => c.Name == "SearchInput"));
            // The filter is set and cleared in one UI call, so it never stays on for other tests.
            // The result is read while the filter applies.
            Assert.True(window.UI(() =>
            {
                search.Text = "Dave";
                bool found = list.Controls.OfType<CallHistoryEntryControl>().Any(c => c.Entry.Call.OutBound && c.Entry.Call.CIDNum == "5551000");
                search.Text = string.Empty;
                return found;
            }));
        }

        [Fact]
        public void EachSortOrderOfTheSearchBarsMenuOrdersTheRowsAndMostRecentlyModifiedGoesBackToTimeOrder()
        {
            RingAndHangUp("102");
            // Two calls with known names give the alphabetical orders something to compare.
            RingAndHangUp("103");   // Carol Cole after Bob Baker
            var bar = window.Part<CallHistoryBar>();
            var list = (HistoryDisplayMgr)Get(bar, "CallHistoryCtrl");
            var sorts = ((ButtonItem)Get(Get(bar, "ctrlChangeSearch"), "DisplayOrderMenu")).SubItems.Cast<BaseItem>().ToList();
            Func<DisplayOrder, BaseItem> item = order => sorts.Single(i => (DisplayOrder)i.Tag == order);
            Func<CallHistoryEntryControl[]> rows = () => window.UI(() => list.Controls.OfType<CallHistoryEntryControl>().OrderBy(c => c.Top).ToArray());
            Assert.True(MainWindowFixture.WaitFor(() => rows().Count(r => r.Entry.Call.CIDNum == "102" || r.Entry.Call.CIDNum == "103") >= 2));
            // In this bar, DisplayOrder.Personal is the time order, newest call first, as the loop
            // below checks.
            Assert.True(window.UI(() => item(DisplayOrder.Personal).Visible));

            // Personal follows each alphabetical order to show that choosing it again restores the
            // time order.
            foreach (var order in new[] { DisplayOrder.SortedAlpha, DisplayOrder.Personal, DisplayOrder.CompanySortedAlphaPersonsSortedAlpha, DisplayOrder.Personal })
            {
                window.UI(() => item(order).RaiseClick());
                if (order == DisplayOrder.Personal)
                {
                    var times = rows().Select(r => r.Entry.Call.CallStartTime).ToList();
                    Assert.Equal(times.OrderByDescending(t => t), times);
                }
                else
                {
                    var names = window.UI(() => rows().Select(r => ((LabelRenderer)Get(r, "callerLabel")).Text).ToList());
                    // The names must already be in current-culture, case-ignoring order.
                    Assert.Equal(names.OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase), names);
                }
            }
        }

        [Fact]
        public void AnEmergencyAlertShowsTheAlertFormAndAReminderReachesThePhone()
        {
            window.Server.Command("alert alice 102");
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Application.OpenForms.OfType<AlertForm>().Any(f => f.Visible))));
            var form = window.UI(() => Application.OpenForms.OfType<AlertForm>().First());
            Assert.Contains("Desk 102", window.UI(() => ((Label)Get(form, "_labelLocation")).Text));
            window.UI(() => form.Hide());

            // the notification area's Alerts item shows it again
            var alerts = (MenuItem)((System.Collections.IDictionary)Get(Get(window.Main, "systemIcon"), "menuOptions"))[CATSOperation.Alerts];
            Assert.True(alerts.Visible);
            window.UI(() => alerts.PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => form.Visible)));
            window.UI(() => form.Hide());

            // The handler runs on another thread, so it signals an event that the test then waits
            // on for up to ten seconds.
            var reminded = new ManualResetEvent(false);
            ReminderEvent.ParkReminderEventHandler handler = (sender, e) => reminded.Set();
            window.Main.Phone.ParkReminderUpdate += handler;
            window.Server.Command("remind alice");
            Assert.True(reminded.WaitOne(TimeSpan.FromSeconds(10)));
            window.Main.Phone.ParkReminderUpdate -= handler;
        }

        /// <summary>A voicemail of the user (the server keeps some from the start) and its entry in the messages bar.</summary>
        InboundVoicemailControlProxy AVoicemail(MessagesBar bar, out InboundVoicemail voicemail)
        {
            var manager = (VoicemailManager)Get(bar, "voicemailManager");
            var list = Get(bar, "voicemailList");
            InboundVoicemail first = null;
            InboundVoicemailControlProxy proxy = null;
            Assert.True(MainWindowFixture.WaitFor(() => (first = manager.GetInboundVoiceMessages().FirstOrDefault()) != null &&
                (proxy = window.UI(() => (InboundVoicemailControlProxy)list.GetType().GetMethod("FindById", Any).Invoke(list, new object[] { first.Id }))) != null, 30));
            voicemail = first;
            return proxy;
        }

        [Fact]
        public void AVoicemailsMenuShowsMarkReadOrNewAndDelete()
        {
            var bar = window.Part<MessagesBar>();
            var proxy = AVoicemail(bar, out var voicemail);
            var menu = (ButtonItem)Get(bar, "contextMenu");
            window.UI(() => menu.GetType().GetMethod("SetVoicemail", Any).Invoke(menu, new[] { Get(bar, "voicemailManager"), proxy }));
            // Exactly two items are visible, in this order: Mark new or Mark read depending on
            // whether the message is read, then Delete.
            Assert.Equal(new[] { voicemail.IsRead ? "MarkNew" : "MarkRead", "Delete" },
                window.UI(() => menu.SubItems.Cast<BaseItem>().Where(i => i.Visible).Select(i => i.Name).ToArray()));
        }

        [Fact]
        public void PlayOnADeskPhoneLeavesTheVoicemailsButtonToBePressedAgain()
        {
            var proxy = AVoicemail(window.Part<MessagesBar>(), out _);
            window.UI(() => proxy.GetType().GetMethod("TogglePlayback", Any).Invoke(proxy, null));   // its play button
            // On a desk phone, play leaves the state Stopped, so the button can be pressed again.
            Assert.Equal(VoicemailControlProxy.VmPlaybackState.Stopped, window.UI(() => proxy.CurrentPlaybackState));
        }

        [Fact]
        public void EmergencyAlertsToAnAlertFormShowingPlayTheirSoundInOneLoop()
        {
            var form = (AlertForm)Get(window.Main, "alertForm");
            window.Server.Command("alert alice 103");
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => form.Visible)));
            Thread.Sleep(1000);   // shown and activated
            window.UI(() => ((Button)Get(form, "_btnAckAlert")).PerformClick());   // acknowledged: the form shows no alert and is silent
            // The form's private player is given a stream that records which threads read it.
            var sound = new ReadersStream(((System.IO.MemoryStream)Fensatix.Interact.SoundResources.intercom_ring_ogg_8000_5).ToArray());
            window.UI(() => form.GetType().GetField("_soundPlayer", Any).SetValue(form, new System.Media.SoundPlayer(sound)));

            // Two alerts come in quick succession while the form is showing; only one sound loop
            // may run.
            window.Server.Command("alert alice 103");
            window.Server.Command("alert alice 102");
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => ((Label)Get(form, "_labelLocation")).Text.Contains("Desk 102"))));
            // This wait is longer than the 2000 ms a first read holds for a second reader, so a
            // second loop would have read by now.
            Thread.Sleep(2500);
            Assert.Single(sound.Readers);
            window.UI(() => ((Button)Get(form, "_btnAckAlert")).PerformClick());
            window.UI(() => form.Hide());
        }

        [Fact]
        public void AnAcknowledgedAlertIsLeftToBeDismissed()
        {
            var form = (AlertForm)Get(window.Main, "alertForm");
            var acknowledge = (Button)Get(form, "_btnAckAlert");
            var dismiss = (Button)Get(form, "_btndismissAlert");
            Func<string> location = () => window.UI(() => ((Label)Get(form, "_labelLocation")).Text);
            window.Server.Command("alert alice 102");
            Assert.True(MainWindowFixture.WaitFor(() => location().Contains("Desk 102") && window.UI(() => acknowledge.Enabled && dismiss.Enabled)));
            window.UI(() => acknowledge.PerformClick());   // silenced: Dismiss Alert is still there to clear it
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => !acknowledge.Enabled && dismiss.Enabled)));
            window.UI(() => dismiss.PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => location() == "" && window.UI(() => !form.Visible)));
        }

        [Fact]
        public void DismissAlertHidesTheFormTheTraysAlertsItemShowsAndTheNextAlertShowsItWithItsSound()
        {
            var form = (AlertForm)Get(window.Main, "alertForm");
            var dismiss = (Button)Get(form, "_btndismissAlert");
            var alerts = (MenuItem)((System.Collections.IDictionary)Get(Get(window.Main, "systemIcon"), "menuOptions"))[CATSOperation.Alerts];
            window.UI(() => alerts.PerformClick());   // the form, whether it shows an alert or none
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => form.Visible)));
            window.UI(() => dismiss.PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => !form.Visible)));

            window.Server.Command("alert alice 102");
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => form.Visible && (bool)Get(form, "_bAlertSoundLooping"))));
            window.UI(() => dismiss.PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => !form.Visible && !(bool)Get(form, "_bAlertSoundLooping"))));
        }

        /// <summary>A sound that tells which threads read it; its first read waits a while for a second loop to read it too.</summary>
        class ReadersStream : System.IO.MemoryStream
        {
            /// <summary>
            /// Reads may come from several threads at once; the keys are managed thread ids.
            /// </summary>
            public readonly System.Collections.Concurrent.ConcurrentDictionary<int, bool> Readers = new System.Collections.Concurrent.ConcurrentDictionary<int, bool>();
            readonly ManualResetEvent second = new ManualResetEvent(false);
            public ReadersStream(byte[] wave) : base(wave) { }
            public override int Read(byte[] buffer, int offset, int count)
            {
                Readers[Thread.CurrentThread.ManagedThreadId] = true;
                // The first read, at position 0, holds up to 2 s for another thread. A read from
                // any second thread releases it, and Readers then has 2 entries. With a single
                // loop the count stays 1 once the wait runs out.
                if (Readers.Count > 1) second.Set(); else if (Position == 0) second.WaitOne(2000);
                return base.Read(buffer, offset, count);
            }
        }

        [Fact]
        public void NewVoicemailShowsReadablyInTheNotificationWindowWithAndWithoutACall()
        {
            var lite = (LiteCallDisplayMgr)Get(window.Main, "LiteWindow");
            var bar = (Control)Get(lite, "m_TopBar");
            var text = (Button)Get(lite, "m_NotificationClose");
            window.Server.Command("message alice 103");
            window.Server.Command("message alice 104");
            // Two messages make the text speak of "voicemails" in the plural.
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => text.Text.Contains("voicemails") && lite.Visible)));
            Assert.True(window.UI(() => text.Width) > 100);
            Assert.True(window.UI(() =>   // the count is drawn on the bar, dark on its light face
            {
                using (var face = new System.Drawing.Bitmap(text.Width, text.Height))
                {
                    text.DrawToBitmap(face, new System.Drawing.Rectangle(0, 0, face.Width, face.Height));
                    // Pixel index i maps to x = i % width and y = i / width; with width 120, i =
                    // 245 is (5, 2). One pixel darker than 0.5 is enough.
                    return Enumerable.Range(0, face.Width * face.Height).Any(i => face.GetPixel(i % face.Width, i / face.Width).GetBrightness() < 0.5f);
                }
            }));

            // a ringing call shows above the bar, which keeps the call entry's width
            window.Server.Ring("5553000", "alice");
            // A non-empty DisplayedCalls means the ringing call is shown.
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => ((System.Collections.IDictionary)Get(lite, "DisplayedCalls")).Count > 0)));
            var entry = window.UI(() => bar.Parent.Controls.Cast<Control>().First(c => c != bar));
            // The bar sits below the call entry, is at least as wide, and still shows the
            // voicemail text.
            Assert.True(window.UI(() => bar.Top >= entry.Bottom && bar.Width >= entry.Width && text.Text.Contains("voicemails")));
            // Each line of the server's call list starts with the call id.
            foreach (var line in window.Server.Command("calls").Split('\n').Where(l => l.Contains("5553000")))
                window.Server.Command("hangup " + line.Split(' ')[0]);
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Values.All(c => c.CIDNum != "5553000")));
        }

        [Fact]
        public void AReminderOfAParkedCallShowsInTheCurrentCallsBar()
        {
            window.Server.Ring("5558001", "alice");
            Call call = null;
            Assert.True(MainWindowFixture.WaitFor(() => (call = window.Main.Phone.Calls.Values.FirstOrDefault(c => c.CIDNum == "5558001")) != null));
            window.UI(() => window.Main.Phone.Answer(call));
            Assert.True(MainWindowFixture.WaitFor(() => call.State.EffectiveState == CallState.State.STATE_CONNECTED, 5));
            Thread.Sleep(300);
            window.UI(() =>
            {
                var entry = window.Main.Controls.Cast<Control>().SelectMany(All).OfType<CallEntryControl>().First(k => k.Call == call);
                var park = entry.Controls.OfType<ButtonX>().First(b => b.Visible && b.Text == "Park");
                // Control.OnClick is protected, so it is reached through reflection to raise the
                // Park button's Click.
                typeof(Control).GetMethod("OnClick", Any).Invoke(park, new object[] { EventArgs.Empty });
            });
            Assert.True(MainWindowFixture.WaitFor(() => window.Server.Command("parked").Contains("5558001")));

            var converter = ((CurrentCallsBar)window.Part<CurrentCallsBar>()).ParkToCurrentConverter;
            var shown = (System.Collections.IDictionary)Get(converter, "notifications");
            // The dictionary is read under the converter's notificationsLock. A reminder shows as
            // a key starting with "reminder:".
            Func<bool> reminding = () => { lock (Get(converter, "notificationsLock")) return shown.Keys.Cast<string>().Any(k => k.StartsWith("reminder:")); };
            window.Server.Command("remind alice");
            Assert.True(MainWindowFixture.WaitFor(reminding));
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => All(window.Part<CurrentCallsBar>()).OfType<CallEntryControl>()
                .Any(k => k.Visible && ((CallImpl)k.Call).IsParkedCallNotification && k.Call.CIDNum == "5558001"))));

            // retrieved from the parked calls bar and ended, the call reminds no more
            Control retrieve = null;
            Assert.True(MainWindowFixture.WaitFor(() => (retrieve = window.UI(() => All(window.Part<ParkedCallsBar>()).OfType<ButtonX>().FirstOrDefault(b => b.Name == "retrieveButton"))) != null));
            window.UI(() => typeof(Control).GetMethod("OnClick", Any).Invoke(retrieve, new object[] { EventArgs.Empty }));
            Assert.True(MainWindowFixture.WaitFor(() => !window.Server.Command("parked").Contains("5558001")));
            // Only lines starting with a digit are calls; any other line is skipped.
            foreach (var line in window.Server.Command("calls").Split('\n').Where(l => l.Length > 0 && char.IsDigit(l[0])))
                window.Server.Command("hangup " + line.Split(' ')[0]);
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Values.All(c => c.CIDNum != "5558001")));
            // A reminder sent after the call is retrieved and ended must leave no reminder entry.
            window.Server.Command("remind alice");
            Assert.True(MainWindowFixture.WaitFor(() => !reminding()));
        }

        /// <summary>
        /// This returns the control itself followed by every descendant, depth first.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> All(Control c) =>
            new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));
    }
}
