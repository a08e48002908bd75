using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the queue status bar (in StatusBarResources.resx).
    /// </summary>
    public static partial class StatusBarResources
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from StatusBarResources.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.StatusBarResources", typeof(StatusBarResources).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string OpenQueueChat => GetString("OpenQueueChat");
        public static string Options => GetString("Options");
        public static string PopoutMyQueue => GetString("PopoutMyQueue");
        public static string Queues => GetString("Queues");
        public static string StatusBar => GetString("StatusBar");
        public static string ToolTip_Title => GetString("ToolTip_Title");
        public static string TransferToAgent => GetString("TransferToAgent");
        public static string TransferToNone => GetString("TransferToNone");
        public static string ViewCallQueue => GetString("ViewCallQueue");
        public static string QueueLogin => GetString("QueueLogin");
        public static string QueueLogout => GetString("QueueLogout");
        public static string AcdLogin => GetString("AcdLogin");
        public static string AcdLogout => GetString("AcdLogout");
        public static string DoNotDisturb => GetString("DoNotDisturb");
        public static string Mute => GetString("Mute");
        public static string Available => GetString("Available");

        /// <summary>A queue button's text: the queue's name</summary>
        public static string QueueButtonTextFormat2_0(string queueName)
        {
            return string.Format(GetString("QueueButtonTextFormat2_0"), queueName);
        }
    }
}
