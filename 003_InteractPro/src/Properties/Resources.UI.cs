
namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The main program's resources, as the user interface names them.
    /// </summary>
    public class Resources : Fensatix.Interact.Properties.Resources
    {
    }
}
