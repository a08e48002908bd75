/*
 * Implements the RC4 stream cipher. PrepareKey turns a key into a 256-byte permutation held in
 * Arc4Key. Process XORs data in place with the keystream and stores the x and y indexes back into
 * the key. A later call therefore continues the stream rather than restarting it, and the same
 * call both encrypts and decrypts.
 */
namespace Fensatix.Utility
{
    public class Arc4Key
    {
        public byte[] state;
        public byte x;
        public byte y;

        public Arc4Key()
        {
            this.x = (byte) (this.y = 0);
            // The permutation always has 256 entries; x and y index into it.
            this.state = new byte[0x100];
        }
    }

    public class Arc4
    {
        /// <summary>
        /// An empty refKey throws IndexOutOfRangeException on the first read of refKey[0].
        /// </summary>
        public static void PrepareKey(byte[] refKey, out Arc4Key key)
        {
            int num = 0;
            byte num2 = 0;
            key = new Arc4Key();
            short num3 = 0;
            // A short counter is used because a byte could not reach 256 to end the loop.
            while (num3 < 0x100)
            {
                key.state[num3] = (byte) num3;
                num3 = (short) (num3 + 1);
            }
            num3 = 0;
            while (num3 < 0x100)
            {
                // j = (j + key[i mod keyLength] + S[i]) mod 256, and the key bytes repeat when the
                // key is shorter than 256.
                num2 = (byte) ((((refKey[num] + key.state[num3]) + num2) & 0xff));
                Swap(ref key.state[num3], ref key.state[num2]);
                num = (num + 1) % refKey.Length;
                num3 = (short) (num3 + 1);
            }
            key.x = 0;
            key.y = 0;
        }
        /// <summary>
        /// The key state is mutated, so encrypting and then decrypting needs two keys prepared from
        /// the same refKey, or a fresh PrepareKey in between.
        /// </summary>
        public static void Process(ref byte[] data, ref Arc4Key key) {
            int num = key.x;
            int num2 = key.y;
            for (int i = 0; i < data.Length; i += 1)
            {
                // Each byte advances i by one and j by S[i], swaps S[i] and S[j], and XORs the
                // data with S[(S[i] + S[j]) mod 256].
                num = (num + 1) & 0xff;
                byte num3 = key.state[num];
                num2 = (num3 + num2) & 0xff;
                byte num4 = key.state[num2];
                key.state[num2] = num3;
                key.state[num] = num4;
                int index = (num3 + num4) & 0xff;
                data[i] = (byte) (data[i] ^ key.state[index]);
            }
            key.x = (byte) num;
            key.y = (byte) num2;
        }
        private static void Swap(ref byte a, ref byte b)
        {
            byte num = a;
            a = b;
            b = num;
        }
    }
}
