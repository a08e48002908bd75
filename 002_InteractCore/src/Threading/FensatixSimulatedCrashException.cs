/*
 * Exception for a simulated crash, whose message names the failing step by looking up the location
 * in a fixed table of descriptions.
 */
using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Threading
{
	public class FensatixSimulatedCrashException : InvalidOperationException
	{
		/// <summary>
		/// Maps each crash-test location to a readable description of the step that fails, with
		/// nine entries.
		/// </summary>
		private static readonly Dictionary<CrashTestLocation, string> _messages = new Dictionary<CrashTestLocation, string>()
		{
			{CrashTestLocation.SpeedDialDataAccess_SaveSpeedDials_CentralTag, "Gathering speed dial data to save central list"},
			{CrashTestLocation.SpeedDialDataAccess_SaveSpeedDials_CentralAccess, "Writing central speed dial list to database"},
			{CrashTestLocation.SpeedDialDataAccess_SaveSpeedDials_PrivateTag, "Gathering speed dial data to save private list"},
			{CrashTestLocation.SpeedDialDataAccess_SaveSpeedDials_PrivateAccess, "Writing private speed dial list to database"},
			{CrashTestLocation.InteractProtocolData_NotifySpeedDialDataChanged, "Sending notification that the speed dials have been updated"},
			{CrashTestLocation.SpeedDialDataAccess_GetSpeedDials_Central, "Gathering and updating central speed dial data"},
			{CrashTestLocation.SpeedDialDataAccess_GetSpeedDials_Private, "Gathering and updating private speed dial data"},
			{CrashTestLocation.SpeedDialViewModel_ExecuteSpeedDial_DoAction, "Performing speed dial action (dial or dtmf)"},
			{CrashTestLocation.SpeedDialViewModel_ExecuteSpeedDial_Prepare, "Preparing speed dial action"}
		};

		/// <summary>
		/// The message is built in the base-constructor call, so a location with no entry in the
		/// table makes the dictionary indexer throw KeyNotFoundException instead of producing this
		/// exception. Example: SpeedDialViewModel_ExecuteSpeedDial_Prepare gives "Instigated crash
		/// in 'Preparing speed dial action'".
		/// </summary>
		public FensatixSimulatedCrashException(CrashTestLocation location)
			: base("Instigated crash in '" + _messages[location] + "'")
		{
		}
	}
}
