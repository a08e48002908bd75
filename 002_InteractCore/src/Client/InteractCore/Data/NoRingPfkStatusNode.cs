using Fensatix.Interact.Phone;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Class for the ignore node of a BLF request
    /// </summary>
    public class NoRingPfkStatusNode : StatusNode
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">id</param>
        public NoRingPfkStatusNode(BLFID id) : base(id)
        {
            DataInitialized = false;
        }

        public NoRingPfkStatusNode(StatusNode node) : base(node)
        {
        }

        public NoRingPfkStatusNode(NoRingPfkStatusNode node) : base(node)
        {
        }

        #endregion // end of Constructor

        #region Properties
        /// <summary>
        /// Caller ID number
        /// </summary>
        public string CidNum { get; private set; }

        /// <summary>
        /// Caller ID name
        /// </summary>
        public string CidName { get; private set; }

        #endregion

        #region Public Instance Methods

        /// <summary>
        /// Updates specific portions
        /// </summary>
        /// <param name="node">node</param>
        public override bool update(StatusNode node)
        {
            bool bRet = base.update(node);

            if (DataInitialized)
            {
                // Only if we've been initializingd
                if (node is NoRingPfkStatusNode)
                {
                    // Compare and udpate CID num if different
                    string cidNum = ((NoRingPfkStatusNode)node).CidNum;

                    if (CidNum != cidNum)
                    {
                        CidNum = cidNum;
                        bRet = true;
                    }

                    // Compare and udpate CID name if different
                    string cidName = ((NoRingPfkStatusNode)node).CidName;

                    if (CidName != cidName)
                    {
                        CidName = cidName;
                        bRet = true;
                    }
                }
            }

            return bRet;
        }

        #endregion Public Instance Methods

        #region Protected Instance Methods

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="node">StatusNode</param>
        protected override void copy(StatusNode node)
        {
            if (node is NoRingPfkStatusNode)
            {
                this.CidNum = ((NoRingPfkStatusNode)node).CidNum;
                this.CidName = ((NoRingPfkStatusNode)node).CidName;
            }

            base.copy(node);
        }

        /// <summary>
        /// Reference the parent parseTag() method for definition
        /// Added parsing option
        /// </summary>
        /// <param name="id">The ID number.</param>
        /// <param name="tagData">The tag data.</param>
        /// <returns></returns>
        protected override BLFTag parseTag(byte id, byte[] tagData)
        {
            BLFTag blfTag = null;
            BLFStatusTagID tagID = (BLFStatusTagID)id;

            if (tagID == BLFStatusTagID.StationCidNum)
            {
                CidNum = generateString(tagData);
            }
            else if (tagID == BLFStatusTagID.StationCidName)
            {
                CidName = generateString(tagData);
            }

            return blfTag;
        }

        #endregion // Protected Instance Methods
    }
}
