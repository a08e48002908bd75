using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Fensatix.Interact.Phone;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Writes the contacts of an account to a vCard (3.0) file, one card per contact.
    /// </summary>
    public static class ExportVcardContacts
    {
        public static int ExportToFile(SourceAccountData account, string fileName)
        {
            int successfulExports = 0;
            using (StreamWriter streamWriter = new StreamWriter(fileName, false, new UTF8Encoding(false)))
            {
                foreach (var contact in account.Contacts)
                {
                    Trace.Instance.WriteLine("Exporting vCard for contact " + contact.FirstName + " " + contact.LastName);
                    streamWriter.Write(ConstructCard(contact));
                    successfulExports++;
                }
            }
            return successfulExports;
        }

        private static String ConstructCard(ContactData contact)
        {
            var card = new StringBuilder();
            string first = contact.FirstName ?? string.Empty;
            string last = contact.LastName ?? string.Empty;
            card.Append("BEGIN:VCARD\r\n");
            card.Append("VERSION:3.0\r\n");
            card.Append("N:" + Escape(last) + ";" + Escape(first) + ";;;\r\n");
            card.Append("FN:" + Escape((first + " " + last).Trim()) + "\r\n");
            AppendIfPresent(card, "NICKNAME", contact.Nickname);
            AppendIfPresent(card, "ORG", contact.Organization);
            foreach (var number in ((ReadonlyContactData)contact).PhoneNumbers)
            {
                string value = number.PhoneNumber ?? number.OriginalNumber;
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }
                card.Append((number.Type == PhoneNumberType.SipAddress ? "EMAIL:" : "TEL;TYPE=" + TelType(number.Type) + ":") + Escape(value) + "\r\n");
            }
            card.Append("END:VCARD\r\n");
            return card.ToString();
        }

        private static void AppendIfPresent(StringBuilder card, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                card.Append(name + ":" + Escape(value) + "\r\n");
            }
        }

        private static string TelType(PhoneNumberType phoneType)
        {
            switch (phoneType)
            {
                case PhoneNumberType.Work:
                case PhoneNumberType.Main: return "WORK";
                case PhoneNumberType.Home: return "HOME";
                case PhoneNumberType.Mobile: return "CELL";
                case PhoneNumberType.WorkMobile: return "WORK,CELL";
                default: return "VOICE";
            }
        }

        private static string Escape(string value)
        {
            return value.Replace("\\", "\\\\").Replace(",", "\\,").Replace(";", "\\;").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }
    }
}
