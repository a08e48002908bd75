using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Images and icons of the user interface.  The original artwork is not part of the sources; every resource
    /// is a blank (transparent) picture of the size its name gives (..._13, ..._16, ..._18; 16 pixels otherwise),
    /// created once on first use; the warning icon (Validator) is drawn as a red disc with a white '!'.
    /// </summary>
    public static class UIResource
    {
        private const int DefaultSize = 16;
        private static readonly Dictionary<string, Bitmap> images = new Dictionary<string, Bitmap>();
        private static readonly Dictionary<string, Icon> icons = new Dictionary<string, Icon>();
        private static readonly Regex SizeSuffix = new Regex(@"_(13|16|18)$");

        public static Bitmap Contacts_Add => GetImage(nameof(Contacts_Add));
        public static Bitmap Contacts_Add_Disabled => GetImage(nameof(Contacts_Add_Disabled));
        public static Bitmap Contacts_Add_Disabled_Dark => GetImage(nameof(Contacts_Add_Disabled_Dark));
        public static Bitmap Dialpad_Backspace_Disabled => GetImage(nameof(Dialpad_Backspace_Disabled));
        public static Bitmap Dialpad_Backspace_Disabled_Dark => GetImage(nameof(Dialpad_Backspace_Disabled_Dark));
        public static Bitmap GhostImage => GetImage(nameof(GhostImage));
        public static Bitmap Icon_DND => GetImage(nameof(Icon_DND));
        public static Bitmap Icon_DND_Disabled => GetImage(nameof(Icon_DND_Disabled));
        public static Bitmap Icon_DND_Disabled_Dark => GetImage(nameof(Icon_DND_Disabled_Dark));
        public static Bitmap Icon_MediumSteelBlueT => GetImage(nameof(Icon_MediumSteelBlueT));
        public static Bitmap Icon_RecordPause => GetImage(nameof(Icon_RecordPause));
        public static Bitmap Icon_RecordPause_Disabled => GetImage(nameof(Icon_RecordPause_Disabled));
        public static Bitmap Icon_RecordPause_Disabled_Dark => GetImage(nameof(Icon_RecordPause_Disabled_Dark));
        public static Bitmap Icon_RecordResume => GetImage(nameof(Icon_RecordResume));
        public static Bitmap Icon_RecordResume_Disabled => GetImage(nameof(Icon_RecordResume_Disabled));
        public static Bitmap Icon_RecordResume_Disabled_Dark => GetImage(nameof(Icon_RecordResume_Disabled_Dark));
        public static Bitmap Icon_RecordStart => GetImage(nameof(Icon_RecordStart));
        public static Bitmap Icon_RecordStart_Disabled => GetImage(nameof(Icon_RecordStart_Disabled));
        public static Bitmap Icon_RecordStart_Disabled_Dark => GetImage(nameof(Icon_RecordStart_Disabled_Dark));
        public static Bitmap Icon_RecordStop => GetImage(nameof(Icon_RecordStop));
        public static Bitmap Icon_RecordStop_Disabled => GetImage(nameof(Icon_RecordStop_Disabled));
        public static Bitmap Icon_RecordStop_Disabled_Dark => GetImage(nameof(Icon_RecordStop_Disabled_Dark));
        public static Bitmap InCall => GetImage(nameof(InCall));
        public static Bitmap InCall_Missed => GetImage(nameof(InCall_Missed));
        public static Icon Interact => GetIcon(nameof(Interact));
        public static Icon Interact_Busy01 => GetIcon(nameof(Interact_Busy01));
        public static Icon Interact_Busy02 => GetIcon(nameof(Interact_Busy02));
        public static Icon Interact_Busy03 => GetIcon(nameof(Interact_Busy03));
        public static Icon Interact_Busy04 => GetIcon(nameof(Interact_Busy04));
        public static Icon Interact_Busy05 => GetIcon(nameof(Interact_Busy05));
        public static Icon Interact_Busy06 => GetIcon(nameof(Interact_Busy06));
        public static Icon Interact_Busy07 => GetIcon(nameof(Interact_Busy07));
        public static Icon Interact_Busy08 => GetIcon(nameof(Interact_Busy08));
        public static Icon Interact_Busy09 => GetIcon(nameof(Interact_Busy09));
        public static Icon Interact_Recording => GetIcon(nameof(Interact_Recording));
        public static Icon Interact_Tray => GetIcon(nameof(Interact_Tray));
        public static Bitmap Mute => GetImage(nameof(Mute));
        public static Bitmap MuteIndicator_Dark => GetImage(nameof(MuteIndicator_Dark));
        public static Bitmap MuteIndicator_Light => GetImage(nameof(MuteIndicator_Light));
        public static Bitmap Mute_Disabled => GetImage(nameof(Mute_Disabled));
        public static Bitmap Mute_Disabled_Dark => GetImage(nameof(Mute_Disabled_Dark));
        public static Bitmap OutCall => GetImage(nameof(OutCall));
        public static Bitmap OutCall_NoAnswer => GetImage(nameof(OutCall_NoAnswer));
        public static Bitmap SearchWatermark => GetImage(nameof(SearchWatermark));
        public static Bitmap SearchWatermark_Dark => GetImage(nameof(SearchWatermark_Dark));
        public static Bitmap TriangleDown20 => GetImage(nameof(TriangleDown20));
        public static Bitmap TriangleDownMouseOver20 => GetImage(nameof(TriangleDownMouseOver20));
        public static Bitmap TriangleDownPressed20 => GetImage(nameof(TriangleDownPressed20));
        public static Bitmap TriangleRight20 => GetImage(nameof(TriangleRight20));
        public static Bitmap TriangleRightMouseOver20 => GetImage(nameof(TriangleRightMouseOver20));
        public static Bitmap TriangleRightPressed20 => GetImage(nameof(TriangleRightPressed20));
        public static Icon Validator => GetIcon(nameof(Validator), "!");
        public static Bitmap ic_bell => GetImage(nameof(ic_bell));
        public static Bitmap ic_bell_16_darksteelblue => GetImage(nameof(ic_bell_16_darksteelblue));
        public static Bitmap ic_bell_16_lightsteelblue => GetImage(nameof(ic_bell_16_lightsteelblue));
        public static Bitmap ic_bell_16_rich_white => GetImage(nameof(ic_bell_16_rich_white));
        public static Bitmap ic_bell_16_white => GetImage(nameof(ic_bell_16_white));
        public static Bitmap ic_contact_ghost_3x => GetImage(nameof(ic_contact_ghost_3x));
        public static Bitmap ic_contact_ghost_inv => GetImage(nameof(ic_contact_ghost_inv));
        public static Bitmap ic_contact_ghost_inv_90 => GetImage(nameof(ic_contact_ghost_inv_90));
        public static Icon ic_contacts_sync_interact => GetIcon(nameof(ic_contacts_sync_interact));
        public static Bitmap ic_grid_view_high => GetImage(nameof(ic_grid_view_high));
        public static Bitmap ic_grid_view_high_disabled => GetImage(nameof(ic_grid_view_high_disabled));
        public static Bitmap ic_grid_view_high_disabled_dark => GetImage(nameof(ic_grid_view_high_disabled_dark));
        public static Bitmap ic_grid_view_low => GetImage(nameof(ic_grid_view_low));
        public static Bitmap ic_grid_view_low_disabled => GetImage(nameof(ic_grid_view_low_disabled));
        public static Bitmap ic_grid_view_low_disabled_dark => GetImage(nameof(ic_grid_view_low_disabled_dark));
        public static Bitmap ic_grid_view_med => GetImage(nameof(ic_grid_view_med));
        public static Bitmap ic_grid_view_med_disabled => GetImage(nameof(ic_grid_view_med_disabled));
        public static Bitmap ic_grid_view_med_disabled_dark => GetImage(nameof(ic_grid_view_med_disabled_dark));
        public static Bitmap ic_info_interact => GetImage(nameof(ic_info_interact));
        public static Bitmap ic_interact_dialpad_0 => GetImage(nameof(ic_interact_dialpad_0));
        public static Bitmap ic_interact_dialpad_0_dark => GetImage(nameof(ic_interact_dialpad_0_dark));
        public static Bitmap ic_interact_dialpad_1 => GetImage(nameof(ic_interact_dialpad_1));
        public static Bitmap ic_interact_dialpad_1_dark => GetImage(nameof(ic_interact_dialpad_1_dark));
        public static Bitmap ic_interact_dialpad_2 => GetImage(nameof(ic_interact_dialpad_2));
        public static Bitmap ic_interact_dialpad_2_dark => GetImage(nameof(ic_interact_dialpad_2_dark));
        public static Bitmap ic_interact_dialpad_3 => GetImage(nameof(ic_interact_dialpad_3));
        public static Bitmap ic_interact_dialpad_3_dark => GetImage(nameof(ic_interact_dialpad_3_dark));
        public static Bitmap ic_interact_dialpad_4 => GetImage(nameof(ic_interact_dialpad_4));
        public static Bitmap ic_interact_dialpad_4_dark => GetImage(nameof(ic_interact_dialpad_4_dark));
        public static Bitmap ic_interact_dialpad_5 => GetImage(nameof(ic_interact_dialpad_5));
        public static Bitmap ic_interact_dialpad_5_dark => GetImage(nameof(ic_interact_dialpad_5_dark));
        public static Bitmap ic_interact_dialpad_6 => GetImage(nameof(ic_interact_dialpad_6));
        public static Bitmap ic_interact_dialpad_6_dark => GetImage(nameof(ic_interact_dialpad_6_dark));
        public static Bitmap ic_interact_dialpad_7 => GetImage(nameof(ic_interact_dialpad_7));
        public static Bitmap ic_interact_dialpad_7_dark => GetImage(nameof(ic_interact_dialpad_7_dark));
        public static Bitmap ic_interact_dialpad_8 => GetImage(nameof(ic_interact_dialpad_8));
        public static Bitmap ic_interact_dialpad_8_dark => GetImage(nameof(ic_interact_dialpad_8_dark));
        public static Bitmap ic_interact_dialpad_9 => GetImage(nameof(ic_interact_dialpad_9));
        public static Bitmap ic_interact_dialpad_9_dark => GetImage(nameof(ic_interact_dialpad_9_dark));
        public static Bitmap ic_interact_dialpad_call => GetImage(nameof(ic_interact_dialpad_call));
        public static Bitmap ic_interact_dialpad_call_dark => GetImage(nameof(ic_interact_dialpad_call_dark));
        public static Bitmap ic_interact_dialpad_call_disabled => GetImage(nameof(ic_interact_dialpad_call_disabled));
        public static Bitmap ic_interact_dialpad_call_disabled_dark => GetImage(nameof(ic_interact_dialpad_call_disabled_dark));
        public static Bitmap ic_interact_dialpad_hash => GetImage(nameof(ic_interact_dialpad_hash));
        public static Bitmap ic_interact_dialpad_hash_dark => GetImage(nameof(ic_interact_dialpad_hash_dark));
        public static Bitmap ic_interact_dialpad_star => GetImage(nameof(ic_interact_dialpad_star));
        public static Bitmap ic_interact_dialpad_star_dark => GetImage(nameof(ic_interact_dialpad_star_dark));
        public static Bitmap ic_interact_fav_filter_selected => GetImage(nameof(ic_interact_fav_filter_selected));
        public static Bitmap ic_interact_fav_filter_selected_disabled => GetImage(nameof(ic_interact_fav_filter_selected_disabled));
        public static Bitmap ic_interact_fav_filter_selected_disabled_dark => GetImage(nameof(ic_interact_fav_filter_selected_disabled_dark));
        public static Bitmap ic_interact_fav_filter_unselected => GetImage(nameof(ic_interact_fav_filter_unselected));
        public static Bitmap ic_interact_fav_filter_unselected_disabled => GetImage(nameof(ic_interact_fav_filter_unselected_disabled));
        public static Bitmap ic_interact_fav_filter_unselected_disabled_dark => GetImage(nameof(ic_interact_fav_filter_unselected_disabled_dark));
        public static Bitmap ic_interact_fav_unselected_13 => GetImage(nameof(ic_interact_fav_unselected_13));
        public static Bitmap ic_interact_fav_unselected_16 => GetImage(nameof(ic_interact_fav_unselected_16));
        public static Bitmap ic_interact_fav_unselected_18 => GetImage(nameof(ic_interact_fav_unselected_18));
        public static Bitmap ic_interact_fav_unselected_mediumsteelblue_13 => GetImage(nameof(ic_interact_fav_unselected_mediumsteelblue_13));
        public static Bitmap ic_interact_fav_unselected_mediumsteelblue_16 => GetImage(nameof(ic_interact_fav_unselected_mediumsteelblue_16));
        public static Bitmap ic_interact_fav_unselected_mediumsteelblue_18 => GetImage(nameof(ic_interact_fav_unselected_mediumsteelblue_18));
        public static Bitmap ic_interact_speaker => GetImage(nameof(ic_interact_speaker));
        public static Bitmap ic_interact_speaker_disabled => GetImage(nameof(ic_interact_speaker_disabled));
        public static Bitmap ic_interact_speaker_disabled_dark => GetImage(nameof(ic_interact_speaker_disabled_dark));
        public static Bitmap ic_presence_away_lightsteelblue_13 => GetImage(nameof(ic_presence_away_lightsteelblue_13));
        public static Bitmap ic_presence_away_lightsteelblue_16 => GetImage(nameof(ic_presence_away_lightsteelblue_16));
        public static Bitmap ic_presence_away_lightsteelblue_18 => GetImage(nameof(ic_presence_away_lightsteelblue_18));
        public static Bitmap ic_presence_away_mediumsteelblue_13 => GetImage(nameof(ic_presence_away_mediumsteelblue_13));
        public static Bitmap ic_presence_away_mediumsteelblue_16 => GetImage(nameof(ic_presence_away_mediumsteelblue_16));
        public static Bitmap ic_presence_away_mediumsteelblue_18 => GetImage(nameof(ic_presence_away_mediumsteelblue_18));
        public static Bitmap ic_presence_business_trip_lightsteelblue_13 => GetImage(nameof(ic_presence_business_trip_lightsteelblue_13));
        public static Bitmap ic_presence_business_trip_lightsteelblue_16 => GetImage(nameof(ic_presence_business_trip_lightsteelblue_16));
        public static Bitmap ic_presence_business_trip_lightsteelblue_18 => GetImage(nameof(ic_presence_business_trip_lightsteelblue_18));
        public static Bitmap ic_presence_business_trip_mediumsteelblue_13 => GetImage(nameof(ic_presence_business_trip_mediumsteelblue_13));
        public static Bitmap ic_presence_business_trip_mediumsteelblue_16 => GetImage(nameof(ic_presence_business_trip_mediumsteelblue_16));
        public static Bitmap ic_presence_business_trip_mediumsteelblue_18 => GetImage(nameof(ic_presence_business_trip_mediumsteelblue_18));
        public static Bitmap ic_presence_busy_lightsteelblue_13 => GetImage(nameof(ic_presence_busy_lightsteelblue_13));
        public static Bitmap ic_presence_busy_lightsteelblue_16 => GetImage(nameof(ic_presence_busy_lightsteelblue_16));
        public static Bitmap ic_presence_busy_lightsteelblue_18 => GetImage(nameof(ic_presence_busy_lightsteelblue_18));
        public static Bitmap ic_presence_busy_mediumsteelblue_13 => GetImage(nameof(ic_presence_busy_mediumsteelblue_13));
        public static Bitmap ic_presence_busy_mediumsteelblue_16 => GetImage(nameof(ic_presence_busy_mediumsteelblue_16));
        public static Bitmap ic_presence_busy_mediumsteelblue_18 => GetImage(nameof(ic_presence_busy_mediumsteelblue_18));
        public static Bitmap ic_presence_home_lightsteelblue_13 => GetImage(nameof(ic_presence_home_lightsteelblue_13));
        public static Bitmap ic_presence_home_lightsteelblue_16 => GetImage(nameof(ic_presence_home_lightsteelblue_16));
        public static Bitmap ic_presence_home_lightsteelblue_18 => GetImage(nameof(ic_presence_home_lightsteelblue_18));
        public static Bitmap ic_presence_home_mediumsteelblue_13 => GetImage(nameof(ic_presence_home_mediumsteelblue_13));
        public static Bitmap ic_presence_home_mediumsteelblue_16 => GetImage(nameof(ic_presence_home_mediumsteelblue_16));
        public static Bitmap ic_presence_home_mediumsteelblue_18 => GetImage(nameof(ic_presence_home_mediumsteelblue_18));
        public static Bitmap ic_presence_meeting_lightsteelblue_13 => GetImage(nameof(ic_presence_meeting_lightsteelblue_13));
        public static Bitmap ic_presence_meeting_lightsteelblue_16 => GetImage(nameof(ic_presence_meeting_lightsteelblue_16));
        public static Bitmap ic_presence_meeting_lightsteelblue_18 => GetImage(nameof(ic_presence_meeting_lightsteelblue_18));
        public static Bitmap ic_presence_meeting_mediumsteelblue_13 => GetImage(nameof(ic_presence_meeting_mediumsteelblue_13));
        public static Bitmap ic_presence_meeting_mediumsteelblue_16 => GetImage(nameof(ic_presence_meeting_mediumsteelblue_16));
        public static Bitmap ic_presence_meeting_mediumsteelblue_18 => GetImage(nameof(ic_presence_meeting_mediumsteelblue_18));
        public static Bitmap ic_presence_unknown_lightsteelblue_13 => GetImage(nameof(ic_presence_unknown_lightsteelblue_13));
        public static Bitmap ic_presence_unknown_lightsteelblue_16 => GetImage(nameof(ic_presence_unknown_lightsteelblue_16));
        public static Bitmap ic_presence_unknown_lightsteelblue_18 => GetImage(nameof(ic_presence_unknown_lightsteelblue_18));
        public static Bitmap ic_presence_unknown_mediumsteelblue_13 => GetImage(nameof(ic_presence_unknown_mediumsteelblue_13));
        public static Bitmap ic_presence_unknown_mediumsteelblue_16 => GetImage(nameof(ic_presence_unknown_mediumsteelblue_16));
        public static Bitmap ic_presence_unknown_mediumsteelblue_18 => GetImage(nameof(ic_presence_unknown_mediumsteelblue_18));
        public static Bitmap ic_presence_vacation_lightsteelblue_13 => GetImage(nameof(ic_presence_vacation_lightsteelblue_13));
        public static Bitmap ic_presence_vacation_lightsteelblue_16 => GetImage(nameof(ic_presence_vacation_lightsteelblue_16));
        public static Bitmap ic_presence_vacation_lightsteelblue_18 => GetImage(nameof(ic_presence_vacation_lightsteelblue_18));
        public static Bitmap ic_presence_vacation_mediumsteelblue_13 => GetImage(nameof(ic_presence_vacation_mediumsteelblue_13));
        public static Bitmap ic_presence_vacation_mediumsteelblue_16 => GetImage(nameof(ic_presence_vacation_mediumsteelblue_16));
        public static Bitmap ic_presence_vacation_mediumsteelblue_18 => GetImage(nameof(ic_presence_vacation_mediumsteelblue_18));
        public static Bitmap ic_question_interact => GetImage(nameof(ic_question_interact));
        public static Bitmap ic_system_icon_auto_attendant_inv => GetImage(nameof(ic_system_icon_auto_attendant_inv));
        public static Bitmap ic_system_icon_auto_attendant_inv_90 => GetImage(nameof(ic_system_icon_auto_attendant_inv_90));
        public static Bitmap ic_system_icon_auto_attendant_reach => GetImage(nameof(ic_system_icon_auto_attendant_reach));
        public static Bitmap ic_system_icon_auto_attendant_reach_90 => GetImage(nameof(ic_system_icon_auto_attendant_reach_90));
        public static Bitmap ic_system_icon_conference_center_inv => GetImage(nameof(ic_system_icon_conference_center_inv));
        public static Bitmap ic_system_icon_conference_center_inv_90 => GetImage(nameof(ic_system_icon_conference_center_inv_90));
        public static Bitmap ic_system_icon_conference_center_light => GetImage(nameof(ic_system_icon_conference_center_light));
        public static Bitmap ic_system_icon_conference_center_light_90 => GetImage(nameof(ic_system_icon_conference_center_light_90));
        public static Bitmap ic_system_icon_door_relay_inv => GetImage(nameof(ic_system_icon_door_relay_inv));
        public static Bitmap ic_system_icon_door_relay_inv_90 => GetImage(nameof(ic_system_icon_door_relay_inv_90));
        public static Bitmap ic_system_icon_door_relay_reach => GetImage(nameof(ic_system_icon_door_relay_reach));
        public static Bitmap ic_system_icon_door_relay_reach_90 => GetImage(nameof(ic_system_icon_door_relay_reach_90));
        public static Bitmap ic_system_icon_extensions_inv => GetImage(nameof(ic_system_icon_extensions_inv));
        public static Bitmap ic_system_icon_extensions_inv_90 => GetImage(nameof(ic_system_icon_extensions_inv_90));
        public static Bitmap ic_system_icon_extensions_light => GetImage(nameof(ic_system_icon_extensions_light));
        public static Bitmap ic_system_icon_extensions_light_90 => GetImage(nameof(ic_system_icon_extensions_light_90));
        public static Bitmap ic_system_icon_fensatix_user_inv => GetImage(nameof(ic_system_icon_fensatix_user_inv));
        public static Bitmap ic_system_icon_fensatix_user_inv_90 => GetImage(nameof(ic_system_icon_fensatix_user_inv_90));
        public static Bitmap ic_system_icon_fensatix_user_light => GetImage(nameof(ic_system_icon_fensatix_user_light));
        public static Bitmap ic_system_icon_fensatix_user_light_90 => GetImage(nameof(ic_system_icon_fensatix_user_light_90));
        public static Bitmap ic_system_icon_fensatix_user_red => GetImage(nameof(ic_system_icon_fensatix_user_red));
        public static Bitmap ic_system_icon_fensatix_user_red_inv => GetImage(nameof(ic_system_icon_fensatix_user_red_inv));
        public static Bitmap ic_system_icon_fensatix_user_yellow => GetImage(nameof(ic_system_icon_fensatix_user_yellow));
        public static Bitmap ic_system_icon_fensatix_user_yellow_dark => GetImage(nameof(ic_system_icon_fensatix_user_yellow_dark));
        public static Bitmap ic_system_icon_speed_dial_inv => GetImage(nameof(ic_system_icon_speed_dial_inv));
        public static Bitmap ic_system_icon_speed_dial_inv_90 => GetImage(nameof(ic_system_icon_speed_dial_inv_90));
        public static Bitmap ic_system_icon_speed_dial_light => GetImage(nameof(ic_system_icon_speed_dial_light));
        public static Bitmap ic_system_icon_speed_dial_light_90 => GetImage(nameof(ic_system_icon_speed_dial_light_90));
        public static Bitmap ic_warning_interact => GetImage(nameof(ic_warning_interact));
        public static Bitmap popout_black => GetImage(nameof(popout_black));
        public static Bitmap popout_white => GetImage(nameof(popout_white));

        private static int SizeOf(string name)
        {
            Match match = SizeSuffix.Match(name);
            return match.Success ? Math.Max(1, int.Parse(match.Groups[1].Value)) : DefaultSize;
        }

        private static Bitmap GetImage(string name)
        {
            lock (images)
            {
                Bitmap image;
                if (!images.TryGetValue(name, out image))
                {
                    int size = SizeOf(name);
                    image = new Bitmap(size, size, PixelFormat.Format32bppArgb);
                    images.Add(name, image);
                }
                return image;
            }
        }

        private static Icon GetIcon(string name, string mark = null)
        {
            lock (icons)
            {
                Icon icon;
                if (!icons.TryGetValue(name, out icon))
                {
                    icon = mark == null ? new Icon(new MemoryStream(CreateBlankIconFile(DefaultSize))) : CreateMarkIcon(mark);
                    icons.Add(name, icon);
                }
                return icon;
            }
        }

        /// <summary>
        /// An icon showing a white mark on a red disc.
        /// </summary>
        private static Icon CreateMarkIcon(string mark)
        {
            var image = new Bitmap(DefaultSize, DefaultSize, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(image))
            using (var font = new Font(FontFamily.GenericSansSerif, 10F, FontStyle.Bold, GraphicsUnit.Pixel))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillEllipse(Brushes.Red, 0, 0, DefaultSize - 1, DefaultSize - 1);
                g.DrawString(mark, font, Brushes.White, new RectangleF(0, 0, DefaultSize, DefaultSize), format);
            }
            return Icon.FromHandle(image.GetHicon());
        }

        /// <summary>
        /// Bytes of a .ico file holding one transparent 32 bit image.
        /// </summary>
        internal static byte[] CreateBlankIconFile(int size)
        {
            int pixelBytes = size * size * 4;
            int maskBytes = ((size + 31) / 32) * 4 * size;
            int imageBytes = 40 + pixelBytes + maskBytes;

            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // ICONDIR
                writer.Write((short)0);
                writer.Write((short)1);
                writer.Write((short)1);
                // ICONDIRENTRY
                writer.Write((byte)size);
                writer.Write((byte)size);
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(imageBytes);
                writer.Write(6 + 16);
                // BITMAPINFOHEADER (height counts the image and its mask)
                writer.Write(40);
                writer.Write(size);
                writer.Write(size * 2);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(0);
                writer.Write(pixelBytes + maskBytes);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                // transparent pixels, then an AND mask with every pixel masked out
                writer.Write(new byte[pixelBytes]);
                byte[] mask = new byte[maskBytes];
                for (int i = 0; i < mask.Length; i++)
                {
                    mask[i] = 0xFF;
                }
                writer.Write(mask);
                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
