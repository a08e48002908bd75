/*
 * Arms crash-test locations in a lock-guarded set and throws a simulated crash exception when an
 * armed location is reached.
 */
using System.Collections.Generic;
using Fensatix.Utility;

namespace Fensatix.Interact.Threading
{
	public static class CrashTestInstigator
	{
		private static readonly HashSet<CrashTestLocation> _testLocations = new HashSet<CrashTestLocation>();
		private static readonly object _lock = new object();

		public static void AddCrashTestLocation(CrashTestLocation location)
		{
			lock (_lock)
			{
				bool addSuccess = _testLocations.Add(location);
			}
		}

		public static void PossiblyInstigateCrash(CrashTestLocation location)
		{
			lock (_lock)
			{
				if (!_testLocations.Contains(location)) { return; }

				// The location is disarmed before the trace and throw, so one arming yields one
				// crash, and arming it twice still yields one.
				_testLocations.Remove(location);
				Trace.Instance.TraceWarning("SIMULATED CRASH - " + location);
				throw new FensatixSimulatedCrashException(location);
			}
		}
	}
}
