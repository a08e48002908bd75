using System.Collections.Generic;

namespace Fensatix.Interact.Validation
{
	/// <summary>
	/// Texts of the validation's log messages, by key.  An unknown key is returned as it is.
	/// </summary>
	internal static class LocRM
	{
		private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
		{
			{ "TraceVerboseNullServer", "No phone system server is available for the validation." },
			{ "TraceVerboseResults", "Compatibility check result: {0}" },
			{ "TraceStopUpgradeCheckResult", "Upgrade check finished, update available: {0}" },
		};

		public static string GetString(string key)
		{
			string text;
			return key != null && texts.TryGetValue(key, out text) ? text : key;
		}
	}
}
