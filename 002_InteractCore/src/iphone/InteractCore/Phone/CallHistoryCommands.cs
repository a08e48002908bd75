namespace Fensatix.Interact.Phone
{
	/// <summary>
	/// Asks the phone for its call history (answered by CallHistoryEvent)
	/// </summary>
	public class CallHistoryCommand : PCPCommand
	{
		public CallHistoryCommand()
			: base(Command.CallHistory)
		{
		}

		protected override bool isValidCommand(Command cmd)
		{
			return (cmd == Command.CallHistory);
		}
	}

	/// <summary>
	/// Asks the phone to clear its call history (answered by CallHistoryEvent with the cleared flag)
	/// </summary>
	public class ClearCallHistoryCmd : PCPCommand
	{
		public ClearCallHistoryCmd()
			: base(Command.ClearCallHistory)
		{
		}

		protected override bool isValidCommand(Command cmd)
		{
			return (cmd == Command.ClearCallHistory);
		}
	}
}
