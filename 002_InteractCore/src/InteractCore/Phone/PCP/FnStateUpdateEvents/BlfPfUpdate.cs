/*
 * Turns a function-state update from the phone connection into a typed event object.
 * PhoneFunctionStateUpdateEvent.CreateEvent reads the function type tag and picks a subclass, or
 * returns null for types it does not handle or tags it cannot read. The chosen event takes its
 * type, index and JSON payload from tags through processTag, and subclasses parse that JSON in
 * FinishProcessing. The four PcpValidityEvent classes report event and data validity from fixed
 * ConstantTable entries and do no tag handling of their own.
 */
using System;
using System.Collections;

using App;

namespace App
{
    /// <summary>
    /// Both validity answers come from ConstantTable entries rather than from the tags, so they are
    /// the same for every instance.
    /// </summary>
    internal class PcpValidityEventOne : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventOne(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(28903), tags, ConstantTable.GetInt(28907))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(28895) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(28899) != 0; }
        }
    }

    /// <summary>
    /// Same shape as PcpValidityEventOne, with its own ConstantTable entries.
    /// </summary>
    internal class PcpValidityEventTwo : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventTwo(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(28919), tags, ConstantTable.GetInt(28923))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(28911) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(28915) != 0; }
        }
    }

    internal class PcpValidityEventThree : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventThree(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(28935), tags, ConstantTable.GetInt(28939))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(28927) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(28931) != 0; }
        }
    }

    internal class PcpValidityEventFour : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventFour(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(28951), tags, ConstantTable.GetInt(28955))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(28943) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(28947) != 0; }
        }
    }
}
namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Base for function-state events: ValidData stays false until a JSON data tag has been seen,
    /// and the subclasses built by CreateEvent turn that JSON into their own typed data.
    /// </summary>
    public class PhoneFunctionStateUpdateEvent : PCPEvent
    {
        /// <summary>
        /// Set to true by processTag when JSON arrives; subclasses may overwrite it when parsing
        /// that JSON fails.
        /// </summary>
        protected bool isValidData;

        /// <summary>
        /// Raw JSON payload from the PCP_PFUNC_JSON_DATA tag, null until that tag is processed.
        /// </summary>
        protected string _json;

        private FuncEventType functionEventType;

        private int pfIndex;

        public PhoneFunctionStateUpdateEvent(Hashtable tags)
            : base((PhoneEvent)ConstantTable.GetInt(28987), tags, ConstantTable.GetInt(28991))
        {
        }

        /// <summary>
        /// Members take their values from their position, starting at 0, and the wire value in
        /// PCP_PFUNC_TYPE_TAG is cast straight to this enum. For example, 4 means
        /// PCP_PFUNC_BLF_PF_UPDATE and 10 means PCP_PFUNC_EMERGENCY_ALERT, so inserting or
        /// reordering members would change how incoming values are read.
        /// </summary>
        public enum FuncEventType
        {
            PCP_PFUNC_PARK_ORBIT_CHANGE,

            PCP_PFUNC_PARK_REMINDER,

            PCP_PFUNC_HOLD_REMINDER,

            PCP_PFUNC_REBOOT,

            PCP_PFUNC_BLF_PF_UPDATE,

            PCP_PFUNC_QUEUE_LOGIN,

            PCP_PFUNC_QUEUE_ALARM,

            PCP_PFUNC_QUEUE_AGENT_LOGIN_CHANGED,

            PCP_PFUNC_QUEUE_WAITTIME,

            PCP_PFUNC_BOOT_STATE_CHANGE,

            PCP_PFUNC_EMERGENCY_ALERT,

            PCP_PFUNC_EMERGENCY_VIEW,

            PCP_PFUNC_EMERGENCY_CLEAR,

            PCP_PFUNC_SCHEDULE_CHANGE,

            PCP_PFUNC_MESSAGE_UPDATE,

            PCP_PFUNC_BLF_STALE,

            PCP_PFUNC_CONTACT_PF_UPDATE,

            PCP_PFUNC_CALL_FORWARD_UPDATE,

            PCP_PFUNC_MAX_EVENT_TYPE,
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(28959) != 0;
        }

        protected override bool ValidData
        {
            get { return this.isValidData; }
        }

        public FuncEventType FunctionEventType
        {
            get { return this.functionEventType; }
            private set { this.functionEventType = value; }
        }

        public int PfIndex
        {
            get { return this.pfIndex; }
            private set { this.pfIndex = value; }
        }

        /// <summary>
        /// Returns null in several cases: the type tag is missing (the Hashtable lookup gives null
        /// and reading UInt throws), its value is not a PCPTag, a subclass constructor throws, or
        /// the type has no case below. Every exception is swallowed.
        /// </summary>
        internal static PCPEvent CreateEvent(Hashtable tags)
        {
            PCPEvent result = null;
            try
            {
                // A value with no matching enum member still casts without error and reaches the
                // default branch.
                FuncEventType funcEventType
                    = (FuncEventType)(int)((PCPTag)tags[Tag.PCP_PFUNC_TYPE_TAG]).UInt;

                // Note: The fensatix server may send us state updates for messages - we don't
                // care about those so set the result to null

                switch (funcEventType)
                {
                    case FuncEventType.PCP_PFUNC_EMERGENCY_ALERT:
                        result = new EmergencyAlertEvent(tags);
                        break;
                    // Hold and park reminders share ReminderEvent; the two can be told apart
                    // through FunctionEventType.
                    case FuncEventType.PCP_PFUNC_HOLD_REMINDER:
                        result = new ReminderEvent(tags);
                        break;
                    case FuncEventType.PCP_PFUNC_PARK_REMINDER:
                        result = new ReminderEvent(tags);
                        break;
                    case FuncEventType.PCP_PFUNC_QUEUE_AGENT_LOGIN_CHANGED:
                        result = new QueueAgentLoginChangedEvent(tags);
                        break;
                    case FuncEventType.PCP_PFUNC_BLF_PF_UPDATE:
                        result = new BlfPfUpdate(tags);
                        break;
                    case FuncEventType.PCP_PFUNC_QUEUE_ALARM:
                        result = new QueueAlarmUpdate(tags);
                        break;
                    // Other types, such as message updates, give a null result.
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Handles one tag; tags of other types are ignored, and a repeated tag overwrites the
        /// earlier value.
        /// </summary>
        protected override void processTag(PCPTag tag)
        {
            Tag tagType = tag.Type;
            switch (tagType)
            {
                case Tag.PCP_PFUNC_TYPE_TAG:
                    this.FunctionEventType = (FuncEventType)(int)tag.UInt;
                    break;

                case Tag.PCP_PFUNC_INDEX_TAG:
                    this.PfIndex = (int)tag.UInt;
                    break;

                case Tag.PCP_PFUNC_JSON_DATA:
                    this._json = tag.String;
                    // Only the arrival of JSON makes ValidData true; type and index tags alone
                    // leave it false.
                    this.isValidData = true;
                    break;
                default:
                    break;
            }
        }
    }
}
