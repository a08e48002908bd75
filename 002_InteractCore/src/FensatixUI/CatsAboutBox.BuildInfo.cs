using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
    public partial class CatsAboutBox
    {
        /// <summary>
        /// Writes the build and version information this box shows to the log, so that support can read it
        /// from the log files.
        /// </summary>
        public void Jenkins()
        {
            Trace.Instance.TraceInformation("About: version {0}, sync {1}, softphone {2}, licensed tools: {3}",
                ApplicationHelper.ApplicationVersion, SyncVersion, SoftphoneVersion, LicensedTools);
        }
    }
}
