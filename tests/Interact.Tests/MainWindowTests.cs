using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Xunit;

namespace Interact.Tests
{
    /// <summary>The Pro main window after a logon, begun behind the licence check (the stand-in refuses every licence).</summary>
    [Collection("RpcPort")]
    public class MainWindowTests
    {
        readonly MainWindowFixture window;
        public MainWindowTests(MainWindowFixture window) { this.window = window; }

        /// <summary>
        /// The call display sits two levels under the bar. Single needs exactly one there, and each
        /// of its child controls counts as one call entry.
        /// </summary>
        static int CallEntries(Control bar) =>
            bar.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<FrameworkCallDisplayMgr>().Single().Controls.Count;

        [Fact]
        public void ThePhoneConnectsAndTheMainWindowShowsItsBarsWithIt()
        {
            var main = window.Main;

            // a presence set through the server comes back as the phone's state
            Assert.True(main.Phone.SetPresenceState(1));
            // The presence comes back on the phone's thread, hence the wait.
            Assert.True(MainWindowFixture.WaitFor(() => main.Phone.CurrentPresence == 1, 5));

            // dialling seizes a line and sends the digits on it: a call to the number dialled
            var rang = new ManualResetEvent(false);
            // One handler serves both the dialled and the rung call. It is held in a variable so
            // it can be removed below.
            NewCallHandler newCall = (sender, call) => rang.Set();
            main.Phone.NewCall += newCall;
            main.Phone.Dial("5551234");
            Assert.True(rang.WaitOne(TimeSpan.FromSeconds(10)));
            // The event alone does not say which call it was: the dialled number identifies it.
            Assert.True(MainWindowFixture.WaitFor(() => main.Phone.Calls.Values.Any(c => c.CIDNum == "5551234"), 5));

            // a call from outside rings the user's phone: the phone announces it and the current calls bar shows its calls
            rang.Reset();
            window.Server.Ring("5551000", "alice");
            Assert.True(rang.WaitOne(TimeSpan.FromSeconds(10)));
            // The bar gets half a second to add the rung call. The count is read once, without
            // polling.
            Thread.Sleep(500);
            // Removed so the shared phone carries no handler into later tests.
            main.Phone.NewCall -= newCall;
            int shown = window.UI(() => CallEntries(window.Part<CurrentCallsBar>()));
            int calls = main.Phone.Calls.Count;

            Assert.Same(main.Phone, main.DialpadBar.Phone);
            Assert.Same(main.Phone, window.Part<CurrentCallsBar>().Phone);
            Assert.NotNull(window.Part<MessagesBar>());
            Assert.Same(main.ContactsManager, window.Part<ContactsDisplayMgr>().ContactMgr);
            Assert.Contains(QueueManager.Instance.VisibleQueues, q => q.DisplayName.StartsWith("Sales"));
            Assert.True(calls > 0);
            // At least one entry is shown, and no more than one per call the phone holds.
            Assert.InRange(shown, 1, calls);
        }
    }
}
