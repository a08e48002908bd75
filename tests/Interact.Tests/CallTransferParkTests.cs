using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI;
using Xunit;
using static Interact.Tests.MainWindowFixture;

namespace Interact.Tests
{
    /// <summary>Transfers, conference, park and record from the call entries of the logged-on main window.</summary>
    [Collection("RpcPort")]
    public class CallTransferParkTests
    {
        readonly MainWindowFixture window;
        public CallTransferParkTests(MainWindowFixture window) { this.window = window; }


        string Calls => window.Server.Command("calls");

        /// <summary>An outside caller rings alice and the call is answered: the call as the phone has it.</summary>
        Call Answered(string from)
        {
            if (window.Main.Phone.Calls.Values.All(c => c.CIDNum != from) && window.Main.Phone.Calls.Values.Count(c => !c.Ended) > 1)
                HangUpAll();   // calls other tests left take the lines a transfer or a conference needs
            window.Server.Ring(from, "alice");
            Call call = null;
            Assert.True(MainWindowFixture.WaitFor(() => (call = window.Main.Phone.Calls.Values.FirstOrDefault(c => c.CIDNum == from)) != null));
            window.UI(() => window.Main.Phone.Answer(call));
            Assert.True(MainWindowFixture.WaitFor(() => call.State.EffectiveState == CallState.State.STATE_CONNECTED, 10));
            Thread.Sleep(300);
            return call;
        }

        CallEntryControl Entry(Call call) => window.UI(() => All(window.Main).OfType<CallEntryControl>().First(k => k.Call == call));

        /// <summary>Clicks the entry's button showing text, as the user does.</summary>
        void Click(Call call, string text) => window.UI(() =>
        {
            var button = Entry(call).Controls.OfType<ButtonX>().First(b => b.Visible && b.Text == text);
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
        });

        /// <summary>Picks an item of one of the entry's button menus (More..., Switch).</summary>
        void Pick(Call call, string text) => window.UI(() =>
            Entry(call).Controls.OfType<ButtonX>().SelectMany(b => b.SubItems.Cast<BaseItem>()).First(i => i.Text == text).RaiseClick());

        /// <summary>Ends the calls a test left: alice's and the outside callers'.</summary>
        void HangUpAll()
        {
            foreach (var line in Calls.Split('\n').Where(l => l.Length > 0 && char.IsDigit(l[0])))
                window.Server.Command("hangup " + line.Split(' ')[0]);
            MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Count == 0, 5);
        }

