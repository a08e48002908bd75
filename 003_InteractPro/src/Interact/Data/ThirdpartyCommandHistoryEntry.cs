namespace Fensatix.Interact.Data
{
    public interface ThirdpartyCommandHistoryEntry
    {
        string Raw { get; }
        bool Failed { get; }

        string Actual { get; }
        string Display { get; }
        string FileLine { get; }    // Display formatted in a manner to write to a file.
        string Command { get; }     // The command (application and arguments) the entry is about.
    }
}
