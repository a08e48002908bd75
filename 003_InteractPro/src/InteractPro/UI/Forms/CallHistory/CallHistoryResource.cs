using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI.Framework.CallHistory
{
    /// <summary>
    /// Texts of the call history details form (in CallHistoryResource.resx).
    /// </summary>
    public static class CallHistoryResource
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from CallHistoryResource.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.Framework.CallHistory.CallHistoryResource", typeof(CallHistoryResource).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string AddContact => GetString("AddContact");
        public static string CallDetails => GetString("CallDetails");
        public static string CallOriginationHeading => GetString("CallOriginationHeading");
        public static string CallTotalDuration => GetString("CallTotalDuration");
        public static string CallTrunk => GetString("CallTrunk");
        public static string CallTrunkCallTime => GetString("CallTrunkCallTime");
        public static string CallTrunkDuration => GetString("CallTrunkDuration");
        public static string CannotShowString => GetString("CannotShowString");
        public static string Close => GetString("Close");
        public static string DeleteEntry => GetString("DeleteEntry");
        public static string Disposition => GetString("Disposition");
        public static string EndingCondition => GetString("EndingCondition");
        public static string HandledBy => GetString("HandledBy");
        public static string Line => GetString("Line");
        public static string NumberDisplayed => GetString("NumberDisplayed");
        public static string Reason => GetString("Reason");
        public static string TransferHeading => GetString("TransferHeading");
    }
}
