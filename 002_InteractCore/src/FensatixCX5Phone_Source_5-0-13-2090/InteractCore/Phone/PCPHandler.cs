/*
 * Decodes incoming phone events from a Hashtable of tags into typed objects. Each class lists its
 * required tags, maps each tag it knows to a field in processTag, and reports through ValidData
 * whether the decoded fields form a usable event. isValidEvent limits each class to one PhoneEvent
 * value. CallErrorEvent, CallEndedEvent and CallerIDEvent derive from CallEvent, whose own check
 * needs a non-empty SAID and a valid ID. AuthChallengeEvent derives from PCPEvent directly and
 * collects the byte arrays of an authentication exchange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fensatix.Utility;

namespace Fensatix.Interact
{
	namespace Phone
	{

        public class CallErrorEvent : CallEvent
        {
            public CallErrorEvent(Hashtable tags) : base(PhoneEvent.callError, tags) {
                RequiredTags = new List<Tag>{ Tag.Result, Tag.UniqueID};
            }

            protected override bool isValidEvent(PhoneEvent phoneEvent) {
                return phoneEvent == PhoneEvent.callError;
            }

            protected override bool ValidData {
                get {
                    // Unlike CallEvent, no SAID is needed here: only a valid ID and some Result,
                    // whatever its code.
                    return IDValid && (result != null);
                }
            }

            protected override void processTag(PCPTag tag) {
                switch(tag.Type) {
                case Tag.UniqueID:
                    UniqueID = new CallID(tag.UInt);
                    break;
                case Tag.Result:
                    result = new CmdResult(tag.UInt);
                    break;
                }
            }
        }

        public class CallEndedEvent : CallEvent
        {
            public CallEndedEvent(Hashtable tags) : base(PhoneEvent.callEnded, tags) {
                RequiredTags = new List<Tag>{ Tag.UniqueID , Tag.Result};
            }

            /// <summary>
            /// Builds a synthetic ended event for one call, with Result set to ErrNone so the
            /// result part of ValidData passes.
            /// </summary>
            public CallEndedEvent(uint callId) : this(new Hashtable{{ Tag.UniqueID, new PCPTag(Tag.UniqueID, callId ) }, {Tag.Result, new PCPTag( Tag.Result, (uint)CmdResult.ErrNone ) } }) {}

            /// <summary>
            /// Stays null unless a CallId tag is processed.
            /// </summary>
            private string CallHistoryID{get;set;}

            public string HistoryUniqueID {
                get {
                    return CallHistoryID;
                }
            }

            protected override bool isValidEvent(PhoneEvent phoneEvent) {
                return phoneEvent == PhoneEvent.callEnded;
            }

            protected override bool ValidData {
                get {
                    // Any Result other than ErrNone makes the event invalid. For example, a valid
                    // UniqueID with ErrNone gives true, while any error code gives false.
                    if (UniqueID.Valid && result != null) {
                        return (result.Value == CmdResult.ErrNone) == true;
                    }
                    return false;
                }
            }

            protected override void processTag(PCPTag tag) {
                switch(tag.Type) {
                case Tag.UniqueID:
                    UniqueID = new CallID(tag.UInt);
                    break;
                case Tag.Result:
                    result = new CmdResult(tag.UInt);
                    break;
                case Tag.CallId:
                    CallHistoryID = tag.String;
                    break;
                }
            }
        }

        public class CallerIDEvent : CallEvent
        {
            /// <summary>
            /// The caller supplies the PhoneEvent, but isValidEvent accepts only callerId.
            /// </summary>
            public CallerIDEvent(PhoneEvent phoneEvent, Hashtable tags) : base(phoneEvent, tags) {
                RequiredTags = new List<Tag>{ Tag.CallerNumber, Tag.CallerName, Tag.DialedDigits, Tag.DialedName};
            }

            public CallerIDEvent(Hashtable tags) : this(PhoneEvent.callerId, tags) {}


            public string CallerName {get; set;}
            public string CallerNumber {get; set;}
            public string DNISName {get; set;}
            public string DNISNumber {get; set;}
            public string ContactUid { get; private set; }

            protected override bool isValidEvent(PhoneEvent phoneEvent) {
                return phoneEvent == PhoneEvent.callerId;
            }

            protected override bool ValidData {
                get {
                    // All four caller and dialed strings must have arrived, in addition to the
                    // SAID and ID check in CallEvent.
                    return base.ValidData &&
                        CallerName != null &&
                        CallerNumber != null &&
                        DNISName != null &&
                        DNISNumber != null;
                }
            }

            protected override void processTag(PCPTag tag) {
                switch(tag.Type) {
                case Tag.UniqueID:
                    UniqueID = new CallID(tag.UInt);
                    break;
                case Tag.CallerNumber:
                    CallerNumber = tag.String;
                    break;
                case Tag.CallerName:
                    CallerName = tag.String;
                    break;
                case Tag.DialedDigits:
                    DNISNumber = tag.String;
                    break;
                case Tag.DialedName:
                    DNISName = tag.String;
                    break;
                // SsAID supplies the SAID that CallEvent.ValidData requires to be non-empty.
                case Tag.SsAID:
                    SAID = tag.String;
                    break;
                // ContactUid is optional, and ValidData does not check it.
                case Tag.ContactId:
                    ContactUid = tag.String;
                    Trace.Instance.TraceVerbose($"CallerID received with Contact ID {ContactUid}");
                    break;
                }
            }
        }
        /// <summary>
        /// Shared base for per-call events; CallerIDEvent extends its validity rule through
        /// base.ValidData.
        /// </summary>
        public class CallEvent : PCPEvent
        {
            public CallEvent(PhoneEvent phoneEvent, Hashtable tags) : base(phoneEvent, tags, Tag.xUiCallId) {}

            protected override bool ValidData {
                get {
                    // An empty SAID fails validation even when the ID is valid.
                    return SAID.Length > 0 && IDValid;
                }
            }
        }
        public class AuthChallengeEvent : PCPEvent
		{
			public AuthChallengeEvent(Hashtable tags) : base(PhoneEvent.AuthChallenge, tags, Tag.Nonce)
			{
			}

			private byte[] nonce = null;
			public byte[] Nonce {
                get {
                    return nonce;
                }
            }

			private byte[] salt = null;
			private byte[] phoneMac = null;
			private string encodingType = null;
            /// <summary>
            /// processTag never fills this field; only the Proto setter does.
            /// </summary>
            private byte[] proto;

            public byte[] PhoneMac {
                get {
                    return phoneMac;
                }
            }

            public byte[] Proto {
                get {
                    return proto;
                }
                set {
                    proto = value;
                }
            }

            protected override bool isValidEvent(PhoneEvent phoneEvent) {
                return phoneEvent == PhoneEvent.AuthChallenge;
            }

            protected override bool ValidData {
                get {
                    // Nonce, salt and phone MAC must all have been received, while the encoding
                    // type is only compared against the empty string.
                    return nonce != null && salt != null && phoneMac != null && encodingType != "";
                }
            }

            protected override void processTag(PCPTag tag)
			{
				// Tags are stored as received. Salt and EncodingType are kept only for the
				// validity check and have no public accessor.
				switch(tag.Type) {
				case Tag.Nonce:
					nonce = tag.Data;
					break;
				case Tag.Salt:
					salt = tag.Data;
					break;
				case Tag.PhoneMac:
					phoneMac = tag.Data;
					break;
				case Tag.EncodingType:
					encodingType = tag.String;
					break;
				}
			}
        }
}
}
