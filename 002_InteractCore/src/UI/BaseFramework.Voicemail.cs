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
        /// True while voicemail could not be started for this logon.
        /// </summary>
        public bool VoicemailError { get; private set; }

        /// <summary>
        /// The messages bar reports whether voicemail could be started.
        /// </summary>
        /// <param name="error">true when voicemail is not available</param>
        public void SetVoicemailError(bool error)
        {
            VoicemailError = error;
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
