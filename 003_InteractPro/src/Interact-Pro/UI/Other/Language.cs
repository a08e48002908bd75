using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace Fensatix.Interact
{
    /// <summary>
    /// Texts of the contact sources and accounts (in Language.resx).
    /// </summary>
    public static class Language
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from Language.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.Language", typeof(Language).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string ContactExtensionFormat => GetString("ContactExtensionFormat");
        public static string ContactNoNumber => GetString("ContactNoNumber");
        public static string ContactTitleFormat => GetString("ContactTitleFormat");
        public static string ContactsDatasourceCantAddOutlookBecause => GetString("ContactsDatasourceCantAddOutlookBecause");
        public static string ContactsDatasourceCantFindAccount => GetString("ContactsDatasourceCantFindAccount");
        public static string ContactsDatasourceManuallyAdd => GetString("ContactsDatasourceManuallyAdd");
        public static string EditDetailsDialog_share_from_other_device => GetString("EditDetailsDialog_share_from_other_device");
        public static string FromDevice => GetString("FromDevice");
        public static string ServerContactasourceFailedFindingImage => GetString("ServerContactasourceFailedFindingImage");
        public static string UserMenuOptionNumberAdded => GetString("UserMenuOptionNumberAdded");
        public static string anotherAccountType => GetString("anotherAccountType");
        public static string editContactDetails => GetString("editContactDetails");
        public static string localAccountType => GetString("localAccountType");
        public static string outlookAccountType => GetString("outlookAccountType");
        public static string sharedAccountType => GetString("sharedAccountType");
        public static string strError => GetString("strError");
        public static string strMenuBool_Edit => GetString("strMenuBool_Edit");

        /// <summary>The text of a message box, kept as "owner_message" in Language.resx</summary>
        public static string LocalizedStringMessageBox(string owner, MessageBoxEnums message)
        {
            return GetString(owner + "_" + message);
        }

        /// <summary>Shows a message box on the window's thread without waiting for the user to close it</summary>
        public static void BeginResolveMessageBox(Form window, string text)
        {
            if (window == null || !window.IsHandleCreated)
            {
                return;
            }
            window.BeginInvoke((MethodInvoker)(() => MessageBox.Show(window, text, window.Text, MessageBoxButtons.OK, MessageBoxIcon.Information)));
        }
    }

    /// <summary>
    /// The message boxes whose texts are in Language.resx.
    /// </summary>
    public enum MessageBoxEnums
    {
        AnswerQueue,
    }
}
