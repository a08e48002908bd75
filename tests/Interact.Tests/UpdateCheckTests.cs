using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI;
using Fensatix.Interact.Updater;
using Fensatix.Interact.Validation;
using Fensatix.Utility;
using Microsoft.Win32;
using Xunit;

namespace Interact.Tests
{
    /// <summary>The upgrade check of a compatible logon, against the vendor portal's stand-in in the phone-system stand-in.</summary>
    [Collection("RpcPort")]
    public class UpdateCheckTests
    {
        readonly MainWindowFixture window;
        public UpdateCheckTests(MainWindowFixture window) { this.window = window; }

        /// <summary>The logon's phases from the server connection to the compatibility phase, as alice against the tests'
        /// stand-in, with the portal option pointing at the given host.</summary>
        FrameworkValidator Check(string portal, AppUpdater updater, out ProgressIndicator progress)
        {
            // The portal option is read from the user's registry, so it is written just for the
            // logon and always removed afterwards, leaving later tests with no portal set.
            using (var options = Registry.CurrentUser.CreateSubKey(@"Software\Fensatix\Interact\Options"))
            {
                options.SetValue("PortalURL", portal);
                try
                {
                    var validator = new FrameworkValidator { LogonInfo = window.Main.LoginInfo, Updater = updater };
                    // The compatibility phase runs on what the server connection phase set up, so
                    // the two are called in this order.
                    validator.serverConnectPhase(new ProgressIndicator(CurrentPhase.Logon));
                    progress = validator.CompatibilityPhase();
                    return validator;
                }
                finally { options.DeleteValue("PortalURL"); }
            }
        }

        [Fact]
        public void AVersionThePortalPublishesIsOfferedWithItsInstaller()
        {
            // Raising the major version keeps the published release newer than the running build,
            // whatever its minor and build numbers.
            var newer = new Version(ApplicationHelper.ApplicationVersion.Major + 1, 0, 0, 0);
            window.Server.Command("publish " + newer);
            var updater = new AppUpdater();

            var validator = Check("127.0.0.1", updater, out var progress);

            Assert.True(progress.Results.Success);
            Assert.Equal(newer, validator.NewestVersionAvail);
            // With a major version of 3, the installer name is InteractSetup-3.0.0.0.msi, on the
            // test server's HTTP port.
            Assert.Equal($"http://127.0.0.1:{window.Server.HttpPort}/download/InteractSetup-{newer}.msi", updater.UpdateUrl);
            Assert.Equal("upgrade", updater.Credentials.userID);
        }

        [Fact]
        public void WithThePortalNotAnsweringTheLogonGoesOnWithNoOffer()
        {
            window.Server.Command("publish " + new Version(ApplicationHelper.ApplicationVersion.Major + 1, 0, 0, 0));
            Check("127.0.0.1", new AppUpdater(), out _);   // the release is known from the portal's table

            // The first check has already seen the release, so a null here shows no offer is
            // carried over when the portal at this host gives no answer.
            var validator = Check("127.0.0.2", new AppUpdater(), out var progress);

            Assert.True(progress.Results.Success);
            Assert.Null(validator.NewestVersionAvail);
        }

        [Fact]
        public void AUserWhoMayNotUpdateIsStartedAndTheTrayOffersTheRelease()
        {
            var newer = new Version(ApplicationHelper.ApplicationVersion.Major + 1, 0, 0, 0);
            window.Server.Command("publish " + newer);
            // The window's own validator and updater are used, so the poller is the one the
            // program set up.
            var validator = (FrameworkValidator)MainWindowFixture.Get(window.Main, "Validator");
            var updater = (AppUpdater)MainWindowFixture.Get(window.Main, "appUpdater");
            var update = window.UI(() => ((Dictionary<CATSOperation, MenuItem>)MainWindowFixture.Get(MainWindowFixture.Get(window.Main, "systemIcon"), "menuOptions"))[CATSOperation.UpdateVersion]);
            var folder = typeof(ApplicationHelper).GetField("applicationPathValue", BindingFlags.NonPublic | BindingFlags.Static);
            string programFolder = ApplicationHelper.ApplicationPath;
            folder.SetValue(null, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));   // a folder this user can't write
            using (var options = Registry.CurrentUser.CreateSubKey(@"Software\Fensatix\Interact\Options"))
            {
                options.SetValue("PortalURL", "127.0.0.1");
                try
                {
                    // the logon finds the release; then the poller, as the program sets it, asks the portal again
                    validator.serverConnectPhase(new ProgressIndicator(CurrentPhase.Logon));
                    Assert.True(validator.CompatibilityPhase().Results.Success);
                    Assert.Equal(ErrorCode.Success, validator.LogonResult());
                    // The private poll handler is called once, with a null argument, instead of
                    // waiting for it to run.
                    typeof(UpdatePoller).GetMethod("OnPoll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(updater.Poller, new object[] { null });

                    Assert.True(window.UI(() => update.Enabled));
                }
                finally
                {
                    options.DeleteValue("PortalURL");
                    // The program folder is a static shared by later tests, so it is restored
                    // along with the offer and the menu item.
                    folder.SetValue(null, programFolder);
                    validator.NewestVersionAvail = null;
                    window.UI(() => update.Enabled = false);
                }
            }
        }
    }
}
