using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Validation;

namespace Singletons
{
    // Static forwarders of the Pro contact settings: account lists, the contacts configuration element,
    // message forms and the CSV mapping form.

    /// <summary>list.SaveExpandedSectionState(sections)</summary>
    internal static class ComboBoxModel
    {
        public static void Call(AccountListControl list, Dictionary<string, bool> sections)
        {
            list.SaveExpandedSectionState(sections);
        }
    }

    /// <summary>list.RestoreExpandedSectionState(sections)</summary>
    internal static class InstanceHolder053
    {
        public static void Call(AccountListControl list, Dictionary<string, bool> sections)
        {
            list.RestoreExpandedSectionState(sections);
        }
    }

    /// <summary>ThemeSupport.ImportantText, the colour of section captions</summary>
    internal static class ContactLabelColorProvider
    {
        public static Color Invoke()
        {
            return ThemeSupport.ImportantText;
        }
    }

    /// <summary>ThemeSupport.TextBoxText</summary>
    internal static class SelfHolder099
    {
        public static Color Invoke()
        {
            return ThemeSupport.TextBoxText;
        }
    }

    /// <summary>ThemeSupport.TextBoxBackground</summary>
    internal static class InstanceHolder0602
    {
        public static Color Invoke()
        {
            return ThemeSupport.TextBoxBackground;
        }
    }

    /// <summary>settings.ConfigElement, whose getter is not public</summary>
    internal static class ConfigurationElementAccessor
    {
        private static readonly System.Reflection.PropertyInfo property = typeof(ProContactSettings).GetProperty("ConfigElement",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.DeclaredOnly);

        public static ContactsConfigElement Invoke(ProContactSettings settings)
        {
            return (ContactsConfigElement)property.GetValue(settings, null);
        }
    }

    /// <summary>element.OutlookSyncDelaySeconds</summary>
    internal static class InstanceHolder512
    {
        public static decimal Call(ContactsConfigElement element)
        {
            return element.OutlookSyncDelaySeconds;
        }
    }

    /// <summary>element.OutlookSyncDelaySeconds = seconds</summary>
    internal static class InstanceHolder0364
    {
        public static void Call(ContactsConfigElement element, int seconds)
        {
            element.OutlookSyncDelaySeconds = seconds;
        }
    }

    /// <summary>provider.UpdateSourceAccountOptions(options)</summary>
    internal static class StaticHolder129
    {
        public static void Call(ContactSourceAccountProvider provider, IDictionary<int, SourceAccountParameters> options)
        {
            provider.UpdateSourceAccountOptions(options);
        }
    }

    /// <summary>ContactActivityTracker.GetMessageForState(state)</summary>
    internal static class StaticHolder0432
    {
        public static string Invoke(ContactActivityTracker.ActivityState state)
        {
            return ContactActivityTracker.GetMessageForState(state);
        }
    }

    /// <summary>new MessageForm()</summary>
    internal static class StaticHolder098
    {
        public static MessageForm Invoke()
        {
            return new MessageForm();
        }
    }

    /// <summary>form.ShowDialog(displayType, status, owner)</summary>
    internal static class Kayak
    {
        public static void Call(MessageForm form, MessageForm.DisplayType displayType, StatusState status, Form owner)
        {
            form.ShowDialog(displayType, status, owner);
        }
    }

    /// <summary>new StatusState(state, code)</summary>
    internal static class StatusStateFactory
    {
        public static StatusState Invoke(State state, ErrorCode code)
        {
            return new StatusState(state, code);
        }
    }

    /// <summary>new StateDetails()</summary>
    internal static class SingletonHolder0133
    {
        public static StateDetails Invoke()
        {
            return new StateDetails();
        }
    }

    /// <summary>details.Data = count</summary>
    internal static class Vessel2
    {
        public static void Call(StateDetails details, int count)
        {
            details.Data = count;
        }
    }

    /// <summary>new StatusState(state, details)</summary>
    internal static class Sentinel1003
    {
        public static StatusState Invoke(State state, StateDetails details)
        {
            return new StatusState(state, details);
        }
    }

