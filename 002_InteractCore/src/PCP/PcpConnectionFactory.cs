using System.Net;

namespace Fensatix.Interact.Phone.PCP {
    /// <summary>
    /// Where the phone can be reached: the handset's address and port from the server configuration,
    /// and the spoof port the server may offer instead.
    /// </summary>
    public interface ConnectionInfoProvider {
        IPAddress GetIpAddress();
        int GetPort();
        SpoofPortInfo GetSpoofPortInfo();

        /// <summary>
        /// Read the handset's address and port from the server again
        /// </summary>
        void RefetchConnectionInfo();
    }

    /// <summary>
    /// Opens PC/P connections for ReconnectStrategy: the connection it returns says whether it is up.
    /// </summary>
    public interface PcpConnectionFactory {
        event ConnectionEventHandler ConnectionNotifyHandler;

        PCPConnection TryConnectDirect( IPAddress ipAddress, int port );
        PCPConnection TryConnectSpoof( IPAddress ipAddress, int port );
    }
}
