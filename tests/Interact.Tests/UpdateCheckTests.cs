using System;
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
            using (var options = Registry.CurrentUser.CreateSubKey(@"Software\Fensatix\Interact\Options"))
            {
                options.SetValue("PortalURL", portal);
                try
                {
                    var validator = new FrameworkValidator { LogonInfo = window.Main.LoginInfo, Updater = updater };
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
            var newer = new Version(ApplicationHelper.ApplicationVersion.Major + 1, 0, 0, 0);
            window.Server.Command("publish " + newer);
            var updater = new AppUpdater();

            var validator = Check("127.0.0.1", updater, out var progress);

            Assert.True(progress.Results.Success);
            Assert.Equal(newer, validator.NewestVersionAvail);
            Assert.Equal($"http://127.0.0.1:{window.Server.HttpPort}/download/InteractSetup-{newer}.msi", updater.UpdateUrl);
            Assert.Equal("upgrade", updater.Credentials.userID);
        }

        [Fact]
        public void WithThePortalNotAnsweringTheLogonGoesOnWithNoOffer()
        {
            window.Server.Command("publish " + new Version(ApplicationHelper.ApplicationVersion.Major + 1, 0, 0, 0));
            Check("127.0.0.1", new AppUpdater(), out _);   // the release is known from the portal's table

            var validator = Check("127.0.0.2", new AppUpdater(), out var progress);

            Assert.True(progress.Results.Success);
            Assert.Null(validator.NewestVersionAvail);
        }
    }
}
