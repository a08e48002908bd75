using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI;
using Xunit;
using static Interact.Tests.MainWindowFixture;

namespace Interact.Tests
{
    /// <summary>The tests that write and delete the Sync keys of the registry run apart from the main window,
    /// whose Sync tab reads them.</summary>
    [CollectionDefinition("Registry", DisableParallelization = true)]
    public class RegistryCollection { }

    /// <summary>The tray icon's menu and the options window of the logged-on Pro main window.</summary>
    [Collection("RpcPort")]
    public class TrayAndOptionsTests
    {
        static readonly BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly MainWindowFixture window;
        public TrayAndOptionsTests(MainWindowFixture window) { this.window = window; }


        /// <summary>
        /// Walks from the runtime type up through its base types, because GetMethods with Instance
        /// does not return private methods declared on a base class. It matches by name and
        /// parameter count only, so the first overload with that many parameters wins, and it
        /// throws MissingMethodException when no type in the chain has one. Exceptions thrown
        /// inside arrive wrapped in a TargetInvocationException.
        /// </summary>
        static void Call(object o, string name, params object[] args)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(Any).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null) { m.Invoke(o, args); return; }
            }
            throw new MissingMethodException(name);
        }


        /// <summary>
        /// Only visible forms count, so a closed dialog that is hidden but not yet disposed is
        /// skipped. It returns null when no such form is open.
        /// </summary>
        static T Open<T>() where T : Form => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);

        /// <summary>
        /// Queued without waiting, because an item that opens a modal dialog would block the UI
        /// thread until the dialog closes, and a synchronous call would hang the test with it.
        /// </summary>
        void Menu(CATSOperation operation) => window.Main.BeginInvoke(new Action(() => Call(window.Main, "processMenuClick", operation)));

        /// <summary>Waits for the open message form to show a text that one of the given strings is part of.</summary>
        bool MessageSays(params string[] said) => MainWindowFixture.WaitFor(() =>
            window.UI(() => Open<MessageForm>() is MessageForm f && All(f).Any(c => said.Any(c.Text.Contains))), 20);

        /// <summary>Opens the options window from the tray menu (the customer-experience notice is answered with OK first).</summary>
        ConfigForm OpenOptions()
        {
            window.UI(() => { foreach (var notice in Application.OpenForms.OfType<MessageForm>().Where(f => f.Visible).ToList()) ((Button)Get(notice, "cancelbtn")).PerformClick(); });
            // The window comes from the main window's ConfigForm member, so every call hands back
            // the same instance, and later tests keep using the variable from their first call
            // after reopening.
            var options = window.UI(() => (ConfigForm)Get(window.Main, "ConfigForm"));
            // (Mono) a window just closed is hidden before its ShowDialog returns: shown again before that, it throws
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => options.Visible || !options.Modal), 10));
            // Opened only when it is not already showing. The wait above makes sure the previous
            // ShowDialog has returned before it is shown again.
            if (!window.UI(() => options.Visible)) Menu(CATSOperation.Options);
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => options.Visible), 10));
            return options;
        }

        static void ShowTab(ConfigForm options, string type)
        {
            // The panel is matched by its type's simple name. First throws when no tab holds such
            // a panel.
            var tabs = (SuperTabControl)Get(options, "superTabControl1");
            var panels = (Dictionary<SuperTabItem, IConfigurationPanel>)Get(options, "panelTabItems");
            tabs.SelectedTab = panels.First(p => p.Value.GetType().Name == type).Key;
        }

        /// <summary>
        /// First throws when nothing under root has the name. Where several controls share it, this
        /// returns the first, which is why rule tests use Last.
        /// </summary>
        static Control Find(Control root, string name) => All(root).First(c => c.Name == name);

        /// <summary>
        /// A separate Configuration with no tie to the main window's, so reading back changes none
        /// of its state.
        /// </summary>
        class NextStart : Configuration { }

        /// <summary>The labels, buttons and boxes under root that a user can't read: too small (a label lower than its text), their text not wholly
        /// inside every panel around it up to root, or in their background's colour.</summary>
        static List<string> Unreadable(Control root) => All(root).Where(c => c.Visible && (c is Label || c is ButtonBase || c is TextBoxBase) && c.Text.Trim().Length > 0).Where(c =>
        {
            // The width checked is the smaller of the control's width and its measured text width,
            // so margin beyond the text is ignored. A 200-pixel label with 80 pixels of text is
            // checked over its first 80 pixels, at full height.
            var text = c.RectangleToScreen(new System.Drawing.Rectangle(0, 0, Math.Min(c.Width, TextRenderer.MeasureText(c.Text, c.Font).Width), c.Height));
            // Every container up to and including root is checked, and nothing outside it.
            for (var k = c.Parent; k != root.Parent; k = k.Parent)
                if (!k.RectangleToScreen(k.ClientRectangle).Contains(text)) return true;
            // A fully transparent background shows its parent's colour, so the loop climbs to the
            // first ancestor whose alpha is non-zero. Some ancestor must have one.
            var back = c; while (back.BackColor.A == 0) back = back.Parent;
            // Colours count as the same only when their ARGB values are equal. The text-height
            // rule applies to labels only.
            return c.Height < 4 || c is Label && c.Height < TextRenderer.MeasureText(c.Text, c.Font).Height || c.ForeColor.ToArgb() == back.BackColor.ToArgb();
        }).Select(c => c.Name + " '" + c.Text + "' " + c.Bounds).ToList();

        /// <summary>Reads a copy of the saved configuration file into the element, as the next start reads the file.</summary>
        T ReadBack<T>(T element) where T : ConfigurationElement
        {
            // The name is unique per call, so reads never collide. The live file is copied first
            // so that Load leaves it alone.
            string copy = Path.Combine(Path.GetTempPath(), "interact-config-" + Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(window.UI(() => ((Configuration)Get(window.Main, "config")).ConfigFileFullPath), copy);
            var next = new NextStart();
            // Only this element is registered, so Load fills just it, and the same element is
            // returned filled.
            next.RegisterConfigurationElement(element);
            next.Load(copy);
            return element;
        }

        [Fact]
        public void TheTrayMenuHasItsItemsAndAboutShows()
        {
            var icon = window.UI(() => Get(window.Main, "systemIcon"));
            var items = window.UI(() => ((ContextMenu)Get(icon, "ContextMenu")).MenuItems.Cast<MenuItem>().Select(m => m.Text).ToList());
            Assert.Contains(UIStrings.Context_About, items);
            Assert.Contains(UIStrings.Context_ChangePassword, items);
            Assert.Contains(UIStrings.Framework_InstallSync, items);
            Assert.Contains(UIStrings.Framework_InstallSoftphone, items);

            Menu(CATSOperation.About);
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Open<CatsAboutBox>() != null), 10));
            window.UI(() => Open<CatsAboutBox>().Close());
        }

        [Fact]
        public void TheTraysAdvertisingItemOpensTheUpgradeOptionsPage()
        {
            // The marker path is unique to this run. The script creates it, so its existence shows
            // that the item launched the page.
            string opened = Path.Combine(Path.GetTempPath(), "interact-advert-" + Guid.NewGuid().ToString("N"));
            string page = Path.Combine(Path.GetTempPath(), "interact-advert.sh");
            File.WriteAllText(page, "#!/bin/sh\ntouch " + opened + "\n");
            // Making the script executable uses chmod, so this test needs a Unix-like system.
            System.Diagnostics.Process.Start("chmod", "+x " + page).WaitForExit();
            // the page the program opens, here a program of the test's in place of the browser's address
            object before = window.UI(() => Get(window.Main, "Advertising"));
            // The setter is non-public, so it is reached through reflection. The old value is put
            // back before the assertion, so a failed wait still leaves the shared window as it
            // was.
            typeof(BaseFramework).GetProperty("Advertising", Any).SetValue(window.Main, page);
            window.UI(() =>
            {
                var icon = Get(window.Main, "systemIcon");
                ((ContextMenu)Get(icon, "ContextMenu")).MenuItems.Cast<MenuItem>().Single(m => m.Text == UIStrings.Context_Advertising).PerformClick();
            });
            bool shown = MainWindowFixture.WaitFor(() => File.Exists(opened), 10);
            typeof(BaseFramework).GetProperty("Advertising", Any).SetValue(window.Main, before);

            Assert.True(shown);
        }

        [Fact]
        public void ChangePasswordRefusesAWrongOldPasswordAndNewPasswordsThatDiffer()
        {
            Menu(CATSOperation.ChangePassword);
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Open<ChangePasswordForm>() != null), 10));
            // Every attempt is made on the same open form, which is still open afterwards for the
            // Close below.
            Func<string, string, string, string> submit = (old, first, again) => window.UI(() =>
            {
                var form = Open<ChangePasswordForm>();
                ((TextBox)Get(form, "oldPasswordBox")).Text = old;
                ((TextBox)Get(form, "newPasswordBox")).Text = first;
                ((TextBox)Get(form, "newPasswordAgainBox")).Text = again;
                Call(form, "acceptButton_Click", form, EventArgs.Empty);
                return ((Label)Get(form, "errorLabel")).Text;
            });

            string wrongOld = submit("not-alice-pw", "new-secret", "new-secret");
            string differ = submit("alice-pw", "new-secret", "other-secret");
            window.UI(() => Open<ChangePasswordForm>().Close());

            Assert.Equal(UIStrings.Passwd_IncorrectOldPass, wrongOld);
            Assert.Equal(UIStrings.Passwd_DontMatch, differ);
            // The stored password is unchanged after both refused attempts.
            Assert.Equal("alice-pw", window.Main.LoginInfo.Password);
        }

        [Fact]
        public void OptionsOkSavesTheTabsAndTheyShowAgainAndTakeEffect()
        {
            var options = OpenOptions();
            var expert = (ProConfigurationExpert)window.UI(() => Get(window.Main, "ConfigExpert"));
            string folder = Path.Combine(Path.GetTempPath(), "interact-recordings");

            bool applyAfterEdit = window.UI(() =>
            {
                ShowTab(options, "RecordingSettings");
                ((CheckBox)Find(options, "recordAllCheckBox")).Checked = true;
                Find(options, "pathTextBox").Text = folder;
                ((NumericUpDown)Find(options, "nudTimeoutValue")).Value = 42;
                ShowTab(options, "KeyboardAndMouseSettings");
                ((CheckBoxX)Find(options, "entireShortcutFlashingCheckboxX")).Checked = true;
                return ((Control)Get(options, "btnApply")).Enabled && ((Control)Get(options, "btnOK")).Enabled;
            });
            // the pages shown fill the view (less a vertical scrollbar)
            var widths = window.UI(() => All(options).OfType<ConfigurationPanel>().Where(p => p is RecordingSettings || p is KeyboardAndMouseSettings).Select(p => p.Parent.Width - p.Width).ToList());
            // The file is read only after the window has hidden, so it reads what OK saved.
            window.UI(() => ((Button)Get(options, "btnOK")).PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => !window.UI(() => options.Visible), 5));
            var readBack = ReadBack(new RecordingConfigurationElement());
            // The popup's timeout comes from nudTimeoutValue, set to 42 above.
            int popupSeconds = window.UI(() => (int)Get(Get(window.Main, "LiteWindow"), "Timeout"));

            Assert.True(applyAfterEdit);
            Assert.True(readBack.RecordAll);
            Assert.Equal(folder, readBack.PathToRecordings);
            Assert.Equal(42, popupSeconds);
            Assert.Equal(2, widths.Count);
            // Up to 16 pixels are allowed for a vertical scrollbar.
            Assert.All(widths, w => Assert.InRange(w, 0, 16));
            Assert.True(expert.RecordingElement.RecordAll);
            Assert.Equal(folder, expert.RecordingElement.PathToRecordings);
            Assert.True(window.Main.Phone.IsRecordAll);
            Assert.Equal(42, expert.NotificationElement.GetPeriod(expert.PhoneType));
            Assert.True(expert.KeyboardAndMouseElement.KeyboardShortcuts.EntireShortcutFlashing.Enabled);
            // The first InteractConfig.xml found anywhere under ApplicationData is the one
            // checked.
            Assert.Contains("<RecordAll>true</RecordAll>", File.ReadAllText(Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "InteractConfig.xml", SearchOption.AllDirectories).First()));

            // The same instance is reopened, so options still refers to the shown window.
            OpenOptions();
            string shown = window.UI(() => Find(options, "pathTextBox").Text + "|" + ((CheckBox)Find(options, "recordAllCheckBox")).Checked);
            window.UI(() => ((Button)Get(options, "btnCancel")).PerformClick());
            Assert.Equal(folder + "|True", shown);
            // record-all off again: the shared window's later calls are recorded only when asked
            window.UI(() => { expert.RecordingElement.RecordAll = false; expert.RecordingElement.ApplyChanges(); });
        }

        [Fact]
        public void OptionsOpenWholeOnTheScreenWithTheMainWindowAtTheScreensLeftEdge()
        {
            var before = window.UI(() => window.Main.Location);
            // The Y position is kept, and the old location is restored before the assertion.
            window.UI(() => window.Main.Location = new System.Drawing.Point(Screen.PrimaryScreen.WorkingArea.Left, before.Y));
            var options = OpenOptions();
            var shown = window.UI(() => options.Bounds);
            window.UI(() => ((Button)Get(options, "btnCancel")).PerformClick());
            window.UI(() => window.Main.Location = before);

            Assert.True(Screen.PrimaryScreen.WorkingArea.Contains(shown), shown.ToString());
        }

        [Fact]
        public void EachTabAndTheAboutBoxCanBeRead()
        {
            var options = OpenOptions();
            // Each tab is selected before it is checked, because Unreadable counts only visible
            // controls.
            var cut = window.UI(() => new[] { "ProNotificationSettings", "KeyboardAndMouseSettings", "RecordingSettings" }.SelectMany(tab =>
            {
                ShowTab(options, tab);
                var page = All(options).OfType<ConfigurationPanel>().Single(p => p.GetType().Name == tab);
                return Unreadable(page).Select(c => tab + ": " + c).ToList();
            }).ToList());
            window.UI(() => ((Button)Get(options, "btnOK")).PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => !window.UI(() => options.Visible), 5));
            Menu(CATSOperation.About);
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Open<CatsAboutBox>() != null), 10));
            cut.AddRange(window.UI(() => Unreadable(Open<CatsAboutBox>())));
            window.UI(() => Open<CatsAboutBox>().Close());

            Assert.True(cut.Count == 0, string.Join("\n", cut));
        }

        [Fact]
        public void TheNotificationBoxesSayWhetherTheWindowClosesItselfAndKeepTheirTick()
        {
            Func<ConfigForm, string> boxes = options => window.UI(() =>
            {
                ShowTab(options, "ProNotificationSettings");
                return ((CheckBoxX)Find(options, "cbNotificationSettings")).Checked + "|" + ((CheckBoxX)Find(options, "cbReminderSettings")).Checked;
            });
            Action<ConfigForm, bool> turnOff = (options, off) => window.UI(() =>
            {
                ((CheckBoxX)Find(options, "cbNotificationSettings")).Checked = off;
                ((Button)Get(options, "btnOK")).PerformClick();
            });
            // Unticked on first opening. Ticking the notification box and pressing OK leaves both
            // boxes ticked on reopening, and the saved period becomes Nowhere.
            var first = OpenOptions();
            string shown = boxes(first);
            turnOff(first, true);
            var second = OpenOptions();
            string kept = boxes(second);
            var expert = (ProConfigurationExpert)window.UI(() => Get(window.Main, "ConfigExpert"));
            var setting = expert.NotificationElement.GetNotificationPeriod(expert.PhoneType);
            // Unticked and saved again, so the shared window keeps its former setting.
            turnOff(second, false);

            Assert.Equal("False|False", shown);
            Assert.Equal("True|True", kept);
            Assert.Equal(NotificationSetting.Nowhere, setting);
        }

        [Fact]
        public void ChangePinShowsItsBoxesAndButtonsReadably()
        {
            Menu(CATSOperation.ChangePin);
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Open<ChangePinForm>() != null), 10));
            var cut = window.UI(() => Unreadable(Open<ChangePinForm>()));
            window.UI(() => ((Button)Get(Open<ChangePinForm>(), "cancelButton")).PerformClick());

            Assert.True(cut.Count == 0, string.Join("\n", cut));
        }

        [Fact]
        public void ChangePinShowsWhyAPinIsRefusedBesideTheBoxItMarks()
        {
            Menu(CATSOperation.ChangePin);
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Open<ChangePinForm>() != null), 10));
            var shown = window.UI(() =>
            {
                var form = Open<ChangePinForm>();
                var again = (TextBox)Get(form, "newPinAgainBox");
                ((TextBox)Get(form, "passwordBox")).Text = "not-alice-pw";
                ((TextBox)Get(form, "newPinBox")).Text = again.Text = "4321";
                Call(form, "acceptButton_Click", form, EventArgs.Empty);
                string stale = ((Label)Get(form, "errorLabel")).Text;
                // After the second box is changed to differ, validation clears the label and marks
                // that box through the error provider instead.
                again.Text = "4322";
                form.ValidateChildren();
                // the error icon: in view in the box table, right of the box, level with it
                var table = (Control)Get(form, "tableLayoutPanel1");
                // The control that ErrorProvider places in the table is matched by its type name,
                // because that type is not public. Single needs exactly one visible icon.
                var icon = table.Controls.Cast<Control>().Single(c => c.Visible && c.GetType().Name == "ErrorWindow");
                // The icon's bottom may sit up to 2 pixels below the box's bottom.
                bool beside = table.ClientRectangle.Contains(icon.Bounds) && icon.Left >= again.Right && icon.Top >= again.Top && icon.Bottom <= again.Bottom + 2;
                return new[] { stale, ((Label)Get(form, "errorLabel")).Text, ((ErrorProvider)Get(form, "errorProvider1")).GetError(again), beside.ToString() };
            });
            window.UI(() => ((Button)Get(Open<ChangePinForm>(), "cancelButton")).PerformClick());

            Assert.Equal(new[] { UIStrings.Passwd_IncorrectPass, "", UIStrings.ACD_PinMismatch, "True" }, shown);
        }

        [Fact]
        public void AUrlRulesMessageLimitIsSavedAndShowsAgain()
        {
            var options = OpenOptions();
            var expert = (ProConfigurationExpert)window.UI(() => Get(window.Main, "ConfigExpert"));
            // The rules as they were, restored after the test.
            var before = expert.ThirdpartyElement.Commands.ToList();
            // Evaluated on each use, so it finds the newest rule, including the one shown after
            // reopening.
            Func<ThPtyRule> rule = () => All(options).OfType<ThPtyRule>().Last();
            window.UI(() =>
            {
                ShowTab(options, "ThirdpartySettings");
                ((Button)Find(options, "_buttonNewPtyRule")).PerformClick();
                // Every rule has a txtMacroText, so the new rule's own box is the last one.
                All(rule()).Last(c => c.Name == "txtMacroText").Text = "http://crm.example/pop/$EXTDID";
                ((CheckBoxX)Find(rule(), "chkMaxMessageLength")).Checked = true;
                Find(rule(), "txtPrefixDigits").Text = "300";
                ((Button)Get(options, "btnOK")).PerformClick();
            });
            // Single requires exactly one saved rule with this address. Its limit is the 300 typed
            // into txtPrefixDigits.
            var kept = ReadBack(new ThirdpartyConfigurationElement()).Commands.Single(c => c.CommandToExecute.StartsWith("http://crm.example/pop/")).MaxMessageLength;
            OpenOptions();
            string shown = window.UI(() => ((CheckBoxX)Find(rule(), "chkMaxMessageLength")).Checked + "|" + Find(rule(), "txtPrefixDigits").Text);
            window.UI(() => ((Button)Get(options, "btnCancel")).PerformClick());
            window.UI(() => { expert.ThirdpartyElement.SetCommands(before); expert.ThirdpartyElement.SaveChanges(); });

            Assert.Equal(300, kept);
            Assert.Equal("True|300", shown);
        }

        [Fact]
        public void RulesAddedAndSavedLeaveTheNextStartAnIdNoneOfThemHas()
        {
            var options = OpenOptions();
            var expert = (ProConfigurationExpert)window.UI(() => Get(window.Main, "ConfigExpert"));
            var before = expert.ThirdpartyElement.Commands.ToList();
            window.UI(() =>
            {
                ShowTab(options, "ThirdpartySettings");
                for (int i = 0; i < 2; i++)
                {
                    ((Button)Find(options, "_buttonNewPtyRule")).PerformClick();
                    // The newest rule is the one with the highest ProcessOrder, which need not be
                    // the last in control order.
                    var rule = All(options).OfType<ThPtyRule>().OrderBy(r => r.LastXmlCommand.ProcessOrder).Last();
                    All(rule).Last(c => c.Name == "txtMacroText").Text = "http://crm.example/id/" + i;
                }
                ((Button)Get(options, "btnOK")).PerformClick();
            });
            var next = ReadBack(new ThirdpartyConfigurationElement());
            // Restored before the assertions, so a failure still leaves the shared window's rules
            // as they were.
            window.UI(() => { expert.ThirdpartyElement.SetCommands(before); expert.ThirdpartyElement.SaveChanges(); });

            Assert.Equal(2, next.Commands.Count(c => c.CommandToExecute.StartsWith("http://crm.example/id/")));
            // Every saved rule's id is below the element's Id, so the next id handed out is free.
            Assert.True(next.Commands.Max(c => c.Id) < next.Id);
        }

        [Fact]
        public void TheShortcutBoxesAreLabelledByWhatTheirKeysDoAndReadWhole()
        {
            var options = OpenOptions();
            var labels = window.UI(() =>
            {
                ShowTab(options, "KeyboardAndMouseSettings");
                return new[] { "entireShortcutFlashingLabel", "activeShortcutLabel", "heldShortcutCrashingLabel", "activeShortcutKeyLabel", "heldShortcutKeyLabel" }
                    .Select(n => Find(options, n)).Select(c => c.Text + (c.GetPreferredSize(new System.Drawing.Size(c.Width, 0)).Height > c.Height ? " (cut)" : "")).ToList();
            });
            window.UI(() => ((Button)Get(options, "btnCancel")).PerformClick());

            Assert.Equal(new[] { "Answer the ringing call", "End the current call", "Put the current call on hold", "Key", "Key" }, labels);
        }

        [Fact]
        public void CancelDiscardsAnEditedRecordingFolder()
        {
            var options = OpenOptions();
            var recording = ((ProConfigurationExpert)window.UI(() => Get(window.Main, "ConfigExpert"))).RecordingElement;
            string before = recording.PathToRecordings;
            window.UI(() =>
            {
                ShowTab(options, "RecordingSettings");
                var all = (CheckBox)Find(options, "recordAllCheckBox");
                // Flipped whatever its state, so the edit does not depend on earlier tests.
                all.Checked = !all.Checked;
                Find(options, "pathTextBox").Text = Path.Combine(Path.GetTempPath(), "interact-not-kept");
                ((Button)Get(options, "btnCancel")).PerformClick();
            });
            OpenOptions();
            string shown = window.UI(() => Find(options, "pathTextBox").Text);
            window.UI(() => ((Button)Get(options, "btnCancel")).PerformClick());

            Assert.Equal(before, recording.PathToRecordings);
            // A null folder shows as an empty box.
            Assert.Equal(before ?? "", shown);
        }

        [Fact]
        public void ARuleMadeInTheThirdPartyTabRunsItsCommandWithTheCallersNumber()
        {
            string output = Path.Combine(Path.GetTempPath(), "interact-rule-" + Guid.NewGuid().ToString("N") + ".txt");
            string script = Path.Combine(Path.GetTempPath(), "interact-rule.sh");
            // The script writes its first argument into the file named by its second.
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" > \"$2\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();

            var options = OpenOptions();
            var expert = (ProConfigurationExpert)window.UI(() => Get(window.Main, "ConfigExpert"));
            var before = expert.ThirdpartyElement.Commands.ToList();
            string command = window.UI(() =>
            {
                ShowTab(options, "ThirdpartySettings");
                ((Button)Find(options, "_buttonNewPtyRule")).PerformClick();
                var text = All(options).Last(c => c.Name == "txtMacroText");
                // Climbs to the ThPtyCommand that holds the box, so its option, list and Insert
                // button can be reached. One must exist above it.
                var rule = text.Parent; while (!(rule is ThPtyCommand)) rule = rule.Parent;

                ((CheckBoxX)Get(rule, "optCommand")).Checked = true;
                // The caret is placed at the end, so Insert adds the macro there. As the assertion
                // below shows, it arrives wrapped in quotes.
                text.Text = script + " ";
                ((TextBoxBase)text).Select(text.Text.Length, 0);
                ((ComboBoxEx)Get(rule, "cboParameter")).SelectedItem = "$CALLID";
                ((Button)Get(rule, "btnInsertParm")).PerformClick();
                text.Text += " " + output;
                return text.Text;
            });
            // the rule's name, command, macro list, Insert, mode and call directions can be read and reached
            Thread.Sleep(500);
            var cut = window.UI(() =>
            {
                var rule = All(options).OfType<ThPtyRule>().Last();
                // The "chk" prefix matches every control whose name begins with it.
                return Unreadable(rule).Where(c => new[] { "cboParameter", "btnInsertParm", "optCommand", "optURL", "_chkInbound", "_chkOutbound", "chk", "lblSectionName" }.Any(c.StartsWith))
                    .Concat(new[] { "txtMacroText", "txbName" }.Select(n => All(rule).Last(c => c.Name == n)).Where(c => c.Width < 100).Select(c => c.Name)).ToList();
            });
            // the third-party page is as tall as its sections
            int height = window.UI(() => All(options).OfType<ThirdpartySettings>().Single().Height);
            window.UI(() => ((Button)Get(options, "btnOK")).PerformClick());

            // a new inbound call of the phone reaches the rules the way the phone's NewCall event hands it on
            var kept = ReadBack(new ThirdpartyConfigurationElement()).Commands.Select(c => c.CommandToExecute).ToList();
            // The number is what the script receives for $CALLID and writes to the output file.
            expert.NewCall(window.Main.Phone, new CallImpl(new CallID(), null) { CIDNum = "5557000", CIDName = "Lee, Ann", Appearance = "101-1" });
            bool ran = MainWindowFixture.WaitFor(() => File.Exists(output), 10);
            // the window is left as it was: the rule goes
            window.UI(() => { expert.ThirdpartyElement.SetCommands(before); expert.ThirdpartyElement.SaveChanges(); });

            Assert.True(ran);
            Assert.True(height > 100);
            Assert.Equal(script + " \"$CALLID\" " + output, command);
            Assert.Equal("5557000", File.ReadAllText(output).Trim());
            Assert.Contains(command, kept);
            Assert.True(cut.Count == 0, string.Join("\n", cut));
        }

        [Fact]
        public void TheSyncTabShowsWhetherSyncIsInstalledAndOkKeepsTheOptionsWindowUsable()
        {
            var options = OpenOptions();
            string shown = window.UI(() =>
            {
                ShowTab(options, "SyncSettings");
                var sync = All(options).OfType<SyncSettings>().Single();
                // The present state controls, then the install button's text, then any unreadable
                // controls. The expected string ends at the button text, so any unreadable control
                // fails the test.
                return string.Join(",", All(sync).Where(c => c is SyncInstalled || c is SyncNeedsInstall || c is SyncNeedsUpgrade).Select(c => c.GetType().Name)) +
                    "|" + All(sync).OfType<SyncNeedsInstall>().Select(c => Find(c, "button1").Text).Single() + string.Concat(Unreadable(sync));
            });
            window.UI(() => ((Button)Get(options, "btnOK")).PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => !window.UI(() => options.Visible), 5));

            Assert.Equal(nameof(SyncNeedsInstall) + "|" + UIStrings.Sync_InstallNow, shown);
        }

        [Fact]
        public void TheSyncTabsInstallAsksForLyncOrOutlookSyncAndKeepsTheChoice()
        {
            var options = OpenOptions();
            window.UI(() => ShowTab(options, "SyncSettings"));
            // Queued, because the click opens a modal form.
            window.Main.BeginInvoke(new Action(() => ((ButtonX)Find(All(options).OfType<SyncNeedsInstall>().Single(), "button1")).PerformClick()));
            bool asked = MainWindowFixture.WaitFor(() => window.UI(() => Open<InstallSyncForm>() != null), 10);
            window.UI(() =>
            {
                var prompt = Open<InstallSyncForm>();
                ((CheckBoxX)Get(prompt, "installCheckBox")).Checked = true;
                ((ButtonX)Get(prompt, "saveResponseButton")).PerformClick();
            });
            bool installing = MessageSays(UIStrings.Error_InstallerNotFound);
            // Whichever of OK and Cancel the message shows is pressed.
            window.UI(() => { var said = Open<MessageForm>(); ((Button)(((Control)Get(said, "okBtn")).Visible ? Get(said, "okBtn") : Get(said, "cancelbtn"))).PerformClick(); });
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => Open<MessageForm>() == null), 10));
            window.UI(() => ((Button)Get(options, "btnCancel")).PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => !window.UI(() => options.Visible), 5));
            object saved;
            // When the key is missing, the saved value is null and the assertion fails.
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Fensatix\Interact\Sync"))
                saved = key?.GetValue("LyncSync");

            Assert.True(asked);
            Assert.True(installing);
            Assert.Equal(0, saved);
            Assert.False((bool)Get(Get(window.Main, "ProConfigExpert"), "IsLyncSync"));
        }

        [Fact]
        public void AnOfficePhoneShowsTheRingtoneListAndTheChosenRingtoneIsPlayedAndShowsAgain()
        {
            var options = OpenOptions();
            var (listed, chosen) = window.UI(() =>
            {
                ShowTab(options, "ProNotificationSettings");
                var ringtones = (ComboBox)Find(options, "mruShapeHeadset");
                // Index 2 needs at least three ringtones in the list.
                ringtones.SelectedIndex = 2;
                // Setting SelectedIndex in code does not raise SelectionChangeCommitted, which
                // fires only on a user's choice, so the handler is called directly.
                Call(All(options).OfType<ProNotificationSettings>().Single(), "mruRingAnimationFamily_SelectionChangeCommitted", ringtones, EventArgs.Empty);
                return (Find(options, "pnRingtoneSettings").Visible, ringtones.Text);
            });
            window.UI(() => ((Button)Get(options, "btnOK")).PerformClick());
            Assert.True(MainWindowFixture.WaitFor(() => !window.UI(() => options.Visible), 5));
            options = OpenOptions();
            string shownAgain = window.UI(() => { ShowTab(options, "ProNotificationSettings"); return Find(options, "mruShapeHeadset").Text; });
            window.UI(() => ((Button)Get(options, "btnCancel")).PerformClick());

            Assert.Equal(PhoneType.OfficePhone, window.Main.Phone.PhoneType);
            Assert.True(listed);
            Assert.Equal(chosen, shownAgain);
        }

        [Fact]
        public void InstallSoftphoneWithoutItsInstallerSaysSo()
        {
            Menu(CATSOperation.InstallSoftphone);
            bool said = MessageSays(UIStrings.Error_InstallerNotFound, UIStrings.Error_SoftphoneInstallFailed);
            // The message may already be gone.
            window.UI(() => Open<MessageForm>()?.Close());

            Assert.True(said);
        }

        [Fact]
        public void TheResetItemAsksTheResetQuestion()
        {
            Menu(CATSOperation.Preferences);
            bool asked = MessageSays(UIStrings.State_PromptForReset);
            window.UI(() => ((Button)Get(Open<MessageForm>(), "cancelbtn")).PerformClick());

            Assert.True(asked);
        }

        [Fact]
        public void TheUsersCloseHidesTheMainWindowWithTheStillRunningNoticeAndOpenShowsItAgain()
        {
            // Closing hides the window rather than disposing it.
            window.UI(() => window.Main.Close());
            var (hidden, notice) = window.UI(() => (!window.Main.IsDisposed && !window.Main.Visible,
                ((NotifyIcon)Get(Get(window.Main, "systemIcon"), "notifyIcon")).BalloonTipText));
            Menu(CATSOperation.Open);
            bool shown = MainWindowFixture.WaitFor(() => window.UI(() => window.Main.Visible), 10);

            Assert.True(hidden);
            Assert.Equal(UIStrings.Notify_InteractStillRunning, notice);
            Assert.True(shown);
        }

        [Fact]
        public void KeyboardShortcutsAreHookedAtStartUpAndEachHookIsReleased()
        {
            var shortcuts = window.UI(() => Get(window.Main, "keyboardShortcuts"));
            bool installed = (bool)Get(shortcuts, "hooksInstalled");
            // The hooks are released and then installed again, so later tests still have them. The
            // fields are read in between.
            window.UI(() => Call(shortcuts, "UninstallHooks"));
            var released = new[] { "answerHook", "redialHook", "disconnectHook" }.Select(h => Get(shortcuts, h)).ToList();
            window.UI(() => Call(shortcuts, "InstallHooks"));

            Assert.True(installed);
            Assert.All(released, Assert.Null);
        }

        [Fact]
        public void TheSleepModeRestartPromptSaysWhatItAsks()
        {
            // Queued, because the prompt is modal.
            window.Main.BeginInvoke(new Action(BaseFramework.SwitchSleepMode));
            Func<MessageForm> prompt = () => Application.OpenForms.OfType<MessageForm>().FirstOrDefault(f => f.Visible && f.Text == UIStrings.ChangeSleepModePrompt_Title);
            bool shown = MainWindowFixture.WaitFor(() => window.UI(() => prompt() != null), 10);
            // declined with its Cancel button: a switch restarts the program, which would end the main window the other
            // tests share
            window.UI(() => ((Button)Get(prompt(), "okBtn")).PerformClick());

            Assert.True(shown);
        }
    }
}
