extern alias pbx;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using App;
using Fensatix.Interact.BLF;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.Validation;
using Xunit;
using PbxHost = pbx::PbxServer.Program.Host;

namespace Interact.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, and these tests change the static
    /// RpcPort, so a test running alongside could otherwise reach the wrong server.
    /// </summary>
    [Collection("RpcPort")]
    public class LogonTests
    {
        readonly MainWindowFixture window;
        public LogonTests(MainWindowFixture window) { this.window = window; }

        /// <summary>The logon phases as the framework's background worker runs them, against the phone-system stand-in.</summary>
        static ProgressIndicator Validate(string password)
        {
            var login = ServerLoginInfo.Create();
            login.Host = "127.0.0.1";
            login.User = "alice";
            login.Password = password;
            var args = new DoWorkEventArgs(null);
            // The port is restored in finally, inside the using block, so a failed validation
            // cannot leave later tests pointing at a server that has already been disposed.
            int before = RPCServerRequest.RpcPort;
            using (var server = PbxHost.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json")))
            {
                RPCServerRequest.RpcPort = server.HttpPort;
                try { new FrameworkValidator { LogonInfo = login }.Validate(null, args); }
                finally { RPCServerRequest.RpcPort = before; }
            }
            return (ProgressIndicator)args.Result;
        }

        [Fact]
        public void TheRightPasswordLogsOnAndStopsAtTheRefusedLicenceCheck()
        {
            var progress = Validate("alice-pw");

            Assert.Equal(CurrentPhase.LicenseActivation, progress.Phase);
            Assert.Equal(ErrorCode.XSMiscError, progress.Code);
        }

        [Fact]
        public void TheRefusedLicenceIsShownWithItsMessage()
        {
            var progress = Validate("alice-pw");

            MessageHelper.GetProgressStatus(progress, progress.Phase, out string line, out _);

            Assert.Equal(UIStrings.Error_LicenseRetrievalFailure, line);
        }

        [Fact]
        public void ALogonFromTheCompatibilityPhaseReachesTheMainWindow()
        {
            // the main window of these tests begins at the compatibility phase, its result handled as the logon worker's
            var config = (Configuration)MainWindowFixture.Get(window.Main, "config");

            Assert.Equal("alice", config.LastLogin.User);
            Assert.NotNull(window.Main.Phone);
            Assert.Equal(1, window.UI(() => window.Main.Opacity));
        }

        /// <summary>The phase's failure, handled as the logon worker's, shows this problem message and ends the program
        /// instead of connecting the phone and showing the main window.</summary>
        [Fact]
        public void AServerBelowTheMinimumIsRefusedAtTheCompatibilityPhaseWithItsMessage()
        {
            var users = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json");
            var old = Path.GetTempFileName();
            File.WriteAllText(old, File.ReadAllText(users).Replace("\"serverVersion\": \"8.3.0.1\"", "\"serverVersion\": \"7.9.0.0\""));
            var validator = new FrameworkValidator { LogonInfo = ServerLoginInfo.Create() };
            validator.LogonInfo.Host = "127.0.0.1";
            validator.LogonInfo.User = "alice";
            validator.LogonInfo.Password = "alice-pw";
            int before = RPCServerRequest.RpcPort;
            ProgressIndicator progress;
            using (var server = PbxHost.Start(old))
            {
                RPCServerRequest.RpcPort = server.HttpPort;
                try
                {
                    // The connection phase runs first, with its result unused, because the
                    // compatibility phase follows it in the logon order.
                    validator.serverConnectPhase(new ProgressIndicator(CurrentPhase.Logon));
                    progress = validator.CompatibilityPhase();
                }
                finally { RPCServerRequest.RpcPort = before; File.Delete(old); }
            }

            MessageHelper.GetProgressStatus(progress, progress.Phase, out string line, out _);

            Assert.Equal(ErrorCode.serverMinimumFailure, progress.Code);
            Assert.Equal(UIStrings.Error_OldServerVersion, line);
        }

        [Fact]
        public void FindServerFindsTheServerSendingItsBlfStatus()
        {
            using (PbxHost.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json")))
            {
                Assert.Equal(IPAddress.Loopback, BLFServerFinder.FindServer());
            }
        }

        [Fact]
        public void AWrongPasswordIsRefusedAtTheServerConnection()
        {
            var progress = Validate("wrong");

            Assert.Equal(CurrentPhase.Logon, progress.Phase);
            Assert.Equal(ErrorCode.LoginFailure, progress.Code);
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a renamed control field shows up here as a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// This calls the private OK handler directly with a null sender and null event args. The
        /// handler must use neither.
        /// </summary>
        static void ClickOk(LogonForm form) =>
            typeof(LogonForm).GetMethod("buttonX_ok_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });

        [Fact]
        public void TheLogonFormHandsOnWhatTheUserTyped()
        {
            using (var form = new LogonForm())
            {
                Field<TextBox>(form, "textBoxX_username").Text = "alice";
                Field<TextBox>(form, "textBoxX_password").Text = "alice-pw";
                Field<DevComponents.Editors.IpAddressInput>(form, "ipAddressInput1").Value = "127.0.0.1";
                Field<CheckBox>(form, "chkbox_dontask").Checked = true;

                ClickOk(form);

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("alice", form.LogonInfo.User);
                Assert.Equal("alice-pw", form.LogonInfo.Password);
                Assert.Equal("127.0.0.1", form.LogonInfo.Host);
                Assert.True(form.DontAskFlag);
            }
        }

        [Fact]
        public void TheLogonFormKeepsTheUserUntilEveryFieldIsFilled()
        {
            using (var form = new LogonForm())
            {
                Field<TextBox>(form, "textBoxX_username").Text = "alice";
                var errors = Field<ErrorProvider>(form, "_errorProvider");

                ClickOk(form);

                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.Equal(UIStrings.Logon_noPassword, errors.GetError(Field<Control>(form, "textBoxX_password")));
                Assert.Equal(UIStrings.Logon_noIP, errors.GetError(Field<Control>(form, "ipAddressInput1")));
                // ErrorProvider returns an empty string, not null, for a control that has no error
                // set.
                Assert.Equal("", errors.GetError(Field<Control>(form, "textBoxX_username")));
            }
        }

        [Fact]
        public void AnEmptyFieldShowsItsErrorIconBesideIt()
        {
            var fieldsWithoutIcon = window.UI(() =>
            {
                using (var form = new LogonForm { Version = new Version(5, 1) })
                {
                    form.Show();
                    var table = Field<TableLayoutPanel>(form, "tableLayoutPanel1");
                    // Every control held in a field of the form counts as the form's own. Any
                    // other visible child of the table is taken to be an error icon.
                    var own = typeof(LogonForm).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(f => f.GetValue(form)).OfType<Control>().ToList();
                    var fields = new[] { "textBoxX_username", "textBoxX_password", "ipAddressInput1" }.Select(n => Field<Control>(form, n)).ToList();

                    ClickOk(form);
                    // Layout is forced so that icons shown by the click have their final bounds
                    // before they are read.
                    table.PerformLayout();

                    var icons = table.Controls.Cast<Control>().Where(c => c.Visible && !own.Contains(c)).ToList();
                    // An icon belongs to a field when it lies inside the table and overlaps the
                    // field's vertical span, that is, when it sits on the same row.
                    return fields.Where(f => !icons.Any(i => table.ClientRectangle.Contains(i.Bounds) && i.Top < f.Bottom && i.Bottom > f.Top)).Select(f => f.Name).ToList();
                }
            });

            Assert.Empty(fieldsWithoutIcon);
        }

        [Fact]
        public void TabRunsDownTheLogonFormAndShiftTabBackUp()
        {
            var names = new[] { "textBoxX_username", "textBoxX_password", "ipAddressInput1", "findServerButton" };
            var focused = window.UI(() =>
            {
                using (var form = new LogonForm { Version = new Version(5, 1) })
                {
                    form.Show();
                    var order = names.Select(n => Field<Control>(form, n)).ToList();
                    order[0].Focus();
                    var seen = new System.Collections.Generic.List<string>();
                    // Three steps forward and three back. From the user name this gives: password,
                    // IP, find-server, then IP, password, user name.
                    foreach (bool forward in new[] { true, true, true, false, false, false })
                    {
                        form.SelectNextControl(form.ActiveControl, forward, true, true, false);
                        // ContainsFocus also counts focus held by a child control, so a composite
                        // field is named as itself. Otherwise the active control's name is
                        // recorded, so a stray stop shows up in the failure.
                        seen.Add(order.FirstOrDefault(c => c.ContainsFocus)?.Name ?? form.ActiveControl?.Name);
                    }
                    return seen;
                }
            });

            Assert.Equal(names.Skip(1).Concat(Enumerable.Reverse(names).Skip(1)), focused);
        }

        [Fact]
        public void ARefusedLogonIsShownAtTheFieldsItConcerns()
        {
            using (var form = new LogonForm())
            {
                var errors = Field<ErrorProvider>(form, "_errorProvider");

                form.ShowServerError(ErrorCode.Authentication);

                Assert.Equal(UIStrings.Logon_InvalidNamePassword, errors.GetError(Field<Control>(form, "textBoxX_password")));
                Assert.Equal("", errors.GetError(Field<Control>(form, "ipAddressInput1")));

                form.ShowServerError(ErrorCode.ServerConnection);

                Assert.Equal(UIStrings.Error_NoServerConnection, errors.GetError(Field<Control>(form, "ipAddressInput1")));
            }
        }
    }
}
