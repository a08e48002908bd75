/*
 * Defines two PCP commands, each carrying a single boolean tag: a phone reboot with a
 * wait-for-idle flag, and a switch for BLFs over PCP. Each passes its command code to the base
 * constructor, and isValidCommand accepts only that same code.
 */
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.Phone
{
    public class RebootPhonePcpCmd : PCPCommand
    {
        private readonly bool _waitForIdle;
        public RebootPhonePcpCmd(bool _waitForIdle) : base(Command.COMMAND_REBOOT_PHONE)
        {
            // The parameter shares the field's name, so "this." is required; without it the
            // parameter would be assigned to itself and the field would stay false.
            this._waitForIdle = _waitForIdle;
        }

        protected override bool isValidCommand(Command cmd)
        {
            return cmd == Command.COMMAND_REBOOT_PHONE;
        }

        public override byte[] ToBytes()
        {
            // The flag is sent as a tag. Passing false sends an explicit false value rather than
            // leaving the tag out.
            PCPTag[] tags = new PCPTag[]
            {
                new PCPTag(Tag.PCP_TAG_REBOOT_WAIT_FOR_IDLE) {Boolean = _waitForIdle},
            };

            return base.ToBytes(tags);
        }
    }

    public class EnableBlfOverPcpCmd : PCPCommand
    {
        private readonly bool _enable;
        public EnableBlfOverPcpCmd(bool enable) : base(Command.ENABLE_BLFS_OVER_PCP)
        {
            _enable = enable;
        }

        protected override bool isValidCommand(Command cmd)
        {
            return cmd == Command.ENABLE_BLFS_OVER_PCP;
        }

        public override byte[] ToBytes()
        {
            PCPTag[] tags = new PCPTag[]
            {
                new PCPTag(Tag.PCP_TAG_ENABLE_BLFS_FOR_PCP) {Boolean = _enable},
            };

            return base.ToBytes(tags);
        }
    }
}
