namespace Fensatix.Interact.Validation
{
    /// <summary>
    /// Names of the extensions listed in the compatibility matrix.
    /// </summary>
    public static class GUIDs
    {
        public const string Worxcall = "Fensatix WorxCall";
    }
}
