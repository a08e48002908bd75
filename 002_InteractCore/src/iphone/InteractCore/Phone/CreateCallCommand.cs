/*
 * Builds the create-call request for the phone link and checks replies against it. Callers set
 * dial options through the properties before ToBytes runs. ToBytes always packs station, call ID,
 * PFK and intercom tags, then adds a tag only for each option that differs from its default.
 * MatchesEvent passes a new outgoing call event to the shared response handling with a success
 * result.
 */
using System.Collections.Generic;
using Fensatix.Interact.Phone;
using Fensatix.Utility;

namespace App
{
	// Creates a new call with the default delayStart behavior
	internal class DialCommand : PCPNestedCommand
	{
		/// <summary>
		/// Marker for no speed-dial key; while PfkIndex holds it, no INDEX tag is sent.
		/// </summary>
		private const int NOPFK = -1;

		private bool mIntercom = false;
		private bool mRequiresPFK = false;
		private string mDialedNumber = "";
		private string mCallerIDName = "";
		private int mPfkIndex = NOPFK;
		private bool mUseServerDialPlan = false;
		private bool mIsRedialable = false;
		private string mContactUid;

		/// <summary>
		/// An empty number, the default, means no DTMF tag is written.
		/// </summary>
		public DialCommand(string strDialedNumber = "", PCPCommand causeCmd = null)
			:base(Command.CREATE_CALL, causeCmd)
		{
			DialedNumber = strDialedNumber;
			RequiresPFK = false;
			ProcessEvents = true;
		}

		protected override bool isValidCommand(Command cmd)
		{
			return (cmd == Command.CREATE_RINGINGCALL);
		}

		internal bool Intercom
		{
			get { return mIntercom; }
			set
			{
				mIntercom = value;
			}
		}

		private bool RequiresPFK
		{
			get { return mRequiresPFK; }
			set
			{
				mRequiresPFK = value;
			}
		}

		public string DialedNumber
		{
			// The getter is private, so outside code can set the number but not read it back.
			private get { return mDialedNumber; }
			set
			{
				mDialedNumber = value;
			}
		}

		private string CallerIDName
		{
			get { return mCallerIDName; }
			set
			{
				mCallerIDName = value;
			}
		}

		public int PfkIndex
		{
			private get { return mPfkIndex;  }
			set
			{
				mPfkIndex = value;
			}
		}

		public bool UseServerDialPlan
		{
			get { return mUseServerDialPlan; }
			set
			{
				mUseServerDialPlan = value;
			}
		}

		public bool IsRedialable
		{
			get { return mIsRedialable; }
			set
			{
				mIsRedialable = value;
			}
		}

		public string ContactUid
		{
			get { return mContactUid; }
			set
			{
				mContactUid = value;
			}
		}

		public override byte[] ToBytes()
		{
			List<PCPTag> args = new List<PCPTag>() {
				new PCPTag(Tag.STA_ID) { String = SAID },
				new PCPTag(Tag.CALL_ID) { UInt = (uint)ID.GetValueOrDefault(BLANK_ID) },
				new PCPTag(Tag.REQ_PFK) { Boolean = RequiresPFK },
				new PCPTag(Tag.INTERCOM) { Boolean = Intercom }
			};

			// Quick/Speed dial
			if (!string.IsNullOrEmpty(DialedNumber))
			{
				args.Add(new PCPTag(Tag.DTMF) { String = DialedNumber });
			}

			// Callback name
			if (!string.IsNullOrEmpty(CallerIDName))
			{
				args.Add(new PCPTag(Tag.STR) { String = CallerIDName });
			}

			// Speed dial - specify index of speed dial PFK
			if (PfkIndex != NOPFK)
			{
				// Any value other than -1 is sent, so index 0 is a real key and is included.
				args.Add(new PCPTag(Tag.INDEX) { UInt = (uint)PfkIndex });
			}

			// Quick dial - Must specify that server should use a dialplan for the dialablestring
			if (UseServerDialPlan)
			{
				// These flags are only ever sent as true; a false setting is conveyed by leaving
				// the tag out.
				args.Add(new PCPTag(Tag.USEDIALPLAN) { Boolean = true });
			}

			// Redialable calls are brought up directly in mininotif mode
			if (IsRedialable)
			{
				args.Add(new PCPTag(Tag.ISREDIALABLE) { Boolean = true });
			}

			// Contact based calls need to be marked with the contact UID
			if (!string.IsNullOrEmpty(ContactUid))
			{
				args.Add(new PCPTag(Tag.CONTACT_UID) { String = ContactUid });
				Trace.Instance.TraceVerbose("CreateCallCmd.1 ContactUid: " + ContactUid);
			}

			// Tags are serialized in the order they were added to the list.
			return ToBytes(args.ToArray());
		}

		internal override bool MatchesEvent(PCPEvent pevent)
		{
			return HandleResponse(pevent, typeof(NewOutCallEvent), CmdResult.Success);
		}
	}
}
