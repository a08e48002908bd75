namespace Fensatix.Interact.Server
{
    /// <summary>
    /// The features of the server the client is logged on to, as the call display asks for them.
    /// </summary>
    public class MeetingPlaceSettings
    {
        public static readonly MeetingPlaceSettings Instance = new MeetingPlaceSettings();

        private MeetingPlaceSettings()
        {
        }

        public bool ServerSupports(ServerFeature feature)
        {
            return FensatixServerImpl.Instance.FeatureAllowed(feature);
        }
    }
}
