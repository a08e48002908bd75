using System.Windows.Forms;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Gives the Pro parts the logged-in phone-system server and the main window.
    /// </summary>
    public sealed class ServerManager
    {
        private static readonly ServerManager instance = new ServerManager();

        private ServerManager()
        {
        }

        public static ServerManager Instance => instance;

        /// <summary>The phone-system server the client is logged in to.</summary>
        public FensatixServer Server => FensatixServerImpl.Instance;

        /// <summary>The main window, owner of the dialogs the Pro parts show.</summary>
        public Form MainWindow { get; set; }

        /// <summary>Whether the server supports the feature.</summary>
        public bool IsFeatureSupported(ServerFeature feature)
        {
            return UserManager.Instance.IsFeatureAvailable(feature);
        }
    }
}
