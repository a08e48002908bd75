namespace Fensatix.Interact.Validation
{
	/// <summary>
	/// Phase of the start-up (logon, validation and update) process.
	/// </summary>
	public enum CurrentPhase
	{
		Logon,
		Validation,
		LicenseActivation,
		Compatibility,
		CrossCompatibilityCheck,
		CheckForUpdate,
		UpdatingApplication,
		Downloading,
		PhoneConnect,
		SoftphoneStarting,
		SoftphoneConnect,
		NormalOperation,

		Login = Logon,
		LICENSE = LicenseActivation,
		COMPATIBILITY = Compatibility,
		Updating = UpdatingApplication,
	}

	/// <summary>
	/// State of the current start-up phase.
	/// </summary>
	public enum CurrentState
	{
		IN_PROGRESS,
		COMPLETED,
		FAILED,
	}

	/// <summary>
	/// Handler of a change of start-up phase.
	/// </summary>
	public delegate void PhaseEventHandler(object sender, ProgressIndicator e);
}
