/*
 * Base for phone events built from a Hashtable of PCP tags keyed by Tag. Its constructor sets the
 * required-tag count and asks the virtual isValidEvent whether to accept the event type. If it
 * does, processTags checks the tag count, hands each tag to the virtual processTag and takes Valid
 * from the virtual ValidData, and FinishProcessing runs last.
 */
using System.Collections;
using App;
namespace Fensatix.Interact.Phone {
    public class PCPEvent : PCPBaseCmd {
        protected CmdResult result;

        private PhoneEvent eventType = (PhoneEvent)ConstantTable.GetInt(41092);

        public PCPEvent()
        {
        }

        public PCPEvent(PhoneEvent phoneEvent, Hashtable tags, int requiredFlags)
        {
            eventType = (PhoneEvent)ConstantTable.GetInt(41096);
            RequiredTags = requiredFlags;
            // These virtual calls run inside the base constructor, so subclass overrides see their
            // field initializers but nothing their own constructor bodies set.
            if (isValidEvent(phoneEvent))
            {
                eventType = phoneEvent;
                processTags(tags);
                FinishProcessing();
            }
        }

        public PCPEvent(PhoneEvent phoneEvent, Hashtable tags, Tag requiredTag)
            : this(phoneEvent, tags, tags != null && tags.ContainsKey(requiredTag) ? 0 : int.MaxValue) { }

        public PhoneEvent EventType {
            get {
                return eventType;
            }
        }

        protected virtual bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(41072) != 0;
        }

        protected virtual bool ValidData {
            get {
                return ConstantTable.GetInt(41076) != 0;
            }
        }

        public virtual bool MissingTags {
            get {
                return ConstantTable.GetInt(41080) != 0;
            }
        }

        public CmdResult Result {
            get {
                // An invalid event reports CmdResult.InternalError whatever result holds.
                if (Valid)
                    return result;
                return CmdResult.InternalError;
            }
        }

        protected virtual void FinishProcessing()
        {
        }

        protected void processTags(Hashtable tags)
        {
            // With too few tags, Valid is set from a table value, and both tag processing and
            // ValidData are skipped.
            if (tags.Count < RequiredTags)
            {
                Valid = ConstantTable.GetInt(41084) != 0;
                return;
            }
            if (tags.Count > ConstantTable.GetInt(41088))
            {
                // Hashtable enumeration order is unspecified, so processTag overrides must not
                // depend on the order of tags.
                foreach (PCPTag tag in tags.Values)
                    processTag(tag);
            }
            Valid = ValidData;
        }

        protected virtual void processTag(PCPTag tag)
        {
        }
    }
}
