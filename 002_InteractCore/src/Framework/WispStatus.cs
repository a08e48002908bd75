namespace Fensatix.Interact.UI.Framework
{
	/// <summary>
	/// Status word of a "WISP|status|data1|data2" line the softphone writes to its output.
	/// </summary>
	public enum WispStatus
	{
		STATUS,
		ServerFailed,
		SyncServerFailed,
		BlfSyncServerFailed,
		Error_Invalid_Command
	}
}
