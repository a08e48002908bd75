/*
 * Defines three conference commands on PCPConferenceCommand. Each one sends a CALL_ID tag from its
 * base call ID along with tags of its own. Each one completes when a response event of a chosen
 * type arrives with a Success result. The join command pairs the base call with a master call. The
 * start command sends the base call alone. The add-call command also sends a RECONNECT conference
 * type.
 */
using System;
using Fensatix.Interact.Phone;

namespace App
{
	// Adds an active call to a held conf call
	internal class ConferenceJoinCommand : PCPConferenceCommand
	{
		private Call mMasterCall;

		public ConferenceJoinCommand(CallID baseCallID, Call mastercall, PCPCommand causeCmd = null)
			: base(Command.ADD_TO_CONF_CALL, baseCallID, causeCmd)
		{
			MasterCall = mastercall;
			ProcessEvents = true;
		}

		protected override bool isValidCommand(Command cmd)
		{
			return (cmd == Command.ADD_TO_CONF_CALL);
		}

		internal Call MasterCall
		{
			get { return mMasterCall; }
			set
			{
				mMasterCall = value;
			}
		}

		public override Byte[] ToBytes()
		{
			PCPTag[] args = new PCPTag[2];

			args[0] = new PCPTag(Tag.CALL_ID);
			args[0].UInt = ID.Value;

			args[1] = new PCPTag(Tag.CONF_CALLID);
			// The master call's ID goes in CONF_CALLID, so MasterCall must be set before the
			// command is serialised.
			args[1].UInt = MasterCall.ID.Value.Value;

			return ToBytes(args);
		}

		internal override bool MatchesEvent(PCPEvent pevent)
		{
			return HandleResponse(pevent, typeof(ConferenceUpdateEvent), CmdResult.Success);
		}
	}

	internal class ConferenceStartCommand : PCPConferenceCommand
	{
		public ConferenceStartCommand(CallID baseCallID)
			: base(Command.DELETE_CONF_CMD, baseCallID, null)
		{
			ProcessEvents = true;
		}

		protected override bool isValidCommand(Command cmd)
		{
			return (cmd == Command.DELETE_CONF_CMD);
		}

		public override Byte[] ToBytes()
		{
			PCPTag[] args = new PCPTag[1];

			args[0] = new PCPTag(Tag.CALL_ID);
			args[0].UInt = ID.Value;

			return ToBytes(args);
		}

		internal override bool MatchesEvent(PCPEvent pevent)
		{
			// Completion is tied to a ConferenceCreatedEvent that carries Success.
			return HandleResponse(pevent, typeof(ConferenceCreatedEvent), CmdResult.Success);
		}
	}

	internal class ConferenceAddCallCommand : PCPConferenceCommand
	{
		private Call mCall;

		public ConferenceAddCallCommand(CallID baseCallID, Call callToAdd, PCPCommand causeCmd = null)
			: base(Command.RECONF_CALL, baseCallID, null)
		{
			CallToAdd = callToAdd;
			ProcessEvents = true;
		}

		protected override bool isValidCommand(Command cmd)
		{
			return (cmd == Command.RECONF_CALL);
		}

		internal Call CallToAdd
		{
			get { return mCall; }
			set
			{
				mCall = value;
			}
		}

		public override Byte[] ToBytes()
		{
			PCPTag[] args = new PCPTag[3];

			args[0] = new PCPTag(Tag.CALL_ID);
			args[0].UInt = ID.Value;

			args[1] = new PCPTag(Tag.CONF_CALLID);
			args[1].UInt = CallToAdd.ID.Value.Value;

			// This third tag marks a reconnect-type conference, which neither the join command nor
			// the start command sends.
			args[2] = new PCPTag(Tag.CONF_TYPE);
			args[2].UInt = (uint)ConferenceType.RECONNECT;

			return ToBytes(args);
		}

		internal override bool MatchesEvent(PCPEvent pevent)
		{
			// Completes on a ConferenceEvent with Success, unlike the update and created events
			// the other two commands wait for.
			return HandleResponse(pevent, typeof(ConferenceEvent), CmdResult.Success);
		}
	}
}
