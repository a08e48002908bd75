using System.Collections.Generic;
using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Counts how often the user uses each feature, and traces each use.
    /// </summary>
    public class UsageTracker
    {
        private UsageTracker()
        {
        }

        public static readonly UsageTracker Instance = new UsageTracker();

        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        public void TrackEvent(string name)
        {
            int count;
            lock (counts)
            {
                counts.TryGetValue(name ?? string.Empty, out count);
                counts[name ?? string.Empty] = ++count;
            }
            Trace.Instance.TraceVerbose("[usage] " + name + " (" + count + ")");
        }

        /// <summary>How often an event was tracked since the program started</summary>
        public int GetCount(string name)
        {
            lock (counts)
            {
                int count;
                return counts.TryGetValue(name ?? string.Empty, out count) ? count : 0;
            }
        }
    }
}
