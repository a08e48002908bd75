using System.Windows.Forms;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// If a subclass can provide a method to interact with this interface, then Interact is able
    /// to invoke the secondary-dialing prompts in response to a captured dialing sequence
    /// </summary>
    public interface InteractiveDialingInterface
    {
        DialogResult PromptForDialNextNumberSequence(string sequence);
    }
}
