using System.IO;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Utility;

namespace Singletons
{
    // Static forwarders of the contact edit form and the CSV mapping form (kept apart from the contact settings
    // forwarders, which wait on the contacts manager).

    /// <summary>The texts of the CSV mapping form</summary>
    internal static class T
    {
        public static string csv_mapping_form_caption => UIStrings.Contact_CsvSelectTitle;

        public static string csv_mapping_form_heading_label_text => UIStrings.Contact_CsvSelectPrompt;

        public static string csv_mapping_form_has_header_row => UIStrings.Contact_CsvFirstRowHeaders;

        public static string okay => UIStrings.OK;

        public static string cancel => UIStrings.Cancel;
    }

    /// <summary>number.RemoveRegionCode(): the number without its international prefix</summary>
    internal static class PhoneNumberText
    {
        public static string RemoveRegionCode(this string number)
        {
            return PhoneNumberUtils.PossiblyRemoveInternationalPrefix(number ?? string.Empty);
        }
    }

    /// <summary>Setting.Instance.ByPathWatermark(separator, form): the name typed into the contact form, shown over its photo</summary>
    internal sealed class Setting
    {
        public static readonly Setting Instance = new Setting();

        public string ByPathWatermark(string separator, ContactEditForm form)
        {
            return form.EnteredName(separator);
        }
    }

    /// <summary>Argument.Instance.LoadSetting(): the separator between the parts of a contact's name</summary>
    internal sealed class Argument
    {
        public static readonly Argument Instance = new Argument();

        public string LoadSetting()
        {
            return " ";
        }
    }

    /// <summary>Propulsive.Instance.BitmapFromFile(fileName): ContactUtils.GetResizedImageBytesFromFile(fileName)</summary>
    internal sealed class Propulsive
    {
        public static readonly Propulsive Instance = new Propulsive();

        public byte[] BitmapFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return new byte[0];
            }
            return ContactUtils.GetResizedImageBytesFromFile(fileName);
        }
    }
}
