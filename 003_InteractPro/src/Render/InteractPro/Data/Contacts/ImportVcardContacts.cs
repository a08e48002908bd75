/*
 * Reads vCard-style text and turns each card into a contact on a SourceAccountData account,
 * returning how many contacts were accepted. ImportFromStream scans the lines, buffers the lines
 * that make up one property, and wraps each buffered property in a VcardEntry, which splits it
 * into an uppercased header name, a parameter dictionary and a body. When a card closes,
 * ContactSupport runs the getter helpers over that card's entries to fill a ContactParameters with
 * name, emails, privacy flag, phone numbers and image. Valid results go to ContactAccountIfAbsent
 * and are counted; invalid ones are only traced. The per-card lists are cleared when a card
 * closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fensatix.Utility;
using Singletons;

namespace Fensatix.Interact.Data.Contacts
{

    public static class ImportVcardContacts
    {
        /// <summary>
        /// Exposes the private stream parser so tests can feed a StreamReader directly without a
        /// file.
        /// </summary>
        public static class _ForTestOnly
        {
            public static int _ImportContactsFromStream(SourceAccountData account, StreamReader reader)
            { return ImportFromStream(account, reader); }
        }

        /// <summary>
        /// Opens the file, parses it, and disposes the reader through the using block even if
        /// parsing throws; the result is the number of contacts accepted.
        /// </summary>
        public static int ImportFromFile(SourceAccountData account, string fileName)
        {
            using (StreamReader reader = new StreamReader(fileName))
            { return ImportFromStream(account, reader); }
        }

        /// <summary>
        /// One parsed property of a card: the header name without any group prefix, every parameter
        /// keyed by its uppercased name, and the raw body text after the first colon.
        /// </summary>
        private class VcardEntry
        {
            private readonly string _Header;
            public string Header { get { return _Header; } }

            /// <summary>
            /// Each key maps to a list because the same parameter name can appear more than once,
            /// and one value can hold several ';'-separated items.
            /// </summary>
            private readonly Dictionary<string, List<string>> _Parameters = new Dictionary<string, List<string>>();
            public IReadOnlyDictionary<string, List<string>> Properties { get { return _Parameters; } }
            
            private readonly string _Body;
            public string Body { get { return _Body; } }

            public VcardEntry(IEnumerable<string> headList)
            {
                // Each buffered line is trimmed of whitespace and then of one character read from
                // embedded data, and the lines are joined with no separator. The split stops at
                // the first ':', so later colons stay in the body: "TEL;TYPE=HOME:a:b" gives head
                // "TEL;TYPE=HOME" and body "a:b".
                string[] headAndBody = string.Join("", from el in headList select el.Trim().Trim(new char[] { (char)EmbeddedBinaryReader.ReadInt32(427764) })).Split(new char[] { ':' }, 2);
                _Header = StripOffLineGroupPrefix(headAndBody[0]);
                // A line with no colon gets an empty body, so Body is never null.
                _Body = (headAndBody.Length > 1) ? headAndBody[1] : "";
            }

            /// <summary>
            /// Fills _Parameters from the head and returns the bare property name. Example:
            /// "item1.TEL;TYPE=CELL" adds "ITEM1.TEL" with [""] and "TYPE" with ["CELL"], and
            /// returns "TEL".
            /// </summary>
            private string StripOffLineGroupPrefix(string input)
            {
                input = input.Replace(":", "; :");   // so it all gets tokenized
                string[] splats = input.Split(new char[] { ';' });
                for (int i = 0; i < splats.Length; i += 1)
                {
                    string item = splats[i].Replace("; :", ":");
                    string[] pieces = item.Split(new char[] { '=' }, 2);
                    string key = pieces[0].ToUpper();
                    if (!_Parameters.ContainsKey(key)) _Parameters[key] = new List<string>();
                    // A segment without '=' is stored with a single empty value, so its presence
                    // can still be tested with ContainsKey.
                    _Parameters[key].AddRange((pieces.Length == 1) ? new List<string>() { "" } : SplitSafeStrings(pieces[1]));
                }
                // The first segment is the property name; only its part after the last '.' is
                // kept, so "ITEM1.TEL" and "TEL" both give "TEL".
                string[] result = splats[0].ToUpper().Split(new char[] { '.' });
                return result.Last();
            }

            private static IEnumerable<string> SplitSafeStrings(string value)
            {
                // Surrounding double quotes are removed before the value is split on ';'.
                return value.Trim(new char[] { (char) 0x22 }).Split(new char[] { ';' });
            }
        }

        /// <summary>
        /// Uppercased labels that set a phone type outright; on a match the label itself also
        /// becomes the cell name.
        /// </summary>
        static readonly IReadOnlyDictionary<string, PhoneNumberType> specialLabelToTypeMap = new Dictionary<string, PhoneNumberType>()
        {
            { "OTHERNUMBER", PhoneNumberType.Other },
            { "COMPANYNUMBER", PhoneNumberType.Other },
            { "BUSINESSNUMBER", PhoneNumberType.Business },
            { "HOMENUMBER", PhoneNumberType.Home },
            { "PAGER", PhoneNumberType.Other },
            { "MOBILENUMBER", PhoneNumberType.Mobile },
            { "CELLPHONENUMBER", PhoneNumberType.Mobile },
        };

        /// <summary>
        /// Collects lines only while exactly one BEGIN:VCARD is open; a nested BEGIN raises the
        /// level to 2, and lines are then skipped until the level is 1 again.
        /// </summary>
        static int ImportFromStream(SourceAccountData account, StreamReader reader)
        {
            List<VcardEntry> properties = new List<VcardEntry>();
            List<string> headList = new List<string>();

            int inContactLevel = 0;
            // Counts accepted contacts; it is returned and also goes into each ExternalId.
            int counter = 0;
            while (!reader.EndOfStream)
            {
                string line = reader.ReadLine();
                // Blank lines are skipped everywhere, so they never split a property or end a
                // card.
                if (string.IsNullOrWhiteSpace(line)) continue;
                if (line.Trim().ToUpper() == "BEGIN:VCARD")
                    inContactLevel += 1;
                else if (inContactLevel == 1)
                {
                    if (line.Trim().ToUpper() == "END:VCARD")
                    {
                        inContactLevel -= 1;
                        // Clamps the level so that it cannot go below zero.
                        if (inContactLevel < 0) inContactLevel = 0;
                        if (inContactLevel == 0)
                        {   // the whole contact parse, do the things
                            // The last property of the card is still buffered at END, so it is
                            // turned into an entry here before the card is built.
                            if (headList.Any())
                                properties.Add(new VcardEntry(headList));
                            ContactParameters cp = ContactSupport(properties);
                            if (cp.IsValid)
                            {
                                // The accept counter and the current tick count go into the
                                // ExternalId, so two contacts in one run differ by counter, and
                                // the tick count separates runs.
                                cp.ExternalId = String.Format(EmbeddedStringTable.ReadString(1408210), counter, DateTime.Now.Ticks);
                                Trace.Instance.WriteLine(EmbeddedStringTable.ReadString(1408261) + cp.First +
                                                         EmbeddedStringTable.ReadString(4522) + cp.Last +
                                                         EmbeddedStringTable.ReadString(1364542) +
                                                         cp.PhoneNumbers.First().Number);
                                // The returned ContactData is not used further here.
                                ContactData cd = account.ContactAccountIfAbsent(cp);
                                counter += 1;
                            }
                            else
                            {
                                // For the trace message the body of one header is used first, then
                                // another header's body, then a fixed string from the table.
                                VcardEntry dn = properties.FirstOrDefault(el => el.Header == EmbeddedStringTable.ReadString(1417901));
                                string fullName = (dn != null) ? dn.Body :
                                                  (dn = properties.FirstOrDefault(el => el.Header == EmbeddedStringTable.ReadString(1417904))) != null ? dn.Body :
                                                  EmbeddedStringTable.ReadString(1409479);
                                Trace.Instance.WriteLine(EmbeddedStringTable.ReadString(1409510) + fullName);
                            }

                            // Both buffers are reset so the next card starts empty.
                            properties.Clear();
                            headList.Clear();
                        }
                    }
                    // Lines that start with either of two string-table prefixes are appended to
                    // the current buffer as continuations; any other line first closes the
                    // buffered lines into a VcardEntry and then starts a new buffer.
                    if (!line.StartsWith(EmbeddedStringTable.ReadString(4522)) && !line.StartsWith(EmbeddedStringTable.ReadString(1409573)))
                    {
                        if (headList.Any())
                        {
                            properties.Add(new VcardEntry(headList));
                            headList.Clear();
                        }
                    }
                    headList.Add(line);
                }
            }
            return counter;
        }

        /// <summary>
        /// Builds the contact in a set order: names, emails and privacy first, then phone numbers,
        /// then the primary email again through AddEmailAddress, and the image last.
        /// </summary>
        private static ContactParameters ContactSupport(List<VcardEntry> properties)
        {
            UserName userName = GetNameCharacteristics(properties);

            ContactParameters result = new ContactParameters();
            result.DisplayName = userName.FullName;
            result.First = userName.First;
            result.Middle = userName.Middle;
            result.Last = userName.Last;
            result.JobTitle = userName.Role;
            result.PrimaryEmailAddress = GetPrimaryEmail(properties);
            result.SecondaryEmailAddress = GetSecondaryEmail(properties);
            result.AlternateEmailAddress = GetTertiaryEmail(properties);
            result.IsPrivate = GetIsPrivate(properties);

            ContactParameters postNameResult = result;
            postNameResult = FixupPhoneNumberAssignments(properties, postNameResult);
            postNameResult.AddEmailAddress(postNameResult.PrimaryEmailAddress);
            postNameResult = AddImageIfAny(properties, postNameResult);
            return postNameResult;
        }

        private static ContactParameters FixupPhoneNumberAssignments(IEnumerable<VcardEntry> properties, ContactParameters result)
        {
            // Each entry with the phone header gives one phone number; its type and cell name
            // start as Other and a default name and are then refined from its parameters.
            foreach (var item in properties.Where(el => el.Header == EmbeddedStringTable.ReadString(1417909)))
            {
                PhoneNumberType type = PhoneNumberType.Other;
                string cellName = EmbeddedStringTable.ReadString(1408084);

                foreach (var par in item.Properties.Keys)
                {
                    // Under one named parameter, each listed value is uppercased and mapped; for
                    // every other parameter, the key itself is mapped.
                    if (par == EmbeddedStringTable.ReadString(1409576))
                        item.Properties[par].ForEach(el => LabelToTypeMap(el.ToUpper(), ref type, ref cellName));
                    else
                        LabelToTypeMap(par, ref type, ref cellName);
                }

                // The formatting characters are removed from the stored number, and a formatted
                // copy of the number becomes the display name.
                string phoneNumber = StringSupport.TrimOutFormatting(item.Body);
                ContactPhoneNumberParameters cpp = new ContactPhoneNumberParameters(type);
                cpp.Name = StringSupport.FormatPhoneNumber(phoneNumber);
                cpp.Number = phoneNumber;
                cpp.CellName = cellName;

                result.AddPhoneNumber(cpp);
                // When several numbers are preferred, the last one wins, because each match
                // overwrites PreferredPhoneNumber.
                if (IsPreferredPhone(item))
                    result.PreferredPhoneNumber = cpp;
            }
            return result;
        }

        /// <summary>
        /// Preferred if a bare parameter with a given string-table name is present, or if that name
        /// appears, in any case, among the values of the parameter that holds type labels.
        /// </summary>
        private static bool IsPreferredPhone(VcardEntry entry)
        {
            if (entry.Properties.ContainsKey(EmbeddedStringTable.ReadString(1409585)))
                return true;
            return entry.Properties.Any(el => el.Key == EmbeddedStringTable.ReadString(1409576)
                                              && el.Value.Any(value => value.ToUpper() == EmbeddedStringTable.ReadString(1409585)));
        }

        /// <summary>
        /// A special label always wins, even over an earlier one. Otherwise the key changes the
        /// result only while the type is still Other: the preferred marker gives Work with a fixed
        /// cell name, and any other key keeps Other and becomes the cell name, so later plain keys
        /// overwrite earlier ones.
        /// </summary>
        private static void LabelToTypeMap(string key, ref PhoneNumberType type, ref string cellName)
        {
            if (specialLabelToTypeMap.ContainsKey(key))
            {
                type = specialLabelToTypeMap[key];
                cellName = key;
                return;
            }

            if (type == PhoneNumberType.Other)
            {
                if (key == EmbeddedStringTable.ReadString(1409585))
                {
                    type = PhoneNumberType.Work;
                    cellName = EmbeddedStringTable.ReadString(1408020);
                }
                else
                {
                    type = PhoneNumberType.Other;
                    cellName = key;
                    return;
                }
            }
        }

        private static UserName GetNameCharacteristics(List<VcardEntry> properties)
        {
            UserName result = new UserName();
            VcardEntry cp;
            string[] pieces;

            // The structured name comes first: ';'-separated positions are Last, First, Middle,
            // Role and Suffix, so "Doe;Jane;Q" gives Last Doe, First Jane, Middle Q. Missing
            // positions stay null.
            if ((cp = properties.FirstOrDefault(el => el.Header == EmbeddedStringTable.ReadString(1417901))) != null
                && (pieces = cp.Body?.Split(new char[] { ';' })?.Select(el => el.Trim()).ToArray()) != null)
            {
                result.Last = pieces[0];
                result.First = (pieces.Length > 1) ? pieces[1] : null;
                result.Middle = (pieces.Length > 2) ? pieces[2] : null;
                result.Role = (pieces.Length > 3) ? pieces[3] : null;
                result.Suffix = (pieces.Length > 4) ? pieces[4] : null;
            }
            else if ((cp = properties.FirstOrDefault(el => el.Header == EmbeddedStringTable.ReadString(1417904))) != null
                     && (pieces = cp.Body?.Split(new char[] { ' ' })?.Select(el => el.Trim()).ToArray()) != null)
            {
                result = PositionalWordsToUserName(pieces, result);
            }
            else return result;
            return result;
        }

        /// <summary>
        /// Split always yields at least one word, so the final branch is safe. "Dr Jane Q Doe"
        /// gives Role Dr, First Jane, Middle Q, Last Doe; "Jane Doe" gives First Jane, Last Doe; a
        /// single word becomes Last.
        /// </summary>
        private static UserName PositionalWordsToUserName(IReadOnlyList<string> pieces, UserName result)
        {
            if (pieces.Count >= 4)
            {
                result.Role = pieces[0];
                result.First = pieces[1];
                result.Middle = pieces[2];
                result.Last = pieces[3];
                if (pieces.Count >= 5)
                    result.Suffix = pieces[4];
            }
            else if (pieces.Count >= 3)
            {
                result.First = pieces[0];
                result.Middle = pieces[1];
                result.Last = pieces[2];
            }
            else if (pieces.Count >= 2)
            {
                result.First = pieces[0];
                result.Last = pieces[1];
            }
            else
            {
                result.Last = pieces[0];
            }

            return result;
        }

        /// <summary>
        /// Only the first matching entry counts, and only the text before its first comma.
        /// </summary>
        private static string GetPrimaryEmail(IEnumerable<VcardEntry> properties)
        {
            VcardEntry cp = properties.FirstOrDefault(el => el.Header == EmbeddedStringTable.ReadString(1417916));
            if (cp == null) return null;
            string[] split = cp.Body?.Split(new char[] { ',' });
            return split?.FirstOrDefault();
        }

        /// <summary>
        /// Falls back to a second header when the first header is absent.
        /// </summary>
        private static string GetTertiaryEmail(IReadOnlyList<VcardEntry> properties)
        {
            string result = properties.FirstOrDefault(el => el.Header == EmbeddedStringTable.ReadString(1417923))?.Body;
            if (result == null) result = properties.FirstOrDefault(el => el.Header == EmbeddedStringTable.ReadString(1417930))?.Body;
            return result;
        }

        private static string GetSecondaryEmail(IEnumerable<VcardEntry> properties)
        {
            return properties.FirstOrDefault(el => el.Header == EmbeddedStringTable.ReadString(1408531))?.Body;
        }

        private static bool GetIsPrivate(IEnumerable<VcardEntry> properties)
        {
            // The comparison is case-insensitive; with no matching entry, the value is null and
            // the contact is not private.
            string value = properties.FirstOrDefault(el => el.Header == EmbeddedStringTable.ReadString(1407816))?.Body?.ToUpper();
            return (value == EmbeddedStringTable.ReadString(1409594));
        }

        /// <summary>
        /// Attaches an image only when its parameters pass both checks. Invalid Base64 in the body
        /// makes Convert.FromBase64String throw a FormatException, which is not caught here or in
        /// ImportFromStream.
        /// </summary>
        private static ContactParameters AddImageIfAny(IEnumerable<VcardEntry> properties, ContactParameters result)
        {
            VcardEntry cp = properties.FirstOrDefault(el => el.Header == EmbeddedStringTable.ReadString(1417937));
            if (cp == null) return result;

            byte[] array;
            // If an encoding parameter is present, its first value must match one of two accepted
            // strings; if it is absent, this check is skipped.
            if (cp.Properties.ContainsKey(EmbeddedStringTable.ReadString(1409603)))
            {
                string value = cp.Properties[EmbeddedStringTable.ReadString(1409603)].First().ToUpper();
                if (value != EmbeddedStringTable.ReadString(1376133) && value != EmbeddedStringTable.ReadString(1409620))
                    return result;
            }
            // The type parameter is required, and its first value must equal one accepted image
            // format.
            if (!cp.Properties.ContainsKey(EmbeddedStringTable.ReadString(1409576)) ||
                cp.Properties[EmbeddedStringTable.ReadString(1409576)].First().ToUpper() != EmbeddedStringTable.ReadString(1409633)) return result;
            array = Convert.FromBase64String(cp.Body);

            ContactImageParameters imageParameters = new ContactImageParameters();
            imageParameters.ImageData = array;
            // The note records the decoded byte count and the local import time.
            imageParameters.Note = $"Imported {array.Length} on {DateTime.Now}.";
            result.ImageParameters = imageParameters;
            return result;
        }

    }
}
