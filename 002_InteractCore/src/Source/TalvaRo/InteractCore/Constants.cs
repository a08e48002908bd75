
namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Audio device constants of the phone.
    /// </summary>
    public static class Constants
    {
        /// <summary>The device id saved when no audio device is chosen</summary>
        public const string NO_AUDIO_DEVICE_UUID = "{00000000-0000-0000-0000-000000000000}";
        /// <summary>Separates a device's friendly name from its id</summary>
        public const string WDEV_UUID_DELIMITER = " :: ";
        /// <summary>Ends the id part of USB devices that come back with a suffix (".usb:")</summary>
        public const string WDEV_LEGACY_UUID_DELIMITER = ".usb:";
        /// <summary>
        /// Used as the size limit for an audio path device list.
        /// </summary>
        public const int AUDIO_PATH_MAX_DEVICES_IN_LIST = 32;
        /// <summary>The appearance type of a call the phone received</summary>
        public const AppearanceType Call = AppearanceType.Call;
    }
}
