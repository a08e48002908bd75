/*
 * Defines a command that accepts only the CPCP code and serializes by handing its stored raw tag
 * to the base PCPCommand framing.
 */
namespace App
{
    #region CPCP Commands
    class RawTagCommand : Fensatix.Interact.Phone.PCPCommand
    {
        private const uint RingTime = 0;
        private readonly byte[] rawData;
        private Fensatix.Interact.Phone.PCPTag rawTag = null;

        protected override bool isValidCommand(Fensatix.Interact.Phone.Command cmd) { return Fensatix.Interact.Phone.Command.CPCP == cmd; 
}

        public override byte[] ToBytes()
        {
            return base.ToBytes(rawTag);
        }
    }
    #endregion
}
