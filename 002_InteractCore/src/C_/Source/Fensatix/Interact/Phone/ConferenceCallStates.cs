/*
 * Decodes a conference participant's flag word into an active or not-active ResultCode and three
 * booleans for active speaker, inbound mute and outbound silence. The constructor does all the
 * decoding once through IsSet. Afterwards only IsConferenceState can be read outside the class,
 * and it reports whether the active bit was set.
 */
namespace Fensatix.Interact.Phone
{
    using App;

    public class ConferenceCallStates
    {
        public const uint ActiveMask = 1;
        private const uint ActiveSpeakerMask = 2;
        private const uint InboundMutedMask = 4;
        private const uint OutboundSilencedMask = 8;
        private ResultCode state;
        private bool activeSpeaker;
        private bool inboundAudioMuted;
        private bool outboundAudioSilenced;

        public ConferenceCallStates(uint flags)
        {
            // Flags 5 (binary 101) give Active with inbound audio muted, while the speaker and
            // outbound bits stay false.
            if (this.IsSet(flags, ActiveMask))
            {
                this.State = ResultCode.Active;
            }
            else
            {
                this.State = ResultCode.NotActive;
            }
            this.ActiveSpeaker = this.IsSet(flags, ActiveSpeakerMask);
            this.InboundAudioMuted = this.IsSet(flags, InboundMutedMask);
            this.OutboundAudioSilenced = this.IsSet(flags, OutboundSilencedMask);
        }

        internal bool IsConferenceState
        {
            get
            {
                return (this.State == ResultCode.Active);
            }
        }

        private ResultCode State
        {
            get
            {
                return this.state;
            }
            set
            {
                this.state = value;
            }
        }

        private bool ActiveSpeaker
        {
            get
            {
                return this.activeSpeaker;
            }
            set
            {
                this.activeSpeaker = value;
            }
        }

        private bool InboundAudioMuted
        {
            get
            {
                return this.inboundAudioMuted;
            }
            set
            {
                this.inboundAudioMuted = value;
            }
        }

        private bool OutboundAudioSilenced
        {
            get
            {
                return this.outboundAudioSilenced;
            }
            set
            {
                this.outboundAudioSilenced = value;
            }
        }

        private bool IsSet(uint flags, uint mask)
        {
            // Any nonzero overlap counts as set, so a multi-bit mask would match when just one of
            // its bits is present.
            return ((flags & mask) > 0);
        }
    }
}
