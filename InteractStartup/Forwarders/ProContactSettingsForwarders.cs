using System;
using System.Collections.Generic;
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
}
