/*
 * Reads a comma-separated contact file and turns each row into a contact created on a source
 * account. Both public entry points open the file with an encoding chosen from its leading bytes
 * and take headings from its first line; callers can build a position-to-field map from those
 * headings with GetDefaultFieldMapping. On import, a caller-supplied map from heading text to
 * field type is converted to column positions. Each data row is split into values, mapped onto
 * ContactParameters field by field, and passed to CreateContact. Rows with too many values or
 * failing IsValid are traced and skipped, and the return value counts the contacts created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
    public static class ImportCsvContacts
    {
        /// <summary>
        /// Keys are upper-cased heading text with no spaces, looked up after FixColumnHeading; any
        /// heading not listed here maps to Unused.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, ContactFileFieldType> FieldMapping = new Dictionary<string, ContactFileFieldType>
        {
            {"FIRSTNAME", ContactFileFieldType.FirstName},
            {"MIDDLENAME", ContactFileFieldType.MiddleName},
            {"LASTNAME", ContactFileFieldType.LastName},
            {"TITLE", ContactFileFieldType.Title},
            {"SUFFIX", ContactFileFieldType.Suffix},
            {"ORGANIZATION", ContactFileFieldType.Organization},
            {"NICKNAME", ContactFileFieldType.Nickname},
            {"FAVORITE", ContactFileFieldType.Favorite},
            {"MOBILENUMBER", ContactFileFieldType.MobileNumber},
            {"MAINNUMBER", ContactFileFieldType.MainNumber},
            {"HOMENUMBER", ContactFileFieldType.HomeNumber},
            {"WORKNUMBER", ContactFileFieldType.WorkNumber},
            {"WORKMOBILENUMBER", ContactFileFieldType.WorkMobileNumber},
            {"PINNUMBER", ContactFileFieldType.PinNumber},
            {"OTHERNUMBER", ContactFileFieldType.OtherNumber},
            {"DEFAULTNUMBER", ContactFileFieldType.DefaultNumber},
            {"EMAIL", ContactFileFieldType.Email},
        };

        /// <summary>
        /// Opens the file, reads only its first line and returns it split into heading values, so
        /// an empty file yields a single empty heading.
        /// </summary>
        public static List<string> ReadColumnHeadingsFromFile(string fileName)
        {
            using (var reader = new StreamReader(fileName, DetectEncoding(fileName)))
            {
                return ReadColumnHeadingsFromStream(reader);
            }
        }

        /// <summary>
        /// Picks the encoding from byte-order marks, checked in this order: UTF-8 (EF BB BF),
        /// UTF-16 little-endian (FF FE), UTF-16 big-endian (FE FF), then a four-byte pattern for
        /// UTF32. In a file shorter than eight bytes the unread array slots stay zero. With no
        /// matching marker, ISO-8859-1 is used, which assigns a character to every byte value.
        /// </summary>
        private static Encoding DetectEncoding(string filename)
        {
            var unicodeBytes = new byte[8];
            using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                var count = stream.Read(unicodeBytes, 0, unicodeBytes.Length);
            }

            if (unicodeBytes[0] == 0xef && unicodeBytes[1] == 0xbb && unicodeBytes[2] == 0xbf)
            {
                return Encoding.UTF8;
            }

            if (unicodeBytes[0] == 0xff && unicodeBytes[1] == 0xfe)
            {
                return Encoding.Unicode;
            }

            if (unicodeBytes[0] == 0xfe && unicodeBytes[1] == 0xff)
            {
                return Encoding.BigEndianUnicode;
            }

            if (unicodeBytes[0] == 0 && unicodeBytes[1] == 0 && unicodeBytes[2] == 0xfe && unicodeBytes[3] == 0xff)
            {
                return Encoding.UTF32;
            }

            var currentEncoding = Encoding.GetEncoding("iso-8859-1");
            return currentEncoding;
        }

        private static List<string> ReadColumnHeadingsFromStream(TextReader reader)
        {
            return ConvertStringToListOfCsvValues(ReadNextLine(reader));
        }

        /// <summary>
        /// Builds the default map from column position to field type. For example, "FirstName" at
        /// position 0 gives 0 → FirstName, while "First Name" becomes "FIRST NAME", is not found,
        /// and gives Unused.
        /// </summary>
        public static Dictionary<int, ContactFileFieldType> GetDefaultFieldMapping(IEnumerable<string> headings)
        {
            return headings.Select((h, i) => new { Index = i, Value = FixColumnHeading(h) })
                .ToDictionary(i => i.Index, i => FieldTypeFromFieldName(i.Value));
        }

        private static ContactFileFieldType FieldTypeFromFieldName(string columnHeading)
        {
            return FieldMapping.ContainsKey(columnHeading)
                ? FieldMapping[columnHeading]
                : ContactFileFieldType.Unused;
        }

        private static string FixColumnHeading(string columnHeading)
        {
            // Upper-casing makes the lookup case-insensitive; only newline sequences are removed,
            // so spaces and other characters still have to match a key exactly.
            return columnHeading.ToUpper().Replace(Environment.NewLine, string.Empty);
        }

        private static string ReadNextLine(TextReader reader)
        {
            // ReadLine returns null at end of stream; turning that into an empty string lets the
            // splitter run without a null check, giving one empty value.
            var line = reader.ReadLine();
            return line ?? string.Empty;
        }

        /// <summary>
        /// Splits one line on commas that lie outside double quotes. Commas inside quotes are first
        /// swapped for '|', then the line is split, each value is trimmed of spaces and surrounding
        /// quotes, and '|' is turned back into ','. Example: "Smith, J",Bob becomes "Smith| J",Bob,
        /// then the values Smith, J and Bob. Any '|' already in the line also comes back as ','.
        /// </summary>
        private static List<string> ConvertStringToListOfCsvValues(string line)
        {
            var strings = line.ToCharArray();
            var inQuote = false;
            var result = string.Empty;
            foreach (var c in strings)
            {
                // Each quote flips the state, so a doubled quote inside a quoted value leaves the
                // state as it was after both characters.
                if (c == '\"')
                {
                    inQuote = !inQuote;
                }

                if (c == ',' && inQuote)
                {
                    result += "|";
                }
                else
                {
                    result += c.ToString();
                }
            }

            var values = result.Split(new[] {','}).Select(s => s.Trim().Trim('"').Trim().Replace("|", ","));
            return values.ToList();
        }

        /// <summary>
        /// Opens the file with the detected encoding and imports from it; mapping keys must equal
        /// the heading text exactly as split from the first line, because positions are found by
        /// string match.
        /// </summary>
        public static int ImportFromFile(SourceAccountData account,
            string fileName,
            IReadOnlyDictionary<string, ContactFileFieldType> mapping,
            bool hasHeader)
        {
            using (var reader = new StreamReader(fileName, DetectEncoding(fileName)))
            {
                return ImportContactsFromStream(account, reader, mapping, hasHeader);
            }
        }

        private static int ImportContactsFromStream(SourceAccountData account,
            StreamReader reader,
            IReadOnlyDictionary<string, ContactFileFieldType> mapping,
            bool hasHeader)
        {
            int count = 0;
            // The first line is always read as headings, even when hasHeader is false, because the
            // heading count and the mapping positions come from it.
            var headings = ReadColumnHeadingsFromStream(reader);
            // Converts heading-text keys to column positions with IndexOf, so a key equal to the
            // heading in column 2 becomes key 2.
            var mappingByPosition = mapping
                .ToDictionary(kvp => headings.IndexOf(kvp.Key), kvp => kvp.Value);

            // Without a header the first line is data, so the stream is rewound to byte zero.
            // DiscardBufferedData is required because StreamReader has already buffered text past
            // the first line and would otherwise keep returning it.
            if (!hasHeader)
            {
                reader.BaseStream.Position = 0;
                reader.DiscardBufferedData();
            }

            while (!reader.EndOfStream)
            {
                var line = ReadNextLine(reader);
                var values = ConvertStringToListOfCsvValues(line);
                // Rows with more values than headings are skipped; shorter rows pass, and
                // ConvertValuesToContactParameters leaves their missing columns unset.
                if (values.Count > headings.Count)
                {
                    Trace.Instance.Write(
                        $"Entry '{line}' does not match the column headings. Skipping{Environment.NewLine}");
                    continue;
                }

                var parameters = ConvertValuesToContactParameters(values, mappingByPosition);
                // ContactParameters decides IsValid; the trace text attributes a failure to a
                // missing first or last name.
                if (!parameters.IsValid)
                {
                    Trace.Instance.Write(
                        $"Entry '{line}' does not have a first or last name. Skipping{Environment.NewLine}");
                    continue;
                }

                // Every row gets the same fixed description, since the format string has no
                // placeholders for count or ticks.
                parameters.Description = string.Format("Imported from Windows CSV", count, DateTime.Now.Ticks);
                Trace.Instance.Write("Creating " + parameters.FirstName + Environment.NewLine +
                                     parameters.LastName + " with " +
                                     parameters.PhoneNumbers.First().PhoneNumber);
                var contactData = account.CreateContact(parameters);
                // The count rises only after CreateContact returns, so it equals the number of
                // contacts created.
                count++;
            }
            return count;
        }

        /// <summary>
        /// Applies every mapped column that is not Unused and exists in the row, in the map's key
        /// order, through AssignParameter. A default-number column may be reached before the phone
        /// columns it refers to. For that reason the default number is applied once more after all
        /// phone numbers are present, using the first column mapped to DefaultNumber.
        /// </summary>
        private static ContactParameters ConvertValuesToContactParameters(IReadOnlyList<string> values,
            IReadOnlyDictionary<int, ContactFileFieldType> mapping)
        {
            var contactParameters = ContactParameters.CreateNew();
            contactParameters = mapping.Keys
                .Where(k => mapping[k] != ContactFileFieldType.Unused)
                .Aggregate(contactParameters,
                    (current, index)
                        => index >= values.Count ? current : AssignParameter(current, mapping[index], values[index]));
            // The primary address set by an Email column is also added to the contact's address
            // collection.
            contactParameters.AddEmailAddress(contactParameters.PrimaryEmailAddress);
            if (!mapping.Values.Contains(ContactFileFieldType.DefaultNumber))
            {
                return contactParameters;
            }

            var defaultIndex = mapping.First(kvp => kvp.Value == ContactFileFieldType.DefaultNumber).Key;
            // A row too short to reach the default column keeps whatever the first pass set.
            if (defaultIndex >= values.Count)
            {
                return contactParameters;
            }

            contactParameters = AssignParameter(contactParameters, ContactFileFieldType.DefaultNumber,
                values[defaultIndex]);
            return contactParameters;
        }

        private static ContactParameters AssignParameter(ContactParameters contactParameters,
            ContactFileFieldType fieldType,
            string value)
        {
            switch (fieldType)
            {
                case ContactFileFieldType.FirstName:
                    contactParameters.FirstName = value;
                    break;
                case ContactFileFieldType.MiddleName:
                    contactParameters.MiddleName = value;
                    break;
                case ContactFileFieldType.LastName:
                    contactParameters.LastName = value;
                    break;
                case ContactFileFieldType.Title:
                    contactParameters.Title = value;
                    break;
                case ContactFileFieldType.Suffix:
                    contactParameters.Suffix = value;
                    break;
                case ContactFileFieldType.Organization:
                    contactParameters.Company = value;
                    break;
                case ContactFileFieldType.Nickname:
                    contactParameters.Nickname = value;
                    break;
                case ContactFileFieldType.Favorite:
                    // Only Y, YES or TRUE, in any case, mark the contact as favorite; any other
                    // value leaves IsFavorite unchanged.
                    if (value.ToUpper() == "Y" || value.ToUpper() == "YES" || value.ToUpper() == "TRUE")
                    {
                        contactParameters.IsFavorite = !string.IsNullOrEmpty(value);
                    }
                    break;
                case ContactFileFieldType.MobileNumber:
                    contactParameters = AssignPhoneNumber(contactParameters, value, PhoneNumberType.Cellular);
                    break;
                case ContactFileFieldType.MainNumber:
                    contactParameters = AssignPhoneNumber(contactParameters, value, PhoneNumberType.MainNumber);
                    break;
                case ContactFileFieldType.HomeNumber:
                    contactParameters = AssignPhoneNumber(contactParameters, value, PhoneNumberType.HomePhone);
                    break;
                case ContactFileFieldType.WorkNumber:
                    contactParameters = AssignPhoneNumber(contactParameters, value, PhoneNumberType.WorkPhone);
                    break;
                case ContactFileFieldType.WorkMobileNumber:
                    contactParameters = AssignPhoneNumber(contactParameters, value, PhoneNumberType.WorkCellular);
                    break;
                // PIN columns are stored as SIP-address entries, and other numbers as generic
                // telephone entries.
                case ContactFileFieldType.PinNumber:
                    contactParameters = AssignPhoneNumber(contactParameters, value, PhoneNumberType.SipAddress);
                    break;
                case ContactFileFieldType.OtherNumber:
                    contactParameters = AssignPhoneNumber(contactParameters, value, PhoneNumberType.Telephone);
                    break;
                case ContactFileFieldType.DefaultNumber:
                    contactParameters = AssignDefaultPhoneNumber(contactParameters, value);
                    break;
                case ContactFileFieldType.Email:
                    contactParameters.PrimaryEmailAddress = value;
                    break;
            }

            return contactParameters;
        }

        /// <summary>
        /// Builds a phone entry of the given type holding the normalized number, with the raw cell
        /// text as search number. The entry is added only when normalization yields a non-empty
        /// number.
        /// </summary>
        private static ContactParameters AssignPhoneNumber(ContactParameters contactParameters, string value,
            PhoneNumberType phoneType)
        {
            var phoneParameters =
                ContactPhoneNumberParameters.CreateNew(phoneType);
            phoneParameters = AssignValueToPhoneNumberParameters(phoneParameters, value);
            if (!string.IsNullOrEmpty(phoneParameters.PhoneNumber))
            {
                contactParameters.AddPhoneNumber(phoneParameters);
            }

            return contactParameters;
        }

        private static ContactPhoneNumberParameters AssignValueToPhoneNumberParameters(
            ContactPhoneNumberParameters phoneParameters,
            string value)
        {
            phoneParameters.PhoneNumber = InteractPhoneNumber.Normalize(value);
            phoneParameters.SearchNumber = value;
            return phoneParameters;
        }

        /// <summary>
        /// Points the default number at the first existing phone entry whose number equals the
        /// normalized value. If none matches, the parameters come back unchanged, which happens
        /// when the default column is processed before its matching phone column. For example, a
        /// mobile of "555 1234" and a default of "555-1234" link only if Normalize gives both the
        /// same text.
        /// </summary>
        private static ContactParameters AssignDefaultPhoneNumber(ContactParameters contactParameters, string value)
        {
            var normalizedNumber = InteractPhoneNumber.Normalize(value);
            if (contactParameters.PhoneNumbers.All(p => p.PhoneNumber != normalizedNumber))
            {
                return contactParameters;
            }

            contactParameters.DefaultPhoneNumber =
                contactParameters.PhoneNumbers.FirstOrDefault(p => p.PhoneNumber == normalizedNumber);
            return contactParameters;
        }

        /// <summary>
        /// Exposes the private stream-based methods so tests can call them with their own
        /// StreamReader; the import wrapper discards the created-contact count.
        /// </summary>
        public static class _ForTestOnly
        {
            public static List<string> _ReadColumnHeadingsFromStream(StreamReader reader)
            {
                return ImportCsvContacts.ReadColumnHeadingsFromStream(reader);
            }

            public static void _ImportContactsFromStream(SourceAccountData account, StreamReader reader,
                IReadOnlyDictionary<string, ContactFileFieldType> mapping, bool hasHeader)
            {
                ImportCsvContacts.ImportContactsFromStream(account, reader, mapping, hasHeader);
            }
        }
    }
}
