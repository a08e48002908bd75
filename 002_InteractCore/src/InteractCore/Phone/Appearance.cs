/*
 * Models a key appearance that counts its current uses against a cap, guarded by a per-instance
 * lock, and takes its identity from either a string array or a JSON-derived object. CanUse
 * compares the count with the cap, IncrementUsage and DecrementUsage change the count, and
 * IncrementMaxAllowed raises the cap. Equality and hashing depend on ID alone, so ID must be set
 * before an instance is compared or stored in a hashed collection. BLF monitoring depends on the
 * type and ring type, which only the JSON path sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Phone
{    
    /// <summary>
    /// Appearance corresponds to a Programmable Function Key (PFK).  
    /// </summary>
    public partial class Appearance
    {
        public const String IntercomID = "Intercom";
        protected const int DefaultMaxAllowed = 1;

        private int _maxAllowed;
        private int _usedCnt;
        private String _type;
        private String _ringType;
        private String _name;
        private String _id;
        private String _displayName;
        private String _blfId;
        /// <summary>
        /// -1 means no key index has been assigned until PfkIndex is set.
        /// </summary>
        private int _pfkIndex = -1;

        private readonly bool _useServerDialPlan;

        // synchronization object for individual appearance instance
        private object _appControlObj = new object();

        /// <summary>
        /// Type strings for which NeedsBlfMonitoring can return true; List.Contains matches them
        /// exactly and case-sensitively.
        /// </summary>
        private static readonly List<string> BLF_TYPES = new List<string> {
            "Blf", "QueueBlf", "QueueDepthBlf", "QueueTimeBlf", "QueueAlarm"
        };

        // extension appearances can only be assigned to one key at a time
        public Appearance(String[] fields, bool useServerDialPlan)
        {
            _useServerDialPlan = useServerDialPlan;
            _maxAllowed = 1;
            _usedCnt = 0;
            setFields(fields);
        }

        /// <summary>
        /// _maxAllowed is not set here, so the cap comes from SetFields, which runs as a virtual
        /// call before any derived constructor body.
        /// </summary>
        protected Appearance(PfkTypeJson fields, bool useServerDialPlan)
        {
            _useServerDialPlan = useServerDialPlan;
            _usedCnt = 0;
            SetFields(fields);
        }

        protected int MaxAllowed
        {
            private get { return _maxAllowed; }
            set { _maxAllowed = value; }
        }

        public String RingType
        {
            get { return _ringType; }
            private set { _ringType = value; }
        }

        public int UsedCnt
        {
            private get { return _usedCnt; }
            set { _usedCnt = value; }
        }

        public bool CanUse
        {
            get 
            {
                lock (_appControlObj)
                {
                    // Example: with MaxAllowed 1 and UsedCnt 0 this returns true; after one
                    // IncrementUsage, 1 < 1 is false.
                    return UsedCnt < MaxAllowed;
                }
            }
        }

        public void IncrementUsage()
        {
            lock (_appControlObj)
            {
                // The lock makes the read and the write a single step for other callers that use
                // the same lock.
                UsedCnt = UsedCnt + 1;
            }
        }

        public void DecrementUsage()
        {
            lock (_appControlObj)
            {
                // There is no floor, so extra decrements make the count negative and allow more
                // uses.
                UsedCnt = UsedCnt - 1;
            }
        }

        public virtual String Name
        {
            get { return _name; } 
            protected set { _name = value; }
        }

        public virtual String ID
        {
            get { return _id; } 
            protected set { _id = value; }
        }

        public virtual String DisplayName
        {
            get { return _displayName; } 
            protected set { _displayName = value; }
        }

        public String BLFID
        {
            get { return _blfId; }
            protected set { _blfId = value; }
        }

        public virtual bool Enabled
        {
            get { return true; }
        }

        public virtual bool Visible
        {
            get { return true; }
        }

        public virtual bool RequiresSeize
        {
            get { return true; }
        }

        public virtual bool RequiresPfkIndex
        {
            get { return false; }
        }

        public int PfkIndex
        {
            get { return _pfkIndex; }
            set { _pfkIndex = value; }
        }

        public virtual bool RequiresSpeedDial
        {
            get { return true; }
        }

        public bool UseServerDialPlan
        {
            get { return _useServerDialPlan; }
        }

        public bool NeedsBlfMonitoring
        {
            get
            {
                // If _type is null, as it is after the string-array constructor, Contains returns
                // false and no monitoring is needed.
                if (BLF_TYPES.Contains(_type))
                {
                    return _ringType != "ISDN";
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsMonitorType 
        { 
            get
            {
                return "QueueTimeBlf".Equals(_type);
            }
        }

        public override bool Equals(Object obj)
        {
            bool val = false; ;

            if (obj is Appearance)
            {
                // A derived instance with the same ID counts as equal. The comparison is ordinal,
                // and a null ID on the other object throws.
                val = (obj as Appearance).ID.Equals(ID);
            }

            return val;        
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        internal bool MatchesId(string inID)
        {
            return ID.Equals(inID);
        }

        protected virtual void setFields(String[] fields)
        {   
            ID = fields[0];
            DisplayName = fields[1];

            // The cap is read from the third field from the end. With 5 fields that is fields[2],
            // and with 3 fields it is fields[0], the ID itself. A non-numeric value makes
            // int.Parse throw. With fewer than 3 fields the cap set by the constructor stays.
            if (fields.Length >= 3)
                MaxAllowed = int.Parse(fields[fields.Length - 3]);
        }

        protected virtual void SetFields(PfkTypeJson fields)
        {
            ID = fields.SipPort;
            DisplayName = fields.DisplayName;
            // SipPort is used only when BlfId is null, not when it is empty. Only digits are kept,
            // so "ext-204a" becomes "204".
            BLFID =ParseNumbersFromString(fields.BlfId ?? fields.SipPort);

            MaxAllowed = 1;

            _type = fields.Type;
            RingType = fields.RingType;
        }

        private static string ParseNumbersFromString(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            // char.IsDigit accepts any Unicode decimal digit, not only 0–9.
            return new string(input.Where(c => char.IsDigit(c)).ToArray());
        }

        public void IncrementMaxAllowed()
        {
            var max = MaxAllowed;
            // Each call lets CanUse allow one more concurrent use.
            MaxAllowed = max + 1;
        }
    }
}
