namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// Something that can bring up the client's options screen for Sync (the click-to-dial
    /// facade is one); it adds no member of its own to what its users call.
    /// </summary>
    public interface OptionScreenLauncher
    {
    }
}
