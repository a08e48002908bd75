namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Asks the phone system whether it offers a feature to this user.
    /// </summary>
    public static class FensatixServerFeatures
    {
        public static bool supports(this FensatixServer server, ServerFeature feature)
        {
            return server != null && server.FeatureAllowed(feature);
        }
    }
}
