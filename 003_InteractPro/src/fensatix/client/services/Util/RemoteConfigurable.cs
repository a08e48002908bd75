using System.Collections.Generic;
using System.Configuration;
using System.Globalization;

namespace Fensatix.Interact.Util
{
    /// <summary>
    /// Values a deployment may tune without a new client: read from the application's settings
    /// (appSettings of the .config file), else the client's own default.
    /// </summary>
    public static class RemoteConfigurable
    {
        private static readonly Dictionary<string, int> IntDefaults = new Dictionary<string, int>
        {
            // contacts sent to or asked of the server in one RPC
            { "MAX_CONTACTS_TO_TRANSMIT", 50 }
        };

        public static int GetIntKeyValue(string key)
        {
            int value;
            string setting = ConfigurationManager.AppSettings[key];
            if (setting != null && int.TryParse(setting, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) && value > 0)
            {
                return value;
            }
            return IntDefaults.TryGetValue(key, out value) ? value : 0;
        }
    }
}
