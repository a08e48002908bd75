using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// Writes the synchronization's log lines to the program trace, each headed by the method that writes it.
    /// </summary>
    internal sealed class Logger
    {
        public void Debug(string caller, string message)
        {
            Trace.Instance.Debug(caller + ": " + message);
        }
    }
}
