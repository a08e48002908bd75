using System;
using Fensatix.Utility;

namespace Fensatix.Interact.Threading
{
	/// <summary>
	/// Runs the bodies of the application's own threads: logs what escapes them and hosts the crash-test checks.
	/// </summary>
	public class ApplicationThreadBase
	{
		public static ApplicationThreadBase Instance { get; } = new ApplicationThreadBase();

		/// <summary>
		/// Runs a thread body; with catchExceptions an exception is logged instead of ending the process
		/// (a simulated crash still ends it).
		/// </summary>
		public void Execute(Action body, string name, bool catchExceptions)
		{
			try
			{
				body();
			}
			catch (Exception e) when (catchExceptions && !(e is FensatixSimulatedCrashException))
			{
				Trace.Instance.TraceError(name + " ended by an exception", e);
			}
		}

		/// <summary>
		/// Crashes here if a crash test asked for this location.
		/// </summary>
		public void CrashCheck(CrashTestLocation location)
		{
			CrashTestInstigator.PossiblyInstigateCrash(location);
		}
	}
}
