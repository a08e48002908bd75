/*
 * Decodes the binary BLF status of one user into flags, an extension and caller-ID values, and
 * merges later snapshots into an existing node. The byte-array constructor runs Parse on the data,
 * and Parse hands each tag to parseTag. Scalar tags update fields on the node. String and raw tags
 * come back as BLFTag objects. update either compares field by field when BLF sync is on, or falls
 * back to the base merge. StatusValue keeps one display string that its integer and start-time
 * setters overwrite, and StatusValues is a dictionary that starts with two of them.
 */
using System;
using System.Collections.Generic;
using Fensatix.Interact.UI;
using Fensatix.Interact.Log;
using Fensatix.Interact.Main;

namespace Fensatix.Interact.Data
{
    public partial class UserStatusNode : StatusNode
    {
        /// <summary>
        /// Mask for the low nibble of the state byte; the four single-bit masks below cover the
        /// high nibble.
        /// </summary>
        private const byte _Feature1 = 15;

        private const byte _Feature5 = 0x80;
        private const byte _Feature6 = 0x40;
        private const byte _Feature7 = 0x20;
        private const byte _Feature8 = 0x10;

        private short? _Extension;
        private string _TagExtStr;
        private string _CIDName;
        private string _CIDNum;

        public UserStatusNode(BLFID id)
            :
            base(id)
        {
            // A node built only from an ID counts as complete exactly when BLF sync is on.
            HasAllData = Settings.UseBLFSync;
        }

        public UserStatusNode(byte[] data)
            :
            base(data)
        {
            HasAllData = Parse(data);
            copy(this);
        }

        public UserStatusNode(StatusNode statusNode)
            :
            base(statusNode)
        {
        }

        public short? Extension
        {
            get { return _Extension; }
            private set { _Extension = value; }
        }

        public string TagExtStr
        {
            get { return _TagExtStr; }
            private set { _TagExtStr = value; }
        }

        private string CIDName
        {
            get { return _CIDName; }
            set { _CIDName = value; }
        }

        private string CIDNum
        {
            get { return _CIDNum; }
            set { _CIDNum = value; }
        }
        public string FullCID
        {
            get
            {
                // Joins the name and number with no separator; C# concatenation treats null as
                // empty, so two null parts give "".
                String result = CIDName;
                result += CIDNum;
                return result;
            }
        }
        public string ExtensionStr
        {
            get
            {
                if (Extension.HasValue)
                {
                    return Extension.Value.ToString();
                }
                else
                {
                    // Without a parsed extension, the base node's BLFID string is shown instead.
                    return BLFID;
                }
            }
        }

        protected override void copy(StatusNode statusNode)
        {
            if (statusNode is UserStatusNode)
            {
                UserStatusNode usn = statusNode as UserStatusNode;
                // Any exception while copying is swallowed, and the base copy below still runs.
                try
                {
                    CallWaiting = usn.CallWaiting;
                    Extension = usn.Extension;
                    CIDName = usn.CIDName;
                    CIDNum = usn.CIDNum;
                    RemoteHold = usn.RemoteHold;
                    HasAllData = usn.HasAllData;
                }
                catch (Exception)
                {
                }
            }
            base.copy(statusNode);
        }

        private void setFeatureStatus(byte specialByte)
        {
            byte val = (byte)(specialByte & _Feature1);
            // The low nibble is kept only if it equals Offline, InUse or DND; any other value
            // becomes Unknown. Each high bit sets its own flag, so 0x30 sets CallWaiting (0x20)
            // and RemoteHold (0x10) and clears FeatureStatus2 and FeatureStatus3.
            if (val == (byte)BLFState.Offline || val == (byte)BLFState.InUse || val == (byte)BLFState.DND)
            {
                FeatureStatus1 = (BLFState)val;
            }
            else
            {
                FeatureStatus1 = BLFState.Unknown;
            }
            FeatureStatus2 = (specialByte & (byte)_Feature5) > 0;
            FeatureStatus3 = (specialByte & (byte)_Feature6) > 0;
            CallWaiting = (specialByte & (byte)_Feature7) > 0;
            RemoteHold = (specialByte & (byte)_Feature8) > 0;
        }

