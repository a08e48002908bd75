/*
 * Ends a call through PCP, and the parameterless form passes a null call. Completion follows a
 * CallEndedEvent, judged against the result that event itself carries.
 */
namespace Fensatix.Interact.Phone
{
	public class EndCallCmd : PCPCallCommand
	{
		public EndCallCmd()
			: this(null)
		{
		}

		public EndCallCmd(Call call)
			:base(Command.END_CALL, call)
		{
			ProcessEvents = true;
		}

		protected override bool isValidCommand(Command cmd)
		{
			return (cmd == Command.END_CALL);
		}

		internal override bool MatchesEvent(PCPEvent pevent)
		{
			return HandleResponse(pevent, typeof(CallEndedEvent), pevent.Result);
		}
	}
}