    /// <summary>new CsvMappingForm()</summary>
    internal static class Marker128
    {
        public static CsvMappingForm Invoke()
        {
            return new CsvMappingForm();
        }
    }

    /// <summary>form.ColumnHeadings = headings</summary>
    internal static class SingletonHolder085
    {
        public static void Call(CsvMappingForm form, List<string> headings)
        {
            form.ColumnHeadings = headings;
        }
    }

    /// <summary>form.PromptUser(owner)</summary>
    internal static class InstanceHolder086
    {
        public static DialogResult Call(CsvMappingForm form, Form owner)
        {
            return form.PromptUser(owner);
        }
    }

    /// <summary>form.Mapping</summary>
    internal static class InstanceHolder1309
    {
        public static Dictionary<int, ContactFileFieldType> Call(CsvMappingForm form)
        {
            return form.Mapping;
        }
    }

    /// <summary>form.HasHeader</summary>
    internal static class InstanceHolder0365
    {
        public static bool Call(CsvMappingForm form)
        {
            return form.HasHeader;
        }
    }

    /// <summary>list.UpdateAccounts(accounts)</summary>
    internal static class Sentinel94
    {
        public static void Call(AccountListControl list, List<ReadonlySourceAccountData> accounts)
        {
            list.UpdateAccounts(accounts);
        }
    }

    /// <summary>provider.SourceAccounts</summary>
    internal static class StaticHolder0062
    {
        public static IEnumerable<ReadonlySourceAccountData> Call(ContactSourceAccountProvider provider)
        {
            return provider.SourceAccounts;
        }
    }

    /// <summary>provider.ActivityTracker</summary>
    internal static class InstanceHolder1037
    {
        public static ContactActivityTracker Call(ContactSourceAccountProvider provider)
        {
            return provider.ActivityTracker;
        }
    }

    /// <summary>tracker.State</summary>
    internal static class InstanceHolder1025
    {
        public static ContactActivityTracker.ActivityState Call(ContactActivityTracker tracker)
        {
            return tracker.State;
        }
    }

    /// <summary>settings.UseContacts2</summary>
    internal static class ContactsEnabledCheck
    {
        public static bool Invoke(ProContactSettings settings)
        {
            return (bool)NonPublicMember.Get(typeof(ProContactSettings), settings, "UseContacts2");
        }
    }

    /// <summary>settings.SetControlsFromConfigurationElement()</summary>
    internal static class Marker034
    {
        public static void Call(ContactSettings settings)
        {
            NonPublicMember.Call(typeof(ContactSettings), settings, "SetControlsFromConfigurationElement");
        }
    }

    /// <summary>account.Id</summary>
    internal static class InstanceHolder0786
    {
        public static int Call(ReadonlySourceAccountData account)
        {
            return account.Id;
        }

        public static int Invoke(ReadonlySourceAccountData account)
        {
            return account.Id;
        }
    }

    /// <summary>account.VisibleLocally</summary>
    internal static class Marker132
    {
        public static bool Call(ReadonlySourceAccountData account)
        {
            return account.VisibleLocally;
        }
    }

    /// <summary>account.ImagesShared</summary>
    internal static class SingletonHolder0545
    {
        public static bool Call(ReadonlySourceAccountData account)
        {
            return account.ImagesShared;
        }
    }

    /// <summary>form.SharedGlobally = value</summary>
    internal static class PrimarySourceSetter
    {
        public static void Call(AccountSettingsForm form, bool value)
        {
            form.SharedGlobally = value;
        }
    }

    /// <summary>form.VisibleLocally = value</summary>
    internal static class SecondarySourceSetter
    {
        public static void Call(AccountSettingsForm form, bool value)
        {
            form.VisibleLocally = value;
        }
    }

    /// <summary>form.NotShared = value</summary>
    internal static class Mosaic
    {
        public static void Call(AccountSettingsForm form, bool value)
        {
            form.NotShared = value;
        }
    }

