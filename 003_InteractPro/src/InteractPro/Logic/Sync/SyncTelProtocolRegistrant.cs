/*
 * Repairs the per-user 'tel' URL registration in the Windows registry. It acts only when the
 * UserChoice ProgId equals the Sync handler id and the open command under Software\Classes\tel
 * differs from the one under the handler's own class key. It then copies the handler's command
 * onto the tel key. Any exception is logged and swallowed, so callers never see a failure.
 */
using System;
using System.IO;
using Microsoft.Win32;

using Fensatix.Utility;


namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// Ensures that the 'tel' protocol is registered to Fensatix Sync.
    /// </summary>
    public static class SyncTelProtocolRegistrant
    {
        private const string UserChoice = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\tel\UserChoice";
        private const string SyncTelProtocolHandlerId = "Fensatix.Interact.TelProtocol.1";
        private const string TelProtocolCommands = @"HKEY_CURRENT_USER\Software\Classes\tel";
        /// <summary>
        /// Class key of the Sync handler; the default value of its shell\open\command subkey is
        /// taken as the correct command line.
        /// </summary>
        private static readonly string _normalTelOpenCommandValue = Path.Combine(@"HKEY_CURRENT_USER\Software\Classes", SyncTelProtocolHandlerId);

        public static void CheckIfRegistrationMustBeDoctored()
        {
            try
            {
                // Returns early when a different ProgId, or none, is chosen, or when the two open
                // commands already agree.
                if (FindExternalCommandToOpenTel() != SyncTelProtocolHandlerId || IsOpenCommandPointingToCurrentSync())
                {
                    return;
                }

                Trace.Instance.Info("SyncTelProtocolRegistrant: 'tel' no longer points to Fensatix Sync and the command it points to is broken; so trying to fix.");
                string pathToExternalAppToLaunch = GetTelCommandToInvoke(_normalTelOpenCommandValue);
                // Null means the handler's command key does not exist, so there is nothing to
                // copy.
                if (pathToExternalAppToLaunch == null)
                {
                    return;
                }

                Registry.SetValue(GetKeyToStoreOpenCommand(TelProtocolCommands), String.Empty, pathToExternalAppToLaunch);
                Registry.SetValue(GetOpenCommand(TelProtocolCommands), String.Empty, pathToExternalAppToLaunch);
            }
            catch (Exception ex)
            {
                Trace.Instance.Error(ex);
            }
        }

        /// <summary>
        /// Finds the external command that issues the tel: protocol
        /// </summary>
        /// <returns>The application that has hooked into the tel: protocol</returns>
        private static String FindExternalCommandToOpenTel()
        {
            // Gives null when the UserChoice key is absent and an empty string when the key has no
            // ProgId; neither equals the handler id.
            var telProgOpenCommand = (string)Registry.GetValue(
                        UserChoice,
                        "ProgId",
                        String.Empty);
            return telProgOpenCommand;
        }

        /// <summary>
        /// Checks whether the open command points to Sync with the correct application path.
        /// </summary>
        private static bool IsOpenCommandPointingToCurrentSync()
        {
            var openCommandValue = GetTelCommandToInvoke(TelProtocolCommands);
            var normalOpenCommand = GetTelCommandToInvoke(_normalTelOpenCommandValue);
            // Also true when both command keys are missing, since both reads then give null, so a
            // fully absent registration is left alone.
            return openCommandValue == normalOpenCommand;
        }

        private static string GetTelCommandToInvoke(string keyListedAsProtocol)
        {
            // Reads the default value of the key's shell\open\command subkey: null if that subkey
            // does not exist, or an empty string if it has no default value.
            return (string)Registry.GetValue(
                            GetKeyToStoreOpenCommand(keyListedAsProtocol),
                            String.Empty,
                            String.Empty);
        }

        /// <summary>
        /// Yields the same path as GetKeyToStoreOpenCommand, e.g.
        /// HKEY_CURRENT_USER\Software\Classes\tel\shell\open\command for the tel key.
        /// </summary>
        private static String GetOpenCommand(String path) => Path.Combine(path, @"shell\open\command");

        private static String GetKeyToStoreOpenCommand(String path) => Path.Combine(path, @"shell", @"open", @"command");
    }
}
