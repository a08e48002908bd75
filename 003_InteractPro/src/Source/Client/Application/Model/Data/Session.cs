using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// The current logon session: the server it is logged on to and that server's clock.
    /// </summary>
    public class Session
    {
        private static readonly Session instance = new Session();

        private Session()
        {
        }

        public static Session Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The server of this session
        /// </summary>
        public FensatixServer Server
        {
            get { return FensatixServer.Instance; }
        }

        /// <summary>
        /// The configuration the server of this session sent
        /// </summary>
        public ServerConfig ServerConfig
        {
            get { return Server.Config; }
        }

        /// <summary>
        /// Which parked calls the park list shows, as the phone system's parameters say
        /// </summary>
        public ParkListFilterMode ParkListFilterMode
        {
            get { return PhoneParameters.Current == null || PhoneParameters.Current.ParkListFilter == ParkListFilterMode.Disabled ? ParkListFilterMode.DefaultAllCalls : PhoneParameters.Current.ParkListFilter; }
        }

        public bool IsFeatureEnabled(ServerFeature feature)
        {
            return Server.FeatureAllowed(feature);
        }

        /// <summary>
        /// Turns the server's times, given as offsets from 1970, into times on this PC's clock
        /// </summary>
        public ServerTimeExpert ServerTimeOffsetFromUnixEpoch
        {
            get { return ServerTimeExpert.Instance; }
        }
    }
}