        [Fact]
        public void BlindTransferFromTheEntryMovesTheCallerToTheNumberDialled()
        {
            var call = Answered("5557001");
            var other = Answered("5557011");
            Pick(call, "Blind Transfer");   // from the Switch menu of the call held for the second one
            Assert.True(call.InOperation);
            window.UI(() => window.Main.Phone.Dial("5558001"));

            Assert.True(MainWindowFixture.WaitFor(() => call.Ended, 5));
            Assert.Contains("talking to 5558001", Calls);
            Assert.False(other.Ended);
            // the call still connected is the one in hand again: its entry's Drop ends it
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.ActiveCall == other && window.UI(() => Entry(other).Controls.OfType<ButtonX>().Any(b => b.Visible && b.Text == "Drop"))));
            Click(other, "Drop");
            Assert.True(MainWindowFixture.WaitFor(() => other.Ended, 5));
        }

        [Fact]
        public void DigitsEnteredForATransferStayInTheDialBoxUntilTheCallButton()
        {
            var held = Answered("5557031");
            var other = Answered("5557032");
            Pick(held, "Blind Transfer");   // from the Switch menu of the held call
            Button Key(string name) => window.UI(() => All(window.Main.DialpadBar).OfType<Button>().First(b => b.Name == name));
            foreach (char digit in "5558031")
                window.UI(() => Key("buttonItemKeypad_" + digit).PerformClick());
            Thread.Sleep(500);
            Assert.False(held.Ended);
            Assert.DoesNotContain("tones", Calls);

            window.UI(() => Key("PhoneCallOrHangup").PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => held.Ended, 5));
            Assert.Contains("talking to 5558031", Calls);
            Assert.False(other.Ended);
            HangUpAll();
        }

        [Fact]
        public void ACallsDragEndsWithTheMouseButtonWhereUser32IsAbsent()
        {
            var call = Answered("5557041");
            var entry = Entry(call);
            // the mouse off a button, on the entry itself, opens the drag handle; back on a button it closes after a short wait
            var handle = (Control)Get(entry, "_dragPanel");
            void Mouse(string handler) => window.UI(() => typeof(FrameworkCallEntryControl).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(entry, new object[] { entry, EventArgs.Empty }));
            Mouse("button_MouseLeave");
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => handle.Width) == 20, 5));
            Mouse("button_MouseEnter");
            Thread.Sleep(200);
            Assert.Equal(20, window.UI(() => handle.Width));
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => handle.Width) == 4, 5));
            // pressed on the entry, as a drag to a contact begins; no mouse button is down on the display
            window.UI(() => typeof(FrameworkCallEntryControl).GetMethod("FrameworkCallEntryControl_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(entry, new object[] { entry, new MouseEventArgs(MouseButtons.Left, 1, 10, 44, 0) }));
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Get(entry, "_dragForm") == null && Get(entry, "_mouseWatcher") == null), 10));
            HangUpAll();
        }

        [Fact]
        public void ALoneConnectedCallIsBlindTransferredFromItsMoreMenu()
        {
            var call = Answered("5557021");
            Assert.True(window.UI(() => Entry(call).Controls.OfType<ButtonX>().Any(b => b.Visible && b.Text == "More...")));
            Pick(call, "Blind Transfer");
            Assert.True(call.InOperation);
            // Enter on the empty dial box leaves the call as it is
            window.UI(() => window.Main.DialpadBar.DoEnterAction(null));
            Thread.Sleep(500);
            Assert.False(call.Ended);
            window.UI(() => window.Main.Phone.Dial("5558021"));

            Assert.True(MainWindowFixture.WaitFor(() => call.Ended, 5));
            Assert.Contains("talking to 5558021", Calls);
            HangUpAll();
        }

        [Fact]
        public void ADraggedCallOffersItsFeaturesOnTheContactsAndTheConferenceKeysDropConferencesTheContact()
        {
            var call = Answered("5557043");
            var display = window.Part<ContactsDisplayMgr>();
            var erin = window.UI(() => window.Main.ContactsManager.GetFilteredList(new System.Collections.Generic.Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } })
                .First(p => p.DefaultNumber?.PhoneNumber == "5552000"));
            // the drag of the call's entry hands the call to the contacts' drop targets: a conference is offered on the contact
            var helper = (Fensatix.Interact.UI.Framework.DropTargetHelper)Get(display, "dropTargetHelper");
            window.UI(() => Fensatix.Interact.UI.Framework.Phones.OnCallAdded(this, (CallEntry)Get(Entry(call), "entry")));
            var targets = (System.Collections.IDictionary)Get(helper, "addedDropTargetContainers");
            Assert.Contains(Fensatix.Interact.UI.Framework.Contacts.ContactDropTargets.DropTargetType.callConference,
                (Fensatix.Interact.UI.Framework.Contacts.ContactDropTargets.DropTargetType[])Get(targets[erin], "_targetTypes"));
            // with the feature key held the targets are drawn on the contact's tile
            window.UI(() => typeof(Fensatix.Interact.UI.Framework.DropTargetHelper).GetMethod("ShowFeatureTargetsOnce", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(helper, null));
            var drawn = (System.Collections.IList)Get(targets[erin], "_targets");
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Get(erin, "BoundControl") is Control tile && Get(tile, "dropTargets") == targets[erin])));
            Assert.True(drawn.Count > 0 && drawn.Cast<object>().All(t => (double)Get(t, "_baseOpacity") > 0));
            window.UI(() => helper.EndDragDrop());

            // dropped with the conference key held, the contact is called and joins the call in a conference
            var drop = new ContactsDisplayMgr.ContactDragDropEventArgs { Call = call, Proxy = erin, CallCommand = CallCmdIndex.CallCmdConferenceSwitch };
            window.UI(() => typeof(Main).GetMethod("OnCallDroppedOnContact", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Main, new object[] { display, drop }));
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Split('\n').Count(l => l.Contains(" alice Conferenced ")) == 2, 10), Calls);
            HangUpAll();
        }

        [Fact]
        public void ADropOnTheRecordOrSwapTargetRecordsTheCallOrHoldsItAndCallsTheContact()
        {
            var call = Answered("5557048");
            var display = window.Part<ContactsDisplayMgr>();
            void Drop(CallCmdIndex command) => window.UI(() => typeof(Main).GetMethod("OnCallDroppedOnContact", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Main, new object[] { display,
                new ContactsDisplayMgr.ContactDragDropEventArgs { Call = call, CallCommand = command, Proxy = window.Main.ContactsManager.GetFilteredList(
                    new System.Collections.Generic.Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } }).First(p => p.DefaultNumber?.PhoneNumber == "5551000") } }));
            Drop(CallCmdIndex.CallCmdRecord);
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("from 5557048 Outside caller <-> ") && Calls.Contains(" recording to "), 5), Calls);
            Drop(CallCmdIndex.CallCmdSwap);
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("alice Held from 5557048") && Calls.Contains("alice Connected to 5551000"), 10), Calls);
            HangUpAll();
        }

        [Fact]
        public void AUsersTileOffersTheRecordTargetAndADropOnItRecordsTheCall()
        {
            var call = Answered("5557051");
            var display = window.Part<ContactsDisplayMgr>();
            var bob = window.UI(() => display.GetDropTargetContainers().OfType<Fensatix.Interact.UI.Framework.Contacts.ContactControlProxy>().First(p => p.DefaultNumber?.PhoneNumber == "102"));
            // the phone system's contact record of the user gives the tile's user a mailbox: the drag offers Record on the tile
            var helper = (Fensatix.Interact.UI.Framework.DropTargetHelper)Get(display, "dropTargetHelper");
            window.UI(() => Fensatix.Interact.UI.Framework.Phones.OnCallAdded(this, (CallEntry)Get(Entry(call), "entry")));
            var targets = (System.Collections.IDictionary)Get(helper, "addedDropTargetContainers");
            Assert.Contains(Fensatix.Interact.UI.Framework.Contacts.ContactDropTargets.DropTargetType.callRecord,
                (Fensatix.Interact.UI.Framework.Contacts.ContactDropTargets.DropTargetType[])Get(targets[bob], "_targetTypes"));
            window.UI(() => helper.EndDragDrop());
            window.UI(() => typeof(Main).GetMethod("OnCallDroppedOnContact", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Main,
                new object[] { display, new ContactsDisplayMgr.ContactDragDropEventArgs { Call = call, CallCommand = CallCmdIndex.CallCmdRecord, Proxy = bob } }));
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("from 5557051 Outside caller <-> ") && Calls.Contains(" recording to "), 5), Calls);
            HangUpAll();
        }

        [Fact]
        public void ADropOnTheMonitorOrWhisperTargetSupervisesTheCallOfTheUserDroppedOn()
        {
            window.Server.Command("phone bob busy");
            var call = Answered("5557049");
            var display = window.Part<ContactsDisplayMgr>();
            var bob = window.UI(() => display.GetDropTargetContainers().OfType<Fensatix.Interact.UI.Framework.Contacts.ContactControlProxy>().First(p => p.DefaultNumber?.PhoneNumber == "102"));
            void Drop(CallCmdIndex command) => window.UI(() => typeof(Main).GetMethod("OnCallDroppedOnContact", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Main,
                new object[] { display, new ContactsDisplayMgr.ContactDragDropEventArgs { Call = call, CallCommand = command, Proxy = bob } }));
            Drop(CallCmdIndex.CallCmdMonitor);
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("alice Connected to 102 Bob Baker monitor of "), 10), Calls);
            Drop(CallCmdIndex.CallCmdWhisper);
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("alice Connected to 102 Bob Baker whisper of "), 10), Calls);
            window.Server.Command("phone bob idle");
            HangUpAll();
        }

        [Fact]
        public void AConferenceDropJoinsOnlyTheCallDroppedAndLeavesNothingWaitingWhenNoLineIsFree()
        {
            var held = Answered("5557045");
            var dropped = Answered("5557046");
            var display = window.Part<ContactsDisplayMgr>();
            void Drop(Call call, string number) => window.UI(() => typeof(Main).GetMethod("OnCallDroppedOnContact", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Main, new object[] { display,
                new ContactsDisplayMgr.ContactDragDropEventArgs { Call = call, CallCommand = CallCmdIndex.CallCmdConferenceSwitch, Proxy = window.Main.ContactsManager.GetFilteredList(
                    new System.Collections.Generic.Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } }).First(p => p.DefaultNumber?.PhoneNumber == number) } }));
            Drop(dropped, "5552000");
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Split('\n').Count(l => l.Contains(" alice Conferenced ")) == 2 && Calls.Contains("Conferenced from 5557046"), 10), Calls);
            Assert.Contains("alice Held from 5557045", Calls);
            // the held entry's state is drawn in the colour of its number, readable on the entry
            Assert.Equal(window.UI(() => ((Label)Get(Entry(held), "callNumLabel")).ForeColor), window.UI(() => ((Label)Get(Entry(held), "stateLabel")).ForeColor));

            // all three lines are taken: the drop dials nothing, and no later call is joined in its place
            Drop(held, "5551000");
            foreach (var line in Calls.Split('\n').Where(l => l.Contains(" Conferenced ")))
                window.Server.Command("hangup " + line.Split(' ')[0]);
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Count == 1, 5));
            Answered("5557047");
            Thread.Sleep(1000);
            Assert.DoesNotContain("Conferenced", Calls);
            Assert.DoesNotContain("5551000", Calls);
            HangUpAll();
        }

        [Fact]
        public void AConferenceDropOfTheHeldCallHoldsTheCallThatIsActive()
        {
            var held = Answered("5557051");
            var active = Answered("5557052");
            var display = window.Part<ContactsDisplayMgr>();
            window.UI(() => typeof(Main).GetMethod("OnCallDroppedOnContact", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Main, new object[] { display,
                new ContactsDisplayMgr.ContactDragDropEventArgs { Call = held, CallCommand = CallCmdIndex.CallCmdConferenceSwitch, Proxy = window.Main.ContactsManager.GetFilteredList(
                    new System.Collections.Generic.Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } }).First(p => p.DefaultNumber?.PhoneNumber == "5552000") } }));
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("Conferenced from 5557051") && Calls.Contains(" alice Conferenced to 5552000"), 10), Calls);
            Assert.Contains("alice Held from 5557052", Calls);
            HangUpAll();
        }

        [Fact]
        public void ACallHeldAtTheContactListsEdgeScrollsTheList()
        {
            var call = Answered("5557053");
            var display = window.Part<ContactsDisplayMgr>();
            var list = (Control)Get(display, "contactListPanel");
            var size = window.UI(() => display.Size);
            window.UI(() => display.Size = new System.Drawing.Size(240, 250));   // one column, taller than the list
            try
            {
                // the call's entry is dragged over the list's bottom edge
                var at = window.UI(() => list.PointToScreen(new System.Drawing.Point(20, list.Height - 5)));
                window.UI(() => typeof(ContactsDisplayMgr).GetMethod("OnDragOver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(display, new object[] {
                    new DragEventArgs(new DataObject(typeof(FrameworkCallEntryControl).FullName, Entry(call)), 1, at.X, at.Y, DragDropEffects.All, DragDropEffects.None) }));
                Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => ((ScrollBar)Get(list, "verticalScrollBar")).Value) > 0, 5));
            }
            finally
            {
                window.UI(() => typeof(ContactsDisplayMgr).GetMethod("OnDragLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(display, new object[] { EventArgs.Empty }));
                window.UI(() => display.Size = size);
                HangUpAll();
            }
        }

        [Fact]
        public void ATileScrolledIntoViewDuringAFeatureDragShowsItsTargets()
        {
            var call = Answered("5557054");
            var display = window.Part<ContactsDisplayMgr>();
            var list = (Control)Get(display, "contactListPanel");
            var helper = (Fensatix.Interact.UI.Framework.DropTargetHelper)Get(display, "dropTargetHelper");
            var size = window.UI(() => display.Size);
            window.UI(() => display.Size = new System.Drawing.Size(240, 250));   // one column, taller than the list
            try
            {
                Fensatix.Interact.UI.Framework.Contacts.ContactControlProxy last = null;
                Assert.True(MainWindowFixture.WaitFor(() => !window.UI(() => (last = display.GetDropTargetContainers().OfType<Fensatix.Interact.UI.Framework.Contacts.ContactControlProxy>().Last()).HasControl())));
                // the call is dragged with the feature key held, and held at the list's bottom edge until the last tile is shown
                window.UI(() => Fensatix.Interact.UI.Framework.Phones.OnCallAdded(this, (CallEntry)Get(Entry(call), "entry")));
                window.UI(() => typeof(Fensatix.Interact.UI.Framework.DropTargetHelper).GetMethod("ShowFeatureTargetsOnce", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(helper, null));
                var at = window.UI(() => list.PointToScreen(new System.Drawing.Point(20, list.Height - 5)));
                window.UI(() => typeof(ContactsDisplayMgr).GetMethod("OnDragOver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(display, new object[] {
                    new DragEventArgs(new DataObject(typeof(FrameworkCallEntryControl).FullName, Entry(call)), 1, at.X, at.Y, DragDropEffects.All, DragDropEffects.None) }));
                Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => last.HasControl()), 10));
                // its tile draws the targets the others draw, laid out across it
                var tile = window.UI(() => last.GetControl());
                var drawn = ((System.Collections.IList)Get(((System.Collections.IDictionary)Get(helper, "addedDropTargetContainers"))[last], "_targets")).Cast<object>();
                Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => drawn.Any() && drawn.All(t => ((System.Drawing.Rectangle)Get(t, "Bounds")).Right <= tile.Width + 1))));
            }
            finally
            {
                window.UI(() => typeof(ContactsDisplayMgr).GetMethod("OnDragLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(display, new object[] { EventArgs.Empty }));
                window.UI(() => helper.EndDragDrop());
                window.UI(() => display.Size = size);
                HangUpAll();
            }
        }

        [Fact]
        public void TonesGoToTheConferenceAndTheDialpadDialsAgainOnceItEnds()
        {
            var first = Answered("5557007");
            var second = Answered("5557008");
            Pick(second, "Conference");
            Assert.True(MainWindowFixture.WaitFor(() => first.State.InConferenceState && second.State.InConferenceState));
            Button Key(string name) => window.UI(() => All(window.Main.DialpadBar).OfType<Button>().First(b => b.Name == name));
            window.UI(() => Key("buttonItemKeypad_7").PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("Conferenced from 5557008 Outside caller <-> ") && Calls.Contains(" tones 7"), 5), Calls);

            HangUpAll();
            foreach (char digit in "5558007")
                window.UI(() => Key("buttonItemKeypad_" + digit).PerformClick());
            window.UI(() => Key("PhoneCallOrHangup").PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("alice Connected to 5558007"), 5), Calls);
            HangUpAll();
        }

        [Fact]
        public void RecordAllTickedAndSavedRecordsTheNextCallAnswered()
        {
            var recording = ((ProConfigurationExpert)typeof(BaseFramework).GetProperty("ConfigExpert", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window.Main)).RecordingElement;
            window.UI(() => { recording.RecordAll = true; recording.ApplyChanges(); });
            try
            {
                var call = Answered("5557022");
                Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("recording") && call.RecordingFlag, 5), Calls);
            }
            finally
            {
                window.UI(() => { recording.RecordAll = false; recording.ApplyChanges(); });
                HangUpAll();
            }
        }

        [Fact]
        public void WarmTransferConsultsOnASecondLineAndCompletesOntoIt()
        {
            var call = Answered("5557002");
            Pick(call, "Warm Transfer");
            window.UI(() => window.Main.Phone.Dial("5558002"));
            Call consult = null;
            Assert.True(MainWindowFixture.WaitFor(() => (consult = window.Main.Phone.Calls.Values.FirstOrDefault(c => c.CIDNum == "5558002" && c.State.EffectiveState == CallState.State.STATE_CONNECTED)) != null));
            Assert.Same(call, consult.TransferCall);
            Assert.True(call.OnHold);

            Click(consult, "Transfer");
            Assert.True(MainWindowFixture.WaitFor(() => call.Ended && consult.Ended, 5));
            Assert.Contains("talking to 5558002", Calls);
            HangUpAll();
        }

        [Fact]
        public void AParkedCallShowsInTheParkedCallsBarAndIsRetrievedFromIt()
        {
            var call = Answered("5557003");
            Click(call, "Park");
            Assert.True(MainWindowFixture.WaitFor(() => window.Server.Command("parked").Contains("701 5557003")));
            Control retrieve = null;
            Assert.True(MainWindowFixture.WaitFor(() => (retrieve = window.UI(() => All(window.Part<ParkedCallsBar>()).OfType<ButtonX>().FirstOrDefault(b => b.Name == "retrieveButton"))) != null));
            Assert.True(window.UI(() => window.Part<ParkedCallsBar>().Visible));
            // the entry says who is parked on which orbit, in the entry's text colour, and Retrieve lies inside it
            var entry = window.UI(() => All(window.Part<ParkedCallsBar>()).OfType<ParkedCallEntryControl>().Single());
            Label Shown(string label) => window.UI(() => (Label)Get(entry, label));
            Assert.Equal("Parked on orbit 701", window.UI(() => Shown("parkedOnLabel").Text));
            Assert.Equal("5557003", window.UI(() => Shown("callerNumLabel").Text));
            Assert.NotEqual(System.Drawing.Color.WhiteSmoke, window.UI(() => Shown("callerNumLabel").ForeColor));
            Assert.True(window.UI(() => entry.ClientRectangle.Contains(retrieve.Bounds)), window.UI(() => retrieve.Bounds + " in " + entry.ClientRectangle));

            window.UI(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(retrieve, new object[] { EventArgs.Empty }));
            Assert.True(MainWindowFixture.WaitFor(() => window.Server.Command("parked").Contains("701 free")));
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.Phone.Calls.Values.Any(c => c.CIDNum == "5557003" && !c.Ended && c != call)));
            HangUpAll();
        }

        [Fact]
        public void RecordFromTheMoreMenuStartsAndStopsTheServersRecording()
        {
            var call = Answered("5557004");
            Pick(call, "Record");
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("recording") && call.RecordingFlag));
            Pick(call, "Record");
            Assert.True(MainWindowFixture.WaitFor(() => !Calls.Contains("recording") && !call.RecordingFlag));
            HangUpAll();
        }

        [Fact]
        public void RecordAfterHoldAndResumeStopsTheServersRecording()
        {
            var call = Answered("5557007");
            Pick(call, "Record");
            Assert.True(MainWindowFixture.WaitFor(() => Calls.Contains("recording") && call.RecordingFlag));
            Click(call, "Hold");
            Assert.True(MainWindowFixture.WaitFor(() => call.State.EffectiveState == CallState.State.STATE_HELD));
            Click(call, "Resume");
            Assert.True(MainWindowFixture.WaitFor(() => call.State.EffectiveState == CallState.State.STATE_CONNECTED));
            Pick(call, "Record");
            Assert.True(MainWindowFixture.WaitFor(() => !Calls.Contains("recording") && !call.RecordingFlag), Calls);
            HangUpAll();
        }

        [Fact]
        public void ConferenceJoinsTheHeldCallAndTheBarsMenuDropsOne()
        {
            var first = Answered("5557005");
            var second = Answered("5557006");
            Pick(second, "Conference");
            Assert.True(MainWindowFixture.WaitFor(() => first.State.InConferenceState && second.State.InConferenceState));
            var bar = window.Part<ConferenceBar>();
            ConferenceCallDisplay[] members = null;
            Assert.True(MainWindowFixture.WaitFor(() => (members = window.UI(() => All(bar).OfType<ConferenceCallDisplay>().ToArray())).Length == 2));
            Assert.True(window.UI(() => members[0].ContextMenu.MenuItems.Cast<MenuItem>().Any(m => m.Visible && (CallCmdIndex)m.Tag == CallCmdIndex.Delete)));

            window.UI(() =>
            {
                var member = members.First(m => m.Tag == first);
                // the menu was opened on the member, as a right click opens it
                typeof(ContextMenu).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).First(f => f.FieldType == typeof(Control)).SetValue(member.ContextMenu, member);
                member.ContextMenu.MenuItems.Cast<MenuItem>().First(m => (CallCmdIndex)m.Tag == CallCmdIndex.Delete).PerformClick();
            });
            Assert.True(MainWindowFixture.WaitFor(() => first.Ended && second.State.EffectiveState == CallState.State.STATE_CONNECTED));
            Assert.DoesNotContain("conf", Calls);
            HangUpAll();
        }
    }
}
