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
