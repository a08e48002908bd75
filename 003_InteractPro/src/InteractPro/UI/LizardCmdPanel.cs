namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the third-party command panel.
    /// </summary>
    internal static class LizardCmdPanel
    {
        /// <summary>
        /// Long form of the text shown while no third-party rule waits for calls.
        /// </summary>
        internal const string WaitingTextExtended =
            "Third-party rules wait for calls to ring, be answered or end, and then run a program or open a web page " +
            "with the call's details. Add a rule below to choose the calls and the command.";
    }
}
