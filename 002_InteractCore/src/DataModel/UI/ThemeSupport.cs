/*
 * Supplies the colours, icons and a few layout values the UI draws with, choosing between a light
 * and a dark palette by a theme read from the current user's registry. Theme reads the registry
 * value, parses it into ThemeName and caches it in _themeChange. ActiveThemeColors picks that
 * theme's table out of AllColors, and the many slot properties index that table with the private
 * ThemeColorKey. Image, opacity and ringing properties test Theme directly instead of going
 * through the table. SwitchTheme only rewrites the registry value, so a theme already cached and
 * the readonly colours fixed at type initialisation do not follow it. Small helpers turn colours
 * into hex strings or HTML font text, and ThemeChanged repaints a control in the current colours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Fensatix.Interact.Utility;
using Microsoft.Win32;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Every member is static, and the first touch of any member runs the field initialisers top to
    /// bottom. Several of those initialisers, such as ButtonActive and BarSingleLineColor, read
    /// theme slots, so the registry is read during type initialisation.
    /// </summary>
    public static class ThemeSupport
    {
        /// <summary>
        /// Opened under Registry.CurrentUser both by Theme, read-only, and by SwitchTheme, writable
        /// and created if absent, so the setting is kept per Windows user.
        /// </summary>
        private const string SKRegistryPath = @"Software\Fensatix\Interact";
        /// <summary>
        /// Name of the string value that holds the theme name; Theme also appends it to the theme
        /// name to build the key it passes to FeatureUsageTracker.
        /// </summary>
        private const string SKRegistryQueryThemeKey = "Theme";
        /// <summary>
        /// Closes the element that SingleFontColorTag opens; HtmlFontColor places the text between
        /// the two.
        /// </summary>
        private const string FontCloseTag = "</font>";

        /// <summary>
        /// Used when the registry holds no string value, and also as the table ActiveThemeColors
        /// falls back to. Inside this class the bare name DefaultTheme resolves to this field
        /// (Light), not to the enum member ThemeName.DefaultTheme, which equals Dark.
        /// </summary>
        private static readonly ThemeName DefaultTheme = ThemeName.Light;
        /// <summary>
        /// Cache for Theme. Unknown, the enum's zero, marks "not read yet"; once Theme stores any
        /// other value it returns that value without touching the registry again. A registry value
        /// that parses to Unknown is stored but still counts as unread, so every later read goes
        /// back to the registry and logs again.
        /// </summary>
        private static ThemeName _themeChange = ThemeName.Unknown;

        /// <summary>
        /// The public colours from here down to ButtonMediumGray are fixed and do not depend on the
        /// theme. Several of them are also placed into AllColors, so they have to stay declared
        /// above the first initialiser that reads a theme slot.
        /// </summary>
        public static readonly Color FensatixBlue = Color.FromArgb(16, 151, 206);
        /// <summary>
        /// These two carry the same RGB as Trim2 and Trim3 but are separate fields; the
        /// selected-button colours further down take them, not the trim ramp.
        /// </summary>
        public static readonly Color SelectedMouseOverBlue = Color.FromArgb(144, 227, 255);
        public static readonly Color SelectedPressedBlue = Color.FromArgb(71, 201, 255);
        public static readonly Color FensatixHighlightBlue = Color.FromArgb(144, 144, 255);
        public static readonly Color FensatixGreen = Color.FromArgb(79, 189, 49);
        /// <summary>
        /// The (236,28,36) red fills slots 54 and 55 under Light, and the (223,75,68) red repeats
        /// as inline values in the Dark drop-target slots; the next fields hold a gradient red and
        /// a second name for it.
        /// </summary>
        public static readonly Color FensatixRed = Color.FromArgb(236, 28, 36);
        public static readonly Color FensatixRed1 = Color.FromArgb(223, 75, 68);
        public static readonly Color FensatixGradientRed = Color.FromArgb(215, 15, 32);
        /// <summary>
        /// Copies the (215,15,32) field just above. Static initialisers run in textual order, so it
        /// must stay below that field, or it would read an empty Color.
        /// </summary>
        public static readonly Color FensatixRed2 = FensatixGradientRed;
        public static readonly Color FensatixHighlightRed = Color.FromArgb(255, 144, 144);
        /// <summary>
        /// The yellow, its darker form and its highlight form feed the Blf slots 59 and 60; under
        /// Dark that pair moves one step darker, from (255,197,22) and (255,244,144) to (237,166,7)
        /// and (255,197,22).
        /// </summary>
        public static readonly Color FensatixYellow = Color.FromArgb(255, 197, 22);
        public static readonly Color FensatixYellowDark = Color.FromArgb(237, 166, 7);
        public static readonly Color FensatixHighlightYellow = Color.FromArgb(255, 244, 144);
        public static readonly Color FensatixPressedYellow = Color.FromArgb(181, 156, 72);
        /// <summary>
        /// Private gray ramp running from white (255) down to Gray8 (24,24,24), with Gray9
        /// (41,41,41) lying between Gray7 and Gray8 in darkness. The Light table walks it from
        /// Gray0 toward Gray7 and ends slot 8 on Gray9. The Dark table walks it backwards from
        /// Gray8 to Gray0, so BaseShade0 is white under Light and (24,24,24) under Dark.
        /// </summary>
        private static readonly Color Gray0 = Color.White;
        private static readonly Color Gray1 = Color.FromArgb(245, 245, 245);
        private static readonly Color Gray2 = Color.FromArgb(223, 223, 223);
        private static readonly Color Gray3 = Color.FromArgb(200, 200, 200);
        private static readonly Color Gray4 = Color.FromArgb(128, 128, 128);
        private static readonly Color Gray5 = Color.FromArgb(85, 85, 85);
        private static readonly Color Gray6 = Color.FromArgb(51, 51, 51);
        private static readonly Color Gray7 = Color.FromArgb(36, 36, 36);
        private static readonly Color Gray8 = Color.FromArgb(24, 24, 24);
        private static readonly Color Gray9 = Color.FromArgb(41, 41, 41);
        /// <summary>
        /// Private blue trim ramp from (244,250,253) to (15,150,205), with the dark (50,50,100) in
        /// Trim5. The Light table's trim slots use Trim0, Trim1, Trim3, Trim4 and Trim5; the Dark
        /// table uses Trim5 down to Trim1. TrimShade0 is therefore (244,250,253) under Light and
        /// (50,50,100) under Dark.
        /// </summary>
        private static readonly Color Trim0 = Color.FromArgb(244, 250, 253);
        private static readonly Color Trim1 = Color.FromArgb(193, 240, 254);
        private static readonly Color Trim2 = Color.FromArgb(144, 227, 255);
        private static readonly Color Trim3 = Color.FromArgb(71, 201, 255);
        private static readonly Color Trim4 = Color.FromArgb(15, 150, 205);
        private static readonly Color Trim5 = Color.FromArgb(50, 50, 100);
        /// <summary>
        /// Fixed grays that are the same in both themes; ButtonMediumGray is also the Light table's
        /// PeakMeterBackground.
        /// </summary>
        public static readonly Color DarkCheckedButton = Color.FromArgb(32, 32, 32);
        public static readonly Color ButtonDarkGray = Color.FromArgb(120, 120, 120);
        public static readonly Color ButtonMediumGray = Color.FromArgb(180, 180, 180);

        public static readonly Color ButtonTopHighlight = Color.FromArgb(240, 240, 240);
        public static readonly Color LightSearchPanelBackground = Color.FromArgb(250, 250, 250);
        /// <summary>
        /// Holds the same RGB as Trim1 but is its own value, so changing Trim1 does not move it.
        /// </summary>
        public static readonly Color LightLoadingBackground = Color.FromArgb(193, 240, 254);
        /// <summary>
        /// The first initialiser that reads a theme slot. TrimShade2 goes through ActiveThemeColors
        /// and Theme, so the registry is read and usage logged during type initialisation, and the
        /// value is captured once: Trim3 (71,201,255) under either theme. If Enum.Parse throws at
        /// this point, callers see a TypeInitializationException, and every later use of the type
        /// throws it again.
        /// </summary>
        public static readonly Color ButtonActive = TrimShade2;
        /// <summary>
        /// Captured once from TrimShade3: (15,150,205) if the type initialises under Light,
        /// (144,227,255) under Dark.
        /// </summary>
        public static readonly Color ButtonMouseOver = TrimShade3;
        /// <summary>
        /// Captured once from TrimShade4: (50,50,100) under Light, (193,240,254) under Dark.
        /// </summary>
        public static readonly Color ButtonPressed = TrimShade4;
        /// <summary>
        /// The selected-button colours reuse the fixed blues above and do not vary by theme.
        /// </summary>
        public static readonly Color ButtonSelected = FensatixBlue;
        public static readonly Color ButtonSelectedMouseOver = SelectedMouseOverBlue;
        public static readonly Color ButtonSelectedPressed = SelectedPressedBlue;
        /// <summary>
        /// A fixed gray that is not part of either theme table.
        /// </summary>
        public static readonly Color Background2 = Color.FromArgb(220, 220, 220);
        /// <summary>
        /// WhiteSmoke under both themes; LightText further down forwards to it.
        /// </summary>
        public static readonly Color WhiteText = Color.WhiteSmoke;
        /// <summary>
        /// These disabled colours are fixed grays. DisableMediumDarkText and
        /// ButtonItemDisabledBorder share (120,120,120) with ButtonDarkGray, but each is a separate
        /// field.
        /// </summary>
        public static readonly Color DisabledWhiteText = Color.FromArgb(200, 200, 200);
        public static readonly Color DisableMediumDarkText = Color.FromArgb(120, 120, 120);
        public static readonly Color ButtonItemDisabledBorder = Color.FromArgb(120, 120, 120);
        public static readonly Color CheckItemInnerBackground = Color.White;
        public static readonly Color CheckItemMouseOverBorder = FensatixBlue;
        /// <summary>
        /// Captured once from BaseShade1 at type initialisation: (245,245,245) under Light,
        /// (36,36,36) under Dark.
        /// </summary>
        public static readonly Color CheckItemMouseOverInnerBackground = BaseShade1;
        /// <summary>
        /// Repeats Trim5's RGB (50,50,100) as an independent public value.
        /// </summary>
        public static readonly Color DarkBlue = Color.FromArgb(50, 50, 100);
        public static readonly Color MediumBlue = Color.FromArgb(100, 100, 160);
        public static readonly Color DisabledRed = Color.FromArgb(255, 144, 32);
        /// <summary>
        /// The only colour field here that is not readonly. It starts as BaseShade4, which is Gray4
        /// (128,128,128) in both tables, and any code may reassign it afterwards.
        /// </summary>
        public static Color BarSingleLineColor = BaseShade4;

        /// <summary>The logo the branded windows show in their branding strip, if any.</summary>
        public static Image LogoImage { get; set; }

        /// <summary>
        /// True once some code has assigned a non-null LogoImage; no member of this class assigns
        /// it.
        /// </summary>
        public static bool HasLogoImage => LogoImage != null;

        /// <summary>
        /// Both theme tables, which the getter builds anew on every read; nothing stores them. Each
        /// key from ColorSlot0 to ColorSlot75 appears once in each table. A slot added to the enum
        /// has to go into both tables, or its property throws KeyNotFoundException under the theme
        /// that lacks it. A key listed twice makes the collection initialiser throw
        /// ArgumentException.
        /// </summary>
        private static Dictionary<ThemeName, Dictionary<ThemeColorKey, Color>> AllColors
        {
            get
            {
                // The named fields used here are all declared above ButtonActive, so they are
                // already set when that initialiser first calls this getter. Inline values, such
                // as slot 50's (16,151,206) under Light, are separate copies, so editing a named
                // field does not change them.
                return new Dictionary<ThemeName, Dictionary<ThemeColorKey, Color>>()
                {
                    {ThemeName.Light, new Dictionary<ThemeColorKey, Color>()
                        {
                            {ThemeColorKey.ColorSlot0, Gray0},
                            {ThemeColorKey.ColorSlot1, Gray1},
                            {ThemeColorKey.ColorSlot2, Gray2},
                            {ThemeColorKey.ColorSlot3, Gray3},
                            {ThemeColorKey.ColorSlot4, Gray4},
                            {ThemeColorKey.ColorSlot5, Gray5},
                            {ThemeColorKey.ColorSlot6, Gray6},
                            {ThemeColorKey.ColorSlot7, Gray7},
                            {ThemeColorKey.ColorSlot8, Gray9},
                            {ThemeColorKey.ColorSlot9, Trim0},
                            {ThemeColorKey.ColorSlot10, Trim1},
                            {ThemeColorKey.ColorSlot11, Trim3},
                            {ThemeColorKey.ColorSlot12, Trim4},
                            {ThemeColorKey.ColorSlot13, Trim5},
                            {ThemeColorKey.ColorSlot14, Gray1},
                            {ThemeColorKey.ColorSlot15, Gray4},
                            {ThemeColorKey.ColorSlot16, Gray4},
                            {ThemeColorKey.ColorSlot17, Gray0},
                            {ThemeColorKey.ColorSlot18, Gray0},
                            {ThemeColorKey.ColorSlot19, Gray4},
                            {ThemeColorKey.ColorSlot20, Gray1},
                            {ThemeColorKey.ColorSlot21, Gray4},
                            {ThemeColorKey.ColorSlot22, Gray0},
                            {ThemeColorKey.ColorSlot23, Trim1},
                            {ThemeColorKey.ColorSlot24, Trim4},
                            {ThemeColorKey.ColorSlot25, Gray9},
                            {ThemeColorKey.ColorSlot26, Gray9},
                            {ThemeColorKey.ColorSlot27, Trim1},
                            {ThemeColorKey.ColorSlot28, FensatixBlue},
                            {ThemeColorKey.ColorSlot29, Gray0},
                            {ThemeColorKey.ColorSlot30, Trim4},
                            {ThemeColorKey.ColorSlot31, Gray9},
                            {ThemeColorKey.ColorSlot32, Trim3},
                            {ThemeColorKey.ColorSlot33, Trim4},
                            {ThemeColorKey.ColorSlot34, Gray9},
                            {ThemeColorKey.ColorSlot35, Color.Chocolate},
                            {ThemeColorKey.ColorSlot36, Gray4},
                            {ThemeColorKey.ColorSlot37, Gray0},
                            {ThemeColorKey.ColorSlot38, Gray1},
                            {ThemeColorKey.ColorSlot39, Gray4},
                            {ThemeColorKey.ColorSlot40, Gray5},
                            {ThemeColorKey.ColorSlot41, Gray5},
                            {ThemeColorKey.ColorSlot42, Gray0},
                            {ThemeColorKey.ColorSlot43, Trim1},
                            {ThemeColorKey.ColorSlot44, Gray4},
                            {ThemeColorKey.ColorSlot45, Gray0},
                            {ThemeColorKey.ColorSlot46, Gray3},
                            {ThemeColorKey.ColorSlot47, Trim3},
                            {ThemeColorKey.ColorSlot48, Gray4},
                            {ThemeColorKey.ColorSlot49, Trim1},
                            {ThemeColorKey.ColorSlot50, Color.FromArgb(16, 151, 206)},
                            {ThemeColorKey.ColorSlot51, Color.FromArgb(16, 151, 206)},
                            {ThemeColorKey.ColorSlot52, Trim1},
                            {ThemeColorKey.ColorSlot53, Gray0},
                            {ThemeColorKey.ColorSlot54, FensatixRed},
                            {ThemeColorKey.ColorSlot55, FensatixRed},
                            {ThemeColorKey.ColorSlot56, Gray0},
                            {ThemeColorKey.ColorSlot57, FensatixHighlightRed},
                            {ThemeColorKey.ColorSlot58, Gray0},
                            {ThemeColorKey.ColorSlot59, FensatixYellow},
                            {ThemeColorKey.ColorSlot60, FensatixHighlightYellow},
                            {ThemeColorKey.ColorSlot61, Color.FromArgb(237, 166, 7)},
                            {ThemeColorKey.ColorSlot62, Color.FromArgb(255, 197, 22)},
                            {ThemeColorKey.ColorSlot63, Color.FromArgb(236, 28, 36)},
                            {ThemeColorKey.ColorSlot64, Color.FromArgb(255, 144, 144)},
                            {ThemeColorKey.ColorSlot65, Color.FromArgb(16, 151, 206)},
                            {ThemeColorKey.ColorSlot66, Color.FromArgb(144, 144, 255)},
                            {ThemeColorKey.ColorSlot67, Color.FromArgb(236, 28, 36)},
                            {ThemeColorKey.ColorSlot68, Color.FromArgb(255, 255, 255)},
                            {ThemeColorKey.ColorSlot69, Color.FromArgb(51, 51, 51)},
                            {ThemeColorKey.ColorSlot70, Color.FromArgb(255, 144, 144)},
                            {ThemeColorKey.ColorSlot71, Gray0},
                            {ThemeColorKey.ColorSlot72, Trim1},
                            {ThemeColorKey.ColorSlot73, Gray5},
                            {ThemeColorKey.ColorSlot74, FensatixBlue},
                            {ThemeColorKey.ColorSlot75, ButtonMediumGray},
                        }
                    },
                    {ThemeName.Dark, new Dictionary<ThemeColorKey, Color>()
                        {
                            {ThemeColorKey.ColorSlot0, Gray8},
                            {ThemeColorKey.ColorSlot1, Gray7},
                            {ThemeColorKey.ColorSlot2, Gray6},
                            {ThemeColorKey.ColorSlot3, Gray5},
                            {ThemeColorKey.ColorSlot4, Gray4},
                            {ThemeColorKey.ColorSlot5, Gray3},
                            {ThemeColorKey.ColorSlot6, Gray2},
                            {ThemeColorKey.ColorSlot7, Gray1},
                            {ThemeColorKey.ColorSlot8, Gray0},
                            {ThemeColorKey.ColorSlot9, Trim5},
                            {ThemeColorKey.ColorSlot10, Trim4},
                            {ThemeColorKey.ColorSlot11, Trim3},
                            {ThemeColorKey.ColorSlot12, Trim2},
                            {ThemeColorKey.ColorSlot13, Trim1},
                            {ThemeColorKey.ColorSlot14, Color.FromArgb(28, 28, 28)},
                            {ThemeColorKey.ColorSlot15, Gray6},
                            {ThemeColorKey.ColorSlot16, Gray7},
                            {ThemeColorKey.ColorSlot17, Gray8},
                            {ThemeColorKey.ColorSlot18, Gray8},
                            {ThemeColorKey.ColorSlot19, Gray7},
                            {ThemeColorKey.ColorSlot20, Color.FromArgb(28, 28, 28)},
                            {ThemeColorKey.ColorSlot21, Gray6},
                            {ThemeColorKey.ColorSlot22, Gray8},
                            {ThemeColorKey.ColorSlot23, Trim5},
                            {ThemeColorKey.ColorSlot24, Trim0},
                            {ThemeColorKey.ColorSlot25, Gray1},
                            {ThemeColorKey.ColorSlot26, Gray9},
                            {ThemeColorKey.ColorSlot27, Trim1},
                            {ThemeColorKey.ColorSlot28, FensatixBlue},
                            {ThemeColorKey.ColorSlot29, Gray0},
                            {ThemeColorKey.ColorSlot30, Trim0},
                            {ThemeColorKey.ColorSlot31, Gray1},
                            {ThemeColorKey.ColorSlot32, Trim1},
                            {ThemeColorKey.ColorSlot33, Trim0},
                            {ThemeColorKey.ColorSlot34, Gray8},
                            {ThemeColorKey.ColorSlot35, Color.Chocolate},
                            {ThemeColorKey.ColorSlot36, Gray6},
                            {ThemeColorKey.ColorSlot37, Gray8},
                            {ThemeColorKey.ColorSlot38, Gray9},
                            {ThemeColorKey.ColorSlot39, Gray7},
                            {ThemeColorKey.ColorSlot40, Gray6},
                            {ThemeColorKey.ColorSlot41, Gray6},
                            {ThemeColorKey.ColorSlot42, Gray8},
                            {ThemeColorKey.ColorSlot43, Trim4},
                            {ThemeColorKey.ColorSlot44, Gray7},
                            {ThemeColorKey.ColorSlot45, Gray8},
                            {ThemeColorKey.ColorSlot46, Gray6},
                            {ThemeColorKey.ColorSlot47, Trim2},
                            {ThemeColorKey.ColorSlot48, Gray5},
                            {ThemeColorKey.ColorSlot49, Trim4},
                            {ThemeColorKey.ColorSlot50, Color.FromArgb(48, 48, 48)},
                            {ThemeColorKey.ColorSlot51, Gray7},
                            {ThemeColorKey.ColorSlot52, Trim4},
                            {ThemeColorKey.ColorSlot53, Gray1},
                            {ThemeColorKey.ColorSlot54, FensatixHighlightRed},
                            {ThemeColorKey.ColorSlot55, FensatixRed},
                            {ThemeColorKey.ColorSlot56, Gray1},
                            {ThemeColorKey.ColorSlot57, FensatixRed},
                            {ThemeColorKey.ColorSlot58, Gray1},
                            {ThemeColorKey.ColorSlot59, FensatixYellowDark},
                            {ThemeColorKey.ColorSlot60, FensatixYellow},
                            {ThemeColorKey.ColorSlot61, Color.FromArgb(242, 173, 0)},
                            {ThemeColorKey.ColorSlot62, Color.FromArgb(250, 216, 97)},
                            {ThemeColorKey.ColorSlot63, Color.FromArgb(223, 75, 68)},
                            {ThemeColorKey.ColorSlot64, Color.FromArgb(250, 120, 106)},
                            {ThemeColorKey.ColorSlot65, Color.FromArgb(16, 151, 206)},
                            {ThemeColorKey.ColorSlot66, Color.FromArgb(80, 183, 223)},
                            {ThemeColorKey.ColorSlot67, Color.FromArgb(223, 75, 68)},
                            {ThemeColorKey.ColorSlot68, Color.FromArgb(250, 120, 106)},
                            {ThemeColorKey.ColorSlot69, Color.FromArgb(255, 255, 255)},
                            {ThemeColorKey.ColorSlot70, Color.FromArgb(223, 75, 68)},
                            {ThemeColorKey.ColorSlot71, Gray1},
                            {ThemeColorKey.ColorSlot72, Trim4},
                            {ThemeColorKey.ColorSlot73, Gray6},
                            {ThemeColorKey.ColorSlot74, FensatixBlue},
                            {ThemeColorKey.ColorSlot75, Gray4},
                        }
                    }
                };
            }
        }

        /// <summary>
        /// The current theme, read lazily from the registry on first use and served from
        /// _themeChange afterwards. Every slot property and every theme-dependent image comes
        /// through here.
        /// </summary>
        public static ThemeName Theme
        {
            get
            {
                // Fast path, skipped only while the cache still holds Unknown.
                if (_themeChange != ThemeName.Unknown) { return _themeChange; }

                // Declared outside the try so the finally block can close whatever was opened,
                // including when Enum.Parse throws.
                RegistryKey skInteractKey = null;
                try
                {
                    // OpenSubKey opens the key read-only and returns null when the key does not
                    // exist; the null-conditional on the next line then yields null, and the
                    // default theme is used.
                    skInteractKey = Registry.CurrentUser.OpenSubKey(SKRegistryPath);
                    // The as-cast turns a missing value, or one stored as a non-string type such
                    // as a DWORD, into null, which also selects DefaultTheme.
                    var themeSet = skInteractKey?.GetValue(SKRegistryQueryThemeKey) as string;
                    // Enum.Parse is case-sensitive and accepts names or numbers. "Dark",
                    // "DefaultTheme" and "2" all give Dark, and "LightTheme" gives Light. "5"
                    // gives an undefined ThemeName that AllColors has no entry for, so colours
                    // fall back to Light, and the image properties, which test for Dark, pick
                    // light images as well. "dark" or empty text throws ArgumentException, which
                    // reaches the caller after the key is closed.
                    _themeChange = themeSet == null ? DefaultTheme : (ThemeName)Enum.Parse(typeof(ThemeName), themeSet);
                    // Reached only on the registry path, so it runs once per cached theme; the key
                    // is the theme's ToString followed by the value name. For a value with two
                    // names (Light and LightTheme, Dark and DefaultTheme), .NET does not fix which
                    // name ToString returns, so the exact key text depends on that choice.
                    FeatureUsageTracker.Instance.LogFeatureMaxValue(_themeChange.ToString() + SKRegistryQueryThemeKey, 1);
                    // Returning inside the try still runs the finally block, so the key is closed
                    // before the caller gets the value.
                    return _themeChange;
                }
                finally
                {
                    // Runs on success and on a parse exception alike; the null check covers a key
                    // that was never found.
                    skInteractKey?.Close();
                }
            }
        }

        /// <summary>
        /// Table for the current theme. Light and Dark find their own dictionary; Unknown or an
        /// undefined number finds none and gets the Light table through the DefaultTheme field.
        /// </summary>
        private static Dictionary<ThemeColorKey, Color> ActiveThemeColors
        {
            get
            {
                // Set only when TryGetValue succeeds.
                Dictionary<ThemeColorKey, Color> colorsForTheme;
                // A single colour read calls Theme and reads AllColors once or twice, building
                // fresh dictionaries each time, even after the theme is cached.
                return AllColors.TryGetValue(Theme, out colorsForTheme) ? colorsForTheme : AllColors[DefaultTheme];
            }
        }

        /// <summary>
        /// BaseShade0 to BaseShade8 expose slots 0 to 8, the gray ramp: light to dark under Light
        /// and dark to light under Dark. BaseShade4 is Gray4 (128,128,128) in both.
        /// </summary>
        public static Color BaseShade0 => ActiveThemeColors[ThemeColorKey.ColorSlot0];
        public static Color BaseShade1 => ActiveThemeColors[ThemeColorKey.ColorSlot1];
        public static Color BaseShade2 => ActiveThemeColors[ThemeColorKey.ColorSlot2];
        public static Color BaseShade3 => ActiveThemeColors[ThemeColorKey.ColorSlot3];
        public static Color BaseShade4 => ActiveThemeColors[ThemeColorKey.ColorSlot4];
        public static Color BaseShade5 => ActiveThemeColors[ThemeColorKey.ColorSlot5];
        public static Color BaseShade6 => ActiveThemeColors[ThemeColorKey.ColorSlot6];
        public static Color BaseShade7 => ActiveThemeColors[ThemeColorKey.ColorSlot7];
        public static Color BaseShade8 => ActiveThemeColors[ThemeColorKey.ColorSlot8];
        /// <summary>
        /// TrimShade0 to TrimShade4 expose slots 9 to 13, the blue trim ramp, which runs in
        /// opposite directions in the two themes.
        /// </summary>
        public static Color TrimShade0 => ActiveThemeColors[ThemeColorKey.ColorSlot9];
        public static Color TrimShade1 => ActiveThemeColors[ThemeColorKey.ColorSlot10];
        public static Color TrimShade2 => ActiveThemeColors[ThemeColorKey.ColorSlot11];
        public static Color TrimShade3 => ActiveThemeColors[ThemeColorKey.ColorSlot12];
        public static Color TrimShade4 => ActiveThemeColors[ThemeColorKey.ColorSlot13];
        /// <summary>
        /// Named slots from 14 on, several of which share a colour. Under Light, WindowBackground
        /// (slot 14) and SearchPanelBackground (slot 20) are both Gray1 (245,245,245); Dark gives
        /// both (28,28,28).
        /// </summary>
        public static Color WindowBackground => ActiveThemeColors[ThemeColorKey.ColorSlot14];
        public static Color WindowBorder => ActiveThemeColors[ThemeColorKey.ColorSlot15];
        public static Color ControlsPanel => ActiveThemeColors[ThemeColorKey.ColorSlot16];
        /// <summary>
        /// Not a colour and not theme-dependent; it forwards FontHelper.StandardFontSize.
        /// </summary>
        public static float FormFontSize => FontHelper.StandardFontSize;
        public static Color DockPanel => ActiveThemeColors[ThemeColorKey.ColorSlot17];
        /// <summary>
        /// DockPanel and ContactBackground hold the same value, white under Light and (24,24,24)
        /// under Dark.
        /// </summary>
        public static Color ContactBackground => ActiveThemeColors[ThemeColorKey.ColorSlot18];
        public static Color ContactBorder => ActiveThemeColors[ThemeColorKey.ColorSlot19];
        public static Color SearchPanelBackground => ActiveThemeColors[ThemeColorKey.ColorSlot20];
        public static Color SearchBoxBorder => ActiveThemeColors[ThemeColorKey.ColorSlot21];
        public static Color OptionsTabPane => ActiveThemeColors[ThemeColorKey.ColorSlot22];
        public static Color ChildWindowToolPanel => ActiveThemeColors[ThemeColorKey.ColorSlot23];
        /// <summary>
        /// Trim4 (15,150,205) under Light and Trim0 (244,250,253) under Dark. Many aliases further
        /// down, such as Label and ForegroundText, follow it.
        /// </summary>
        public static Color Text => ActiveThemeColors[ThemeColorKey.ColorSlot24];
        public static Color ImportantText => ActiveThemeColors[ThemeColorKey.ColorSlot25];
        public static Color HighlightedText => ActiveThemeColors[ThemeColorKey.ColorSlot26];
        public static Color FaintText => ActiveThemeColors[ThemeColorKey.ColorSlot27];
        /// <summary>
        /// LinkText is the (16,151,206) blue and CheckButtonText is white, in both themes.
        /// </summary>
        public static Color LinkText => ActiveThemeColors[ThemeColorKey.ColorSlot28];
        public static Color CheckButtonText => ActiveThemeColors[ThemeColorKey.ColorSlot29];
        public static Color CheckBoxLabelText => ActiveThemeColors[ThemeColorKey.ColorSlot30];
        public static Color TextBoxText => ActiveThemeColors[ThemeColorKey.ColorSlot31];
        public static Color UneditableTextBoxText => ActiveThemeColors[ThemeColorKey.ColorSlot32];
        public static Color ToolTipText => ActiveThemeColors[ThemeColorKey.ColorSlot33];
        public static Color DndText => ActiveThemeColors[ThemeColorKey.ColorSlot34];
        /// <summary>
        /// Color.Chocolate in both tables.
        /// </summary>
        public static Color WarningText => ActiveThemeColors[ThemeColorKey.ColorSlot35];
        public static Color Watermark => ActiveThemeColors[ThemeColorKey.ColorSlot36];
        /// <summary>
        /// Gray1 (245,245,245) under Light and Gray9 (41,41,41) under Dark; HoverBackgroundChrome
        /// is an alias for it.
        /// </summary>
        public static Color MouseOverButton => ActiveThemeColors[ThemeColorKey.ColorSlot38];
        public static Color DisabledButton => ActiveThemeColors[ThemeColorKey.ColorSlot39];
        public static Color DisabledButtonBorder => ActiveThemeColors[ThemeColorKey.ColorSlot40];
        public static Color DisabledButtonText => ActiveThemeColors[ThemeColorKey.ColorSlot41];
        /// <summary>
        /// White under Light and (24,24,24) under Dark; WatermarkBackground is an alias for it.
        /// </summary>
        public static Color TextBoxBackground => ActiveThemeColors[ThemeColorKey.ColorSlot42];
        public static Color TextBoxBorder => ActiveThemeColors[ThemeColorKey.ColorSlot43];
        public static Color OptionsTabBorder => ActiveThemeColors[ThemeColorKey.ColorSlot44];
        public static Color DockButtonBackground => ActiveThemeColors[ThemeColorKey.ColorSlot45];
        public static Color DockButtonBorder => ActiveThemeColors[ThemeColorKey.ColorSlot46];
        public static Color DockButtonText => ActiveThemeColors[ThemeColorKey.ColorSlot47];
        public static Color ScrollbarBackground => ActiveThemeColors[ThemeColorKey.ColorSlot48];
        public static Color ScrollbarThumb => ActiveThemeColors[ThemeColorKey.ColorSlot49];
        /// <summary>
        /// This and ScrollbarThumbPressed are both (16,151,206) under Light; under Dark they split
        /// into (48,48,48) and Gray7 (36,36,36).
        /// </summary>
        public static Color ScrollbarThumbMouseOver => ActiveThemeColors[ThemeColorKey.ColorSlot50];
        public static Color ScrollbarThumbPressed => ActiveThemeColors[ThemeColorKey.ColorSlot51];
        public static Color GridColumnBackground => ActiveThemeColors[ThemeColorKey.ColorSlot52];
        public static Color GridColumnText => ActiveThemeColors[ThemeColorKey.ColorSlot53];
        /// <summary>
        /// Slots 54 to 70 use the red and yellow fields and several inline RGB values. Under Dark
        /// some pairs swap roles: slots 54 and 57 trade (236,28,36) and (255,144,144).
        /// </summary>
        public static Color BlfBusyBackground => ActiveThemeColors[ThemeColorKey.ColorSlot54];
        public static Color BlfLowBusyText => ActiveThemeColors[ThemeColorKey.ColorSlot55];
        public static Color BlfHighBusyText => ActiveThemeColors[ThemeColorKey.ColorSlot56];
        public static Color BlfBusyHighlightColor => ActiveThemeColors[ThemeColorKey.ColorSlot57];
        public static Color BlfBusyTriangleColorHighVisibility => ActiveThemeColors[ThemeColorKey.ColorSlot58];
        public static Color BlfDndColor => ActiveThemeColors[ThemeColorKey.ColorSlot59];
        public static Color BlfDndHighlightColor => ActiveThemeColors[ThemeColorKey.ColorSlot60];
        public static Color DropTargetsBlindTransfer => ActiveThemeColors[ThemeColorKey.ColorSlot61];
        public static Color DropTargetsBlindTransferText => ActiveThemeColors[ThemeColorKey.ColorSlot62];
        public static Color DropTargetsAttendedTransfer => ActiveThemeColors[ThemeColorKey.ColorSlot63];
        public static Color DropTargetsAttendedTransferText => ActiveThemeColors[ThemeColorKey.ColorSlot64];
        public static Color DropTargetsVmTransfer => ActiveThemeColors[ThemeColorKey.ColorSlot65];
        public static Color DropTargetsVmTransferText => ActiveThemeColors[ThemeColorKey.ColorSlot66];
        public static Color DropTargetsParkTo => ActiveThemeColors[ThemeColorKey.ColorSlot67];
        public static Color DropTargetsParkToText => ActiveThemeColors[ThemeColorKey.ColorSlot68];
        /// <summary>
        /// Under Light the park target is (51,51,51) with (255,144,144) text; under Dark it becomes
        /// (255,255,255) with (223,75,68) text.
        /// </summary>
        public static Color DropTargetsPark => ActiveThemeColors[ThemeColorKey.ColorSlot69];
        public static Color DropTargetsParkText => ActiveThemeColors[ThemeColorKey.ColorSlot70];
        /// <summary>
        /// White text on Trim1 under Light; Gray1 text on Trim4 under Dark.
        /// </summary>
        public static Color ItemListHeaderText => ActiveThemeColors[ThemeColorKey.ColorSlot71];
        public static Color ItemListHeaderBackground => ActiveThemeColors[ThemeColorKey.ColorSlot72];
        public static Color DisabledCheckBoxItemText => ActiveThemeColors[ThemeColorKey.ColorSlot73];
        /// <summary>
        /// The (16,151,206) blue in both themes. Its background is ButtonMediumGray (180,180,180)
        /// under Light and Gray4 (128,128,128) under Dark.
        /// </summary>
        public static Color PeakMeterForeground => ActiveThemeColors[ThemeColorKey.ColorSlot74];
        public static Color PeakMeterBackground => ActiveThemeColors[ThemeColorKey.ColorSlot75];
        /// <summary>
        /// The images from here to AddUserButtonImage come straight from UIResource with no theme
        /// test, so both themes show the same bitmap.
        /// </summary>
        public static Image RecordStartButtonImage => UIResource.Icon_RecordStart;
        public static Image RecordStopButtonImage => UIResource.Icon_RecordStop;
        public static Image RecordPauseButtonImage => UIResource.Icon_RecordPause;
        public static Image RecordResumeButtonImage => UIResource.Icon_RecordResume;
        public static Image MuteButtonImage => UIResource.Mute;
        public static Image VolumeButtonImage => UIResource.ic_interact_speaker;
        public static Image DndButtonImage => UIResource.Icon_DND;
        public static Image FavoriteSelectedButtonImage => UIResource.ic_interact_fav_filter_selected;
        public static Image FavoriteUnselectedButtonImage => UIResource.ic_interact_fav_filter_unselected;
        public static Image GridViewLowButtonImage => UIResource.ic_grid_view_low;
        public static Image GridViewMediumButtonImage => UIResource.ic_grid_view_med;
        public static Image GridViewHighButtonImage => UIResource.ic_grid_view_high;
        public static Image AddUserButtonImage => UIResource.Contacts_Add;
        /// <summary>
        /// From here on, each image property reads Theme on every access and returns the dark
        /// variant only when Theme equals Dark. Light, Unknown and undefined values all get the
        /// light variant.
        /// </summary>
        public static Image RecordStartButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.Icon_RecordStart_Disabled_Dark : UIResource.Icon_RecordStart_Disabled;
        public static Image RecordStopButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.Icon_RecordStop_Disabled_Dark : UIResource.Icon_RecordStop_Disabled;
        public static Image RecordPauseButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.Icon_RecordPause_Disabled_Dark : UIResource.Icon_RecordPause_Disabled;
        public static Image RecordResumeButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.Icon_RecordResume_Disabled_Dark : UIResource.Icon_RecordResume_Disabled;
        public static Image MuteButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.Mute_Disabled_Dark : UIResource.Mute_Disabled;
        public static Image VolumeButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.ic_interact_speaker_disabled_dark : UIResource.ic_interact_speaker_disabled;
        public static Image DndButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.Icon_DND_Disabled_Dark : UIResource.Icon_DND_Disabled;
        public static Image FavoriteSelectedButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.ic_interact_fav_filter_selected_disabled_dark : UIResource.ic_interact_fav_filter_selected_disabled;
        public static Image FavoriteUnselectedButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.ic_interact_fav_filter_unselected_disabled_dark : UIResource.ic_interact_fav_filter_unselected_disabled;
        public static Image GridViewLowButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.ic_grid_view_low_disabled_dark : UIResource.ic_grid_view_low_disabled;
        public static Image GridViewMediumButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.ic_grid_view_med_disabled_dark : UIResource.ic_grid_view_med_disabled;
        public static Image GridViewHighButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.ic_grid_view_high_disabled_dark : UIResource.ic_grid_view_high_disabled;
        public static Image DirectedParkNotifyImage => Theme == ThemeName.Dark ? UIResource.ic_bell_16_rich_white : UIResource.ic_bell_16_white;
        public static Image AddUserButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.Contacts_Add_Disabled_Dark : UIResource.Contacts_Add_Disabled;
        public static Image SearchWatermarkImage => Theme == ThemeName.Dark ? UIResource.SearchWatermark_Dark : UIResource.SearchWatermark;
        public static Image DialpadCallButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_call_disabled_dark : UIResource.ic_interact_dialpad_call_disabled;
        /// <summary>
        /// The dialpad keys switch images when enabled too, unlike the record, mute and volume
        /// buttons, which share one enabled image across themes.
        /// </summary>
        public static Image Dialpad0ButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_0_dark : UIResource.ic_interact_dialpad_0;
        public static Image Dialpad1ButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_1_dark : UIResource.ic_interact_dialpad_1;
        public static Image Dialpad2ButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_2_dark : UIResource.ic_interact_dialpad_2;
        public static Image Dialpad3ButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_3_dark : UIResource.ic_interact_dialpad_3;
        public static Image Dialpad4ButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_4_dark : UIResource.ic_interact_dialpad_4;
        public static Image Dialpad5ButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_5_dark : UIResource.ic_interact_dialpad_5;
        public static Image Dialpad6ButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_6_dark : UIResource.ic_interact_dialpad_6;
        public static Image Dialpad7ButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_7_dark : UIResource.ic_interact_dialpad_7;
        public static Image Dialpad8ButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_8_dark : UIResource.ic_interact_dialpad_8;
        public static Image Dialpad9ButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_9_dark : UIResource.ic_interact_dialpad_9;
        public static Image DialpadAsteriskButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_star_dark : UIResource.ic_interact_dialpad_star;
        public static Image DialpadPoundButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_hash_dark : UIResource.ic_interact_dialpad_hash;
        public static Image DialpadCallButtonImage => Theme == ThemeName.Dark ? UIResource.ic_interact_dialpad_call_dark : UIResource.ic_interact_dialpad_call;
        public static Image DialpadBackspaceButtonImageDisabled => Theme == ThemeName.Dark ? UIResource.Dialpad_Backspace_Disabled_Dark : UIResource.Dialpad_Backspace_Disabled;
        public static Image InCallMuteIndicator => Theme == ThemeName.Dark ? UIResource.MuteIndicator_Dark : UIResource.MuteIndicator_Light;
        /// <summary>
        /// Presence icons come in sizes suffixed 18, 16 and 13, each with its own Dark test, and
        /// the caller picks the size by property name.
        /// </summary>
        public static Image PresenceMeeting18 => Theme == ThemeName.Dark ? UIResource.ic_presence_meeting_mediumsteelblue_18 : UIResource.ic_presence_meeting_lightsteelblue_18;
        public static Image PresenceMeeting16 => Theme == ThemeName.Dark ? UIResource.ic_presence_meeting_mediumsteelblue_16 : UIResource.ic_presence_meeting_lightsteelblue_16;
        public static Image PresenceMeeting13 => Theme == ThemeName.Dark ? UIResource.ic_presence_meeting_mediumsteelblue_13 : UIResource.ic_presence_meeting_lightsteelblue_13;
        public static Image PresenceVacation18 => Theme == ThemeName.Dark ? UIResource.ic_presence_vacation_mediumsteelblue_18 : UIResource.ic_presence_vacation_lightsteelblue_18;
        public static Image PresenceVacation16 => Theme == ThemeName.Dark ? UIResource.ic_presence_vacation_mediumsteelblue_16 : UIResource.ic_presence_vacation_lightsteelblue_16;
        public static Image PresenceVacation13 => Theme == ThemeName.Dark ? UIResource.ic_presence_vacation_mediumsteelblue_13 : UIResource.ic_presence_vacation_lightsteelblue_13;
        public static Image PresenceBusinessTrip18 => Theme == ThemeName.Dark ? UIResource.ic_presence_business_trip_mediumsteelblue_18 : UIResource.ic_presence_business_trip_lightsteelblue_18;
        public static Image PresenceBusinessTrip16 => Theme == ThemeName.Dark ? UIResource.ic_presence_business_trip_mediumsteelblue_16 : UIResource.ic_presence_business_trip_lightsteelblue_16;
        public static Image PresenceBusinessTrip13 => Theme == ThemeName.Dark ? UIResource.ic_presence_business_trip_mediumsteelblue_13 : UIResource.ic_presence_business_trip_lightsteelblue_13;
        public static Image PresenceHome18 => Theme == ThemeName.Dark ? UIResource.ic_presence_home_mediumsteelblue_18 : UIResource.ic_presence_home_lightsteelblue_18;
        public static Image PresenceHome16 => Theme == ThemeName.Dark ? UIResource.ic_presence_home_mediumsteelblue_16 : UIResource.ic_presence_home_lightsteelblue_16;
        public static Image PresenceHome13 => Theme == ThemeName.Dark ? UIResource.ic_presence_home_mediumsteelblue_13 : UIResource.ic_presence_home_lightsteelblue_13;
        public static Image PresenceAway18 => Theme == ThemeName.Dark ? UIResource.ic_presence_away_mediumsteelblue_18 : UIResource.ic_presence_away_lightsteelblue_18;
        public static Image PresenceAway16 => Theme == ThemeName.Dark ? UIResource.ic_presence_away_mediumsteelblue_16 : UIResource.ic_presence_away_lightsteelblue_16;
        public static Image PresenceAway13 => Theme == ThemeName.Dark ? UIResource.ic_presence_away_mediumsteelblue_13 : UIResource.ic_presence_away_lightsteelblue_13;
        public static Image PresenceBusy18 => Theme == ThemeName.Dark ? UIResource.ic_presence_busy_mediumsteelblue_18 : UIResource.ic_presence_busy_lightsteelblue_18;
        public static Image PresenceBusy16 => Theme == ThemeName.Dark ? UIResource.ic_presence_busy_mediumsteelblue_16 : UIResource.ic_presence_busy_lightsteelblue_16;
        public static Image PresenceBusy13 => Theme == ThemeName.Dark ? UIResource.ic_presence_busy_mediumsteelblue_13 : UIResource.ic_presence_busy_lightsteelblue_13;
        public static Image PresenceUnknown18 => Theme == ThemeName.Dark ? UIResource.ic_presence_unknown_mediumsteelblue_18 : UIResource.ic_presence_unknown_lightsteelblue_18;
        public static Image PresenceUnknown16 => Theme == ThemeName.Dark ? UIResource.ic_presence_unknown_mediumsteelblue_16 : UIResource.ic_presence_unknown_lightsteelblue_16;
        public static Image PresenceUnknown13 => Theme == ThemeName.Dark ? UIResource.ic_presence_unknown_mediumsteelblue_13 : UIResource.ic_presence_unknown_lightsteelblue_13;
        public static Image FavoriteUnselected18 => Theme == ThemeName.Dark ? UIResource.ic_interact_fav_unselected_mediumsteelblue_18 : UIResource.ic_interact_fav_unselected_18;
        public static Image FavoriteUnselected16 => Theme == ThemeName.Dark ? UIResource.ic_interact_fav_unselected_mediumsteelblue_16 : UIResource.ic_interact_fav_unselected_16;
        public static Image FavoriteUnselected13 => Theme == ThemeName.Dark ? UIResource.ic_interact_fav_unselected_mediumsteelblue_13 : UIResource.ic_interact_fav_unselected_13;
        /// <summary>
        /// Each avatar has a small and a Large property; the large resources carry a _90 or _3x
        /// suffix.
        /// </summary>
        public static Image SpeedDialAvatar => Theme == ThemeName.Dark ? UIResource.ic_system_icon_speed_dial_inv : UIResource.ic_system_icon_speed_dial_light;
        public static Image SpeedDialAvatarLarge => Theme == ThemeName.Dark ? UIResource.ic_system_icon_speed_dial_inv_90 : UIResource.ic_system_icon_speed_dial_light_90;
        public static Image AutoAttendantAvatar => Theme == ThemeName.Dark ? UIResource.ic_system_icon_auto_attendant_inv : UIResource.ic_system_icon_auto_attendant_reach;
        public static Image AutoAttendantAvatarLarge => Theme == ThemeName.Dark ? UIResource.ic_system_icon_auto_attendant_inv_90 : UIResource.ic_system_icon_auto_attendant_reach_90;
        public static Image ConferenceCenterAvatar => Theme == ThemeName.Dark ? UIResource.ic_system_icon_conference_center_inv : UIResource.ic_system_icon_conference_center_light;
        public static Image ConferenceCenterAvatarLarge => Theme == ThemeName.Dark ? UIResource.ic_system_icon_conference_center_inv_90 : UIResource.ic_system_icon_conference_center_light_90;
        public static Image DoorRelayAvatar => Theme == ThemeName.Dark ? UIResource.ic_system_icon_door_relay_inv : UIResource.ic_system_icon_door_relay_reach;
        public static Image DoorRelayAvatarLarge => Theme == ThemeName.Dark ? UIResource.ic_system_icon_door_relay_inv_90 : UIResource.ic_system_icon_door_relay_reach_90;
        public static Image ExtensionAvatar => Theme == ThemeName.Dark ? UIResource.ic_system_icon_extensions_inv : UIResource.ic_system_icon_extensions_light;
        public static Image ExtensionAvatarLarge => Theme == ThemeName.Dark ? UIResource.ic_system_icon_extensions_inv_90 : UIResource.ic_system_icon_extensions_light_90;
        public static Image UserAvatar => Theme == ThemeName.Dark ? UIResource.ic_system_icon_fensatix_user_inv : UIResource.ic_system_icon_fensatix_user_light;
        public static Image UserAvatarLarge => Theme == ThemeName.Dark ? UIResource.ic_system_icon_fensatix_user_inv_90 : UIResource.ic_system_icon_fensatix_user_light_90;
        public static Image ActiveUserAvatar => Theme == ThemeName.Dark ? UIResource.ic_system_icon_fensatix_user_red_inv : UIResource.ic_system_icon_fensatix_user_red;
        public static Image DndUserAvatar => Theme == ThemeName.Dark ? UIResource.ic_system_icon_fensatix_user_yellow_dark : UIResource.ic_system_icon_fensatix_user_yellow;
        public static Image ContactAvatar => Theme == ThemeName.Dark ? UIResource.ic_contact_ghost_inv : UIResource.GhostImage;
        public static Image ContactAvatarLarge => Theme == ThemeName.Dark ? UIResource.ic_contact_ghost_inv_90 : UIResource.ic_contact_ghost_3x;
        public static Image NotificationBell => Theme == ThemeName.Dark ? UIResource.ic_bell_16_lightsteelblue : UIResource.ic_bell_16_darksteelblue;
        public static Image NotificationPopoutIcon => Theme == ThemeName.Dark ? UIResource.popout_white : UIResource.popout_black;
        /// <summary>
        /// Not a colour: 0.85 under Dark and 0.95 otherwise.
        /// </summary>
        public static Double DropTargetsBaseOpacity => Theme == ThemeName.Dark ? 0.85 : 0.95;
        /// <summary>
        /// Ringing0_1 to Ringing17_1 form eighteen steps of a slow ramp, each chosen per access by
        /// the Dark test. Under Dark they run from (27,36,42) to (32,41,37); otherwise from
        /// (252,255,255) to (241,249,245). Some neighbours repeat, such as Ringing6_1 and
        /// Ringing7_1, both (29,38,40) under Dark.
        /// </summary>
        public static Color Ringing0_1 => Theme == ThemeName.Dark ? Color.FromArgb(27, 36, 42) : Color.FromArgb(252, 255, 255);
        public static Color Ringing1_1 => Theme == ThemeName.Dark ? Color.FromArgb(28, 36, 42) : Color.FromArgb(251, 255, 254);
        public static Color Ringing2_1 => Theme == ThemeName.Dark ? Color.FromArgb(28, 37, 42) : Color.FromArgb(251, 254, 253);
        public static Color Ringing3_1 => Theme == ThemeName.Dark ? Color.FromArgb(28, 37, 41) : Color.FromArgb(250, 254, 253);
        public static Color Ringing4_1 => Theme == ThemeName.Dark ? Color.FromArgb(29, 37, 41) : Color.FromArgb(249, 254, 252);
        public static Color Ringing5_1 => Theme == ThemeName.Dark ? Color.FromArgb(29, 38, 41) : Color.FromArgb(249, 253, 251);
        public static Color Ringing6_1 => Theme == ThemeName.Dark ? Color.FromArgb(29, 38, 40) : Color.FromArgb(248, 253, 251);
        public static Color Ringing7_1 => Theme == ThemeName.Dark ? Color.FromArgb(29, 38, 40) : Color.FromArgb(247, 253, 250);
        public static Color Ringing8_1 => Theme == ThemeName.Dark ? Color.FromArgb(30, 38, 40) : Color.FromArgb(247, 252, 250);
        public static Color Ringing9_1 => Theme == ThemeName.Dark ? Color.FromArgb(30, 39, 39) : Color.FromArgb(246, 252, 249);
        public static Color Ringing10_1 => Theme == ThemeName.Dark ? Color.FromArgb(30, 39, 39) : Color.FromArgb(245, 252, 249);
        public static Color Ringing11_1 => Theme == ThemeName.Dark ? Color.FromArgb(31, 39, 39) : Color.FromArgb(245, 251, 248);
        public static Color Ringing12_1 => Theme == ThemeName.Dark ? Color.FromArgb(31, 40, 39) : Color.FromArgb(244, 251, 248);
        public static Color Ringing13_1 => Theme == ThemeName.Dark ? Color.FromArgb(31, 40, 39) : Color.FromArgb(244, 251, 248);
        public static Color Ringing14_1 => Theme == ThemeName.Dark ? Color.FromArgb(32, 40, 38) : Color.FromArgb(243, 250, 247);
        public static Color Ringing15_1 => Theme == ThemeName.Dark ? Color.FromArgb(32, 40, 38) : Color.FromArgb(242, 250, 246);
        public static Color Ringing16_1 => Theme == ThemeName.Dark ? Color.FromArgb(32, 41, 38) : Color.FromArgb(242, 250, 246);
        public static Color Ringing17_1 => Theme == ThemeName.Dark ? Color.FromArgb(32, 41, 37) : Color.FromArgb(241, 249, 245);

        // names other screens use for the colours above
        public static bool FensatixThemingEnabled => Theme == ThemeName.Dark;
        /// <summary>
        /// The aliases that are expression-bodied properties follow the current theme exactly as
        /// the property they name does. The static readonly fields further down are fixed at type
        /// initialisation instead.
        /// </summary>
        public static Color Typical => Text;
        /// <summary>
        /// BaseShade5: Gray5 (85,85,85) under Light and Gray3 (200,200,200) under Dark.
        /// </summary>
        public static Color SecondaryTypical => BaseShade5;
        public static Color Label => Text;
        public static Color LabelTextColor => Text;
        public static Color ForegroundText => Text;
        public static Color ContactLabelColor => Text;
        public static Color PasswordText => TextBoxText;
        /// <summary>
        /// Stays WhiteSmoke under both themes, because WhiteText is a fixed field.
        /// </summary>
        public static Color LightText => WhiteText;
        public static Color InteractWhiteText => Text;   // on the call entries' background (ContactBackground)
        public static Color ButtonDisabled => DisabledButtonText;
        public static Color HoverBackgroundChrome => MouseOverButton;
        /// <summary>
        /// These four background aliases all resolve to WindowBackground, slot 14.
        /// </summary>
        public static Color BackgroundMain => WindowBackground;
        public static Color ContentBackground => WindowBackground;
        public static Color PanelBackground => WindowBackground;
        public static Color MessageForm_BackColor => WindowBackground;
        public static Color WatermarkBackground => TextBoxBackground;
        public static Color WatermarkForeground => Watermark;
        public static Color ContactListBackColor => ContactBackground;
        public static Color DefaultContactColor => ContactBackground;
        public static Color InteractCallBG => ContactBackground;
        /// <summary>
        /// Both read ContactBorder, slot 19: Gray4 under Light, Gray7 under Dark.
        /// </summary>
        public static Color IdleHighlight => ContactBorder;
        public static Color InteractInteractiveListEntryDarkGray => ContactBorder;
        /// <summary>
        /// BaseShade3: Gray3 under Light, Gray5 under Dark.
        /// </summary>
        public static Color DiamondGray => BaseShade3;
        public static Color FensatixBlueChrome => FensatixBlue;
        /// <summary>
        /// These are readonly fields, not properties. Each copies a fixed colour declared above, so
        /// it has to stay below its source in the file.
        /// </summary>
        public static readonly Color MediumFensatixBlue = SelectedPressedBlue;
        public static readonly Color MediumDarkFensatixBlue = FensatixBlue;
        public static readonly Color DarkFensatixBlue = DarkBlue;
        public static readonly Color FensatixGray = Gray4;
        public static readonly Color FensatixLightGray = Gray3;
        public static readonly Color GRAY_80 = Gray6;
        /// <summary>
        /// These follow the Windows system colours rather than the theme tables, so they do not
        /// change between Light and Dark.
        /// </summary>
        public static Color VistaLightText => SystemColors.GrayText;
        public static Color VistaLightGray => SystemColors.ControlLight;
        public const int BUTTON_PANEL_HEIGHT = 32;

        /// <summary>
        /// Gives a control the colours of the current theme.
        /// </summary>
        public static void ThemeChanged(System.Windows.Forms.Control control)
        {
            // Child controls that leave their own BackColor unset inherit the parent's, so they
            // pick up WindowBackground too. A null control throws NullReferenceException here.
            control.BackColor = WindowBackground;
            control.ForeColor = Text;
            // Passing true also invalidates every child control, so the whole subtree repaints in
            // the new colours.
            control.Invalidate(true);
        }

        /// <summary>
        /// Builds the quoted attribute value from the red, green and blue bytes and drops alpha:
        /// (236,28,36) gives #EC1C24 with the double quotes included.
        /// </summary>
        private static string HtmlFontColorPrefix(Color color)
        {
            // X2 writes each byte as exactly two uppercase hex digits, so 7 becomes 07, and the
            // text between the quotes is always seven characters.
            return string.Format("\"#{0:X2}{1:X2}{2:X2}\"", color.R, color.G, color.B);
        }

        private static string SingleFontColorTag(Color color)
        {
            // Puts the quoted colour after the font element's opening text and ends it with a
            // closing angle bracket.
            return "<font color=" + HtmlFontColorPrefix(color) + ">";
        }

        public static string HtmlFontColor(Color color, string text)
        {
            // The text is inserted as given between the opening element and FontCloseTag. For
            // (16,151,206) and Hi, the result is a font element with color #1097CE wrapped around
            // Hi.
            return SingleFontColorTag(color) + text + FontCloseTag;
        }

        /// <summary>
        /// Flips the stored theme: Light becomes Dark, and anything else (Dark, Unknown or an
        /// undefined number) becomes Light. It writes only to the registry, not to _themeChange, so
        /// Theme, the images and the captured fields keep the old theme until the type is loaded
        /// afresh.
        /// </summary>
        public static void SwitchTheme()
        {
            RegistryKey skInteractKey = null;
            // Reading Theme here may itself query the registry and cache the answer before the key
            // is opened for writing.
            var newTheme = (Theme == ThemeName.Light) ? ThemeName.Dark : ThemeName.Light;
            try
            {
                // CreateSubKey opens the key writable, creating it and any missing parent keys
                // first.
                skInteractKey = Registry.CurrentUser.CreateSubKey(SKRegistryPath);
                // Nothing is written if the key could not be obtained; the finally block still
                // runs, and its null-conditional skips Close.
                if (skInteractKey == null)
                {
                    return;
                }
                // Stored as a string so that Theme's as-cast and Enum.Parse can read it back;
                // whichever alias name ToString returns, it parses to the same value.
                skInteractKey.SetValue(SKRegistryQueryThemeKey, newTheme.ToString());
            }
            finally
            {
                skInteractKey?.Close();
            }
        }

        /// <summary>
        /// Gives the same uppercase #RRGGBB text as HtmlFontColorPrefix, but without the
        /// surrounding quotes; (24,24,24) gives #181818, and alpha is ignored.
        /// </summary>
        public static string HexConverter(Color c)
        {
            // Each component becomes exactly two uppercase digits, so 16 gives 10 and 206 gives
            // CE.
            string s = "#" +
                       (c.R).ToString("X2") +
                       (c.G).ToString("X2") +
                       (c.B).ToString("X2");
            return s;
        }

        /// <summary>
        /// LightTheme and DefaultTheme are extra names for 1 and 2, so registry text using them
        /// parses to Light and Dark. ThemeName.DefaultTheme is Dark, while the class field
        /// DefaultTheme is Light.
        /// </summary>
        public enum ThemeName
        {
            /// <summary>
            /// Zero, so default(ThemeName), the initial cache value, means the theme has not been
            /// read.
            /// </summary>
            Unknown = 0,
            Light = 1,
            Dark = 2,
            LightTheme = Light, DefaultTheme = Dark,
        }

        /// <summary>
        /// Private keys for the AllColors tables. The numbers only need to be unique, because
        /// lookups go by key in dictionaries rather than by position in an array.
        /// </summary>
        private enum ThemeColorKey
        {
            ColorSlot0 = 0,
            ColorSlot1 = 1,
            ColorSlot2 = 2,
            ColorSlot3 = 3,
            ColorSlot4 = 4,
            ColorSlot5 = 5,
            ColorSlot6 = 6,
            ColorSlot7 = 7,
            ColorSlot8 = 8,
            ColorSlot9 = 9,
            ColorSlot10 = 10,
            ColorSlot11 = 11,
            ColorSlot12 = 12,
            ColorSlot13 = 13,
            ColorSlot14 = 14,
            ColorSlot15 = 15,
            ColorSlot16 = 16,
            ColorSlot17 = 17,
            ColorSlot18 = 18,
            ColorSlot19 = 19,
            ColorSlot20 = 20,
            ColorSlot21 = 21,
            ColorSlot22 = 22,
            ColorSlot23 = 23,
            ColorSlot24 = 24,
            ColorSlot25 = 25,
            ColorSlot26 = 26,
            ColorSlot27 = 27,
            ColorSlot28 = 28,
            ColorSlot29 = 29,
            ColorSlot30 = 30,
            ColorSlot31 = 31,
            ColorSlot32 = 32,
            ColorSlot33 = 33,
            ColorSlot34 = 34,
            ColorSlot35 = 35,
            ColorSlot36 = 36,
            ColorSlot37 = 37,
            ColorSlot38 = 38,
            ColorSlot39 = 39,
            ColorSlot40 = 40,
            ColorSlot41 = 41,
            ColorSlot42 = 42,
            ColorSlot43 = 43,
            ColorSlot44 = 44,
            ColorSlot45 = 45,
            ColorSlot46 = 46,
            ColorSlot47 = 47,
            ColorSlot48 = 48,
            ColorSlot49 = 49,
            ColorSlot50 = 50,
            ColorSlot51 = 51,
            ColorSlot52 = 52,
            ColorSlot53 = 53,
            ColorSlot54 = 54,
            ColorSlot55 = 55,
            ColorSlot56 = 56,
            ColorSlot57 = 57,
            ColorSlot58 = 58,
            ColorSlot59 = 59,
            ColorSlot60 = 60,
            ColorSlot61 = 61,
            ColorSlot62 = 62,
            ColorSlot63 = 63,
            ColorSlot64 = 64,
            ColorSlot65 = 65,
            ColorSlot66 = 66,
            ColorSlot67 = 67,
            ColorSlot68 = 68,
            ColorSlot69 = 69,
            ColorSlot70 = 70,
            ColorSlot71 = 71,
            ColorSlot72 = 72,
            ColorSlot73 = 73,
            ColorSlot74 = 74,
            ColorSlot75 = 75,
        }
    }
}
