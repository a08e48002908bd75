using System;
using System.Security.Cryptography;

namespace Fensatix.Interact.Phone {
    /// <summary>
    ///     Answer to the phone's authentication challenge: MD5 over the admin key (Proto),
    ///     the challenge nonce and the phone's MAC, sent in the LOGIN_RESPONSE tag.
    ///     Data (the 16 byte answer) also keys the ACD login data.
    /// </summary>
    public class AuthResponseCmd : PCPCommand {
        private byte[] data = new byte[0];

        public AuthResponseCmd()
            : base(Command.AuthResponse) {
        }

        /// <summary>
        ///     The answer to the last challenge added
        /// </summary>
        public byte[] Data {
            get {
                return data;
            }
        }

        protected override bool isValidCommand(Command cmd) {
            return cmd == Command.AuthResponse;
        }

        /// <summary>
        ///     Compute the answer to challenge
        /// </summary>
        public void AddChallenge(AuthChallengeEvent challenge) {
            byte[] proto = challenge.Proto ?? new byte[0];
            byte[] nonce = challenge.Nonce ?? new byte[0];
            byte[] mac = challenge.PhoneMac ?? new byte[0];

            byte[] input = new byte[proto.Length + nonce.Length + mac.Length];
            Array.Copy(proto, 0, input, 0, proto.Length);
            Array.Copy(nonce, 0, input, proto.Length, nonce.Length);
            Array.Copy(mac, 0, input, proto.Length + nonce.Length, mac.Length);

            using (MD5 md5 = MD5.Create()) {
                data = md5.ComputeHash(input);
            }
        }

        public override byte[] ToBytes() {
            return ToBytes(new PCPTag(Tag.LOGIN_RESPONSE, data));
        }
    }
}
