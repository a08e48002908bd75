using System;
using System.Drawing;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;

namespace Interact_Professional.Properties
{
    /// <summary>
    /// Texts and pictures of the voicemail list.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap ghost_16x16 => Fensatix.Interact.UI.PlaceholderArt.GetImage("ghost_16x16", 16);

        internal static Bitmap ghost48x48 => Fensatix.Interact.UI.PlaceholderArt.GetImage("ghost48x48", 48);

        /// <summary>Date and time a message was left, as the list shows it.</summary>
        internal static string VoicemailTimeFormat => "g";

        /// <summary>Between the time and the length of a message.</summary>
        internal static string space => " (";

        /// <summary>After the length of a message.</summary>
        internal static string closeBracket => ")";

        internal static string VoicemailDuration_MinutesSeconds => "{0}:{1:00}";

        internal static string VoicemailDuration_HoursMinutesSeconds => "{0}:{1:00}:{2:00}";
    }
}

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// Finds who left a voicemail among the users of the phone system.
    /// </summary>
    internal static class CallHelper
    {
        public static MatchedContactInfo GetMatchedContactInfo(InboundVoicemail vm)
        {
            return GetMatchedContactInfo(vm?.CallbackNumber);
        }

        public static MatchedContactInfo GetMatchedContactInfo(ReadonlyContactData contact)
        {
            return GetMatchedContactInfo(contact?.DefaultNumber?.PhoneNumber);
        }

        private static MatchedContactInfo GetMatchedContactInfo(string number)
        {
            if (string.IsNullOrEmpty(number) || UserManager.Instance.Users == null)
            {
                return null;
            }

            User user = UserManager.Instance.Users.Find(u => u.Extension == number);
            return user == null
                ? null
                : new MatchedContactInfo(user.FullName, null, null, true, false, user.VoiceMailEnabled, user.Parkable);
        }
    }

    /// <summary>
    /// The helpers the voicemail tiles name and format their messages with.
    /// </summary>
    internal static class InteracteGlobals
    {
        public static class FullNameHelper
        {
            /// <summary>
            /// The caller's name, else the number to call back.
            /// </summary>
            public static string GetFullName(InboundVoicemail vm)
            {
                return string.IsNullOrEmpty(vm?.CallerName) ? FormatterHelper.GetDisplayName(vm) : vm.CallerName;
            }

            /// <summary>
            /// Shows the names of the tile in the order.
            /// </summary>
            public static void SetCustomerNameOrder(VoicemailControlProxy proxy, DisplayOrder order)
            {
                proxy.DisplayOrder = order;
            }
        }

        public static class FormatterHelper
        {
            /// <summary>
            /// The number to call back, as the lists show numbers.
            /// </summary>
            public static string GetDisplayName(InboundVoicemail vm)
            {
                return PhoneNumberHelper.FormatPhoneNumberForDisplay(vm?.CallbackNumber) ?? string.Empty;
            }
        }

        public static class AddressBookManager
        {
            /// <summary>
            /// The label of the number (its kind).
            /// </summary>
            public static string GetLabel(ReadonlyContactPhoneNumberData number)
            {
                return number == null ? string.Empty : ContactPhoneNumberFormatter.NumberLabel(number) ?? string.Empty;
            }
        }
    }

    /// <summary>
    /// The display's zoom (its resolution against the standard 96 dpi).
    /// </summary>
    internal static class Display
    {
        private static float? zoom;

        public static float Zoom
        {
            get
            {
                if (zoom == null)
                {
                    try
                    {
                        using (var bitmap = new Bitmap(1, 1))
                        using (Graphics graphics = Graphics.FromImage(bitmap))
                        {
                            zoom = graphics.DpiX / 96f;
                        }
                    }
                    catch (Exception)
                    {
                        zoom = 1f;
                    }
                }
                return zoom.Value;
            }
        }
    }

    /// <summary>
    /// The heights of the voicemail tiles.
    /// </summary>
    internal static class ScaleDefinitions
    {
        /// <summary>
        /// The height of a tile at the zoom level, scaled for the display.
        /// </summary>
        public static int? GetScaleValueForZoom(DensityLevel density, float zoom)
        {
            int height;
            switch (density)
            {
                case DensityLevel.SingleLine:
                case DensityLevel.Compact:
                    height = 27;
                    break;
                case DensityLevel.Small:
                    height = 40;
                    break;
                case DensityLevel.Large:
                case DensityLevel.ExtraLarge:
                    height = 65;
                    break;
                default:
                    height = 50;
                    break;
            }
            return (int)Math.Round(height * zoom);
        }
    }
}
