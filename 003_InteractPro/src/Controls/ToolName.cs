using System.ComponentModel;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The tools of the main window, by the name their preferences are saved under.
    /// </summary>
    public enum ToolName
    {
        [Description("ParkedCalls")]
        ParkedCalls,
        [Description("CallHistory")]
        CallHistory
    }
}
