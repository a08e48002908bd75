/*
 * Builds the PCP command that merges a conference's master call with its first held call. The
 * command counts as done once a call-state event reports INCALL.
 */
using System;

namespace Fensatix.Interact.Phone
{
	public class ConferenceCallCmd : PCPCallCommand
	{
		private ConferenceCall mConfCall;

		public ConferenceCallCmd(ConferenceCall confCall)
			:base(Command.CONF_CALL, confCall.MasterCall)
		{
			ConfCall = confCall;
			ProcessEvents = true;
		}

		protected override bool isValidCommand(Command cmd)
		{
			return (cmd == Command.CREATE_CALL);
		}

		internal ConferenceCall ConfCall
		{
			get { return mConfCall; }
			set
			{
				mConfCall = value;
			}
		}

		public override Byte[] ToBytes()
		{
			PCPTag[] args = new PCPTag[2];

			args[0] = new PCPTag(Tag.CALL_ID);
			args[0].UInt = ConfCall.MasterCallID.Value.Value;

			args[1] = new PCPTag(Tag.CONF_CALLID);
			// Only the first held call is sent, so HeldCalls must hold at least one entry when
			// ToBytes runs.
			args[1].UInt = ConfCall.HeldCalls[0].ID.Value.Value;

			return ToBytes(args);
		}

		internal override bool MatchesEvent(PCPEvent pevent)
		{
			return HandleCallStateEvent(pevent, CallState.State.INCALL);
		}
	}
}
