using System.IO;
using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
    public partial class BaseFramework
    {
        /// <summary>
        /// Where the framework's parts keep the user's files.
        /// </summary>
        public FrameworkSettings Settings { get; } = new FrameworkSettings();

        /// <summary>
        /// The messages bar reports whether voicemail could be started; a failure goes to the log.
        /// </summary>
        /// <param name="error">true when voicemail is not available</param>
        public void SetVoicemailError(bool error)
        {
            if (error)
            {
                Trace.Instance.TraceWarning("Voicemail is not available for this logon.");
            }
        }
    }

    /// <summary>
    /// The folders the framework's parts use on this machine.
    /// </summary>
    public sealed class FrameworkSettings
    {
        /// <summary>
        /// The folder voicemail recordings are delivered to, below the local application data.
        /// </summary>
        public string VoicemailFolder => Path.Combine(ApplicationHelper.LocalApplicationDataPath, "Voicemail");
    }
}
