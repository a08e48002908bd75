namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// A command followed by another: once the phone answers this one, the phone sends NextCommand.
    /// </summary>
    public abstract class PCPNestedCommand : PCPCommand
    {
        private PCPCommand nextCommand;

        protected PCPNestedCommand(Command cmd, PCPCommand nextCmd = null) : base(cmd)
        {
            nextCommand = nextCmd;
            // the follow-up command can only go out once the answer to this one arrived
            if (nextCmd != null)
                ProcessEvents = true;
        }

        public PCPCommand NextCommand
        {
            get { return nextCommand; }
            set
            {
                nextCommand = value;
                if (value != null)
                    ProcessEvents = true;
            }
        }
    }

    /// <summary>
    /// A command on one call: it carries the call's id, and the phone answers with events of that call.
    /// </summary>
    public abstract class PCPCallCommand : PCPNestedCommand
    {
        private readonly Call call;

        protected PCPCallCommand(Command cmd, Call call, PCPCommand nextCmd = null) : base(cmd, nextCmd)
        {
            this.call = call;
            if (call != null && call.ID != null)
                UniqueID = call.ID;
        }

        protected PCPCallCommand(Command cmd, CallID callID, PCPCommand nextCmd = null) : base(cmd, nextCmd)
        {
            if (callID != null)
                UniqueID = callID;
        }

        /// <summary>
        /// The call the command acts on (null for none)
        /// </summary>
        public Call Call
        {
            get { return call; }
        }

        /// <summary>
        /// A call command names its call: the CallID tag (commands with more tags write their own)
        /// </summary>
        public override byte[] ToBytes()
        {
            return ID.HasValue ? ToBytes(new PCPTag(Tag.CallID, ID.Value)) : base.ToBytes();
        }
    }
}
