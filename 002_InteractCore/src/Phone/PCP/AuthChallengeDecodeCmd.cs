/*
 * Two reset commands each serialize a fixed pair of PCP tags: a function header, then a response
 * tag with an empty string.
 */
using System;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Phone.PCP;

namespace App {
    internal class UIntAndEmptyStringCommand : ResetCommand {
        public UIntAndEmptyStringCommand()
            : base() {
        }

        public override byte[] ToBytes() {
            // The array goes to the inherited ToBytes(PCPTag[]) overload, with the header tag
            // first.
            var tags = new PCPTag[2] {
                    new PCPTag(Tag.ECB_HEADER_FUNCTION){UInt = (uint)Ecb.Login},
                    new PCPTag(Tag.LOGIN_RESPONSE){String = string.Empty}
            };
            return ToBytes(tags);
        }
    }

    internal class AltUIntAndEmptyStringCommand : ResetCommand {
        public AltUIntAndEmptyStringCommand()
            : base() {
        }

        public override byte[] ToBytes() {
            // Same layout, but with the VoiceMailLogin function and the VM_AUTH_RESPONSE tag.
            var tags = new PCPTag[2] {
                    new PCPTag(Tag.ECB_HEADER_FUNCTION){UInt = (uint)Ecb.VoiceMailLogin},
                    new PCPTag(Tag.VM_AUTH_RESPONSE){String = string.Empty}
            };
            return ToBytes(tags);
        }
    }
}