        /// <summary>
        /// Returns a tag object only for the string and raw-data tag IDs. Scalar tags are stored on
        /// this node and return null, and statusTimer, none and unlisted IDs are ignored.
        /// </summary>
        protected override BLFTag parseTag(byte id, byte[] tagData)
        {
            BLFTag ret = null;
            BLFStatusTagID statusId = (BLFStatusTagID)id;
            switch (statusId)
            {
                case BLFStatusTagID.extension:
                    // Big-endian 16-bit value, so {0x01, 0x2C} gives 300. Any other length leaves
                    // Extension as it was.
                    if (tagData.Length == 2)
                    {
                        Extension = (short)((tagData[0] << 8) | tagData[1]);
                    }
                    break;
                case BLFStatusTagID.state:
                    setFeatureStatus(toInt(tagData));
                    break;
                case BLFStatusTagID.fullName:
                case BLFStatusTagID.cidName:
                case BLFStatusTagID.userStatus:
                    ret = BLFTagMap.getTagFactory(statusId);

                    ret.setStringValue(binaryToString(tagData, 0, tagData.Length));
                    break;
                case BLFStatusTagID.statusTimer:
                    break;
                case BLFStatusTagID.agentState:
                    AgentStateByte = toInt(tagData);
                    break;
                case BLFStatusTagID.cidNum:
                    // The number is stored as its decimal text.
                    CIDNum = toInt(tagData).ToString();
                    break;
                case BLFStatusTagID.pltStatus:
                    PltStatusByte = toInt(tagData);
                    break;
                case BLFStatusTagID.agentQueues:
                case BLFStatusTagID.tagExtStr:
                case BLFStatusTagID.fqdn:
                        ret = BLFTagMap.getTagFactory(statusId);
                        ret.Data = tagData;
                    break;
                case BLFStatusTagID.none:
                    break;
            }

            return ret;
        }

        #region StatusNode methods

        public override bool update(StatusNode node)
        {
            bool updated = false;
            // With sync on, only changed fields are copied, and the result is true only if at
            // least one of them differed. If an exception occurs, fields copied before it stay
            // changed.
            if (Settings.UseBLFSync && node is UserStatusNode)
            {
                UserStatusNode usn = node as UserStatusNode;
                try
                {
                    if (FeatureStatus1 != usn.FeatureStatus1) { FeatureStatus1 = usn.FeatureStatus1; updated = true; }
                    if (FeatureStatus2 != usn.FeatureStatus2) { FeatureStatus2 = usn.FeatureStatus2; updated = true; }
                    if (FeatureStatus3 != usn.FeatureStatus3) { FeatureStatus3 = usn.FeatureStatus3; updated = true; }
                    if (CallWaiting != usn.CallWaiting) { CallWaiting = usn.CallWaiting; updated = true; }
                    if (RemoteHold != usn.RemoteHold) { RemoteHold = usn.RemoteHold; updated = true; }

                    if (Extension != usn.Extension) { Extension = usn.Extension; updated = true; }
                    if (CIDName != usn.CIDName) { CIDName = usn.CIDName; updated = true; }
                    if (CIDNum != usn.CIDNum) { CIDNum = usn.CIDNum; updated = true; }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Without sync, or for a node of another type, the base merge runs and a change is
                // always reported.
                base.update(node);
                updated = true;
            }
            return updated;
        }
        #endregion

    }

    public class StatusValue
    {
        private string _Value;
        private int _IntValue;
        private DateTime _StartTime = DateTime.MinValue;

        public StatusValue()
        {
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public int IntValue
        {
            get { return _IntValue; }
            set
            {
                _IntValue = value;
                // Setting the integer replaces Value with its decimal text, so whichever of
                // IntValue or StartTime was set last decides Value.
                this.Value = _IntValue.ToString();
            }
        }

        public DateTime StartTime
        {
            get { return _StartTime; }
            set
            {
                _StartTime = value;
                // The elapsed time against UtcNow is formatted once, when the setter runs, and is
                // not refreshed afterwards.
                this.Value = Misc.formatTimeSpan(DateTime.UtcNow.Subtract(value));
            }
        }

    }

    public class StatusValues : Dictionary<StatusEnum, StatusValue>
    {
        public StatusValues()
        {
            // Both queue keys exist from construction, so reading them through the indexer never
            // throws KeyNotFoundException.
            this[StatusEnum.queue0Num] = new StatusValue();
            this[StatusEnum.queue0Time] = new StatusValue();
        }
    }
}
