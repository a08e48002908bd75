namespace Fensatix.Interact.UI.Helpers
{
    public static class UtilityHelpers
    {
        /// <summary>
        /// True when this program was built in the Debug configuration.
        /// </summary>
        public static bool IsDebugBuild
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }
    }
}
