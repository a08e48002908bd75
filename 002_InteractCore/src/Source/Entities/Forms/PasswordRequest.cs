namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Rules of the password the server asks for when the user changes a PIN.
    /// </summary>
    public static class PasswordRequest
    {
        /// <summary>The fewest characters a password may have</summary>
        public const int MinPasswordLength = 4;
    }
}
