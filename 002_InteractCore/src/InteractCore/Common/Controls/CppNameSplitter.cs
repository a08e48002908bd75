/*
 * Splits a full name into prefix, first, middle, last and suffix through the native splitter,
 * handing SafeCall.RunWithFallback the native path first and CsNameSplitter second. The native
 * path runs twice: once to learn each part's length, then again to fill a result whose strings
 * were pre-sized to those lengths.
 */
using System.Runtime.InteropServices;
using Fensatix.Interact.Data.Contacts;
using App;

namespace Fensatix.Interact.CPlusPlus
{
    public static class CppNameSplitter
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NameSplitterResult
        {
            [MarshalAs(UnmanagedType.LPWStr)] public readonly string Prefix;
            [MarshalAs(UnmanagedType.LPWStr)] public readonly string FirstName;
            [MarshalAs(UnmanagedType.LPWStr)] public readonly string MiddleName;
            [MarshalAs(UnmanagedType.LPWStr)] public readonly string LastName;
            [MarshalAs(UnmanagedType.LPWStr)] public readonly string Suffix;

            /// <summary>
            /// Each part starts as a string of spaces as long as its reported size, giving the
            /// native split one character slot per reported character.
            /// </summary>
            public NameSplitterResult(NameSplitterSizes sizes)
            {
                Prefix = new string(' ', sizes.Prefix);
                FirstName = new string(' ', sizes.FirstName);
                MiddleName = new string(' ', sizes.MiddleName);
                LastName = new string(' ', sizes.LastName);
                Suffix = new string(' ', sizes.Suffix);
            }

            public NameSplitterResult(string prefix, string firstName, string middleName, string lastName, string suffix)
            {
                Prefix = prefix;
                FirstName = firstName;
                MiddleName = middleName;
                LastName = lastName;
                Suffix = suffix;
            }
        }

        /// <summary>
        /// Filled by reference in the first native call; its field order must match the native
        /// struct it is read from.
        /// </summary>
        public struct NameSplitterSizes
        {
            public int Prefix;
            public int FirstName;
            public int MiddleName;
            public int LastName;
            public int Suffix;
        }

        [DllImport("BelletorCommon.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool NameSplitter_splitSizes([MarshalAs(UnmanagedType.LPWStr)] string publicName, ref NameSplitterSizes sizes);

        [DllImport("BelletorCommon.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool NameSplitter_split([MarshalAs(UnmanagedType.LPWStr)] string publicName, ref NameSplitterResult result, NameSplitterSizes sizes);

        private static NameSplitterResult SplitNameNative(string publicName)
        {
            var sizes = new NameSplitterSizes();
            NameSplitter_splitSizes(publicName, ref sizes);
            var result = new NameSplitterResult(sizes);
            // The split call receives each size one larger than its space-filled string, so a
            // LastName length of 6 gives six spaces and a passed size of 7.
            sizes.Prefix++;
            sizes.FirstName++;
            sizes.MiddleName++;
            sizes.LastName++;
            sizes.Suffix++;
            // The split parts come back in result, which is passed by reference.
            var done = NameSplitter_split(publicName, ref result, sizes);
            return result;
        }

        public static NameSplitterResult SplitNameIntoParts(string name)
        {
            return SafeCall.RunWithFallback<NameSplitterResult>("Error in CPP name parts call",
                SplitNameNative,
                CsNameSplitter.SplitNameIntoParts,
                name);
        }
    }
}
