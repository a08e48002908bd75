/*
 * Builds the PF index PCP command. The index given at construction is serialized by the base
 * ToBytes as a single unsigned tag, and only COMMAND_PF_INDEX counts as valid.
 */
using Fensatix.Interact.Phone;

namespace App
{
    internal class PfIndexPcpCmd : PCPCommand
    {
        private int _pfIndex;

        public PfIndexPcpCmd(int pfIndex) : base(Command.COMMAND_PF_INDEX)
        {
            PfIndex = pfIndex;
        }

        public int PfIndex
        {
            get { return _pfIndex; }
            private set { _pfIndex = value; }
        }

        protected override bool isValidCommand(Command cmd)
        {
            return cmd == Command.COMMAND_PF_INDEX;
        }

        public override byte[] ToBytes()
        {
            // The index is cast to uint without a range check, so a negative index wraps: -1 is
            // sent as 4294967295.
            PCPTag[] tags = new PCPTag[]
            {
                new PCPTag(Tag.PCP_TAG_PF_INDEX) {UInt = (uint)PfIndex},
            };

            return base.ToBytes(tags);
        }
    }
}
