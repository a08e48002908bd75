namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Which calls of the current calls bar the "retrieve" shortcut acts on: none, any
    /// call of the phone system (Fensatix), or only the user's own calls.
    /// </summary>
    public enum FocusRetrieveDepth
    {
        None,
        Fensatix,
        User
    }
}
