/*
 * Builds a phone command that carries a call ID. Serialization either reuses the bare base
 * encoding or adds a single ID tag, depending on whether ID equals a value from the constant
 * table.
 */
using Fensatix.Interact.Phone;

namespace App
{
    internal class CallIdCommand2 : PCPCommand
    {
        public CallIdCommand2(uint id) : this() {
            ID = id;
        }

        public CallIdCommand2() : base((Command)ConstantTable.GetInt(40248)) {
            ID = (uint)ConstantTable.GetInt(40252);
        }

        protected override bool isValidCommand(Command cmd) {
            return (int)cmd == ConstantTable.GetInt(40236);
        }

        public override byte[] ToBytes() {
            byte[] data = null;
            // When ID matches this table value, no tag is written and the base encoding is
            // returned unchanged.
            if (ID == (uint)ConstantTable.GetInt(40240)) {
                data = base.ToBytes();
            } else {
                PCPTag idTag = new PCPTag((Tag)ConstantTable.GetInt(40244), ID.Value);
                data = ToBytes(idTag);
            }
            return data;
        }
    }
}
