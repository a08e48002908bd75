using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Fensatix.Interact.Server
{
    public partial class Digest
    {
        private int nonceCount;

        /// <summary>
        /// The Authorization header value answering the server's digest challenge (RFC 2617, MD5)
        /// </summary>
        public string ComputeDigestResponse()
        {
            ClientNonce = generateClientNonce();
            nonceCount++;
            NonceCounter = nonceCount.ToString("x8");
            Response = createResponse();

            StringBuilder b = new StringBuilder();
            addItemToList(ref b, UserNameField, UserName);
            addItemToList(ref b, DigestRealm, Realm);
            addItemToList(ref b, DigestNonce, Nonce);
            addItemToList(ref b, DigestURI, URL);
            addItemToList(ref b, DigestResponse, Response);
            addItemToList(ref b, DigestOpaque, Opaque);
            if (QOP)
            {
                b.Append(", ").Append(DigestQOP).Append('=').Append(Auth);
                b.Append(", ").Append(DigestNC).Append('=').Append(NonceCounter);
                addItemToList(ref b, DigestCNONCE, ClientNonce);
            }
            if (!string.IsNullOrEmpty(Algorithm))
                b.Append(", ").Append(DigestAlgorithm).Append('=').Append(Algorithm);
            return Digestkey + " " + b;
        }

        /// <summary>
        /// The response hash: MD5(HA1:nonce[:nc:cnonce:qop]:HA2), HA1 = MD5(user:realm:password), HA2 = MD5(method:uri)
        /// </summary>
        private string generateDigest(bool authInt)
        {
            string ha1 = Hash(UserName + Separator + Realm + Separator + Password);
            string ha2 = Hash(Method + Separator + URL);
            if (QOP)
            {
                return Hash(ha1 + Separator + Nonce + Separator + NonceCounter + Separator + ClientNonce + Separator
                    + (authInt ? AuthInt : Auth) + Separator + ha2);
            }
            return Hash(ha1 + Separator + Nonce + Separator + ha2);
        }

        private string Hash(string text)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
            }
            char[] hex = new char[hash.Length * 2];
            for (int i = 0; i < hash.Length; i++)
            {
                hex[i * 2] = Nibble[hash[i] >> 4];
                hex[i * 2 + 1] = Nibble[hash[i] & 0x0F];
            }
            return new string(hex);
        }
    }

    /// <summary>
    /// The WWW-Authenticate header of a 401 answer: scheme and name="value" pairs
    /// </summary>
    public class WWWAuthenticate
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly string scheme;

        public WWWAuthenticate(string header)
        {
            string text = (header ?? string.Empty).Trim();
            int space = text.IndexOf(' ');
            scheme = space < 0 ? text : text.Substring(0, space);
            int i = space < 0 ? text.Length : space + 1;
            while (i < text.Length)
            {
                while (i < text.Length && (text[i] == ' ' || text[i] == ','))
                    i++;
                int eq = text.IndexOf('=', i);
                if (eq < 0)
                    break;
                string name = text.Substring(i, eq - i).Trim();
                i = eq + 1;
                string value;
                if (i < text.Length && text[i] == '"')
                {
                    int end = text.IndexOf('"', i + 1);
                    if (end < 0)
                        end = text.Length;
                    value = text.Substring(i + 1, end - i - 1);
                    i = end + 1;
                }
                else
                {
                    int end = text.IndexOf(',', i);
                    if (end < 0)
                        end = text.Length;
                    value = text.Substring(i, end - i).Trim();
                    i = end;
                }
                values[name] = value;
            }
        }

        /// <summary>
        /// True when the header is a digest challenge with a nonce
        /// </summary>
        public bool HashDigest()
        {
            return string.Equals(scheme, "Digest", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(Nonce);
        }

        public string ValueOf(string name)
        {
            string value;
            return values.TryGetValue(name, out value) ? value : null;
        }

        public string Realm { get { return ValueOf("realm"); } }
        public string Nonce { get { return ValueOf("nonce"); } }
        public string Opaque { get { return ValueOf("opaque"); } }
        public string Algorithm { get { return ValueOf("algorithm"); } }
    }
}
