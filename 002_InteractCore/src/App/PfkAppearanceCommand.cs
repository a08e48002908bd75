/*
 * Wraps an appearance as a pickup-call command that carries the appearance's PFK index.
 */
using Fensatix.Interact.Phone;

namespace App
{
  internal class PfkAppearanceCommand : PfkCommandBase
  {
    public PfkAppearanceCommand( Appearance appearance) : base( Command.PickupCall, appearance )
    {
      PfkIndex = appearance.PfkIndex;
    }
	protected override bool isValidCommand( Command cmd )
	{
	  return ( cmd == Command.PickupCall );
	}

  }
}
