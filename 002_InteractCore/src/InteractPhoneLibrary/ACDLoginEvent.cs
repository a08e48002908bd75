/*
 * Models the ACD login event: the constructor hands the event kind, the raw tag table and the
 * phone MAC tag kind to the base, processTag fills Extension, Status and Mask from single tags,
 * and ValidData decides whether the collected values form a usable event.
 */
using System;
using System.Collections;
using Analytics;
using Fensatix.Interact.Utility;



namespace Fensatix.Interact.Phone
{
    public class ACDLoginEvent : PCPEvent
    {
        #region Properties

        public int? Status { get; private set; }
        public string Extension { get; private set; }
        public uint? Mask { get; private set; }

        #endregion Properties


        #region CTOR


        public ACDLoginEvent(Hashtable tags)
            : base(PhoneEvent.kPCPEventPcpAcdLogin, tags,Tag.kPCPTagIpPhoneMac)
        {
          
        }

      

        #endregion CTOR

        #region Functions

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return (phoneEvent == PhoneEvent.kPCPEventPcpAcdLogin);
        }

        protected override bool ValidData
        {
            get
            {
                // A missing status tag makes the event invalid. A status of 1 or more also needs a
                // non-empty extension, so Status 2 with no extension fails while Status 0 passes
                // on its own.
                if (Status.HasValue)
                {
                    if (Status.Value >= 1)
                    {
                        return (string.IsNullOrEmpty(Extension) == false);
                    }

                    return true;
                }

                return false;
            }
        }

        protected override void processTag(PCPTag tag)
        {
            Tag tagType = tag.Type;
            
            
            switch (tagType)
            {
                case Tag.kPCPTagExtension:
                    Extension = tag.String;
                    break;
                case Tag.kPCPTagStatus:
                    Status = (int)tag.UInt;
                    break;
                case Tag.kPCPTagMask:
                    Mask = tag.UInt;
                    break;
                // Tags not listed above are ignored, and a repeated tag overwrites the earlier
                // value.
                default:
                    break;
            }
        }

        #endregion Functions
        public bool IsSameExtension(string ext)
        {
            // A null Extension returns false even when ext is also null. Otherwise the comparison
            // is exact and case-sensitive.
            if(Extension != null)
            {
                return (Extension == ext);
            }
            return false;
        }
    }
}
