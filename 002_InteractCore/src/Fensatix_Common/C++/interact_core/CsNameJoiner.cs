/*
 * Turns a contact into one name string for sorting or display. The four public entry points differ
 * only in the two table-driven flags they pass to GetStringForName. That method picks the part
 * order, hands the parts to PartialNameJoinerCommonCode, and falls back to organization, nickname
 * or phone number when the joined name is empty. The joiner first checks whether a single part
 * should stand alone; if not, it concatenates the present parts with separator strings read from
 * the string table.
 */
using App;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.CPlusPlus
{
    public static class CsNameJoiner
    {
        /// <summary>
        /// Each of the four wrappers reads its firstNameFirst and includePrefix flags from
        /// ConstantTable, so ordering and prefix behavior are changed through those table entries
        /// rather than here.
        /// </summary>
        public static string GetSortStringForLastFirst(CommonContactFormat contact)
        {
            return GetStringForName(contact, ConstantTable.GetInt32(44656) != 0, ConstantTable.GetInt32(44660) != 0);
        }
        public static string GetSortStringForFirstFirst(CommonContactFormat contact)
        {
            return GetStringForName(contact, ConstantTable.GetInt32(44664) != 0, ConstantTable.GetInt32(44668) != 0);
        }
        public static string GetDisplayStringForLastFirst(CommonContactFormat contact)
        {
            return GetStringForName(contact, ConstantTable.GetInt32(44672) != 0, ConstantTable.GetInt32(44676) != 0);
        }
        public static string GetDisplayStringForFirstFirst(CommonContactFormat contact)
        {
            return GetStringForName(contact, ConstantTable.GetInt32(44680) != 0, ConstantTable.GetInt32(44684) != 0);
        }

        /// <summary>
        /// Reads the contact's parts through CppNameJoiner.NameJoinerParts; the phone number is
        /// computed up front even though it is used only as the last fallback.
        /// </summary>
        public static string GetStringForName(CommonContactFormat contact, bool firstNameFirst, bool includePrefix)
        {
            CppNameJoiner.NameJoinerParts cppJoiner = new CppNameJoiner.NameJoinerParts(contact);
            string formattedDefaultPhoneNumber = ContactPhoneNumberUtils.FormattedDefaultPhoneNumber(contact);
            string nameString = "";
            
            string prefix = includePrefix ? cppJoiner.Prefix : "";
            
            // Only the order of the three name parts changes between branches: first-middle-last
            // when firstNameFirst, otherwise last-first-middle. Prefix and suffix keep their outer
            // positions, and each branch reads its own three settings from the table.
            if (firstNameFirst)
            {
                nameString = CsNameJoiner.PartialNameJoinerCommonCode(
                    prefix, 
                    cppJoiner.FirstName, cppJoiner.MiddleName, cppJoiner.LastName, cppJoiner.Suffix,
                    ConstantTable.GetInt32(44688) != 0,
                    ConstantTable.GetInt32(44692) != 0,
                    ConstantTable.GetInt32(44696) != 0);
            }
            else
            {
                nameString = CsNameJoiner.PartialNameJoinerCommonCode(
                    prefix,
                    cppJoiner.LastName, cppJoiner.FirstName, cppJoiner.MiddleName, cppJoiner.Suffix,
                    ConstantTable.GetInt32(44700) != 0,
                    ConstantTable.GetInt32(44704) != 0,
                    ConstantTable.GetInt32(44708) != 0);
            }
            
            // Fallback order when the joined name is empty is organization, then nickname, then
            // the formatted default phone number, which is returned even if it is itself empty.
            if (BelletorCommonCppExtensions.empty(nameString))
            {
                if (!BelletorCommonCppExtensions.empty(cppJoiner.Organization))
                    return cppJoiner.Organization;
                if (!BelletorCommonCppExtensions.empty(cppJoiner.Nickname))
                    return cppJoiner.Nickname;
                return formattedDefaultPhoneNumber;
            }
            return nameString;
        }
        
        /// <summary>
        /// The name parameters are positional: nameStart, nameMid and nameEnd hold whichever parts
        /// the caller put there, so in last-first order nameStart is the last name.
        /// </summary>
        private static string PartialNameJoinerCommonCode(string prefix,
                                                     		string nameStart, string nameMid, string nameEnd, string suffix,
                                                			bool ContactSortSettings_IncludeNamePrefix,
                                                			bool ContactSortSettings_IncludeMiddleName,
                                                			bool ContactSortSettings_IncludeNameSuffix)
        {
            // Each has-flag compares the part's emptiness (1 for empty, 0 otherwise) against a
            // table value, so what counts as present is decided by the table.
            bool hasPrefix = (BelletorCommonCppExtensions.empty(prefix) ? 1 : 0) == ConstantTable.GetInt32(44712);
            bool hasNameStart = (BelletorCommonCppExtensions.empty(nameStart) ? 1 : 0) == ConstantTable.GetInt32(44716);
            bool hasNameMid = (BelletorCommonCppExtensions.empty(nameMid) ? 1 : 0) == ConstantTable.GetInt32(44720);
            bool hasNameEnd = (BelletorCommonCppExtensions.empty(nameEnd) ? 1 : 0) == ConstantTable.GetInt32(44724);
            bool hasSuffix = (BelletorCommonCppExtensions.empty(suffix) ? 1 : 0) == ConstantTable.GetInt32(44728);
            
            // First pass: the first present part, in prefix, start, mid, end, suffix order, is
            // kept in nameString; every later present part found while nameString is non-empty
            // reassigns foundNameOrCompany from the table.
            bool foundNameOrCompany = ConstantTable.GetInt32(44732) != 0;
            string nameString = "";
            
            if (hasPrefix)
                nameString = prefix;
                
            if (hasNameStart)
            {
                if (!BelletorCommonCppExtensions.empty(nameString))
                    foundNameOrCompany = ConstantTable.GetInt32(44736) != 0;
                else
                    nameString = nameStart;
            }
            
            if (hasNameMid)
            {
                if (!BelletorCommonCppExtensions.empty(nameString))
                    foundNameOrCompany = ConstantTable.GetInt32(44740) != 0;
                else
                    nameString = nameMid;
            }
            
            if (hasNameEnd)
            {
                if (!BelletorCommonCppExtensions.empty(nameString))
                    foundNameOrCompany = ConstantTable.GetInt32(44744) != 0;
                else
                    nameString = nameEnd;
            }
            
            if (hasSuffix)
            {
                if (!BelletorCommonCppExtensions.empty(nameString))
                    foundNameOrCompany = ConstantTable.GetInt32(44748) != 0;
                else
                    nameString = namedata.normalizedSuffix(suffix);
            }
            
            // When the flag is set after the first pass, only the single kept part is returned and
            // the rebuild below is skipped.
            if (foundNameOrCompany)
                return nameString;
                
            // Second pass rebuilds from empty, appending present parts in the same order;
            // separators are added only when some earlier part is present, so the result never
            // starts with one.
            nameString = "";
            
            if (hasPrefix)
                nameString += prefix;
                
            if (hasNameStart)
            {
                // The separator between prefix and start part is added whenever a prefix is
                // present, with no setting consulted.
                if (hasPrefix)
                    nameString += Strings.ReadString(6369);
                nameString += nameStart;
            }
            
            if (hasNameMid)
            {
                // The 132883 string goes before the middle part only when a start part exists and
                // the middle-name setting is on; the parameter named IncludeNamePrefix decides
                // whether the 6369 string is also added, here and before the last two parts.
                if (hasPrefix|hasNameStart)
                {
                    if (hasNameStart & ContactSortSettings_IncludeMiddleName)
                        nameString += Strings.ReadString(132883);
                    if (ContactSortSettings_IncludeNamePrefix)
                        nameString += Strings.ReadString(6369);
                }
                nameString += nameMid;
            }
            
            if (hasNameEnd)
            {
                if (hasPrefix|hasNameStart|hasNameMid)
                {
                    // Before the end part, the 132883 string depends on the middle part's
                    // emptiness matching a table value together with the middle-name setting.
                    if (((hasNameMid ? 1 : 0) == ConstantTable.GetInt32(44752)) & ContactSortSettings_IncludeMiddleName)
                        nameString += Strings.ReadString(132883);
                    if (ContactSortSettings_IncludeNamePrefix)
                        nameString += Strings.ReadString(6369);
                }
                nameString += nameEnd;
            }
            
            if (hasSuffix)
            {
                if (hasPrefix|hasNameStart|hasNameMid|hasNameEnd)
                {
                    // Before the suffix, the 132883 string is governed by the suffix setting; the
                    // suffix itself is passed through namedata.normalizedSuffix, as in the first
                    // pass.
                    if (ContactSortSettings_IncludeNameSuffix)
                        nameString += Strings.ReadString(132883);
                    if (ContactSortSettings_IncludeNamePrefix)
                        nameString += Strings.ReadString(6369);
                }
                nameString += namedata.normalizedSuffix(suffix); 
            }
            
            return nameString;
        }
    }
} // namespace
