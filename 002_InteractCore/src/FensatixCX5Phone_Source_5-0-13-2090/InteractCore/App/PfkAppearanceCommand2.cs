/*
 * Builds a command for one Appearance and copies that Appearance's PfkIndex. An event counts as
 * its match when HandleCallStateEvent accepts it for a single call state taken from the constant
 * table.
 */
using Fensatix.Interact.Phone;

namespace App
{
    internal class PfkAppearanceCommand2 : PfkCommandBase
    {
        public PfkAppearanceCommand2(Appearance appearance) : base((Command)ConstantTable.GetInt(40192), appearance)
        {
            PfkIndex = appearance.PfkIndex;
        }

        protected override bool isValidCommand(Command cmd) {
            return (int)cmd == ConstantTable.GetInt(40184);
        }

        internal override bool MatchesEvent(PCPEvent pcpEvent) {
            return HandleCallStateEvent(pcpEvent, (CallState.State)ConstantTable.GetInt(40188));
        }
    }
}
