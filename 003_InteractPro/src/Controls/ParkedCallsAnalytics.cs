namespace Fensatix.Interact.UI
{
    /// <summary>
    /// User interface features whose use is counted.
    /// </summary>
    public enum UiFeature
    {
        PARK_DISPLAY_COUNT
    }

    /// <summary>
    /// Names under which the feature usage tracker counts the user interface features.
    /// </summary>
    public static class AnalyticsLicenseManager
    {
        public static string UiFeatureIdFrom(UiFeature feature)
        {
            return "UiFeature." + feature;
        }
    }

    /// <summary>
    /// Counts how often a docked control panel is rendered while shown.
    /// </summary>
    public static class ADockerRenderingPerformance
    {
        public const string FeatureId = "UiFeature.DOCKER_RENDERING";
    }

    /// <summary>
    /// The control panel of the parked calls docker.
    /// </summary>
    public static class DockerControlPanelView
    {
        /// <summary>
        /// The title the panel and its tab show.
        /// </summary>
        public static class FeatureLabel
        {
            public static string Text
            {
                get { return UIStrings.Title_ParkedCalls; }
            }
        }
    }

    /// <summary>
    /// Pictures of the parked calls bar (blank placeholders).
    /// </summary>
    public static class Artwork
    {
        public static class ParkedCallsTitleImage
        {
            public static System.Drawing.Icon ParkedCalls => PlaceholderArt.GetIcon("ParkedCalls", 16);
        }
    }
}
