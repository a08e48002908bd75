namespace Fensatix.Interact.Threading
{
	/// <summary>
	/// Places in the code where a crash can be simulated for testing (see <see cref="CrashTestInstigator"/>).
	/// </summary>
	public enum CrashTestLocation
	{
		MainTimerPreCheck,
		OutlookHealthCheck,
		PresenceChangeFromLync,
		SyncPreUpdate,
		UpdateContacts,
		InteractProtocolData_NotifySpeedDialDataChanged,
		SpeedDialDataAccess_GetSpeedDials_Central,
		SpeedDialDataAccess_GetSpeedDials_Private,
		SpeedDialDataAccess_SaveSpeedDials_CentralAccess,
		SpeedDialDataAccess_SaveSpeedDials_CentralTag,
		SpeedDialDataAccess_SaveSpeedDials_PrivateAccess,
		SpeedDialDataAccess_SaveSpeedDials_PrivateTag,
		SpeedDialViewModel_ExecuteSpeedDial_Prepare,
		SpeedDialViewModel_ExecuteSpeedDial_DoAction
	}
}
