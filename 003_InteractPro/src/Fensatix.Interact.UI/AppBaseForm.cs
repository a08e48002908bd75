using System.Windows.Forms;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The application's framework window as the dial box sees it: whether a form belongs to it,
    /// whether its phone has a device for the dial pad tones, and which device that is.
    /// </summary>
    public static class AppBaseForm
    {
        private static BaseFramework instance;

        /// <summary>Whether the form is, or is owned by, the framework window (which is then remembered)</summary>
        public static bool HasInstance(Form form)
        {
            BaseFramework framework = form as BaseFramework ?? form?.Owner as BaseFramework;
            if (framework != null)
                instance = framework;
            return framework != null;
        }

        /// <summary>Whether the phone of the form's framework window has a device selected for the dial pad tones</summary>
        public static bool HasDevice(Form form)
        {
            if (!HasInstance(form) || !(instance.Phone is VergePhone))
                return false;
            WispDeviceList list;
            return instance.Phone.VolumeControl.WispDevices.TryGetValue(WispDeviceType.DIS_DEVICE, out list)
                && !string.IsNullOrEmpty(list.Selected);
        }

        /// <summary>The devices of the framework window's phone</summary>
        public static DeviceRecord DeviceRecordFor
        {
            get { return new DeviceRecord(instance == null ? null : instance.Phone); }
        }

        /// <summary>The devices of one phone</summary>
        public sealed class DeviceRecord
        {
            public readonly PhoneDevice phone;

            internal DeviceRecord(Phone.Phone ownPhone)
            {
                phone = new PhoneDevice(ownPhone);
            }
        }

        /// <summary>
        /// The recording device of a phone: Device_Index is its place in the phone's list, counted from 1 (0: none selected).
        /// </summary>
        public sealed class PhoneDevice
        {
            public readonly int Device_Index;

            internal PhoneDevice(Phone.Phone ownPhone)
            {
                WispDeviceList list;
                if (ownPhone != null && ownPhone.VolumeControl.WispDevices.TryGetValue(WispDeviceType.DEVICE_RECORD_INDEX, out list)
                    && list.DevList != null)
                    Device_Index = list.DevList.IndexOf(list.Selected) + 1;
            }
        }
    }

    /// <summary>
    /// Limits of the number entered in the dial box.
    /// </summary>
    public static class DialLimits
    {
        /// <summary>
        /// Digits count as entered once the box holds more than this many characters.
        /// </summary>
        public const int MaxNumericLength = 0;
    }
}
