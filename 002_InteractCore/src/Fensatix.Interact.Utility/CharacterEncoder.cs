using System.Text;
using Fensatix.Utility;

namespace Fensatix.Interact.Utility
{
    /// <summary>
    /// Class to allow all modules to use the same approach to support non-ASCII or non-UTF-8 sequence characters.
    /// Limitation is that .NET 3.5 does not support setting the compatibility layer approach use by the underlying 
    /// conversions process outside of Windows.Form.Control so we still need a "catch" logic to catch invalid characters
    /// and UTF-8 conversion.  http://msdn.microsoft.com/en-us/library/system.text.encoding.iswriteable%28v=vs.110%29.aspx
    /// </summary>
    public static class CharacterEncoder
    {
        private const string UTF8_ENCODING = "utf-8";
        private const string NON_UTF8_ENCODING = "windows-1252";
        private static readonly Encoding sUtf8Encoder = Encoding.GetEncoding(
            UTF8_ENCODING,
            new EncoderExceptionFallback(),
            new DecoderExceptionFallback()
        );
        private static readonly Encoding sNonUtf8Encoder = Encoding.GetEncoding(NON_UTF8_ENCODING);

        /// <summary>
        /// Checks against characters before trying to encode.
        /// If this fails, just use none UTF-8
        /// </summary>
        public static byte[] GetBytes(string data)
        {
            try
            {
               return sUtf8Encoder.GetBytes(data);
            }
            catch ( EncoderFallbackException )
            {
                Trace.Instance.TraceInformation("Cannot encode data using UTF-8 so using Windows-1252");
                return sNonUtf8Encoder.GetBytes(data);
            }
        }

        /// <summary>
        /// Checks against characters before trying to encode.
        /// If this fails, just use none UTF-8 and return in utf-8 format
        /// </summary>
        public static byte[] EnsureValidUtf8(byte[] bytes)
        {           
            return GetBytes(GetString(bytes)); 
        }

        /// <summary>
        /// Take ACD text messages that are normally compatible with UTF-8 sequence but may send bytes that are not UTF-8
        /// and need to convert them to proper UTF-8 characters.  Will only encode each line properly and if there is any
        /// problem, will use the none-UTF8 compatibility character set.
        /// </summary>
        public static string GetString(byte[] bytes)
        {
            int start = 0;
            var sb = new StringBuilder();
            for (int pos = 0; pos < bytes.Length; pos++)
            {
                if (bytes[pos] == 0x0a)
                { //Process line separately
                    sb.Append(GetEncodedLine(bytes, start, pos - start));
                    start = pos;
                }
            }
            sb.Append(GetEncodedLine(bytes, start, bytes.Length - start));

            return sb.ToString();
        }

        private static string GetEncodedLine(byte[] range, int start, int count)
        {
            try
            {
                return sUtf8Encoder.GetString(range, start, count);
            }
            catch (DecoderFallbackException)
            {
                Trace.Instance.TraceInformation("Cannot decode data using UTF-8 so using Windows-1252");
                return sNonUtf8Encoder.GetString(range, start, count);
            }
        } 
    }
}
