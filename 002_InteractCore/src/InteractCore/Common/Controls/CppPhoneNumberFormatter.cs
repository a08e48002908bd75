/*
 * Formats a phone number through the native formatter, handing SafeCall.RunWithFallback the native
 * path first and CsPhoneNumberFormatter.Normalize second.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using App;

namespace Fensatix.Interact.CPlusPlus
{
    public static class CppPhoneNumberFormatter
    {
        [DllImport("BelletorCommon.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int PhoneNumberFormatter_formatSize([MarshalAs(UnmanagedType.LPWStr)] string numberString);

        [DllImport("BelletorCommon.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern void PhoneNumberFormatter_format([MarshalAs(UnmanagedType.LPWStr)] string numberString, StringBuilder buffer, int maxSize);

        public static string Format(string number)
        {
            return SafeCall.RunWithFallback<string>("Error in CPP format call",
                FormatNative,
                CsPhoneNumberFormatter.Normalize,
                number);
        }

        private static string FormatNative(string number)
        {
            var maxSize1 = PhoneNumberFormatter_formatSize(number);
            var sb = new StringBuilder(maxSize1);
            // This follows the same size-then-fill steps as the name joiner: the capacity is the
            // reported length and the native side is told one more, so a size of 15 is passed as
            // 16.
            PhoneNumberFormatter_format(number, sb, maxSize1 + 1);
            return sb.ToString();
        }
    }
}
