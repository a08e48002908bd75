/*
 * Cleans up, formats and compares phone numbers held as plain strings, using regular expressions
 * that are built anew on each call. An imported number either has every non-digit stripped or, if
 * it holds other characters, goes through a staged pipeline that ends with letters mapped to
 * keypad digits. Both paths then share a final cleanup, and plus signs are removed unless the
 * server allows the international directory. Display formatting is handed to the C++ formatter,
 * with an external dialing prefix re-attached in front of a plus. PhoneNumberMatch puts both
 * numbers through the same prefix, area-code and length adjustments before comparing them as
 * strings.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Fensatix.Interact.Server;

namespace Fensatix.Interact.Utility
{
    public static class PhoneNumberUtils
    {
        private const string SipHeader = "sip:";
        private const string PlusSign = "+";
        private const string Zero = "0";
        private const string Empty = "";
        private const string Hyphen = "-";
        private const string OpenParen = "(";
        private const string NonDigit = @"\D";
        /// <summary>
        /// Keeps letters, digits, star and hash; used after either normalization path so only
        /// dialable or spellable characters survive.
        /// </summary>
        private const string NonAlphaNumeric = @"[^A-Za-z0-9*#]";
        /// <summary>
        /// Matches exactly one leading 1, so "11234" loses only its first digit.
        /// </summary>
        private const string LeadingOneDigit = @"^1{1}";
        private const string LetterGroup = @"([A-Za-z][A-Za-z\s]*)";
        private const string Whitespace = @"\s";
        private const string InvalidDialCharacters = @"[^0-9*#]";

        public static string DeUri(string uri)
        {
            // Example: "sip:555-1234(home)" loses the scheme and hyphens to give "5551234(home)",
            // then is cut at the parenthesis to "5551234".
            string s = uri.StartsWith(SipHeader) ? uri.Substring(SipHeader.Length) : uri;
            s = s.Replace(Hyphen, Empty);
            var index = s.IndexOf(OpenParen, StringComparison.Ordinal);
            if (index < 0)
            {
                return s;
            }
            return s.Substring(0, index);
        }

        public static string PossiblyRemoveInternationalPrefix(string number)
        {
            // The only read of server state in this class; when the feature is on, plus signs are
            // kept so international entries stay distinguishable.
            if(FensatixServerImpl.Instance.FeatureAllowed(ServerFeature.INTERNATIONAL_DIRECTORY))
            {
                return number;
            }

            return number.Replace(PlusSign, Empty);
        }

        public static string NormalizeImportedNumber(string number)
        {
            if(string.IsNullOrEmpty(number))
            {
                return number;
            }

            // Input made only of digits, letters, star, hyphen or comma takes the simple path,
            // which drops letters instead of converting them; e.g. "1-555-123-4567" becomes
            // "15551234567" and then "5551234567" after the leading-1 step.
            string returnVal = IsAllDigitsAndLettersOnly(number) ? NormalizeAllDigitsAndLetters(number) : NormalizeVariousFormats(number);

            returnVal = new Regex(NonAlphaNumeric).Replace(returnVal, Empty);

            // Remove an extraneous 1 from the beginning
            returnVal = new Regex(LeadingOneDigit).Replace(returnVal, Empty);
            // Remove a leading 0 to handle European formats
            returnVal = new Regex("^0").Replace(returnVal, Empty);
            // Trailing hashes are dropped before the length cap so they do not use up the 25
            // characters.
            returnVal = returnVal.TrimEnd('#');
            if(returnVal.Length > 25)
            {
                returnVal = returnVal.Substring(0, 25);
            }

            return PossiblyRemoveInternationalPrefix(returnVal);
        }

        private static string NormalizeAllDigitsAndLetters(string number)
        {
            var digitsOnly = new Regex(NonDigit).Replace(number, string.Empty);

            return digitsOnly;
        }

        private static bool IsAllDigitsAndLettersOnly(string number)
        {
            return new Regex(@"^[\d,a-z,A-Z,*-]+$").IsMatch(number) == true;
        }

        private static string NormalizeVariousFormats(string number)
        {
            
            // Gathers up to 11 alphanumeric characters from the front and leaves the rest
            // untouched, then removes every leading 1, not just one.
            string returnVal = RemoveLettersThatDontSpellNumbers(number, 11);
            if(returnVal.Length > 0)
            {
                returnVal = returnVal.TrimStart('1');
            }

            // The order matters: digits past the twelfth are rewritten before letter groups become
            // digits, so only characters already present count in that step.
            returnVal = NormalizeInternationalLeadingDigits(returnVal);
            returnVal = ReplaceLetterGroupsWithDigits(returnVal);
            returnVal = NumberPrefixUtil(returnVal, 11);
            returnVal = RemoveInvalidDialCharacters(returnVal);

            return returnVal;
        }

        /// <summary>
        /// Maps letters to keypad digits in the first expectedLen characters only, and appends the
        /// rest unchanged; input no longer than expectedLen is converted as a whole.
        /// </summary>
        private static string NumberPrefixUtil(string num, int expectedLen)
        {
            string result = num;
            if(num.Length > expectedLen)
            {
                result = num.Substring(0, expectedLen);
            }

            result = ReplaceLettersWithDigits(result);
            if(num.Length <= expectedLen)
            {
                return result;
            }

            return result + num.Substring(expectedLen);
        }

        /// <summary>
        /// Standard telephone keypad mapping, with Q on 7 and Z on 9; digits and other characters
        /// pass through.
        /// </summary>
        public static string ReplaceLettersWithDigits(string number)
        {
            var ret = new Regex(@"[A-C,a-c]").Replace(number, "2");
            ret = new Regex(@"[D-F,d-f]").Replace(ret, "3");                     
            ret = new Regex(@"[G-I,g-i]").Replace(ret, "4");
            ret = new Regex(@"[J-L,j-l]").Replace(ret, "5");
            ret = new Regex(@"[M-O,m-o]").Replace(ret, "6");
            ret = new Regex(@"[P-S,p-s]").Replace(ret, "7");
            ret = new Regex(@"[T-V,t-v]").Replace(ret, "8");
            ret = new Regex(@"[W-Z,w-z]").Replace(ret, "9");

            return ret;
        }

        public static string RemoveInvalidCharactersKeepAlpha(string number)
        {
            return new Regex(@"[^a-zA-Z0-9*#]").Replace(number, string.Empty);
        }

        private static string RemoveLettersThatDontSpellNumbers(string number, int maxLength)
        {
            var leadingDigitsBuilder = new StringBuilder();
            int index = 0;
            char[] ch = number.ToCharArray();
            var alphaNumeric = new Regex(@"[a-z,A-Z,0-9]");
            // Stops as soon as maxLength characters are collected, so index marks where the
            // untouched tail begins; e.g. "1 (555) 123-4567 x9" collects "15551234567" and keeps "
            // x9".
            while(leadingDigitsBuilder.Length < maxLength && index < number.Length)
            {
                if(alphaNumeric.IsMatch(ch[index].ToString()))
                {
                    leadingDigitsBuilder.Append(ch[index]);
                }

                index += 1;
            }

            // When the whole input was scanned there is no tail to append.
            if(index == number.Length)
            {
                return leadingDigitsBuilder.ToString();
            }

            return leadingDigitsBuilder + number.Substring(index);
        }

        private static string NormalizeInternationalLeadingDigits(string number)
        {
            // Numbers of 12 characters or fewer are returned unchanged; otherwise only the part
            // after the twelfth character is rewritten.
            if(number.Length < 12)
            {
                return number;
            }

            var remainder = number.Substring(12, number.Length - 12);
            // A run of three non-zero characters at the start of the tail becomes a single "0",
            // then a run of two does; a tail that is then exactly "0" is widened to "0000".
            var converted = new Regex(@"^[^0]{3}").Replace(remainder, "0");
            converted = new Regex(@"^[^0]{2}").Replace(converted, "0");
            converted = new Regex(@"^0$").Replace(converted, "0000");
            return number.Substring(0, 12) + converted;
        }

        private static string ReplaceLetterGroupsWithDigits(string number)
        {
            // Each match starts with a letter and may run through more letters and whitespace, so
            // "FLO WERS" is treated as one group, its spaces dropped, then converted to digits.
            return new Regex(LetterGroup).Replace(number, match =>
            {
                var letters = match.Groups[1].Value;
                letters = new Regex(Whitespace).Replace(letters, Empty);
                return ReplaceLettersWithDigits(letters);
            });
        }

        private static string RemoveInvalidDialCharacters(string number)
        {
            return new Regex(InvalidDialCharacters).Replace(number, string.Empty);
        }

        public static string FormatExternalNumber(string number, string externalPrefix)
        {
            if (string.IsNullOrEmpty(number))
            {
                return number;
            }

            // Everything but letters and digits is removed, so dots and punctuation are gone
            // before the prefix check.
            string noLetters = new Regex("[^a-zA-Z0-9]").Replace(number, string.Empty);
            return FormatInternalNumberWithPossiblePrefix(noLetters, externalPrefix);
        }

        public static string FormatInternalNumberWithPossiblePrefix(string number, string externalPrefix)
        {
            if (string.IsNullOrEmpty(number))
            {
                return number;
            }

            // A prefixed number loses only its first character before formatting, then gets the
            // prefix and a plus put back in front.
            if (IsTenDigitExternalNumber(number, externalPrefix))
            {
                return externalPrefix + PlusSign + FormatStandardInternalNumber(number.Substring(1));
            }

            // Shorter numbers, such as extensions, are returned without formatting.
            if (number.Length >= 10)
            {
                return FormatStandardInternalNumber(number);
            }

            return number;
        }

        private static bool IsTenDigitExternalNumber(string number, string externalPrefix)
        {
            // Only the part before the first dot is measured; externalPrefix must not be null,
            // since StartsWith throws on a null argument.
            string[] numparts = number.Split('.');
            string trailing = numparts[0];

            if (!number.StartsWith(externalPrefix))
            {
                return false;
            }

            return (trailing.Length == 10 || trailing.Length == 11 || trailing.Length == 12);
        }

        public static string FormatStandardInternalNumber(string number)
        {
            if (string.IsNullOrEmpty(number))
            {
                return number;
            }

            return Fensatix.Interact.CPlusPlus.CppPhoneNumberFormatter.Format(number);
        }

        public static bool PhoneNumberMatch(string contactNum, string incomingNum, string areaCode, string externalDialingPrefix)
        {
            if (string.IsNullOrEmpty(contactNum) || string.IsNullOrEmpty(incomingNum))
            {
                return false;
            }

            // contactNum in some cases may contain multiple phone numbers in private database return first number
            string finalCheckContactNum = Regex.Split(contactNum, "\r\n").First();
            string finalCheckIncomingNum = incomingNum;

            // Get rid of any beginning +
            finalCheckContactNum = finalCheckContactNum.Replace(PlusSign, string.Empty);
            finalCheckIncomingNum = finalCheckIncomingNum.Replace(PlusSign, string.Empty);

            // See if we can get rid of the external dialing prefix
            finalCheckContactNum = RemoveDialingPrefix(finalCheckContactNum, externalDialingPrefix);
            finalCheckIncomingNum = RemoveDialingPrefix(finalCheckIncomingNum, externalDialingPrefix);

            // Remove country codes
            finalCheckContactNum = RemoveDialingPrefix(finalCheckContactNum, Zero);
            finalCheckIncomingNum = RemoveDialingPrefix(finalCheckIncomingNum, Zero);

            // Re-add area code if necessary
            finalCheckContactNum = ReaddAreaCodeIfNecessary(finalCheckContactNum, areaCode);
            finalCheckIncomingNum = ReaddAreaCodeIfNecessary(finalCheckIncomingNum, areaCode);

            // Of the two numbers, remove country codes are 11 digits, remove 1, then make sure both are the same length
            finalCheckIncomingNum = RemoveSetAreaCodes(finalCheckIncomingNum, finalCheckContactNum);
            finalCheckContactNum = RemoveSetAreaCodes(finalCheckContactNum, finalCheckIncomingNum);
            
            return (finalCheckIncomingNum == finalCheckContactNum);
        }

        private static string RemoveDialingPrefix(string currentNumber, string toRemove)
        {
            // A prefix is stripped only when the number is no longer than 10 digits plus the
            // prefix; e.g. "95551234567" with "9" becomes "5551234567", while a 12-character
            // number keeps its 9.
            bool extraLengthIsDialingPrefix = currentNumber.Length < 10 + toRemove.Length;
            bool numberLengthIsDialingPrefix = currentNumber.Length == 10 + toRemove.Length;
            bool extraLengthCouldBeDialingPrefix = extraLengthIsDialingPrefix || numberLengthIsDialingPrefix;
            bool startsWithDialingPrefix = currentNumber.StartsWith(toRemove);
            if (extraLengthCouldBeDialingPrefix && startsWithDialingPrefix)
            {
                return currentNumber.Substring(toRemove.Length);
            }

            return currentNumber;
        }

        private static string ReaddAreaCodeIfNecessary(string currentNumber, string areaCode)
        {
            // Only a number of exactly 7 characters counts as local, and nothing is added when no
            // area code is known.
            bool isLocal = (currentNumber.Length == 7);
            return (isLocal && (!String.IsNullOrEmpty(areaCode))) ? areaCode + currentNumber : currentNumber;
        }

        private static string RemoveSetAreaCodes(string numberWithAreaCode, string otherNumber)
        {
            const int isOneToOne = 11;
            bool isTenDigits = otherNumber.Length == 10;
            // Drops the first character only when this number has 11 characters and the other has
            // 10; every other length pairing is left alone.
            return (numberWithAreaCode.Length == isOneToOne && isTenDigits) ? numberWithAreaCode.Substring(1) : numberWithAreaCode;
        }

        public static string NormalizeInteractEntry(string number)
        {
            return NormalizeSimple(number);
        }

        private static string NormalizeSimple(string number)
        {
            // Encoded star and hash, in either "%23" or "23%" order, are decoded first so the
            // filter does not strip the percent signs and leave stray digits; the result is then
            // re-encoded, e.g. "12%23" becomes "12#" and then "12%23".
            return RemoveInvalidDialCharacters(number.Replace("%23", "#").Replace("%2A", "*").Replace("23%", "#").Replace("2A%", "*")).Replace("#", "%23").Replace("*", "%2A");
        }
    }
}
