/*
 * Encrypts text into a file. WriteEncryptedFile encodes the string as UTF-8, and Encrypt builds a
 * new stream-cipher key on each call from random salts mixed with the two fixed byte arrays. The
 * salts are written ahead of the ciphertext so a reader can rebuild the key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Fensatix.Utility;

namespace App
{
    class EncryptedFileWriter
    {
        // Placeholder key material; supply the real bytes.
        private static readonly byte[] KeyPart = new byte[64];

        // Placeholder seed material; supply the real bytes.
        private static readonly byte[] SeedPart = new byte[72];

        private static byte[] Concat(byte[] first, byte[] second)
        {
            byte[] bytes = new byte[first.Length + second.Length];
            first.CopyTo(bytes, 0);
            second.CopyTo(bytes, first.Length);
            return bytes;
        }

        private static byte[] Encrypt(byte[] data)
        {
            if ((data == null) || (data.Length == 0))
            {
                return null;
            }

            // New salts on each call give every file its own key, even for identical text, and
            // their sizes fix the 68-byte header written below.
            byte[] keySalt = new byte[32];
            byte[] seedSalt = new byte[36];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(keySalt);
                random.GetBytes(seedSalt);
            }

            MD5 md5 = MD5.Create();
            md5.Initialize();
            byte[] keyHash = md5.ComputeHash(Concat(KeyPart, keySalt));
            md5.Initialize();
            byte[] seedHash = md5.ComputeHash(Concat(SeedPart, seedSalt));

            // Each MD5 digest is 16 bytes, so the cipher key is 32 bytes: the key hash first, then
            // the seed hash.
            Arc4.PrepareKey(Concat(keyHash, seedHash), out Arc4Key arc4Key);
            Arc4.Process(ref data, ref arc4Key);
            // The layout is keySalt (32 bytes), then seedSalt (36), then the processed data, so 10
            // bytes of text give a 78-byte file.
            return Concat(Concat(keySalt, seedSalt), data);
        }

        public static bool WriteEncryptedFile(string text, string filePath)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                if (bytes == null)
                {
                    return false;
                }
                byte[] encrypted = Encrypt(bytes);
                if (encrypted == null)
                {
                    return false;
                }
                File.WriteAllBytes(filePath, encrypted);
                return true;
            }
            catch (Exception ex)
            {
                Trace.Instance.TraceWarning(ex.Message);
            }
            return false;
        }
    }
}
