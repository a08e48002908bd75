/*
 * Builds a Phone for a logged-on handset by starting a background connection and wrapping it once
 * it reports connected. CreatePhone packs the handset, server and login details into a
 * ServerConnectionInfo, hands it with the stored proto bytes and worker to a
 * BackgroundPCPConnection, starts it, and then picks VergePhone or Phone from the connection's
 * IsVortexCompatible flag. ServerConnectionInfo is what the connection asks for its address, port
 * and spoof-port details, and it can reload server config to refresh its handset.
 * IsPhoneAlreadyInUse only describes the latest CreatePhone call.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Linq;

using System.ComponentModel;

using Fensatix.Interact.Data;
using Fensatix.Interact.Phone.PCP;
using Fensatix.Interact.Server;
using Fensatix.Utility;

namespace Fensatix.Interact.Phone
{
    public class PhoneConnector
    {
        private readonly BackgroundWorker mBackgroundWorker;
        /// <summary>
        /// Reset at the start of every CreatePhone call and set only when the connection reports
        /// the phone in use.
        /// </summary>
        bool _isPhoneAlreadyInUse;
        private readonly byte[] _proto;

        public PhoneConnector(byte[] proto, BackgroundWorker bw)
        {
            _proto = proto;
            mBackgroundWorker = bw;
        }

        public bool IsPhoneAlreadyInUse => _isPhoneAlreadyInUse;

        private byte[] Proto => _proto;

        /// <summary>
        /// Returns null when the handset is null, the connection is not connected, or the phone is
        /// already in use. Only IsPhoneAlreadyInUse tells the in-use case apart from the others.
        /// </summary>
        public Phone CreatePhone(LoggedOnHandset handset, FensatixServer server, ServerLoginInfo loginInfo)
        {
            Phone phone = null;
            _isPhoneAlreadyInUse = false;
            PCPConnection conn = CreatePcpConnectionFromServerConfig(handset, server, loginInfo);

            if (conn != null && conn.IsConnected)
            {
                phone = CreatePhoneFromConnection(conn, handset);
            }
            else if (conn != null && conn.IsPhoneAlreadyInUse)
            {
                Trace.Instance.TraceError(@"Failing to create phone because the phone is already being used by another adapter instance.");
                _isPhoneAlreadyInUse = true;
            }
            else
            {
                // A null handset also ends up here, because no connection is created for it.
                Trace.Instance.TraceError(@"Returning null because PCPConnection is not connected.");
            }

            return phone;
        }

        private PCPConnection CreatePcpConnectionFromServerConfig(LoggedOnHandset handset, FensatixServer server, ServerLoginInfo loginInfo)
        {
            if (handset == null)
            {
                return null;
            }

            // Each call makes a new connection with its own ServerConnectionInfo, so refetched
            // handset data is not shared between calls.
            App.BackgroundPCPConnection conn = new App.BackgroundPCPConnection(new ServerConnectionInfo(handset, server, loginInfo),
                Proto, loginInfo, mBackgroundWorker);
            conn.Start();
            return conn;
        }

        /// <summary>
        /// Only an IsVortexCompatible value equal to true selects VergePhone; anything else builds
        /// a plain Phone.
        /// </summary>
        static private Phone CreatePhoneFromConnection(PCPConnection conn, LoggedOnHandset p_handset)
        {
            Phone phone = null;
            if (conn != null && conn.IsConnected)
            {
                if (conn.IsVortexCompatible == true)
                {
                    phone = new VergePhone(conn, p_handset);
                }
                else
                {
                    phone = new Phone(conn, p_handset);
                }
            }

            return phone;
        }

        static private IPAddress IPAddressFromString(string ipAddress)
        {
            string chosenIp = ipAddress;
            IPAddress ip = null;

            if (string.IsNullOrEmpty(chosenIp))
            {
                return null;
            }

            //   Remove port number if present
            var s = chosenIp.IndexOf(':');
            // A colon at index 0 is not treated as a port separator, so the whole text is passed
            // to Parse.
            if (s > 0)
            {
                chosenIp = chosenIp.Substring(0, s).Trim();
            }

            try
            {
                ip = IPAddress.Parse(chosenIp);
            }
            catch (Exception)
            {
                Trace.Instance.TraceWarning(@"Failed to parse IP address: " + ipAddress);
            }

            return ip;
        }

        private class ServerConnectionInfo : ConnectionInfoProvider
        {
            private readonly FensatixServer _server;
            private readonly ServerLoginInfo _loginInfo;
            private LoggedOnHandset _handset;
            /// <summary>
            /// Holds the last spoof-port result. It starts as not supported and is kept when a
            /// later fetch throws, so an earlier success is returned again.
            /// </summary>
            SpoofPortInfo _spoofPort = PCPConnectionImpl.SpoofPortNotSupported;

            public ServerConnectionInfo(LoggedOnHandset handset, FensatixServer server,
                ServerLoginInfo loginInfo)
            {
                _server = server;
                _loginInfo = loginInfo;
                _handset = handset;
            }

            public IPAddress GetIpAddress()
            {
                // A missing handset or unparsable IP gives IPAddress.None instead of null.
                return IPAddressFromString(_handset?.IP ?? string.Empty) ?? IPAddress.None;
            }

            public int GetPort()
            {
                return _handset.Port;
            }

            /// <summary>
            /// Reloads the server config and swaps in the handset entry with the same NodeID. If no
            /// entry matches, the old handset stays, and later address and port lookups still use
            /// its values.
            /// </summary>
            public void RefetchConnectionInfo()
            {
                _server.ReloadConfig(_loginInfo);

                // With duplicate NodeIDs, the first matching entry in the config list wins.
                var handset = HandsetListFromConfig().FirstOrDefault(GetHandsetMatcher);

                if (handset == null)
                {
                    Trace.Instance.TraceError(@"Unable to refetch handset information on connect failure (" +
                                              _handset?.NodeID +
                                              @").");
                    return;
                }

                _handset = handset;
            }

            private bool GetHandsetMatcher(LoggedOnHandset ext)
            {
                if (ext == null)
                {
                    Trace.Instance.TraceWarning(@"GetHandsetMatcher: ext is null");
                    return false;
                }

                if (_handset == null)
                {
                    Trace.Instance.TraceWarning(@"GetHandsetMatcher: mHandest is null");
                    return false;
                }

                return ext.NodeID == _handset.NodeID;
            }

            private List<LoggedOnHandset> HandsetListFromConfig()
            {
                // Cast throws InvalidCastException if any object in the list is not a
                // LoggedOnHandset.
                return _server.Config.GetObjects(ServerConfigEnums.FensatixServerConfig_LoggedOnHandsetList)
                               .Cast<LoggedOnHandset>().ToList();
            }

            public SpoofPortInfo GetSpoofPortInfo()
            {
                // No request is sent when there is no handset, the InteractVortex feature is not
                // allowed, or the handset is a Windows handset.
                if (_handset == null || (!_server.FeatureAllowed(ServerFeature.InteractVortex) || _handset.isWindowsHandset()))
                {
                    return PCPConnectionImpl.SpoofPortNotSupported;
                }

                // Exceptions from the request, including a Port outside 0–65535 failing
                // Convert.ToUInt16, are logged here, and the cached value is returned.
                try
                {
                    _spoofPort = FetchSpoofPort();
                }
                catch (Exception ex)
                {
                    Trace.Instance.TraceWarning(ex);
                }

                return _spoofPort;
            }

            private SpoofPortInfo FetchSpoofPort()
            {
                AMDSGetPhonePortRequest request = new AMDSGetPhonePortRequest
                {
                    PhoneID = _handset.NodeID.ID.ToString()
                };

                // On success, the reply's IpAddress may still fail to parse, in which case a null
                // address goes into the SpoofPortInfo.
                if (request.ProcessHttp(_loginInfo, null) == IxHttpRequest.ResultCode.AHTTP_CLIENT_SUCCESS)
                {
                    ushort port = Convert.ToUInt16(request.Port);
                    IPAddress ipAddr = IPAddressFromString(request.IpAddress);
                    Trace.Instance.TraceVerbose(string.Format(DebugStrings.UsingSpoofPort, port, ipAddr));
                    return new SpoofPortInfo(true, ipAddr, port);
                }

                // A non-success reply overwrites the cached value with not supported, unlike an
                // exception, which keeps it.
                Trace.Instance.TraceVerbose(string.Format(DebugStrings.SpoofPortFailure, request.HttpResultString, request.HttpResponseString));
                return PCPConnectionImpl.SpoofPortNotSupported;
            }
        }
    }
}
