extern alias pbx;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fensatix.Interact.UI;
using Xunit;

namespace Interact.Tests
{
    /// <summary>
    /// Call control from the main window, begun behind the licence check: the dialpad's keys and call button, the
    /// current calls bar's entries and the new-call notification, against the phone-system stand-in's calls.
    /// </summary>
    [Collection("RpcPort")]
    public class CallControlTests
    {
        readonly MainWindowFixture window;
        /// <summary>
        /// xUnit builds a new instance for each test, so this constructor runs before every test;
        /// the window fixture is shared, so whatever an earlier test left behind is still there.
        /// </summary>
        public CallControlTests(MainWindowFixture window)
        {
            this.window = window;
            // each test begins with no call of the user's left by an earlier one
            foreach (string line in Server("calls").Split('\n').Where(l => l.Contains(" alice ")))
                Server("hangup " + line.Split(' ')[0]);
            // Hangups reach the client asynchronously, so this waits until both the phone's own
            // call list and the bar's entries are empty.
            MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Count == 0 && Entries().Length == 0);
            // a dialog left open (the first start's notice, the options it may open) would hold the main window's clicks
            for (int i = 0; i < 3 && window.UI(() => Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.Modal)); i++)
            {
                // Closing one dialog can open another, so the loop checks again, at most three
                // times, and then goes on whether or not one is still open.
                window.UI(() => Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList().ForEach(f => f.Close()));
                // Gives a dialog opened by the close time to show before the next check.
                System.Threading.Thread.Sleep(500);
            }
        }

        /// <summary>The stand-in's console answer to a command ("calls", "hangup id").</summary>
        string Server(string command)
        {
            object state = window.Server.GetType().GetField("pbx", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window.Server);
            lock (state.GetType().GetField("Lock").GetValue(state))
                return (string)typeof(pbx::PbxServer.Program).GetMethod("Command", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { state, command.Split(' ') });
        }

        /// <summary>
        /// Depth-first search over all descendants, in child order. It stops at the first match and
        /// gives null when no control has the name.
        /// </summary>
        static Control Named(Control root, string name) =>
            root.Controls.Cast<Control>().Select(c => c.Name == name ? c : Named(c, name)).FirstOrDefault(c => c != null);

        /// <summary>
        /// Clicks on the UI thread. A missing name fails with a null reference, and a control that
        /// is not a Button fails the cast.
        /// </summary>
        void Press(string name) => window.UI(() => ((Button)Named(window.Main.DialpadBar, name)).PerformClick());

        /// <summary>
        /// The current calls bar must hold exactly one FrameworkCallDisplayMgr among its
        /// grandchildren, or Single throws. Its children are the call entries, so a length of 0
        /// means no call is shown.
        /// </summary>
        Control[] Entries() => window.UI(() => window.Part<CurrentCallsBar>().Controls.Cast<Control>()
            .SelectMany(c => c.Controls.Cast<Control>()).OfType<FrameworkCallDisplayMgr>().Single().Controls.Cast<Control>().ToArray());

        /// <summary>The shown button with the text on the entry of the call with the number, or null.</summary>
        Button EntryButton(string number, string text) => window.UI(() => Entries()
            .Where(e => e.Controls.Cast<Control>().Any(c => c.Text == number))
            .SelectMany(e => e.Controls.OfType<Button>()).FirstOrDefault(b => b.Visible && b.Text == text));

        void Click(Button button) => window.UI(() => button.PerformClick());

        /// <summary>Rings alice from the number and answers the call from its entry's Answer button.</summary>
        void RingAndAnswer(string number)
        {
            // The entry appears only once the ring reaches the client, so the test waits for
            // Answer before clicking it.
            window.Server.Ring(number, "alice");
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton(number, "Answer") != null));
            Click(EntryButton(number, "Answer"));
        }

        string Line(string number) => Server("calls").Split('\n').FirstOrDefault(l => l.Contains("alice") && l.Contains(" " + number + " ")) ?? "";

        [Fact]
        public void TheDialpadDialsItsKeysSendsTonesOnTheCallAndItsCallButtonHangsUp()
        {
            // Each digit is its own keypad button, named buttonItemKeypad_ followed by the digit.
            foreach (char key in "5551234")
                Press("buttonItemKeypad_" + key);
            // With digits typed and no call, this button dials; pressed again during the call, it
            // hangs up.
            Press("PhoneCallOrHangup");
            Assert.True(MainWindowFixture.WaitFor(() => Line("5551234").Contains("Connected")), Server("calls"));
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5551234", "Drop") != null));

            Press("buttonItemKeypad_4");
            Press("buttonItemPoundSign");
            Assert.True(MainWindowFixture.WaitFor(() => Line("5551234").Contains("tones 4#"), 5), Server("calls"));
            // Exactly one line for alice, so the keys pressed during the call did not place a
            // second call.
            Assert.Single(Server("calls").Split('\n'), l => l.Contains("alice"));

            Press("PhoneCallOrHangup");
            Assert.True(MainWindowFixture.WaitFor(() => Line("5551234") == "" && Entries().Length == 0), Server("calls"));
        }

        [Fact]
        public void ARingingCallIsAnsweredFromItsEntryAndCallsAreHeldSwitchedAndReleased()
        {
            window.UI(() => window.Main.Phone.Dial("5557000"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557000").Contains("Connected")), Server("calls"));
            // Answering the second call puts the connected one on hold, which the next wait
            // checks.
            RingAndAnswer("5551000");
            Assert.True(MainWindowFixture.WaitFor(() => Line("5551000").Contains("Connected") && Line("5557000").Contains("Held")), Server("calls"));
            // Beside another call, the connected entry offers More... and the held one offers
            // Switch.
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5551000", "More...") != null && EntryButton("5557000", "Switch") != null));

            // beside another call, hold is picked from the connected call's More menu
            window.UI(() => ((DevComponents.DotNetBar.ButtonX)EntryButton("5551000", "More...")).SubItems.Cast<DevComponents.DotNetBar.BaseItem>().First(i => i.Text == "Private Hold").RaiseClick());
            Assert.True(MainWindowFixture.WaitFor(() => Line("5551000").Contains("Held")), Server("calls"));
            Click(EntryButton("5557000", "Switch"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557000").Contains("Connected")), Server("calls"));

            // Drop is waited for each time, since an entry's buttons change once the other call
            // has ended.
            foreach (string number in new[] { "5557000", "5551000" })
            {
                Assert.True(MainWindowFixture.WaitFor(() => EntryButton(number, "Drop") != null));
                Click(EntryButton(number, "Drop"));
                Assert.True(MainWindowFixture.WaitFor(() => Line(number) == ""), Server("calls"));
            }
            Assert.True(MainWindowFixture.WaitFor(() => Entries().Length == 0));
        }

        [Fact]
        public void TheHoldMenusPrivateHoldHoldsTheCall()
        {
            window.UI(() => window.Main.Phone.Dial("5557600"));
            // Alone, a connected call shows a Hold button with its own menu instead of More...
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5557600", "Hold") != null), Server("calls"));
            window.UI(() => ((DevComponents.DotNetBar.ButtonX)EntryButton("5557600", "Hold")).SubItems.Cast<DevComponents.DotNetBar.BaseItem>().First(i => i.Text == "Private Hold").RaiseClick());
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557600").Contains("Held")), Server("calls"));
        }

        [Fact]
        public void AClickOnMoreOpensItsMenuOnceTheCallWasHeldAndResumed()
        {
            window.UI(() => window.Main.Phone.Dial("5557700"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557700").Contains("Connected")), Server("calls"));
            window.UI(() => window.Main.Phone.Hold(window.Main.Phone.Calls.Values.First(c => c.CIDNum == "5557700"), false));
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5557700", "Resume") != null), Server("calls"));
            Click(EntryButton("5557700", "Resume"));
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5557700", "More...") != null), Server("calls"));
            var more = (DevComponents.DotNetBar.ButtonX)EntryButton("5557700", "More...");
            // clicked on its text, away from its arrow
            window.UI(() => { Cursor.Position = more.PointToScreen(new System.Drawing.Point(5, 5)); more.PerformClick(); });
            // Expanded means the click opened the menu rather than acting as a plain button.
            Assert.True(window.UI(() => more.Expanded));
            // The menu is closed again so it does not hold the clicks of later tests.
            window.UI(() => ((ToolStripDropDown)MainWindowFixture.Get(more, "menu")).Close());
        }

        [Fact]
        public void ACallRingsAsItShowsWhileThePoolIsBusy()
        {
            // the pool's workers kept busy, as the contacts load keeps them at start-up
            var release = new System.Threading.ManualResetEvent(false);
            // Release is set in finally, so the blocked items end even when the assertion fails.
            // Otherwise later tests would run against a starved pool.
            try
            {
                // Each item blocks a pool thread until release is set. The ring must still show
                // within the wait, without waiting for a free worker.
                for (int i = 0; i < 64; i++)
                    System.Threading.ThreadPool.QueueUserWorkItem(_ => release.WaitOne());
                window.Server.Ring("5558100", "alice");
                Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5558100", "Answer") != null, 3));
            }
            finally { release.Set(); }
        }

        [Fact]
        public void AHeldCallLeftAloneWhenTheOtherEndsOffersResume()
        {
            window.UI(() => window.Main.Phone.Dial("5557100"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557100").Contains("Connected")), Server("calls"));
            window.Server.Ring("5551100", "alice");
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5551100", "Answer") != null));
            // the ringing call's number is shown in full under the caller's name
            Assert.True(window.UI(() => Entries().SelectMany(e => e.Controls.OfType<Label>()).Where(l => l.Text == "5551100").All(l => l.Height >= l.Font.Height)));
            Click(EntryButton("5551100", "Answer"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557100").Contains("Held") && EntryButton("5557100", "Switch") != null), Server("calls"));
            // While another call is connected, the held call offers Switch, never Resume.
            Assert.Null(EntryButton("5557100", "Resume"));

            Server("hangup " + Line("5551100").Split(' ')[0]);
            // Once it is the only call, the held call offers Resume and Drop.
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5557100", "Resume") != null && EntryButton("5557100", "Drop") != null));
            Click(EntryButton("5557100", "Resume"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557100").Contains("Connected") && EntryButton("5557100", "Hold") != null), Server("calls"));
            Click(EntryButton("5557100", "Drop"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557100") == "" && Entries().Length == 0), Server("calls"));
        }

        [Fact]
        public void TheCallLeftWhenTheHeldCallerHangsUpOffersHoldAndPark()
        {
            foreach (string number in new[] { "5551200", "5551201" })
            {
                RingAndAnswer(number);
            }
            // With a held call beside it, the connected call offers Do Not Disturb.
            Assert.True(MainWindowFixture.WaitFor(() => Line("5551200").Contains("Held") && EntryButton("5551201", "Do Not Disturb") != null), Server("calls"));

            Server("hangup " + Line("5551200").Split(' ')[0]);
            // Once it is alone, the same entry offers Hold and Park instead, and Do Not Disturb
            // goes.
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5551201", "Hold") != null && EntryButton("5551201", "Park") != null));
            Assert.Null(EntryButton("5551201", "Do Not Disturb"));
            Click(EntryButton("5551201", "Drop"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5551201") == "" && Entries().Length == 0), Server("calls"));
        }

        [Fact]
        public void TheHeldCallsOpenSwitchMenuClosesWhenItsCallerHangsUp()
        {
            foreach (string number in new[] { "5551300", "5551301" })
            {
                RingAndAnswer(number);
            }
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5551300", "Switch") != null), Server("calls"));
            var button = (DevComponents.DotNetBar.ButtonX)EntryButton("5551300", "Switch");
            window.UI(() => button.Expand());
            // The drop-down is a private field of the button, reached by reflection.
            var menu = window.UI(() => (ToolStripDropDown)MainWindowFixture.Get(button, "menu"));
            Assert.True(window.UI(() => menu.Visible));

            // the caller hangs up: the entry goes, and its open menu with it
            Server("hangup " + Line("5551300").Split(' ')[0]);
            // The hangup reaches the client asynchronously, so the test waits for the entry's
            // button to be disposed and its menu hidden.
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => button.IsDisposed && !menu.Visible)));
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5551301", "Drop") != null));
            Click(EntryButton("5551301", "Drop"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5551301") == "" && Entries().Length == 0), Server("calls"));
        }

        [Fact]
        public void ARingingCallGoesToVoicemailFromItsEntryAndIsIgnoredFromItsNotification()
        {
            // Read before the ring: the redirected call's message must raise the client's new
            // count by exactly one.
            int messages = window.Main.Phone.NewMessagesCount;
            window.Server.Ring("5553000", "alice");
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5553000", "Redirect to voicemail") != null));
            Click(EntryButton("5553000", "Redirect to voicemail"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5553000") == "" && Entries().Length == 0), Server("calls"));
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.NewMessagesCount == messages + 1, 5));

            window.Server.Ring("5554000", "alice");
            Button ignore = null;
            // The button is kept from inside the lambda so that the one that was found is the one
            // clicked.
            Assert.True(MainWindowFixture.WaitFor(() => (ignore = window.UI(() => Application.OpenForms.OfType<LiteCallDisplayMgr>()
                .SelectMany(f => f.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<LiteCallEntryControl>()))
                .Where(e => e.Controls.Cast<Control>().Any(c => c.Text == "5554000"))
                .SelectMany(e => e.Controls.OfType<Button>()).FirstOrDefault(b => b.Visible && b.Text == "X"))) != null));
            Click(ignore);
            // Ignoring drops the call from the client's own list and from the bar, but not at the
            // server (see below).
            Assert.True(MainWindowFixture.WaitFor(() => Entries().Length == 0 && window.Main.Phone.Calls.Count == 0));
            // ignored here, the call still rings the user at the server until its caller gives up
            Assert.Contains("Offered", Line("5554000"));
        }

        [Fact]
        public void TheEndCallKeyEndsTheCurrentCall()
        {
            // The shortcut settings are private fields, reached by reflection. The original
            // EndKeys is kept so it can be restored.
            object shortcuts = MainWindowFixture.Get(window.Main, "keyboardShortcuts");
            var keyboard = (Fensatix.Interact.Data.KeyboardAndMouseConfigurationElement)MainWindowFixture.Get(shortcuts, "configuration");
            var before = keyboard.EndKeys;
            // A copy is changed so that the setting kept in before stays as it was.
            var end = before.Copy();
            end.Enabled = true;
            window.UI(() => { keyboard.EndKeys = end; keyboard.SaveChanges(); });   // Options > Keyboard: "End the current call" ticked
            window.UI(() => window.Main.Phone.Dial("5557000"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557000").Contains("Connected")), Server("calls"));

            // the key's hot key message, as the system hands it to the window of the End hook
            var hook = (Control)MainWindowFixture.Get(MainWindowFixture.Get(shortcuts, "redialHook"), "window");
            // 0x0312 is WM_HOTKEY. Its lParam holds the modifiers in the low word and the virtual
            // key in the high word.
            window.UI(() => hook.GetType().GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(hook,
                new object[] { Message.Create(hook.Handle, 0x0312, IntPtr.Zero, (IntPtr)((int)end.Key << 16 | (int)end.ModifierKeys)) }));
            // The result is kept and asserted only after the keys are restored, so a failure still
            // leaves the End key setting as it was for later tests.
            bool ended = MainWindowFixture.WaitFor(() => Line("5557000") == "" && Entries().Length == 0);
            window.UI(() => { keyboard.EndKeys = before; keyboard.SaveChanges(); });

            Assert.True(ended, Server("calls"));
        }

        /// <summary>The shown buttons of the notification's entry of the call with the number.</summary>
        Button[] NotificationButtons(string number) => window.UI(() => Application.OpenForms.OfType<LiteCallDisplayMgr>()
            .SelectMany(f => f.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<LiteCallEntryControl>()))
            .Where(e => e.Controls.Cast<Control>().Any(c => c.Text == number))
            .SelectMany(e => e.Controls.OfType<Button>()).Where(b => b.Visible).OrderBy(b => b.Left).ToArray());

        [Fact]
        public void TheNotificationOffersAnswerIgnoreAndVoicemailEachReadable()
        {
            window.Server.Ring("5554100", "alice");
            Button[] buttons = null;
            // The buttons are ordered left to right, so the next assertion also checks their
            // order.
            Assert.True(MainWindowFixture.WaitFor(() => (buttons = NotificationButtons("5554100")).Length == 3));
            Assert.Equal(new[] { "Answer", "X", "Redirect to voicemail" }, buttons.Select(b => b.Text));
            // A button at least as wide as its text, measured in its own font, shows the text
            // uncut.
            Assert.All(buttons, b => Assert.True(window.UI(() => b.Width >= TextRenderer.MeasureText(b.Text, b.Font).Width), b.Text));
            // and so do the buttons of its entry in the current calls bar
            Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5554100", "Redirect to voicemail") != null));
            Assert.All(new[] { "Answer", "Drop", "Redirect to voicemail" }.Select(t => EntryButton("5554100", t)),
                b => Assert.True(window.UI(() => b.Width >= TextRenderer.MeasureText(b.Text, b.Font).Width), b.Text));
        }

        [Fact]
        public void ANotificationOpensInsideTheWorkingAreaAfterAnEarlierOneClosed()
        {
            window.Server.Ring("5554200", "alice");
            Assert.True(MainWindowFixture.WaitFor(() => NotificationButtons("5554200").Length == 3));
            Server("hangup " + Line("5554200").Split(' ')[0]);
            Assert.True(MainWindowFixture.WaitFor(() => NotificationButtons("5554200").Length == 0));
            System.Threading.Thread.Sleep(2500);   // the notification has shrunk and moved to its corner

            window.Server.Ring("5554300", "alice");
            Assert.True(MainWindowFixture.WaitFor(() => NotificationButtons("5554300").Length == 3, 5));
            // The working area leaves out the taskbar, so every notification must lie wholly on
            // the usable screen.
            Assert.True(window.UI(() => Application.OpenForms.OfType<LiteCallDisplayMgr>().All(f => Screen.GetWorkingArea(f).Contains(f.Bounds))));
        }

        [Fact]
        public void InA900PixelWindowTheBarsLeaveTheColumnsScrollBarRoom()
        {
            var size = window.UI(() => window.Main.Size);
            // The window's size is saved and restored in finally, so later tests get the fixture's
            // size back.
            window.UI(() => window.Main.Size = new System.Drawing.Size(900, 700));
            try
            {
                var column = window.UI(() => window.Main.Controls.OfType<FlowLayoutPanel>().Single());
                // At 900 by 700 the column must scroll; without the scroll bar, the width check
                // below would prove nothing.
                Assert.True(window.UI(() => column.VerticalScroll.Visible));
                // Each bar, with its right margin, must end left of where the scroll bar sits.
                Assert.All(window.Parts, p => Assert.True(window.UI(() => p.Right + p.Margin.Right <= column.Width - SystemInformation.VerticalScrollBarWidth), p.Name));
                // a connected call's last button, More..., is drawn in the entry's text colour, not the bar's white
                window.UI(() => window.Main.Phone.Dial("5557500"));
                Assert.True(MainWindowFixture.WaitFor(() => EntryButton("5557500", "More...") != null));
                // The constructor cleared all calls, so the first entry is this call's.
                Assert.Equal(window.UI(() => Entries()[0].Controls.OfType<Label>().First(l => l.Name == "callNumLabel").ForeColor), window.UI(() => EntryButton("5557500", "More...").ForeColor));
            }
            finally { window.UI(() => window.Main.Size = size); }
        }

        /// <summary>Clicks the first outside line's button that matches, as the user does.</summary>
        void ClickLine(Func<LineButton, bool> which) => window.UI(() =>
        {
            // First throws when no line button matches. Btn_Click runs on the button's parent with
            // a left click at (5, 5), as the mouse would send it.
            var button = MainWindowFixture.All(window.Part<OutsideLinesBar>()).OfType<LineButton>().First(which);
            typeof(LinesManager).GetMethod("Btn_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(button.Parent, new object[] { button, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        });

        [Fact]
        public void AFreeLineBringsTheDialpadIntoView()
        {
            var column = window.UI(() => window.Main.Controls.OfType<FlowLayoutPanel>().Single());
            // Starting with the lines bar in view means any scrolling to the dialpad is the
            // click's doing.
            window.UI(() => column.ScrollControlIntoView(window.Part<OutsideLinesBar>()));
            ClickLine(b => b.NoCallState);
            // The dialpad's top must fall inside the column's visible client area.
            Assert.True(window.UI(() => window.Main.DialpadBar.Top >= 0 && window.Main.DialpadBar.Top < column.ClientSize.Height));
        }

        [Fact]
        public void AFreeLineClickedDuringACallHoldsItAndTheNumberTypedPlacesASecondCall()
        {
            window.UI(() => window.Main.Phone.Dial("5557300"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557300").Contains("Connected")), Server("calls"));
            ClickLine(b => b.NoCallState);
            // and the dialpad has taken the held call (which clears its box) before the number is typed
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557300").Contains("Held") && window.UI(() => !window.Main.Phone.OnPhone()
                && (bool)MainWindowFixture.Get(window.Main.DialpadBar, "IsEnterAllowed"))), Server("calls"));
            foreach (char key in "5554111")
                Press("buttonItemKeypad_" + key);
            Press("PhoneCallOrHangup");
            Assert.True(MainWindowFixture.WaitFor(() => Line("5554111").Contains("Connected")), Server("calls"));
            // The typed digits went to the new call, not as tones on the held one.
            Assert.DoesNotContain("tones", Line("5557300"));
        }

        /// <summary>The state the lines manager keeps for the button's line, as the phone system last reported it.</summary>
        LineState StateOf(LineButton button)
        {
            // The lines manager keys its lines by the line number of the button's LineAppearance.
            var lines = (System.Collections.IDictionary)MainWindowFixture.Get(button.Parent, "outsideLines");
            return (LineState)MainWindowFixture.Get(lines[((Fensatix.Interact.Phone.LineAppearance)button.Appearance).LineNumber], "State");
        }

        [Fact]
        public void ClickingTheLineOfAHeldCallTakesItBack()
        {
            window.UI(() => window.Main.Phone.Dial("5557400"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557400").Contains("Connected")), Server("calls"));
            window.UI(() => window.Main.Phone.Hold(window.Main.Phone.Calls.Values.First(c => c.CIDNum == "5557400"), false));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557400").Contains("Held")
                && window.UI(() => MainWindowFixture.All(window.Part<OutsideLinesBar>()).OfType<LineButton>().Any(b => b.IsInUse && StateOf(b) == LineState.OnHold))), Server("calls"));
            ClickLine(b => b.IsInUse);
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557400").Contains("Connected")), Server("calls"));

            // with a second call talked on, a click on its line changes nothing and one on the held call's line takes that call back
            window.UI(() => window.Main.Phone.Hold(window.Main.Phone.Calls.Values.First(c => c.CIDNum == "5557400"), false));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557400").Contains("Held")), Server("calls"));
            window.UI(() => window.Main.Phone.Dial("5557401"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557401").Contains("Connected")
                && window.UI(() => MainWindowFixture.All(window.Part<OutsideLinesBar>()).OfType<LineButton>().Count(b => b.IsInUse && StateOf(b) != LineState.OnHold) == 1)), Server("calls"));
            ClickLine(b => b.IsInUse && StateOf(b) != LineState.OnHold);
            // A click here is expected to change nothing, and waiting for a change cannot show
            // that none happened, so a fixed pause comes before a plain check.
            System.Threading.Thread.Sleep(500);
            Assert.True(Line("5557400").Contains("Held") && Line("5557401").Contains("Connected"), Server("calls"));
            ClickLine(b => StateOf(b) == LineState.OnHold);
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557400").Contains("Connected") && Line("5557401").Contains("Held")), Server("calls"));

            // with both calls held, a click on a line takes back that line's call alone
            window.UI(() => window.Main.Phone.Hold(window.Main.Phone.Calls.Values.First(c => c.CIDNum == "5557400"), false));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557400").Contains("Held")
                && window.UI(() => MainWindowFixture.All(window.Part<OutsideLinesBar>()).OfType<LineButton>().Count(b => StateOf(b) == LineState.OnHold) == 2)), Server("calls"));
            string line = Server("lines").Split('\n').First(l => l.Contains("5557401"));
            ClickLine(b => line.Contains(" " + b.Text + ":"));
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557401").Contains("Connected") && Line("5557400").Contains("Held")), Server("calls"));
        }

        [Fact]
        public void AnAnsweredIncomingCallHeldIsTakenBackByItsLine()
        {
            RingAndAnswer("5557500");
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557500").Contains("Connected")), Server("calls"));
            window.UI(() => window.Main.Phone.Hold(window.Main.Phone.Calls.Values.First(c => c.CIDNum == "5557500"), false));
            // the caller's leg stays connected while the user's is held: the line is on hold all the same
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557500").Contains("Held")
                && window.UI(() => MainWindowFixture.All(window.Part<OutsideLinesBar>()).OfType<LineButton>().Any(b => b.IsInUse && StateOf(b) == LineState.OnHold))), Server("calls"));
            // Only the held line is in use, so this click must take back the answered call.
            ClickLine(b => b.IsInUse && StateOf(b) == LineState.OnHold);
            Assert.True(MainWindowFixture.WaitFor(() => Line("5557500").Contains("Connected")), Server("calls"));
        }
    }
}
