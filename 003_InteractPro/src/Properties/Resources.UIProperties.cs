
namespace Fensatix.Interact.UI.Properties
{
    /// <summary>
    /// The main program's resources, as the user interface's Properties names them.
    /// </summary>
    public class Resources : Fensatix.Interact.Properties.Resources
    {
    }
}
