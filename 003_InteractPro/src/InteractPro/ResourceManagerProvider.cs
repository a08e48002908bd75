namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Holds whether the program's resources may be (re)loaded: an installer that runs beside the program
    /// freezes and suspends them until it is done.
    /// </summary>
    public class ResourceManagerProvider
    {
        private static readonly ResourceManagerProvider rmProvider = new ResourceManagerProvider();

        public static ResourceManagerProvider RMProvider
        {
            get { return rmProvider; }
        }

        private volatile bool frozen;
        private volatile bool suspended;

        /// <summary>True while the resources must stay as loaded; unfreezing lifts the suspension too.</summary>
        public bool Frozen
        {
            get { return frozen; }
            set
            {
                frozen = value;
                if (!value)
                {
                    suspended = false;
                }
            }
        }

        /// <summary>True while no resource may be loaded anew.</summary>
        public bool Suspended
        {
            get { return suspended; }
            set { suspended = value; }
        }
    }
}
