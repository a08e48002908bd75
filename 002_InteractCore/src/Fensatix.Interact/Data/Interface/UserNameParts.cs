namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Keys of a user's name in the user dictionaries the server sends.
    /// </summary>
    internal static class Attributes
    {
        public const string Id = "uid";
        public const string FirstName = "firstName";
        public const string MiddleName = "middleName";
        public const string LastName = "lastName";
    }

    /// <summary>
    /// Separators used when user names are put together.
    /// </summary>
    internal static class StringUtil
    {
        public const string Space = " ";
        public const string Comma = ", ";
    }
}
