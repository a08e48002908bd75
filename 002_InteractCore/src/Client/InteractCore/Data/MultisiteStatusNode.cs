using System.Linq;
using Fensatix.Interact.Phone;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
    public class MultisiteStatusNode : StatusNode
    {
        public MultisiteStatusNode(BLFID id, uint multisiteId) : base(id)
        {
            MultisiteId = multisiteId;
        }

        public MultisiteStatusNode(byte[] data) :
            base(data.Skip(BLF_SERIAL_NUMBER_SIZE).ToArray())
        {
            MultisiteId = generateUint(data, MULTISITE_ID);
        }

        /// <summary>
        /// The status node of a switch extension that a multisite status packet reports, under the site's handset bitmap.
        /// </summary>
        public static MultisiteStatusNode CreateInstance(string extension, ushort handsetBitmap)
        {
            return new MultisiteStatusNode(new BLFID(extension), handsetBitmap);
        }

        /// <summary>
        /// Sets the node's state from the packet rather than from its tags.
        /// </summary>
        public void OverrideState(BLFState state)
        {
            State = state;
            DataInitialized = true;
        }

        protected MultisiteStatusNode(StatusNode node) : base(node)
        {
            MultisiteStatusNode mNode = node as MultisiteStatusNode;

            if (mNode == null)
            {
                return;
            }

            this.MultisiteId = mNode.MultisiteId;
        }
    }
}
