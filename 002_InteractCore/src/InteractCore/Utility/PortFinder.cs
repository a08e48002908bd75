using System;
using System.Net;
using System.Net.Sockets;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.Utility
{
    /// <summary>
    /// Names and defaults of the application settings kept in the shared preferences.
    /// </summary>
    public static class Define
    {
        public static class AppConfig
        {
            /// <summary>True when the next start must show the logon form.</summary>
            public const string CONFIG_LOGON_SETTING = "ForceLogonOnNextStart";

            /// <summary>Local port the softphone reports call states to.</summary>
            public const string CONFIG_REPORTING_PORT = "ReportingPort";

            /// <summary>Second port, tried when the first one is taken.</summary>
            public const string CONFIG_REPORTING_PORT_ALT = "ReportingPortAlt";

            /// <summary>"No port": nothing stored, or no free port found.</summary>
            public const int CONFIG_REPORTING_PORT_DEFAULT = 0;
        }
    }

    /// <summary>
    /// Finds a free local TCP port, preferring the one stored under a setting.
    /// </summary>
    public static class PortFinder
    {
        /// <summary>
        /// Returns the port stored under the setting if it is free, otherwise a newly allocated free port;
        /// the default when no port can be had.
        /// </summary>
        public static int FindPort(string settingName, int defaultPort)
        {
            int stored = SharedPrefs.Instance.GetInt(settingName, defaultPort);
            if (stored > 0 && IsFree(stored))
            {
                return stored;
            }

            try
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                return port;
            }
            catch (SocketException)
            {
                return defaultPort;
            }
        }

        private static bool IsFree(int port)
        {
            try
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                listener.Stop();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
