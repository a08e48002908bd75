/*
 * Exports an account's contacts to a CSV file. ExportToFile overwrites the file, writes a
 * localized header line, then writes one row per contact built by ConstructString, logging each
 * contact first. Every row has sixteen fields in a fixed order. Each field is quoted, and embedded
 * quotes are doubled. The returned value counts the rows written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fensatix.Interact.UI.Framework;
using Fensatix.Utility;
using System.Text;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI;

namespace Fensatix.Interact.Data.Contacts
{
    public static class ExportCsvContacts
    {
        public static int ExportToFile(SourceAccountData account, string fileName)
        {
            // Incremented only after a row is written. If a write throws, the exception propagates
            // and no count is returned.
            int successfulExports = 0;
            // Passing false for append truncates any existing file. Encoding.UTF8 also writes a
            // byte-order mark at the start.
            using (StreamWriter streamWriter = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                streamWriter.WriteLine(Localization.Strings.CSV_export_header);
                foreach (var contact in account.Contacts)
                {
                    // The null-conditional yields null for a contact with no numbers, and string
                    // concatenation renders that as empty text.
                    Trace.Instance.Log(Localization.Strings.CSV_exporting_contact + contact.FirstName + Localization.Strings.CSV_exporting_remote + contact.EmailAddress + "':" + contact.GetNumbers().FirstOrDefault()?.Number);
                    streamWriter.WriteLine(ConstructString(contact));
                    successfulExports++;
                }

            }
            return successfulExports;
        }

        /// <summary>
        /// The field order here must match the localized CSV header written first.
        /// </summary>
        private static String ConstructString(ContactData contact)
        {
            List<string> newEntry = new List<string>();
            newEntry.Add((contact.FirstName ?? string.Empty));
            newEntry.Add(contact.LastName ?? string.Empty);
            newEntry.Add(contact.EmailAddress ?? string.Empty);
            // The ATM number comes from PhoneNumbers as the raw PhoneNumber, unlike the later
            // columns, which use FormattedNumber from GetNumbers.
            newEntry.Add(contact.PhoneNumbers.FirstOrDefault(n => n.Type == PhoneNumberType.ATM)?.PhoneNumber ?? string.Empty);
            newEntry.Add(contact.Title ?? string.Empty);
            newEntry.Add(contact.Company ?? string.Empty);
            newEntry.Add(contact.Department ?? string.Empty);
            newEntry.Add(contact.Favorite.ToString());
            newEntry.Add(GetTypedNumber(contact, PhoneNumberType.Office));
            newEntry.Add(GetTypedNumber(contact, PhoneNumberType.Home));
            newEntry.Add(GetTypedNumber(contact, PhoneNumberType.Mobile));
            newEntry.Add(GetTypedNumber(contact, PhoneNumberType.Fax));
            newEntry.Add(GetTypedNumber(contact, PhoneNumberType.Pager));
            newEntry.Add(GetTypedNumber(contact, PhoneNumberType.Assistant));
            newEntry.Add(GetTypedNumber(contact, PhoneNumberType.Other));
            newEntry.Add(GetFirstNumber(contact));
            // Every value is quoted, so embedded commas or line breaks stay inside one field. For
            // example, Ann "AJ" becomes "Ann ""AJ""".
            return String.Join(",", newEntry.Select(value => "\"" + value.Replace("\"", "\"\"") + "\""));
        }

        private static String GetTypedNumber(ContactData contact, PhoneNumberType phoneType)
        {
            // Only the first number of the requested type is exported, and any further numbers of
            // that type are dropped.
            var number = contact.GetNumbers().FirstOrDefault(phoneNumber => phoneNumber.Type == phoneType);
            return (number == null ? null : number.FormattedNumber) ?? string.Empty;
        }

        private static String GetFirstNumber(ContactData contact)
        {
            // The last column uses DefaultNumber and becomes empty when there is none.
            var firstNumber = contact.DefaultNumber;
            return (firstNumber == null ? null : firstNumber.FormattedNumber) ?? string.Empty;
        }
    }
}
