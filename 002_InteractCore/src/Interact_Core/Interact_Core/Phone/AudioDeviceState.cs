/*
 * Audio device states numbered from Normal (0) to SpeakerphoneSpeakerEnabled (5).
 */
using Fensatix.Interact.Logic;

namespace Fensatix.Interact.Phone
{
    public enum AudioDeviceState
    {
        Normal = 0,
        NoMic,
        NoSpeaker,
        Off, HandsetSpeakerEnabled, SpeakerphoneSpeakerEnabled
    }
}
