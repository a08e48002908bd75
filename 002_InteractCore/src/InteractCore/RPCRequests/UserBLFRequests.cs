using System;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using System.Collections.Generic;

namespace Fensatix.Interact.Server
{
    public class BLFUserLegendRequest : RPCServerRequest
    {
        const string strBFLUserLegendURL = "/rpc/blf/userLegend.rpc";
        const string strBFLUserLegendMethod = "GetBLFUserLegend";
        const string strBFLUserServerName = "BLF_USER_PLACEHOLDER";
        const string strBFLUserServerPass = "BLF_PASSWORD_PLACEHOLDER";
        const string strBFLUserLegendArgs = "{\nlegendType:\"2\"\n}\n";
        const string strBFLUserLegendName = "userLegend";
        const string strBFLUserLegendVersion = "version";
        const string strBFLSysUserName = "sysUserName";
        const string strBFLUserPresences = "presences";

        private uint mVersion = 0;
        private List<LegendData> mUserPresenceList = new List<LegendData>();

        public BLFUserLegendRequest()
        {
        }

        public uint Version { get { return mVersion; } set { mVersion = value; } }
        public List<LegendData> UserPresenceList { get { return mUserPresenceList; } }

        public override bool Initialize(ServerLoginInfo serverInfo)
        {
            URL = strBFLUserLegendURL;
            var info = ServerLoginInfo.Create();
            info.User = strBFLUserServerName;
            info.EncryptedPass = strBFLUserServerPass;
            info.Host = serverInfo.Host;
            Password = info.EncryptedPass;
            return base.Initialize(info);
        }

        public override InvokeResult Invoke(AuthenticationErrorHandler handler)
        {
            mUserPresenceList.Clear();
            Method = strBFLUserLegendMethod;
            return base.Invoke(handler);
        }

        protected override byte[] createContent()
        {
            // Method content for this request is a static JSON string argument to identify the legend type desired.
            // Here we're looking only at the current user legend.
            byte[] retVal = CharacterEncoder.GetBytes(strBFLUserLegendArgs);
            Trace.Instance.TraceVerbose("UserLegend RPC added content...");
            return retVal;
        }

        protected override bool generateObjects(byte[] bytes)
        {
            bool retVal = false;
            string response = CharacterEncoder.GetString(bytes);

            Trace.Instance.TraceVerbose("UserLegend request response: " + response);
            // The BFL request data block holds the legend and its version.
            // Pull them out, then convert from BFL format to our objects.
            Dictionary<string, string> rawFormData = parseKeyValues(ref response);
            if (null != rawFormData)
            {
                if (rawFormData.ContainsKey(strBFLUserLegendName) == true)
                {
                    if (rawFormData.ContainsKey(strBFLUserLegendVersion) == true)
                    {
                        // Extract the version
                        string formData = unescape(rawFormData[strBFLUserLegendVersion]);
                        // Pull out the version
                        if (confirmVerion(formData) == true)
                        {
                            // Extract the userLegend content
                            formData = unescape(rawFormData[strBFLUserLegendName]);
                            retVal = generateUserPresenceList(formData);
                        }
                    }
                }
            }
            return retVal;
        }

        // Make sure at a minimum we have the one version digit
        private bool confirmVerion(string version)
        {
            bool retVal = false;

            try
            {
                Version = uint.Parse(version.Trim());
                retVal = true;
            }
            catch (Exception)
            {

            }
            return retVal;
        }
 
        private bool generateUserPresenceList(string content)
        {
            // The content block has at least a single user/presence listing.
            // More than one may exist.  Loop through all data.
            if (null != content)
            {
                if (content.Length > 0)
                {
                    Dictionary<string, string> kvPairs = null;
                    string[] presenceSet = null;
                    LegendData ldForUser;
                    bool done = false;

                    mUserPresenceList.Clear();
                    while (done == false)
                    {
                        // Helper to determine and pull out key value pairs 
                        // will return null when it cannot find or parse a new one.
                        kvPairs = parseKeyValues(ref content);
                        if (null != kvPairs)
                        {
                            ldForUser = default(LegendData);
                            ldForUser.name = kvPairs[strBFLSysUserName];
                            // Convert the string of quoted values to a string array.
                            presenceSet = parseStringArray(kvPairs[strBFLUserPresences]);
                            ldForUser.presences = presenceSet;
                            mUserPresenceList.Add(ldForUser);
                        }
                        else
                        {
                            done = true;
                        }
                    }
                }
            }
            return mUserPresenceList.Count > 0 ? true : false;

        }

   }


}
