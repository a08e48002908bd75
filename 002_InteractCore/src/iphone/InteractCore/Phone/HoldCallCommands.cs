/*
 * Holds small PCP command types: a bare BASIC command, a hold command that sends a call ID and a
 * hold mode, and a switch command. The hold command finishes on a HELD call-state event and the
 * switch command on INCALL, rather than on a typed response.
 */
using System;
using Fensatix.Interact.Phone;

namespace App
{
	internal class BasicCommand : PCPCommand
	{
		public BasicCommand()
			: base(Command.BASIC)
		{
		}

		protected override bool isValidCommand(Command cmd)
		{
			return (cmd == Command.BASIC);
		}
	}

	// Used to convert BLIND_TRANSFER and SEMI_TRANSFER commands into PCP
	internal class HoldCallCommand : PCPCallCommand
	{
		HoldState mHoldState;

		public HoldCallCommand()
			:this(null, false)
		{
		}

		public HoldCallCommand(Call call, bool remHeld)
			:this(call, remHeld, null)
		{
		}

		public HoldCallCommand(Call call, bool remHeld, PCPCommand causeCmd)
			: base(Command.HOLD_CALL, call, causeCmd)
		{
			ProcessEvents = true;
			// remHeld picks REMOTE over LOCAL, and the chosen value is later sent as the INT tag.
			HoldType = remHeld ? HoldState.REMOTE : HoldState.LOCAL;
		}

		protected override bool isValidCommand(Command cmd)
		{
			// This class accepts the two transfer commands; HOLD_CALL is only the code handed to
			// the base.
			return (cmd == Command.SEMI_TRANSFER || cmd == Command.BLIND_TRANSFER);
		}

		internal HoldState HoldType
		{
			get { return mHoldState; }
			set
			{
				mHoldState = value;
			}
		}

		internal override bool MatchesEvent(PCPEvent pevent)
		{
			return HandleCallStateEvent(pevent, CallState.State.HELD);
		}

		public override Byte[] ToBytes()
		{
			PCPTag[] args = new PCPTag[2];

			args[0] = new PCPTag(Tag.CALL_ID);
			args[0].UInt = ID.Value;

			args[1] = new PCPTag(Tag.INT);
			// The hold mode travels as its enum's numeric value.
			args[1].UInt = (uint)HoldType;

			return ToBytes(args);
		}
	}

	// Used to convert SWITCH commands into PCP
	internal class CallStateCommand : PCPCallCommand
	{
		public CallStateCommand()
			: this(null)
		{
		}

		public CallStateCommand(Call call)
			: base(Command.SWITCH_CALL, call)
		{
			ProcessEvents = true;
		}

		protected override bool isValidCommand(Command cmd)
		{
			return (cmd == Command.SWITCH_CALL);
		}

		internal override bool MatchesEvent(PCPEvent pevent)
		{
			return HandleCallStateEvent(pevent, CallState.State.INCALL);
		}
	}
}
