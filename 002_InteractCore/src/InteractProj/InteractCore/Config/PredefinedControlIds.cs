namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Ids under which the options window remembers whether a settings section is expanded.
    /// </summary>
    public static class PredefinedControlIds
    {
        public const string ContactInformation = "ContactInformation";
    }
}
