namespace Softphone
{
    using System.Globalization;
    using System.Resources;

    /// <summary>Localized messages shown to the user, read from Messages.resx.</summary>
    internal static class Messages
    {
        static ResourceManager resourceManager;

        /// <summary>Gets the resource manager of this class's messages.</summary>
        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("Softphone.Messages", typeof(Messages).Assembly));

        /// <summary>Gets or sets the culture the messages are read for.</summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>Gets the message shown when Interact is not running.</summary>
        internal static string InteractNotRunning => ResourceManager.GetString("InteractNotRunning", Culture);
    }
}
