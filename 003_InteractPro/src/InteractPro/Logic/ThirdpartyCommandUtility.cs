using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Fensatix.Interact.Data;
using CommandType = Fensatix.Interact.Data.ThirdpartyConfigurationElement.ThirdpartyCommandType;

namespace Fensatix.Interact.Logic
{
    /// <summary>
    /// Splits, builds and runs the command line of a third-party command: a URI command opens
    /// the address in the default browser, a shell command starts the program with its arguments.
    /// </summary>
    public static class ThirdpartyCommandUtility
    {
        /// <summary>
        /// The program to start (shell command: the first, possibly quoted, token) or the address to open.
        /// </summary>
        public static string GetApplication(CommandType commandType, string command)
        {
            command = (command ?? string.Empty).Trim();
            if (IsUri(commandType))
            {
                return command;
            }

            int split = FindApplicationEnd(command);
            return command.Substring(0, split).Trim('"');
        }

        /// <summary>
        /// The arguments that follow the program of a shell command; a URI command has none.
        /// </summary>
        public static string GetArguments(CommandType commandType, string command)
        {
            command = (command ?? string.Empty).Trim();
            if (IsUri(commandType))
            {
                return string.Empty;
            }

            int split = FindApplicationEnd(command);
            return command.Substring(split).Trim();
        }

        /// <summary>
        /// Makes a value (a number, a name) safe to put in the command: escaped for an address and cut to
        /// the command's message limit (not inside an escape), quotes escaped for a command line when the command asks for it.
        /// </summary>
        public static string ParseArguments(CommandType commandType, ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand config, string value)
        {
            value = value ?? string.Empty;
            if (IsUri(commandType))
            {
                value = config == null || config.UrlEncodeParameters ? Uri.EscapeDataString(value) : value;
                int? limit = config?.MaxMessageLength;
                return limit.HasValue && value.Length > limit.Value ? Regex.Replace(value.Substring(0, Math.Max(0, limit.Value)), "%[0-9A-F]?$", string.Empty) : value;
            }

            return config != null && config.EscapeQuotes ? value.Replace("\"", "\\\"") : value;
        }

        /// <summary>
        /// The command with the value added: appended to the address, or as the last argument of the command line.
        /// </summary>
        public static string ExecutableCommand(CommandType commandType, string application, string arguments)
        {
            if (string.IsNullOrEmpty(arguments))
            {
                return application;
            }

            return IsUri(commandType) ? application + arguments : application + " " + arguments;
        }

        /// <summary>
        /// Runs the command; throws when the address is not http/https or the program cannot start.
        /// </summary>
        public static void Execute(CommandType commandType, string application, string arguments)
        {
            if (IsUri(commandType))
            {
                Uri uri;
                if (!Uri.TryCreate(application, UriKind.Absolute, out uri)
                    || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                {
                    throw new ArgumentException("Not an http or https address: " + application);
                }

                Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                return;
            }

            if (string.IsNullOrEmpty(application))
            {
                throw new ArgumentException("No program to run.");
            }

            Process.Start(new ProcessStartInfo(application, arguments ?? string.Empty) { UseShellExecute = true });
        }

        private static bool IsUri(CommandType commandType)
        {
            return commandType == CommandType.UriCommand;
        }

        private static int FindApplicationEnd(string command)
        {
            if (command.StartsWith("\""))
            {
                int close = command.IndexOf('"', 1);
                return close < 0 ? command.Length : close + 1;
            }

            int space = command.IndexOf(' ');
            return space < 0 ? command.Length : space;
        }
    }
}
