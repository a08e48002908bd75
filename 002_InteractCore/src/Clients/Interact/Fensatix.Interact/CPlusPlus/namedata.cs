/*
 * Holds fixed lists of words used in personal names (titles, suffixes, last-name prefixes and
 * conjunctions) and turns them into lookup sets. All four lists are read from the string resource
 * by numeric id in the static constructor, which the runtime runs before any member is used, so
 * the public sets are filled before other code reads them. Each array is copied into a HashSet,
 * and normalizedSuffix is the only method here that reads one of those sets. It uses the suffix
 * set to decide whether a bare suffix should gain a trailing period.
 */
using System;
using App;
using Fensatix.InteractAppCenter;

namespace Fensatix.Interact.CPlusPlus
{
    /// <summary>
    /// Static helper with no instance state: everything lives in static fields set up once per
    /// application domain.
    /// </summary>
    public static class namedata
    {
        /// <summary>
        /// Source array for CONTACT_TITLES; it is only read in the static constructor to seed that
        /// set.
        /// </summary>
        private static string[] ktitles;
        private static string[] ksuffixes;
        public const int MAX_PREFIX_LENGTH = 16;
        public const int MAX_SUFFIX_LENGTH = 7;
        private static string[] klast_name_prefixes;
        private static string[] kconjunctions;
        /// <summary>
        /// Builds each word array from Strings.ReadString and wraps it in a HashSet right away.
        /// Some resource ids appear more than once within a list, and one id appears in both the
        /// title and suffix lists; the HashSet keeps one copy of each repeat, so a set can hold
        /// fewer entries than its array.
        /// </summary>
        static namedata()
        {
            ktitles =
                new string[]
                    {
                        Strings.ReadString(132886), Strings.ReadString(132893), Strings.ReadString(132898), Strings.ReadString(132911),
                        Strings.ReadString(132918), Strings.ReadString(132923), Strings.ReadString(132936), Strings.ReadString(132943),
                        Strings.ReadString(132948), Strings.ReadString(132957), Strings.ReadString(132966), Strings.ReadString(132973),
                        Strings.ReadString(132990), Strings.ReadString(132997), Strings.ReadString(133002), Strings.ReadString(133021),
                        Strings.ReadString(133002), Strings.ReadString(133028), Strings.ReadString(133035), Strings.ReadString(133042),
                        Strings.ReadString(133053), Strings.ReadString(133058), Strings.ReadString(133065), Strings.ReadString(133074),
                        Strings.ReadString(133079), Strings.ReadString(133088), Strings.ReadString(133095), Strings.ReadString(133100),
                        Strings.ReadString(133109), Strings.ReadString(133116), Strings.ReadString(133116), Strings.ReadString(133133),
                        Strings.ReadString(133144), Strings.ReadString(133153), Strings.ReadString(133162), Strings.ReadString(133169),
                        Strings.ReadString(133182), Strings.ReadString(133195), Strings.ReadString(133206), Strings.ReadString(133223),
                        Strings.ReadString(133234), Strings.ReadString(133247), Strings.ReadString(133264), Strings.ReadString(133279),
                        Strings.ReadString(133292), Strings.ReadString(133301), Strings.ReadString(133320), Strings.ReadString(133341),
                        Strings.ReadString(133360), Strings.ReadString(133389), Strings.ReadString(133402), Strings.ReadString(133421),
                        Strings.ReadString(133430), Strings.ReadString(133449), Strings.ReadString(133456), Strings.ReadString(133465),
                        Strings.ReadString(133484), Strings.ReadString(133499), Strings.ReadString(133508), Strings.ReadString(133515),
                        Strings.ReadString(133526), Strings.ReadString(133535), Strings.ReadString(133540), Strings.ReadString(133551),
                        Strings.ReadString(133562), Strings.ReadString(133575), Strings.ReadString(133582), Strings.ReadString(133591),
                        Strings.ReadString(133598), Strings.ReadString(133615), Strings.ReadString(133624), Strings.ReadString(133631),
                        Strings.ReadString(133646), Strings.ReadString(133653), Strings.ReadString(133662), Strings.ReadString(133677),
                        Strings.ReadString(133686), Strings.ReadString(133693), Strings.ReadString(133706), Strings.ReadString(133715),
                        Strings.ReadString(133722), Strings.ReadString(133743), Strings.ReadString(133750), Strings.ReadString(133755),
                        Strings.ReadString(133764), Strings.ReadString(133771), Strings.ReadString(133790), Strings.ReadString(133799),
                        Strings.ReadString(133806), Strings.ReadString(133815), Strings.ReadString(133824), Strings.ReadString(133833),
                        Strings.ReadString(133846), Strings.ReadString(133861), Strings.ReadString(133870), Strings.ReadString(133877),
                        Strings.ReadString(133790), Strings.ReadString(133799), Strings.ReadString(133896), Strings.ReadString(133911),
                        Strings.ReadString(133918), Strings.ReadString(133927), Strings.ReadString(133938), Strings.ReadString(133953),
                        Strings.ReadString(133970), Strings.ReadString(133985), Strings.ReadString(133996), Strings.ReadString(134005),
                        Strings.ReadString(134012), Strings.ReadString(134019), Strings.ReadString(134036), Strings.ReadString(134045),
                        Strings.ReadString(134052), Strings.ReadString(134063), Strings.ReadString(134070), Strings.ReadString(133515),
                        Strings.ReadString(134075), Strings.ReadString(134090), Strings.ReadString(134103), Strings.ReadString(134110),
                        Strings.ReadString(134123), Strings.ReadString(134134), Strings.ReadString(134145), Strings.ReadString(134156),
                        Strings.ReadString(134165), Strings.ReadString(134178), Strings.ReadString(134193), Strings.ReadString(134204)
                    };
            // The set uses the default string comparer, which is ordinal and case-sensitive, so
            // lookups must match the stored text exactly, including letter case.
            CONTACT_TITLES = new System.Collections.Generic.HashSet<string>(ktitles);

            ksuffixes =
                new string[]
                    {
                        Strings.ReadString(134215), Strings.ReadString(134222), Strings.ReadString(134227), Strings.ReadString(134240),
                        Strings.ReadString(134245), Strings.ReadString(134252), Strings.ReadString(133169), Strings.ReadString(134257),
                        Strings.ReadString(134264), Strings.ReadString(134269), Strings.ReadString(134276), Strings.ReadString(134285),
                        Strings.ReadString(134296), Strings.ReadString(134305), Strings.ReadString(134310), Strings.ReadString(134323),
                        Strings.ReadString(134330), Strings.ReadString(134345), Strings.ReadString(134354), Strings.ReadString(134365),
                        Strings.ReadString(134372), Strings.ReadString(134383), Strings.ReadString(134390), Strings.ReadString(134401),
                        Strings.ReadString(134408), Strings.ReadString(134421), Strings.ReadString(134428), Strings.ReadString(134441),
                        Strings.ReadString(134448), Strings.ReadString(134461), Strings.ReadString(134468), Strings.ReadString(134479),
                        Strings.ReadString(134486), Strings.ReadString(134495), Strings.ReadString(134502), Strings.ReadString(134517),
                        Strings.ReadString(134526), Strings.ReadString(134531), Strings.ReadString(134544), Strings.ReadString(134551),
                        Strings.ReadString(134560), Strings.ReadString(134565), Strings.ReadString(134578), Strings.ReadString(134585),
                        Strings.ReadString(134598), Strings.ReadString(134605), Strings.ReadString(134618), Strings.ReadString(134625),
                        Strings.ReadString(134634), Strings.ReadString(134639), Strings.ReadString(134652), Strings.ReadString(134661),
                        Strings.ReadString(134668)
                    };
            // Same ordinal, case-sensitive set; normalizedSuffix queries it with lowercased text,
            // so only entries stored in lowercase can ever match there.
            CONTACT_SUFFIXES = new System.Collections.Generic.HashSet<string>(ksuffixes);

            klast_name_prefixes =
                new string[]
                    {
                        Strings.ReadString(134677), Strings.ReadString(134682), Strings.ReadString(134687), Strings.ReadString(134692),
                        Strings.ReadString(134699), Strings.ReadString(134706), Strings.ReadString(134715), Strings.ReadString(134726),
                        Strings.ReadString(134733), Strings.ReadString(134740), Strings.ReadString(4264), Strings.ReadString(134745),
                        Strings.ReadString(134750), Strings.ReadString(134757), Strings.ReadString(134762), Strings.ReadString(134769),
                        Strings.ReadString(134776), Strings.ReadString(134783), Strings.ReadString(134788), Strings.ReadString(134795),
                        Strings.ReadString(134800)
                    };
            // Set of last-name prefixes, built the same way; one of its entries comes from a
            // resource id far below the range the other entries use.
            CONTACT_LAST_NAME_PREFIXES = new System.Collections.Generic.HashSet<string>(klast_name_prefixes);

            kconjunctions =
                new string[]
                    {
                        Strings.ReadString(127033), Strings.ReadString(134805), Strings.ReadString(134812)
                    };
            // The conjunction set is built from three resource strings.
            CONTACT_CONJUNCTIONS = new System.Collections.Generic.HashSet<string>(kconjunctions);
        }

