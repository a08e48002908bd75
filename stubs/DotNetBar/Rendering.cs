// Stand-in for DevComponents DotNetBar: renderers and the colour tables the controls paint with.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevComponents.DotNetBar.Rendering
{
    /// <summary>The renderer used by every control whose RenderMode is Global.</summary>
    public static class GlobalManager
    {
        public static BaseRenderer Renderer { get; set; } = new Office2007Renderer();
    }

    public abstract class BaseRenderer { }

    public class Office2007Renderer : BaseRenderer
    {
        public Office2007ColorTable ColorTable { get; set; } = new Office2007ColorTable();
    }

    /// <summary>Two-colour gradient (Start to End at GradientAngle); Empty stands for "no fill".</summary>
    public class LinearGradientColorTable
    {
        public static readonly LinearGradientColorTable Empty = new LinearGradientColorTable();
        public LinearGradientColorTable() { }
        public LinearGradientColorTable(Color start) : this(start, Color.Empty) { }
        public LinearGradientColorTable(Color start, Color end, int gradientAngle = 90) { Start = start; End = end; GradientAngle = gradientAngle; }
        public Color Start { get; set; } = Color.Empty;
        public Color End { get; set; } = Color.Empty;
        public int GradientAngle { get; set; } = 90;
        public bool IsEmpty { get { return Start.IsEmpty && End.IsEmpty; } }
    }

    /// <summary>Gradient of any number of colours.</summary>
    public class GradientColorTable
    {
        public GradientColorTable() { }
        public GradientColorTable(Color color) { Colors.Add(color); }
        public GradientColorTable(Color start, Color end) { Colors.Add(start); Colors.Add(end); }
        public List<Color> Colors { get; } = new List<Color>();
        public void Clear() { Colors.Clear(); }
        public Color First { get { return Colors.Count > 0 ? Colors[0] : Color.Empty; } }
    }

    public class Office2007ButtonItemStateColorTable : ICloneable
    {
        public const string Metro = "Metro";
        public const string Docked = "Docked";
        public LinearGradientColorTable Background { get; set; }
        public LinearGradientColorTable TopBackground { get; set; }
        public LinearGradientColorTable TopBackgroundHighlight { get; set; }
        public LinearGradientColorTable BottomBackground { get; set; }
        public LinearGradientColorTable BottomBackgroundHighlight { get; set; }
        public Color ExpandBackground { get; set; } = Color.Empty;
        public Color ExpandLight { get; set; } = Color.Empty;
        public LinearGradientColorTable InnerBorder { get; set; }
        public LinearGradientColorTable OuterBorder { get; set; }
        public int OuterBorderWidth { get; set; } = 1;
        public LinearGradientColorTable SplitBorder { get; set; }
        public LinearGradientColorTable SplitBorderLight { get; set; }
        public Color Text { get; set; } = Color.Empty;
        public object Clone() { return MemberwiseClone(); }
    }

    public class Office2007ButtonItemColorTable
    {
        public string Name { get; set; } = "";
        public Office2007ButtonItemStateColorTable Default { get; set; } = new Office2007ButtonItemStateColorTable();
        public Office2007ButtonItemStateColorTable MouseOver { get; set; } = new Office2007ButtonItemStateColorTable();
        public Office2007ButtonItemStateColorTable Pressed { get; set; } = new Office2007ButtonItemStateColorTable();
        public Office2007ButtonItemStateColorTable Checked { get; set; } = new Office2007ButtonItemStateColorTable();
        public Office2007ButtonItemStateColorTable Expanded { get; set; } = new Office2007ButtonItemStateColorTable();
        public Office2007ButtonItemStateColorTable Disabled { get; set; } = new Office2007ButtonItemStateColorTable();
    }

    /// <summary>Button colour tables by name; a name not yet present gets a new table.</summary>
    public class Office2007ButtonItemColorTableCollection : List<Office2007ButtonItemColorTable>
    {
        public Office2007ButtonItemColorTableCollection()
        {
            foreach (string name in Enum.GetNames(typeof(eButtonColor))) Add(new Office2007ButtonItemColorTable { Name = name });
        }
        public Office2007ButtonItemColorTable this[string name]
        {
            get
            {
                foreach (var t in this) if (string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)) return t;
                var created = new Office2007ButtonItemColorTable { Name = name };
                Add(created);
                return created;
            }
        }
        public Office2007ButtonItemColorTable this[Enum name] { get { return this[name.ToString()]; } }
        public bool Contains(string name) { return Exists(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)); }
    }

    public class Office2007CheckBoxStateColorTable
    {
        public LinearGradientColorTable CheckBackground { get; set; }
        public LinearGradientColorTable CheckInnerBackground { get; set; }
        public LinearGradientColorTable CheckSign { get; set; }
        public Color CheckBorder { get; set; } = Color.Empty;
        public Color CheckInnerBorder { get; set; } = Color.Empty;
        public Color Text { get; set; } = Color.Empty;
    }

    public class Office2007CheckBoxColorTable
    {
        public Office2007CheckBoxStateColorTable Default { get; set; } = new Office2007CheckBoxStateColorTable();
        public Office2007CheckBoxStateColorTable MouseOver { get; set; } = new Office2007CheckBoxStateColorTable();
        public Office2007CheckBoxStateColorTable Pressed { get; set; } = new Office2007CheckBoxStateColorTable();
        public Office2007CheckBoxStateColorTable Disabled { get; set; } = new Office2007CheckBoxStateColorTable();
    }

    public class Office2007MenuColorTable
    {
        public LinearGradientColorTable Background { get; set; } = new LinearGradientColorTable(SystemColors.Menu);
        public LinearGradientColorTable Side { get; set; }
        public LinearGradientColorTable SideBorder { get; set; }
        public LinearGradientColorTable SideBorderLight { get; set; }
        public LinearGradientColorTable Border { get; set; }
    }

    public class Office2007SliderStateColorTable
    {
        public Color PartBorderColor { get; set; } = Color.Empty;
        public Color PartBorderLightColor { get; set; } = Color.Empty;
        public Color PartForeColor { get; set; } = Color.Empty;
        public Color PartForeLightColor { get; set; } = Color.Empty;
        public GradientColorTable PartBackground { get; set; } = new GradientColorTable();
        public Color TrackLineColor { get; set; } = Color.Empty;
        public Color TrackLineLightColor { get; set; } = Color.Empty;
    }

    public class Office2007SliderPartColorTable
    {
        public Office2007SliderStateColorTable Default { get; set; } = new Office2007SliderStateColorTable();
        public Office2007SliderStateColorTable MouseOver { get; set; } = new Office2007SliderStateColorTable();
        public Office2007SliderStateColorTable Pressed { get; set; } = new Office2007SliderStateColorTable();
        public Office2007SliderStateColorTable Disabled { get; set; } = new Office2007SliderStateColorTable();
    }

    public class Office2007SliderColorTable : Office2007SliderPartColorTable
    {
        public Office2007SliderPartColorTable IncreaseButtonPart { get; set; } = new Office2007SliderPartColorTable();
        public Office2007SliderPartColorTable DecreaseButtonPart { get; set; } = new Office2007SliderPartColorTable();
        public Office2007SliderPartColorTable TrackPart { get; set; } = new Office2007SliderPartColorTable();
    }

    public class Office2007SuperTooltipColorTable
    {
        public LinearGradientColorTable BackgroundColors { get; set; } = new LinearGradientColorTable(SystemColors.Info);
        public Color TextColor { get; set; } = SystemColors.InfoText;
    }

    public class Office2007ListViewColorTable
    {
        public LinearGradientColorTable ColumnBackground { get; set; } = new LinearGradientColorTable(SystemColors.Control);
        public Color ColumnForeColor { get; set; } = SystemColors.ControlText;
        public Color Border { get; set; } = Color.Empty;
    }

    public class Office2007ComboBoxStateColorTable
    {
        public Color Background { get; set; } = Color.Empty;
        public Color Border { get; set; } = Color.Empty;
        public LinearGradientColorTable ExpandBackground { get; set; }
        public LinearGradientColorTable ExpandBorderInner { get; set; }
        public LinearGradientColorTable ExpandBorderOuter { get; set; }
        public Color ExpandText { get; set; } = Color.Empty;
    }

    public class Office2007ComboBoxColorTable
    {
        public Office2007ComboBoxStateColorTable Default { get; set; } = new Office2007ComboBoxStateColorTable();
        public Office2007ComboBoxStateColorTable DefaultStandalone { get; set; } = new Office2007ComboBoxStateColorTable();
        public Office2007ComboBoxStateColorTable MouseOver { get; set; } = new Office2007ComboBoxStateColorTable();
        public Office2007ComboBoxStateColorTable DroppedDown { get; set; } = new Office2007ComboBoxStateColorTable();
        public Office2007ComboBoxStateColorTable Disabled { get; set; } = new Office2007ComboBoxStateColorTable();
    }

    public class Office2007ScrollBarStateColorTable
    {
        public LinearGradientColorTable Background { get; set; }
        public LinearGradientColorTable Border { get; set; }
        public LinearGradientColorTable ThumbSignBackground { get; set; }
        public GradientColorTable TrackBackground { get; set; } = new GradientColorTable();
        public LinearGradientColorTable TrackInnerBorder { get; set; }
        public LinearGradientColorTable TrackOuterBorder { get; set; }
        public LinearGradientColorTable TrackSignBackground { get; set; }
    }

    public class Office2007ScrollBarColorTable
    {
        public Office2007ScrollBarStateColorTable Default { get; set; } = new Office2007ScrollBarStateColorTable();
        public Office2007ScrollBarStateColorTable MouseOver { get; set; } = new Office2007ScrollBarStateColorTable();
        public Office2007ScrollBarStateColorTable MouseOverControl { get; set; } = new Office2007ScrollBarStateColorTable();
        public Office2007ScrollBarStateColorTable Pressed { get; set; } = new Office2007ScrollBarStateColorTable();
        public Office2007ScrollBarStateColorTable Disabled { get; set; } = new Office2007ScrollBarStateColorTable();
    }

    /// <summary>Colours of docked/floating bars and auto-hide tabs.</summary>
    public class LegacyColorScheme
    {
        public Color BarBackground { get; set; } = SystemColors.Control;
        public Color BarBackground2 { get; set; } = Color.Empty;
        public Color BarCaptionBackground { get; set; } = SystemColors.ActiveCaption;
        public Color BarCaptionInactiveBackground { get; set; } = SystemColors.InactiveCaption;
        public Color BarCaptionText { get; set; } = SystemColors.ActiveCaptionText;
        public Color BarCaptionInactiveText { get; set; } = SystemColors.InactiveCaptionText;
        public Color BarDockedBorder { get; set; } = Color.Empty;
        public Color BarFloatingBorder { get; set; } = SystemColors.ControlDark;
        public Color DockSiteBackColor { get; set; } = SystemColors.Control;
        public Color ItemDisabledText { get; set; } = SystemColors.GrayText;
        public Color ItemHotBackground { get; set; } = SystemColors.Highlight;
        public Color ItemHotBorder { get; set; } = SystemColors.Highlight;
        public Color ItemPressedBackground { get; set; } = SystemColors.ControlDark;
        public Color ItemPressedBorder { get; set; } = SystemColors.ControlDark;
        public Color AutoHidePanelBackground { get; set; } = SystemColors.Control;
        public Color AutoHideTabBackground { get; set; } = SystemColors.Control;
        public Color AutoHideTabBackground2 { get; set; } = Color.Empty;
        public int AutoHideTabBackgroundGradientAngle { get; set; } = 90;
        public Color AutoHideTabBorder { get; set; } = SystemColors.ControlDark;
        public Color AutoHideTabText { get; set; } = SystemColors.ControlText;
        public Color AutoHideSelectedTabBackground { get; set; } = SystemColors.ControlLight;
        public Color AutoHideSelectedTabBackground2 { get; set; } = Color.Empty;
        public Color AutoHideSelectedTabBorder { get; set; } = SystemColors.ControlDark;
        public Color AutoHideSelectedTabText { get; set; } = SystemColors.ControlText;
    }

    public class Office2007ColorTable
    {
        public Office2007ButtonItemColorTableCollection ButtonItemColors { get; set; } = new Office2007ButtonItemColorTableCollection();
        public Office2007CheckBoxColorTable CheckBoxItem { get; set; } = new Office2007CheckBoxColorTable();
        public LegacyColorScheme LegacyColors { get; set; } = new LegacyColorScheme();
        public Office2007MenuColorTable Menu { get; set; } = new Office2007MenuColorTable();
        public Office2007SliderColorTable Slider { get; set; } = new Office2007SliderColorTable();
        public Office2007SuperTooltipColorTable SuperTooltip { get; set; } = new Office2007SuperTooltipColorTable();
        public Office2007ListViewColorTable ListViewEx { get; set; } = new Office2007ListViewColorTable();
        public Office2007ComboBoxColorTable ComboBox { get; set; } = new Office2007ComboBoxColorTable();
        public Office2007ScrollBarColorTable ScrollBar { get; set; } = new Office2007ScrollBarColorTable();
    }

    // Super tab colours.
    public class SuperTabLinearGradientColorTable
    {
        public SuperTabLinearGradientColorTable() { }
        public SuperTabLinearGradientColorTable(Color color) { Colors = new[] { color }; }
        public SuperTabLinearGradientColorTable(Color start, Color end) { Colors = new[] { start, end }; }
        public Color[] Colors { get; set; } = new Color[0];
        public Color First { get { return Colors != null && Colors.Length > 0 ? Colors[0] : Color.Empty; } }
    }

    public class SuperTabControlBoxStateColorTable
    {
        public Color Background { get; set; } = Color.Empty;
        public Color Border { get; set; } = Color.Empty;
        public Color Image { get; set; } = Color.Empty;
    }

    public class SuperTabColorTable
    {
        public SuperTabLinearGradientColorTable Background { get; set; } = new SuperTabLinearGradientColorTable();
        public SuperTabControlBoxStateColorTable ControlBoxMouseOver { get; set; } = new SuperTabControlBoxStateColorTable();
        public SuperTabControlBoxStateColorTable ControlBoxPressed { get; set; } = new SuperTabControlBoxStateColorTable();
        public Color InnerBorder { get; set; } = Color.Empty;
        public Color OuterBorder { get; set; } = Color.Empty;
        public Color InsertMarker { get; set; } = Color.Empty;
        public Color SelectionMarker { get; set; } = Color.Empty;
    }

    public class SuperTabItemStateColorTable
    {
        public SuperTabLinearGradientColorTable Background { get; set; } = new SuperTabLinearGradientColorTable();
        public Color InnerBorder { get; set; } = Color.Empty;
        public Color OuterBorder { get; set; } = Color.Empty;
        public Color Text { get; set; } = Color.Empty;
        public Color SelectionMarker { get; set; } = Color.Empty;
    }

    public class SuperTabColorStates
    {
        public SuperTabItemStateColorTable Normal { get; set; } = new SuperTabItemStateColorTable();
        public SuperTabItemStateColorTable MouseOver { get; set; } = new SuperTabItemStateColorTable();
        public SuperTabItemStateColorTable Selected { get; set; } = new SuperTabItemStateColorTable();
        public SuperTabItemStateColorTable SelectedMouseOver { get; set; } = new SuperTabItemStateColorTable();
    }

    public class SuperTabItemColorTable
    {
        public SuperTabColorStates Default { get; set; } = new SuperTabColorStates();
    }
}
