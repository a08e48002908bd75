using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Named font sizes of the application.
    /// </summary>
    public enum FontSize
    {
        ExtraSmall,
        Small,
        Label,
        Subtitle,
        MainText,
        Regular,
        Large
    }

    public static class FontSizeExtensions
    {
        /// <summary>
        /// Point size of a named font size.
        /// </summary>
        public static float Size(this FontSize size)
        {
            switch (size)
            {
                case FontSize.ExtraSmall: return FontHelper.FONT_8_25_POINTS;
                case FontSize.Small: return FontHelper.FontSizeSmall;
                case FontSize.Label: return FontHelper.StandardFontSize;
                case FontSize.Subtitle: return FontHelper.StandardFontSize;
                case FontSize.MainText: return 11.25f;
                case FontSize.Large: return 12f;
                default: return FontHelper.SIZEREGULAR;
            }
        }
    }

    /// <summary>
    /// Creates the application's fonts.  All text uses one font family; fonts are shared per style and size.
    /// </summary>
    public class FontHelper
    {
        private const string PreferredFamily = "Segoe UI";

        public const float FONT_8_25_POINTS = 8.25f;
        public const float FontSizeSmall = 9f;
        public const float SIZEREGULAR = 9.75f;
        public const float StandardFontSize = 9f;

        private static readonly FontHelper instance = new FontHelper();

        private readonly Dictionary<KeyValuePair<FontStyle, float>, Font> fonts = new Dictionary<KeyValuePair<FontStyle, float>, Font>();
        private readonly FontFamily family;

        private FontHelper()
        {
            try
            {
                family = new FontFamily(PreferredFamily);
            }
            catch (ArgumentException)
            {
                family = SystemFonts.MessageBoxFont.FontFamily;
            }
        }

        public static FontHelper Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The helper stands for its font family where a font is built from it directly.
        /// </summary>
        public static implicit operator FontFamily(FontHelper helper)
        {
            return helper.family;
        }

        /// <summary>
        /// Regular size scaled to the screen's text scaling (96 DPI = 100%).
        /// </summary>
        public static float ScaledRegularFontSize
        {
            get
            {
                using (var g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return SIZEREGULAR * 96f / Math.Max(96f, g.DpiY);
                }
            }
        }

        /// <summary>
        /// Font of the application's family in the given style and size.
        /// </summary>
        public Font CreateFont(FontStyle style, float size)
        {
            if (size <= 0)
            {
                size = StandardFontSize;
            }

            var key = new KeyValuePair<FontStyle, float>(style, size);
            lock (fonts)
            {
                Font font;
                if (!fonts.TryGetValue(key, out font))
                {
                    FontStyle available = family.IsStyleAvailable(style) ? style : FontStyle.Regular;
                    font = new Font(family, size, available, GraphicsUnit.Point);
                    fonts.Add(key, font);
                }
                return font;
            }
        }

        public Font CreateFont(FontStyle style, FontSize size)
        {
            return CreateFont(style, size.Size());
        }

        /// <summary>
        /// The application's font in the style and size of another font.
        /// </summary>
        public Font CreateFont(Font font)
        {
            return font == null ? CreateFont(FontStyle.Regular, StandardFontSize) : CreateFont(font.Style, font.SizeInPoints);
        }

        public Font GetFont(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font GetFont(float size, FontStyle style)
        {
            return CreateFont(style, size);
        }

        public Font Font(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font Get(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font Create(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font CreateCssFont(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font NewFont(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font GetFontFor(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font GetFensatixFont(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font GetFontInstance(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font GetFontFromStyle(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font FontFromStyle(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font GetBaseFontWithAppliedStyleAndSize(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font ChangeFontSizeAndStyle(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        public Font CreateBulkCollectionFont(FontStyle style, float size)
        {
            return CreateFont(style, size);
        }

        /// <summary>
        /// Font scaled like <see cref="ScaledRegularFontSize"/>.
        /// </summary>
        public Font GetScaledFont(FontStyle style, float size)
        {
            return CreateFont(style, size * ScaledRegularFontSize / SIZEREGULAR);
        }

        /// <summary>
        /// Font of the settings pages.
        /// </summary>
        public Font GetSettingsFont(FontStyle style)
        {
            return CreateFont(style, SIZEREGULAR);
        }

        /// <summary>
        /// The given font's size in another style.
        /// </summary>
        public Font SliceFont(FontStyle style, Font font)
        {
            return CreateFont(style, font == null ? StandardFontSize : font.SizeInPoints);
        }

        /// <summary>
        /// Text color of the setup forms.
        /// </summary>
        public Color SetupFormText()
        {
            return ThemeSupport.Text;
        }

        /// <summary>
        /// Gives a control and all its children the application's font in their own style and size.
        /// </summary>
        public static void ApplyFonts(Control control)
        {
            if (control == null)
            {
                return;
            }

            control.Font = Instance.CreateFont(control.Font);
            foreach (Control child in control.Controls)
            {
                ApplyFonts(child);
            }
        }
    }
}
