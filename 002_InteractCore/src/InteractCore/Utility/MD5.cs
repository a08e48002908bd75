using System.Text;

namespace Fensatix.Interact.Utility
{
    /// <summary>
    /// MD5 checksums of texts.
    /// </summary>
    public static class MD5
    {
        /// <summary>
        /// MD5 of the text's UTF-8 bytes as 32 lower-case hex digits.
        /// </summary>
        public static string ChecksumString(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                var result = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    result.Append(b.ToString("x2"));
                }
                return result.ToString();
            }
        }
    }

    /// <summary>
    /// Handler of exceptions nothing else caught; the main window keeps one.
    /// </summary>
    public class UnhandledExceptionHelper
    {
    }
}