        /// <summary>
        /// These public sets have no initializers of their own; their only value comes from the
        /// static constructor above.
        /// </summary>
        public static System.Collections.Generic.HashSet<string> CONTACT_SUFFIXES;
        public static System.Collections.Generic.HashSet<string> CONTACT_TITLES;
        public static System.Collections.Generic.HashSet<string> CONTACT_LAST_NAME_PREFIXES;
        public static System.Collections.Generic.HashSet<string> CONTACT_CONJUNCTIONS;
        /// <summary>
        /// Returns the suffix with a period added when the lowercased suffix plus a period is a
        /// known suffix; otherwise the input comes back unchanged. The caller's letter case is kept
        /// in the result, because only the lookup key is lowercased.
        /// </summary>
        public static string normalizedSuffix(string suffix)
        {
            // length() is an extension method declared outside this class; its result is used as
            // the index bound for the last-character check below.
            int i = suffix.length();
            // Empty input and input that already ends in a period are returned as they are.
            // Checking the length first keeps suffix[i-1] from reading index -1 on an empty
            // string. This check also means "Jr." is never tested against the set at all.
            if (i == 0 || suffix[i-1] == '.')
                return suffix;
            // Worked example: for "Jr" the key is "jr.". If the set holds "jr." the method returns
            // "Jr."; if not, it returns "Jr". A suffix that matches only in a different case, such
            // as a set entry "JR.", never matches, because the key is always lowercase.
            string stripped = (suffix + ".").tolower();
            if (CONTACT_SUFFIXES.Contains(stripped))
                return suffix + ".";
            else
                return suffix;
        }

        /// <summary>
        /// Private extension used to build lookup keys; it is visible only inside this class.
        /// </summary>
        static string tolower(this string s)
        {
            // ToLower() with no argument follows the current culture's casing rules, so the key
            // built for the same input can differ between cultures.
            return s.ToLower();
        }

    }
}
