using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Threading;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Singletons
{
    // Static forwarders of the Pro contact settings: the captions of its account lists, the CSV mapping
    // and the background step of an import.

    /// <summary>list.SectionName = name</summary>
    internal static class SingletonHolder1044
    {
        public static void Call(AccountListControl list, string name)
        {
            list.SectionName = name;
        }
    }

    /// <summary>UIStrings.Config_ContactsAccountsOnThisDeviceTitle, the caption of the accounts kept on this PC</summary>
    internal static class InstanceHolder0657
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsAccountsOnThisDeviceTitle;
        }
    }

    /// <summary>UIStrings.Config_ContactsAccountsOnOtherDevicesTitle, the caption of the accounts shared from other devices</summary>
    internal static class Sentinel088
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsAccountsOnOtherDevicesTitle;
        }
    }

    /// <summary>ThreadPoolWrapper.DoAction(action)</summary>
    internal static class InstanceHolder0745
    {
        public static void Invoke(Action action)
        {
            ThreadPoolWrapper.DoAction(action);
        }
    }

    /// <summary>ImportCsvContacts.ReadColumnHeadingsFromFile(fileName)</summary>
    internal static class Sentinel114
    {
        public static List<string> Invoke(string fileName)
        {
            return ImportCsvContacts.ReadColumnHeadingsFromFile(fileName);
        }
    }

    /// <summary>ImportCsvContacts.GetDefaultFieldMapping(headings)</summary>
    internal static class Sentinel101
    {
        public static Dictionary<int, ContactFileFieldType> Invoke(List<string> headings)
        {
            return ImportCsvContacts.GetDefaultFieldMapping(headings);
        }
    }

    /// <summary>form.Mapping = mapping</summary>
    internal static class InstanceHolder0084
    {
        public static void Call(CsvMappingForm form, Dictionary<int, ContactFileFieldType> mapping)
        {
            form.Mapping = mapping;
        }
    }

    /// <summary>UIStrings.Config_Seconds, the unit beside the Outlook sync delay</summary>
    internal static class RepeatCaption
    {
        public static string Invoke()
        {
            return UIStrings.Config_Seconds;
        }
    }

    /// <summary>base.Dispose(disposing) of the settings panel: the ConfigurationPanel's own Dispose, called without
    /// the virtual dispatch that would come back to the panel's override</summary>
    internal static class ControlDisposer
    {
        private static readonly Action<ConfigurationPanel, bool> baseDispose = CreateBaseDispose();

        private static Action<ConfigurationPanel, bool> CreateBaseDispose()
        {
            MethodInfo dispose = typeof(ConfigurationPanel).GetMethod("Dispose",
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
            var method = new DynamicMethod("ConfigurationPanelDispose", null,
                new[] { typeof(ConfigurationPanel), typeof(bool) }, typeof(ConfigurationPanel), true);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Call, dispose);
            il.Emit(OpCodes.Ret);
            return (Action<ConfigurationPanel, bool>)method.CreateDelegate(typeof(Action<ConfigurationPanel, bool>));
        }

        public static void Dispose(ConfigurationPanel panel, bool disposing)
        {
            baseDispose(panel, disposing);
        }
    }

    /// <summary>The Outlook contacts account that the Pro client reads from this PC's Outlook</summary>
    internal static class ExportUtilities
    {
        internal static class ProOutlookContactsGroupProvider
        {
            public static bool IsProOutlookContactsSourceAccount(ReadonlySourceAccountData account)
            {
                // the contacts manager lists a folder of this PC's Outlook under the folder's name
                return account is OutlookSourceAccountData ||
                    System.Linq.Enumerable.Any(OutlookContactDatasourceImpl.Instance.OutlookSourceAccounts, a => a.SourceName == account.SourceName);
            }
        }
    }
}
