namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Rules of the ACD agent PIN.
    /// </summary>
    public static class MainActivity
    {
        /// <summary>The length a PIN must reach before it is accepted</summary>
        public const int MAX_PIN_LENGTH = 4;
    }
}
