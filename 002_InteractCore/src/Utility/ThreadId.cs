namespace Fensatix.Interact.Threading
{
    /// <summary>
    /// Managed thread ids with a special meaning.
    /// </summary>
    public static class ThreadId
    {
        /// <summary>
        /// No thread owns the work: managed thread ids are always greater than zero.
        /// </summary>
        public const int NoThread = 0;
    }
}
