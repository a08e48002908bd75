using System;
using System.Collections.Generic;
using System.Threading;
using IPCInterface;
using Microsoft.Win32;
using Softphone;
using Xunit;

namespace Interact.Tests
{
    [Collection("Registry")]
    public class SoftphoneInterfaceTests
    {
        [Fact]
        public void ARegistryEntryWrittenByOneProcessIsReadAndAnnouncedByAnother()
        {
            // A unique name keeps this entry apart from other runs and from real values under the
            // same registry key.
            var name = "TestEntry" + Guid.NewGuid().ToString("N");
            var reader = RegistryEntryBase<string>.Create(name, "unset");
            // Two entries with the same name stand in for two processes sharing one registry
            // value.
            var writer = RegistryEntryBase<string>.Create(name, "unset");
            var changed = new ManualResetEventSlim();
            // The event may fire for other changes, so the signal waits until the reader actually
            // sees the written value.
            reader.ValueChanged += (s, e) => { if (reader.GetValue() == "Away") changed.Set(); };
            reader.Subscribe();
            try
            {
                Assert.Equal("unset", reader.GetValue());

                writer.SetValue("Away");

                Assert.True(changed.Wait(5000));
            }
            finally
            {
                reader.Unsubscribe();
                // The finally removes the value even after a failed assertion; false stops
                // DeleteValue from throwing when the value is already gone.
                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Fensatix\Interact Sync", true))
                    key?.DeleteValue(name, false);
            }
        }

        [Fact]
        public void ArgumentsAreReadAsNamedParameters()
        {
            // "other" has no slash and "/Upper:x" starts with a capital, so the expected result
            // drops both. The quotes around -1234 are removed.
            var parameters = IPCHelperSoftphone.ArgsToDictionary(new[] { "/showmainwindow", "/number:\"-1234\"", "other", "/Upper:x" });

            Assert.Equal(new Dictionary<string, string> { { "showmainwindow", "" }, { "number", "-1234" } }, parameters);
        }

        [Fact]
        public void AnExceptionSentAsParametersComesBackOnTheOtherSide()
        {
            var parameters = IPCHelperSoftphone.AddException(new Dictionary<string, string>(), new InvalidOperationException("Not logged on"));

            var received = IPCHelperSoftphone.GetException(parameters);

            Assert.Contains("Not logged on", received.ToString());
            Assert.Null(IPCHelperSoftphone.GetException(new Dictionary<string, string>()));
        }

        [Fact]
        public void TheCantConnectMessageIsReadFromTheResources()
        {
            Assert.Contains("not running", IPCHelperSoftphone.CantConnectMessage);
        }

        [Fact]
        public void ASoftphoneWithoutARecordedRevisionNeedsAnUpgrade()
        {
            // This depends on the machine having no recorded softphone revision, which reads as
            // 0.0.0.0.
            Assert.Equal("0.0.0.0", IPCHelperSoftphone.GetSoftphoneInstallRevision());
            Assert.True(IPCHelperSoftphone.SoftphoneNeedsUpgrade);
        }
    }
}
