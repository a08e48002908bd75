/*
 * Wraps a server configuration request. Load logs in through ServerConfigRequest and, on success,
 * keeps the returned configuration data, which the typed getters then read by ServerConfigEnums
 * key. GetValue returns null before a successful Load, while the other getters call the stored
 * data directly and so need Load to have succeeded first.
 */
using System.Collections.Generic;
using System.Text;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Server
{
    public class ServerConfig
    {
        #region Fields
        ServerConfigRequest requestObj;
        ServerConfigData configData;
        Dictionary<BLFID, BLFNodeType> systemNumBLFType;
        #endregion

        public ServerConfig()
        {
            scRequest = new ServerConfigRequest();
            systemNumBLFType = new Dictionary<BLFID, BLFNodeType>();
        }

        #region Properties
        internal ServerConfigRequest scRequest 
        {
            get { return requestObj; }
            private set { requestObj = value; }
        }
        #endregion

        #region Methods
        public InvokeResult Load(ServerLoginInfo serverInfo)
        {
            // Cancel is cleared before the login so an earlier cancellation cannot abort this one.
            // It is cleared again afterwards so a cancel raised during this call does not carry
            // into the next one.
            scRequest.Cancel = false;
            InvokeResult result = scRequest.Login(serverInfo, null);
            if (result == InvokeResult.Success)
            {
                // On a failed login the data from any earlier successful Load is kept.
                configData = scRequest.ConfigData;
            }
            scRequest.Cancel = false;
            return result;
        }

        /// <summary>
        /// The configuration the server sent at logon, or null before logon.
        /// </summary>
        public static ServerConfig GetSCFromComponents(FensatixServer server)
        {
            return server?.Config;
        }

        /// <summary>
        /// A configuration value as text, or null when there is none.
        /// </summary>
        public string GetValue(ServerConfigEnums eKey)
        {
            // This getter checks for missing data and returns null instead of calling into it.
            return configData == null ? null : GetString(eKey);
        }

        public byte[] GetBytes(ServerConfigEnums eKey)
        {
            return configData.GetBytes(eKey);
        }

        public int? GetInt(ServerConfigEnums eKey)
        {
            return configData.GetInt(eKey);
        }

        public bool GetBool(ServerConfigEnums eKey)
        {
            return configData.GetBool(eKey);
        }

        public string GetString(ServerConfigEnums eKey)
        {
            return configData.GetString(eKey);
        }

        public string[] GetStrings(ServerConfigEnums eKey)
        {
            return configData.GetStringArray(eKey);
        }

        public virtual object[] GetObjects(ServerConfigEnums eKey)
        {
            return configData.GetObjects(eKey);
        }

        public object[] GetUsers(ServerConfigEnums eKey)
        {
            // GetObjects is virtual, so an override's result flows through here, and a null result
            // becomes an empty array.
            return GetObjects(eKey) ?? new object[0];
        }
        #endregion
    }
}
