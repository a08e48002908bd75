using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Fensatix.Interact.Startup;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;

namespace Interact.Tests
{
    /// <summary>InteractRestart.exe run as the installer and the main program run it: from a version folder below the program's.</summary>
    [Collection("Registry")]
    public class RestartTests : IDisposable
    {
        const string SyncKey = @"Software\Fensatix\Interact Sync";
        const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\InteractPro";

        /// <summary>
        /// A unique folder per test keeps runs from reading each other's started.txt.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "InteractRestart" + Guid.NewGuid().ToString("N"));
        readonly string versionDir;

        public RestartTests()
        {
            versionDir = Path.Combine(root, "5.1.0.1");
            Directory.CreateDirectory(versionDir);
            var built = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var file in new[] { "InteractRestart.exe", "InteractSyncSoftphoneInterface.dll" })
                File.Copy(Path.Combine(built, file), Path.Combine(versionDir, file));
            // A new program that records how it was started, standing in for InteractStartup.exe and the Sync upgrade.
            var placeholder = Path.Combine(versionDir, "InteractStartup.exe");
            // The path is put into a C# string literal, so its backslashes are doubled. "/stay"
            // keeps the program running for 60 s.
            var results = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = placeholder },
                "class P { static void Main(string[] a) { System.IO.File.AppendAllText(\"" + Path.Combine(root, "started.txt").Replace("\\", "\\\\") +
                "\", System.IO.Path.GetFileName(System.Environment.GetCommandLineArgs()[0]) + \"|\" + string.Join(\" \", a) + \"\\n\");" +
                " if (a.Length > 0 && a[0] == \"/stay\") System.Threading.Thread.Sleep(60000); } }");
            Assert.False(results.Errors.HasErrors);
        }

        public void Dispose()
        {
            // false: a key that was never created is not an error.
            Registry.CurrentUser.DeleteSubKeyTree(SyncKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(UninstallKey, false);
            File.Delete(AppStartConfig.GetDefaultPath());
            Directory.Delete(root, true);
        }

        string[] Restart(string args)
        {
            // Run from the version folder, as the installer and the main program run it.
            using (var restart = Process.Start(new ProcessStartInfo("mono", "InteractRestart.exe " + args)
                   { WorkingDirectory = versionDir, UseShellExecute = false }))
            {
                Assert.True(restart.WaitForExit(30000));
            }
            var started = Path.Combine(root, "started.txt");
            // The restart program can exit before the program it started writes its line. So this
            // polls up to 10 s (100 × 100 ms), then waits 300 ms more for any further line.
            for (var i = 0; i < 100 && !File.Exists(started); i++) Thread.Sleep(100);
            Thread.Sleep(300);
            // Trim drops the final newline, so Split gives no empty last entry.
            return File.ReadAllText(started).Trim().Split('\n');
        }

        string[] StartedWhenThereAre(int count)
        {
            var started = Path.Combine(root, "started.txt");
            // Waits up to 10 s for the expected number of lines. Any shortfall then shows in the
            // assertion.
            for (var i = 0; i < 100 && (!File.Exists(started) || File.ReadAllLines(started).Length < count); i++) Thread.Sleep(100);
            return File.ReadAllText(started).Trim().Split('\n');
        }

        [Fact]
        public void TheProgramsOwnReloginStartsItAgainThroughTheRestartProgramBelowIt()
        {
            // The program is looked for in the folder above the version folder. AppPath points
            // relogin at the version folder.
            File.Copy(Path.Combine(versionDir, "InteractStartup.exe"), Path.Combine(root, "InteractStartup.exe"));
            File.WriteAllText(AppStartConfig.GetDefaultPath(), "<AppStart><AppPath>" + versionDir + "</AppPath></AppStart>");

            Assert.True(InteractRestartExe.TryRelogin());

            Assert.Equal(new[] { "InteractStartup.exe|/noSplash /noUpgradeUtility /forceLogin" }, StartedWhenThereAre(1));
        }

        [Fact]
        public void TheRunningProgramIsEndedBeforeItIsStartedAgain()
        {
            var program = Path.Combine(root, "InteractStartup.exe");
            File.Copy(Path.Combine(versionDir, "InteractStartup.exe"), program);
            // Kept running by "/stay" so the restart must end it. The line order shows it started
            // before the new start.
            using (var running = Process.Start(new ProcessStartInfo("mono", "\"" + program + "\" /stay") { UseShellExecute = false }))
            {
                StartedWhenThereAre(1);

                Restart("/relogin");

                Assert.True(running.HasExited);
                Assert.Equal(new[] { "InteractStartup.exe|/stay", "InteractStartup.exe|/noSplash /noUpgradeUtility /forceLogin" }, StartedWhenThereAre(2));
            }
        }

        [Fact]
        public void UpgradeTasksPutTheNewVersionInTheProgramsAndFeaturesEntry()
        {
            // The entry starts at the old version, so the assertion shows the upgrade's write.
            using (var key = Registry.CurrentUser.CreateSubKey(UninstallKey))
            {
                key.SetValue("DisplayName", "Fensatix Interact");
                key.SetValue("DisplayVersion", "5.1.0.0");
            }

            Restart("/doUpgradeTasks /newVersion 5.1.0.1");

            using (var key = Registry.CurrentUser.OpenSubKey(UninstallKey))
                Assert.Equal("5.1.0.1", key.GetValue("DisplayVersion"));
        }

        [Theory]
        [InlineData("/relogin", "/noSplash /noUpgradeUtility /forceLogin")]
        [InlineData("/restartAfterUpgrade", "/skipLogin /noSplash")]
        [InlineData("", "")]
        public void RestartStartsTheProgramWithTheArgumentsForTheReason(string args, string expected)
        {
            File.Copy(Path.Combine(versionDir, "InteractStartup.exe"), Path.Combine(root, "InteractStartup.exe"));

            var started = Restart(args);

            Assert.Equal(new[] { "InteractStartup.exe|" + expected }, started);
        }

        [Fact]
        public void UpgradeTasksInstallTheNewProgramAndMarkTheUpgradeDone()
        {
            // The root folder has no program yet, so the upgrade tasks must install it there
            // before starting it.
            var started = Restart("/doUpgradeTasks /newVersion 5.1.0.1");

            Assert.Equal(new[] { "InteractStartup.exe|/skipLogin /noSplash" }, started);
            Assert.True(File.Exists(Path.Combine(root, "InteractStartup.exe")));
            Assert.Equal("5.1.0.1", File.ReadAllText(Path.Combine(versionDir, "Upgrade.done")));
        }

        [Fact]
        public void UpgradeTasksRunTheSyncPortalUpgradeOnlyForAnOlderProductionSync()
        {
            // Under the Sync upgrade's name, the compiled program records whether that upgrade
            // ran.
            File.Copy(Path.Combine(versionDir, "InteractStartup.exe"), Path.Combine(versionDir, "InstallInteractSyncPortalUpgrade.exe"));
            using (var key = Registry.CurrentUser.CreateSubKey(SyncKey))
            {
                // With feature set revision 403999 the Sync upgrade runs, and with 404000 it does
                // not. It is started before the main program.
                key.SetValue("SyncInstallRevision", "316000");
                key.SetValue("ChromeExtensionRelease", "PRODUCTION");
                key.SetValue("SyncFeatureSetRevision", "403999");
            }

            var started = Restart("/doUpgradeTasks /newVersion 5.1.0.1");

            Assert.Equal(new[] { "InstallInteractSyncPortalUpgrade.exe|", "InteractStartup.exe|/skipLogin /noSplash" }, started);

            // Removed so the second run's lines are read on their own.
            File.Delete(Path.Combine(root, "started.txt"));
            using (var key = Registry.CurrentUser.CreateSubKey(SyncKey))
                key.SetValue("SyncFeatureSetRevision", "404000");

            Assert.Equal(new[] { "InteractStartup.exe|/skipLogin /noSplash" }, Restart("/doUpgradeTasks /newVersion 5.1.0.1"));
        }
    }
}
