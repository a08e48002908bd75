using Fensatix.Interact.Phone;
using NAudio.CoreAudioApi;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Finds the sound devices voicemail plays on.
    /// </summary>
    public static class AudioDeviceHelper
    {
        /// <summary>
        /// The output device of the given name (the system's default output when none has that name).
        /// </summary>
        public static MMDevice GetDevice(string deviceName)
        {
            return RingtonePlayer.getDeviceByName(deviceName ?? string.Empty);
        }
    }

    /// <summary>
    /// The devices a Verge phone plays its audio on.
    /// </summary>
    public static class VergePhoneAudioDevices
    {
        /// <summary>
        /// Name of the device selected for a kind of audio; output (played) audio goes to the handset speaker.
        /// </summary>
        public static string GetDefaultAudioDeviceDataFlow(this VergePhone phone, WispDeviceType type)
        {
            switch (type)
            {
                case WispDeviceType.Headset:
                case WispDeviceType.OnBoardSpeaker:
                case WispDeviceType.HandsetSpeaker:
                    return phone.getSelectedDeviceNameByType(type);
                default:
                    return phone.getSelectedDeviceNameByType(WispDeviceType.HandsetSpeaker);
            }
        }
    }
}