    /// <summary>form.DisplayImages = value</summary>
    internal static class Sentinel0122
    {
        public static void Call(AccountSettingsForm form, bool value)
        {
            form.DisplayImages = value;
        }
    }

    /// <summary>new ProContactSettings.DelegateCache()</summary>
    internal static class InstanceHolder99
    {
        public static ProContactSettings.DelegateCache Invoke()
        {
            return new ProContactSettings.DelegateCache();
        }
    }

    /// <summary>account.UseAsContactSource</summary>
    internal static class InstanceHolder1308
    {
        public static bool Call(ReadonlySourceAccountData account)
        {
            return account.UseAsContactSource;
        }
    }

    /// <summary>new SourceAccountParameters(account)</summary>
    internal static class Marker117
    {
        public static SourceAccountParameters Invoke(ReadonlySourceAccountData account)
        {
            return new SourceAccountParameters(account);
        }
    }

    /// <summary>parameters.SharingDecisionMade = value</summary>
    internal static class SingletonHolder0122
    {
        public static void Call(SourceAccountParameters parameters, bool value)
        {
            parameters.SharingDecisionMade = value;
        }
    }

    /// <summary>parameters.SharedGlobally = value</summary>
    internal static class SingletonHolder0744
    {
        public static void Call(SourceAccountParameters parameters, bool value)
        {
            parameters.SharedGlobally = value;
        }
    }

    /// <summary>parameters.VisibleLocally = value</summary>
    internal static class ParameterFlagSetter
    {
        public static void Call(SourceAccountParameters parameters, bool value)
        {
            parameters.VisibleLocally = value;
        }
    }

    /// <summary>parameters.ImagesShared = value</summary>
    internal static class StaticHolder0142
    {
        public static void Call(SourceAccountParameters parameters, bool value)
        {
            parameters.ImagesShared = value;
        }
    }

    /// <summary>settings.ImporterExporter, whose getter is not public</summary>
    internal static class SingletonHolder1123
    {
        public static ContactImporterExporter Invoke(ProContactSettings settings)
        {
            return (ContactImporterExporter)NonPublicMember.Get(typeof(ProContactSettings), settings, "ImporterExporter");
        }
    }

    /// <summary>importer.ImportContactsFromVcardFile(fileName)</summary>
    internal static class Marker103
    {
        public static int Call(ContactImporterExporter importer, string fileName)
        {
            return importer.ImportContactsFromVcardFile(fileName);
        }
    }

    /// <summary>exporter.ExportContactsToCsvFile(fileName)</summary>
    internal static class StaticHolder140
    {
        public static int Call(ContactImporterExporter exporter, string fileName)
        {
            return exporter.ExportContactsToCsvFile(fileName);
        }
    }

    /// <summary>exporter.ExportContactsToVcardFile(fileName)</summary>
    internal static class InstanceHolder0205
    {
        public static int Call(ContactImporterExporter exporter, string fileName)
        {
            return exporter.ExportContactsToVcardFile(fileName);
        }
    }

    /// <summary>importer.ImportContactsFromCsvFile(fileName, mapping, hasHeader)</summary>
    internal static class SingletonHolder0873
    {
        public static int Call(ContactImporterExporter importer, string fileName, IReadOnlyDictionary<string, ContactFileFieldType> mapping, bool hasHeader)
        {
            return importer.ImportContactsFromCsvFile(fileName, mapping, hasHeader);
        }
    }

    /// <summary>settings.SourceAccountProvider, whose getter is not public</summary>
    internal static class SingletonHolder0604
    {
        public static ContactSourceAccountProvider Invoke(ProContactSettings settings)
        {
            return (ContactSourceAccountProvider)NonPublicMember.Get(typeof(ProContactSettings), settings, "SourceAccountProvider");
        }
    }

    /// <summary>provider.RefreshContacts()</summary>
    internal static class QuahogMarker
    {
        public static void Call(ContactSourceAccountProvider provider)
        {
            provider.RefreshContacts();
        }
    }
}
