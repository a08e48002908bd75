/*
 * Parses a conference phone event from a table of PCP tags. The PCPEvent constructor chain hands
 * each tag to processTag, which records the conference ID, folds the result code into one of two
 * State values and decodes the call-state blob. That blob is read as fixed-length records of two
 * big-endian 32-bit words. The records become a CallID-to-ConferenceCallStates map, which replaces
 * any earlier map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fensatix.Interact.Phone;
namespace App {
    internal class ConferenceEvent : ConferenceIdEvent {
        private Dictionary<CallID, ConferenceCallStates> callStates;

        private ResultCode state;

        /// <summary>
        /// Takes the event type for the general conference case from ConstantTable; subclasses pass
        /// their own type through the second constructor.
        /// </summary>
        public ConferenceEvent(Hashtable tags)
          : this((PhoneEvent)ConstantTable.GetInt(40872), tags)
        {
        }

        public ConferenceEvent(PhoneEvent phoneEvent, Hashtable tags)
          : base(phoneEvent, tags, ConstantTable.GetInt(40876))
        {
        }

        public Dictionary<CallID, ConferenceCallStates> CallStates {
            get {
                return callStates;
            }
            set {
                callStates = value;
            }
        }

        public ResultCode State {
            get {
                return state;
            }
            set {
                state = value;
            }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(40816) != 0;
        }

        protected override void processTag(PCPTag tag)
        {
            Tag tagType = tag.Type;
            if ((int)tagType == ConstantTable.GetInt(40820))
            {
                ConferenceID = new CallID(tag.UInt);
            }
            else if ((int)tagType == ConstantTable.GetInt(40824))
            {
                ResultCode code = (ResultCode)tag.UInt;
                // Only a raw code of 0 maps to the first State value; every nonzero code, whatever
                // its value, maps to the second.
                if ((int)code == 0)
                    State = (ResultCode)ConstantTable.GetInt(40832);
                else
                    State = (ResultCode)ConstantTable.GetInt(40836);
            }
            else if ((int)tagType == ConstantTable.GetInt(40828))
            {
                ParseCallStates(tag.Data);
            }
        }

        private void ParseCallStates(byte[] data)
        {
            // A fresh dictionary is built on each call, so a second call-state tag replaces the
            // earlier map rather than merging into it.
            CallStates = new Dictionary<CallID, ConferenceCallStates>();
            // The bound check makes sure a whole record fits before it is read, so trailing bytes
            // shorter than a record are ignored and an empty array yields an empty map.
            for (int offset = ConstantTable.GetInt(40840); offset + ConstantTable.GetInt(40852) <= data.Length; offset += ConstantTable.GetInt(40848))
            {
                uint u1 = ReadUInt32BigEndian(data, offset);
                uint u2 = ReadUInt32BigEndian(data, offset + ConstantTable.GetInt(40844));
                // A zero first word marks an unused slot and is skipped; Dictionary.Add throws
                // ArgumentException if two records give equal CallID keys.
                if (u1 != 0)
                {
                    CallID callID = new CallID(u1);
                    ConferenceCallStates confStates = new ConferenceCallStates(u2);
                    CallStates.Add(callID, confStates);
                }
            }
        }

        private uint ReadUInt32BigEndian(byte[] source, int offset)
        {
            uint uint32;
            // BitConverter follows the host's byte order, so on little-endian hosts the bytes are
            // copied into a scratch buffer and reversed before conversion.
            if (BitConverter.IsLittleEndian)
            {
                byte[] numArray = new byte[ConstantTable.GetInt(40856)];
                Array.Copy(source, offset, numArray, ConstantTable.GetInt(40860), ConstantTable.GetInt(40864));
                Array.Reverse(numArray);
                uint32 = BitConverter.ToUInt32(numArray, ConstantTable.GetInt(40868));
            }
            else
                uint32 = BitConverter.ToUInt32(source, offset);
            return uint32;
        }
    }
}
