using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Xunit;
using static Interact.Tests.MainWindowFixture;
using StatusBar = Fensatix.Interact.UI.StatusBar;

namespace Interact.Tests
{
    /// <summary>The user's own state, the queues, the other users' BLF and the outside lines, from the main window.</summary>
    [Collection("RpcPort")]
    public class StatusQueuesAndLinesTests
    {
        readonly MainWindowFixture window;
        public StatusQueuesAndLinesTests(MainWindowFixture window) { this.window = window; }

        T Find<T>(string name) where T : Control => window.UI(() => All(window.Part<StatusBar>()).OfType<T>().Single(c => c.Name == name));
        void Click(Control c) => window.UI(() => c.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty }));
        string ServerUser() => window.Server.Command("users").Split('\n').First(l => l.StartsWith("alice"));

        /// <summary>Clicks an item of a queue's entry in the queues bar's drop-down.</summary>
        void QueueMenu(string queue, string item) => window.UI(() =>
            Find<ButtonX>("_QueueButton").SubItems.Cast<BaseItem>().First(q => q.Text.Contains(queue))
                .SubItems.Cast<BaseItem>().First(i => i.Text == item).RaiseClick());

        [Fact]
        public void TheDoNotDisturbButtonSetsItOnTheServerAndShowsWhatComesBack()
        {
            var dnd = Find<CheckedDNDButtonX>("_DndButton");
            Click(dnd);
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => dnd.Checked), 5));
            Assert.Contains(" DND ", ServerUser());

            Click(dnd);
            Assert.True(MainWindowFixture.WaitFor(() => !window.UI(() => dnd.Checked), 5));
            Assert.DoesNotContain(" DND ", ServerUser());
        }

        [Fact]
        public void TheMuteButtonMutesThePhoneOnTheServerAndItsCallReadsIt()
        {
            window.Server.Ring("5552100", "alice");
            Fensatix.Interact.Phone.Call call = null;
            Assert.True(MainWindowFixture.WaitFor(() => (call = window.Main.Phone.Calls.Values.FirstOrDefault(c => c.CIDNum == "5552100")) != null, 5));
            window.UI(() => window.Main.Phone.Answer(call));
            var mute = Find<CheckedDNDButtonX>("_MuteButton");
            Click(mute);
            Assert.True(MainWindowFixture.WaitFor(() => ServerUser().Contains(" muted ") && call.Mute && window.UI(() => mute.Checked), 5));

            Click(mute);
            Assert.True(MainWindowFixture.WaitFor(() => !ServerUser().Contains(" muted ") && !call.Mute && !window.UI(() => mute.Checked), 5));

            // muted and unmuted on the phone's side: the button follows the call
            var pbx = Get(window.Server, "pbx");
            foreach (bool on in new[] { true, false })
            {
                lock (Get(pbx, "Lock")) pbx.GetType().GetMethod("Mute").Invoke(pbx, new[] { pbx.GetType().GetMethod("FindUser").Invoke(pbx, new object[] { "alice" }), on });
                Assert.True(MainWindowFixture.WaitFor(() => call.Mute == on && window.UI(() => mute.Checked) == on, 5));
            }
            window.Server.Command("hangup " + call.CallId);
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Values.All(c => c.CIDNum != "5552100"), 5));
        }

        [Fact]
        public void LoggingInToAQueueFromItsMenuTakesTheCallWaitingThere()
        {
            var support = QueueManager.Instance.VisibleQueues.Single(q => q.DisplayName == "Support");
            window.Server.Ring("5553000", "601");
            Assert.True(MainWindowFixture.WaitFor(() => support.HasPendingCall, 5));

            QueueMenu("Support", "Log in");
            Assert.True(MainWindowFixture.WaitFor(() => support.LoggedIn && support.NumAgentsLoggedIn == 1, 5));
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Values.Any(c => c.CIDNum == "5553000"), 5));
            Assert.True(MainWindowFixture.WaitFor(() => !support.HasPendingCall, 5));

            window.Server.Command("hangup " + window.Main.Phone.Calls.Values.First(c => c.CIDNum == "5553000").CallId);
            QueueMenu("Support", "Log out");
            Assert.True(MainWindowFixture.WaitFor(() => !support.LoggedIn, 5));
            Assert.Contains("Support: agents alice,bob,carol, logged in , waiting 0", window.Server.Command("queues"));
        }

        [Fact]
        public void ABusyReasonTheServerRefusesLeavesTheListAtTheServersReason()
        {
            // not logged in to any queue: the server refuses the reason and its agent node keeps none
            var reasons = Find<ComboBox>("_BusyReasonList");
            window.UI(() => reasons.SelectedIndex = 1);
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => reasons.SelectedIndex) == 0, 5));
            Assert.Equal(0, QueueManager.Instance.CurrentBusyReason);
        }

        [Fact]
        public void LoggingOutOfTheQueuesEndsTheBusyReason()
        {
            // the drop-down's item follows the queues' BLF: clicked once it reads so
            void Acd(string text)
            {
                BaseItem item = null;
                Assert.True(MainWindowFixture.WaitFor(() => (item = window.UI(() => Find<ButtonX>("_QueueButton").SubItems.Cast<BaseItem>().FirstOrDefault(i => i.Text == text))) != null, 5));
                window.UI(() => item.RaiseClick());
            }
            var reasons = Find<ComboBox>("_BusyReasonList");
            Acd(StatusBarResources.AcdLogin);
            Assert.True(MainWindowFixture.WaitFor(() => ServerUser().Contains(" acd on "), 5));
            window.UI(() => reasons.SelectedIndex = 2);
            Assert.True(MainWindowFixture.WaitFor(() => ServerUser().Contains(" busy Lunch ") && QueueManager.Instance.CurrentBusyReason == 7, 5));

            Acd(StatusBarResources.AcdLogout);
            Assert.True(MainWindowFixture.WaitFor(() => ServerUser().Contains(" acd off busy none "), 5), ServerUser());
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => reasons.SelectedIndex) == 0 && QueueManager.Instance.CurrentBusyReason == 0, 5));
        }

        [Fact]
        public void LoggingOutOfTheLastQueueEndsTheBusyReason()
        {
            var sales = QueueManager.Instance.VisibleQueues.Single(q => q.DisplayName == "Sales");
            var reasons = Find<ComboBox>("_BusyReasonList");
            QueueMenu("Sales", "Log in");
            Assert.True(MainWindowFixture.WaitFor(() => sales.LoggedIn, 5));
            window.UI(() => reasons.SelectedIndex = 2);
            Assert.True(MainWindowFixture.WaitFor(() => ServerUser().Contains(" busy Lunch "), 5));

            QueueMenu("Sales", "Log out");   // its only queue
            Assert.True(MainWindowFixture.WaitFor(() => !sales.LoggedIn && ServerUser().Contains(" busy none "), 5), ServerUser());
        }

        [Fact]
        public void ABusyReasonIsRefusedOnceEachQueueIsLeftFromItsMenu()
        {
            var queues = QueueManager.Instance.VisibleQueues;
            var reasons = Find<ComboBox>("_BusyReasonList");
            BaseItem all = null;
            Assert.True(MainWindowFixture.WaitFor(() => (all = window.UI(() => Find<ButtonX>("_QueueButton").SubItems.Cast<BaseItem>().FirstOrDefault(i => i.Text == StatusBarResources.AcdLogin))) != null, 5));
            window.UI(() => all.RaiseClick());
            Assert.True(MainWindowFixture.WaitFor(() => queues.All(q => q.LoggedIn), 5));
            QueueMenu("Sales", "Log out");
            QueueMenu("Support", "Log out");
            Assert.True(MainWindowFixture.WaitFor(() => queues.All(q => !q.LoggedIn), 5));

            // in no queue: Lunch is refused, and a log-in to a queue after it finds her available
            window.UI(() => reasons.SelectedIndex = 2);
            QueueMenu("Sales", "Log in");
            Assert.True(MainWindowFixture.WaitFor(() => queues.Single(q => q.DisplayName == "Sales").LoggedIn, 5));
            Assert.Contains(" busy none ", ServerUser());
            QueueMenu("Sales", "Log out");
            Assert.True(MainWindowFixture.WaitFor(() => queues.All(q => !q.LoggedIn), 5));
        }

        [Fact]
        public void TheQueuesAgentListNamesTheBusyReasonTheBarNames()
        {
            var support = QueueManager.Instance.VisibleQueues.Single(q => q.DisplayName == "Support");
            var reasons = Find<ComboBox>("_BusyReasonList");
            QueueMenu("Support", "Log in");
            Assert.True(MainWindowFixture.WaitFor(() => support.LoggedIn, 5));
            window.UI(() => reasons.SelectedIndex = 2);
            Assert.True(MainWindowFixture.WaitFor(() => ServerUser().Contains(" busy Lunch "), 5));
            window.Server.Ring("5553400", "601");   // waits: the queue's list of agents shows
            ListViewItem Alice() => window.UI(() => All(window.Part<StatusBar>()).OfType<AgentList>().SelectMany(l => l.Items.Cast<ListViewItem>()).FirstOrDefault(i => i.Text == "Alice"));
            Assert.True(MainWindowFixture.WaitFor(() => Alice()?.SubItems[2].Text == "Lunch" && window.UI(() => reasons.Text) == "Lunch", 10), Alice()?.SubItems[1].Text);

            window.UI(() => reasons.SelectedIndex = 0);   // available: the call comes to her
            Fensatix.Interact.Phone.Call call = null;
            Assert.True(MainWindowFixture.WaitFor(() => (call = window.Main.Phone.Calls.Values.FirstOrDefault(c => c.CIDNum == "5553400")) != null, 5));
            window.Server.Command("hangup " + call.CallId);
            QueueMenu("Support", "Log out");
            Assert.True(MainWindowFixture.WaitFor(() => !support.LoggedIn, 30));
        }

        [Fact]
        public void OtherUsersTilesShowRingingAndBusyAsTheServerChangesTheirPhones()
        {
            var system = new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.System, true } };
            ContactControlProxy Proxy(string extension) => window.UI(() => window.Main.ContactsManager?.GetFilteredList(system).SingleOrDefault(p => p.DefaultNumber?.PhoneNumber == extension));
            Assert.True(MainWindowFixture.WaitFor(() => Proxy("102") != null && Proxy("103") != null, 30));
            UserState Tile(string extension) => window.UI(() => Proxy(extension).State);
            window.Server.Command("phone bob ring");
            window.Server.Command("phone carol busy");
            Assert.True(MainWindowFixture.WaitFor(() => Tile("102") == UserState.Ringing && Tile("103") == UserState.Talking, 5));
            UserContactControl bob = null;   // the list shows the tiles once the contacts are loaded
            Assert.True(MainWindowFixture.WaitFor(() => (bob = window.UI(() => All(window.Main).OfType<UserContactControl>().FirstOrDefault(t => t.ContactControlProxy?.DefaultNumber?.PhoneNumber == "102"))) != null, 30));
            var shown = new HashSet<System.Drawing.Color>();
            Assert.True(MainWindowFixture.WaitFor(() => { shown.Add(window.UI(() => bob.BackColor)); return shown.Count > 1; }, 3));   // the ringing tile flashes

            window.Server.Command("phone bob idle");
            window.Server.Command("phone carol idle");
            Assert.True(MainWindowFixture.WaitFor(() => Tile("102") == UserState.IdleUser && Tile("103") == UserState.IdleUser, 5));
        }

        [Fact]
        public void TheQueuesBarPoppedOutWhileAutoHiddenLeavesTheWindowsCaption()
        {
            var bar = window.Part<StatusBar>();
            string caption = window.UI(() => window.Main.Text);

            window.UI(() =>
            {
                bar.AutoHide = true;
                bar.AutoHideVisible = false;
                bar.AutoHideVisible = true;
            });
            string popped = window.UI(() => window.Main.Text);
            window.UI(() => { bar.AutoHide = false; bar.Visible = true; });

            Assert.Equal(caption, popped);
        }

        [Fact]
        public void ACallWaitingInAQueueWithNoAgentRaisesItsAlarmInTheQueuesBarUntilItEnds()
        {
            var sales = QueueManager.Instance.VisibleQueues.Single(q => q.DisplayName == "Sales");
            var bar = window.Part<StatusBar>();
            var display = window.UI(() => All(bar).OfType<StatusDisplay>().Single());
            window.Server.Ring("5556000", "600");
            Assert.True(MainWindowFixture.WaitFor(() => sales.ActiveAlarm && window.UI(() => display.Alert) == StatusDisplay.AlertType.Red, 5));
            Assert.Same(BrandingSupport.WarningIcon, window.UI(() => bar.Icon));

            string waiting = window.Server.Command("calls").Split('\n').First(l => l.Contains(" 5556000 ")).Split(' ')[0];
            window.Server.Command("hangup " + waiting);
            Assert.True(MainWindowFixture.WaitFor(() => !sales.ActiveAlarm && window.UI(() => display.Alert) == StatusDisplay.AlertType.None, 5));
            Assert.Same(BrandingSupport.MainIcon, window.UI(() => bar.Icon));
        }

        [Fact]
        public void SilenceAndDismissInAQueuesMenuEndTheAlarmAndKeepItsWaitingCall()
        {
            Func<QueueManagementInfo> sales = () => QueueManager.Instance.VisibleQueues.Single(q => q.DisplayName == "Sales");
            Func<QueueManagementInfo> support = () => QueueManager.Instance.VisibleQueues.Single(q => q.DisplayName == "Support");
            var bar = window.Part<StatusBar>();
            var display = window.UI(() => All(bar).OfType<StatusDisplay>().Single());
            window.Server.Command("agent bob in 600");   // an agent with no phone connected: the call waits
            Assert.True(MainWindowFixture.WaitFor(() => sales().NumAgentsLoggedIn == 1, 5));
            window.Server.Ring("5556100", "600");
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => display.Alert) == StatusDisplay.AlertType.Red, 5));
            var menu = (Singletons.QueueContextMenu)Get(display, "_contextMenuStrip");
            foreach (var command in new[] { Singletons.QueueContextMenu.SilenceCommandName, Singletons.QueueContextMenu.DismissCommandName })
            {
                window.UI(() =>
                {
                    menu.SetQueueInfo(sales());
                    menu.MenuItems.Cast<MenuItem>().Single(i => command.Equals(i.Tag)).PerformClick();
                });
                Assert.Equal(StatusDisplay.AlertType.Yellow, window.UI(() => display.Alert));   // a call still waits, unalarmed
                Assert.True(sales().HasPendingCall && !sales().ActiveAlarm && sales().NumAgentsLoggedIn == 1);
                Assert.Same(BrandingSupport.MainIcon, window.UI(() => bar.Icon));
            }
            // the agents' next updates keep the counts
            window.Server.Command("agent carol in 601");
            Assert.True(MainWindowFixture.WaitFor(() => support().NumAgentsLoggedIn == 1 && sales().NumAgentsLoggedIn == 1, 5));
            window.Server.Command("agent carol out 601");
            window.Server.Command("agent bob out 600");

            window.Server.Command("hangup " + window.Server.Command("calls").Split('\n').First(l => l.Contains(" 5556100 ")).Split(' ')[0]);
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => display.Alert) == StatusDisplay.AlertType.None, 5));
        }

        [Fact]
        public void AnswerFromQueueInAQueuesMenuTakesItsLongestWaitingCall()
        {
            var sales = QueueManager.Instance.VisibleQueues.Single(q => q.DisplayName == "Sales");
            window.Server.Ring("5557000", "600");
            Assert.True(MainWindowFixture.WaitFor(() => sales.HasPendingCall, 5));

            var display = window.UI(() => All(window.Part<StatusBar>()).OfType<StatusDisplay>().Single());
            var menu = (ContextMenu)Get(display, "_contextMenuStrip");
            window.UI(() =>
            {
                ((Singletons.QueueContextMenu)menu).SetQueueInfo(sales);
                menu.MenuItems.Cast<MenuItem>().Single(i => i.Text == UIStrings.Context_AnswerQueue).PerformClick();
            });
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Application.OpenForms.OfType<Form>().Any(f => f.Visible && f.GetType().Name == "MessageBoxForm")), 5));
            window.UI(() => Application.OpenForms.OfType<Form>().Single(f => f.Visible && f.GetType().Name == "MessageBoxForm").Close());
            Assert.True(MainWindowFixture.WaitFor(() => window.Server.Command("calls").Contains("(outside) Connected from 101"), 5));

            // the caller's own leg: the client may still show the agent's call under the queue's number
            window.Server.Command("hangup " + window.Server.Command("calls").Split('\n').Last(l => l.Contains("(outside) Connected from 101")).Split(' ')[0]);
            Assert.True(MainWindowFixture.WaitFor(() => !window.Main.Phone.Calls.Values.Any(c => c.CIDNum == "5557000"), 5));
        }

        [Fact]
        public void ACallOutOnAnOutsideLineShowsTheLineInUse()
        {
            var buttons = window.UI(() => All(window.Part<OutsideLinesBar>()).OfType<LineButton>().ToList());
            Assert.Equal(2, buttons.Count);
            Assert.True(window.UI(() => buttons.All(b => b.Bottom <= b.Parent.Height) && !buttons[0].Bounds.IntersectsWith(buttons[1].Bounds)));
            int InUse() => window.UI(() => buttons.Count(b => b.IsInUse && b.Checked));
            int before = InUse();

            window.Main.Phone.Dial("5554000");
            Assert.True(MainWindowFixture.WaitFor(() => InUse() == before + 1, 10));
            // the phone system reports the line in use again with each change it reports
            int reports = 0;
            BLFLineEventHandler counted = (sender, e) => reports++;
            Fensatix.Interact.Program.LineStateData.OutsideLinesUpdate += counted;
            bool stayed = true;
            foreach (string change in new[] { "ring", "idle" })
            {
                int seen = reports;
                window.Server.Command("phone bob " + change);
                stayed &= MainWindowFixture.WaitFor(() => reports > seen, 10) && !MainWindowFixture.WaitFor(() => InUse() != before + 1, 1);
            }
            Fensatix.Interact.Program.LineStateData.OutsideLinesUpdate -= counted;
            Assert.True(stayed);

            window.Server.Command("hangup " + window.Main.Phone.Calls.Values.First(c => c.CIDNum == "5554000").CallId);
            Assert.True(MainWindowFixture.WaitFor(() => InUse() == before, 10));
        }
    }
}
