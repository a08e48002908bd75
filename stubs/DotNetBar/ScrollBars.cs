// Stand-in for DevComponents DotNetBar: scroll bars over the Windows Forms scroll bars.
using System;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>What the horizontal and vertical scroll bars share.</summary>
    public interface ScrollBarAdv
    {
        int Value { get; set; }
        int Minimum { get; set; }
        int Maximum { get; set; }
        int SmallChange { get; set; }
        int LargeChange { get; set; }
        bool Visible { get; set; }
        event EventHandler ValueChanged;
        event ScrollEventHandler Scroll;
    }

    public class VScrollBarAdv : VScrollBar, ScrollBarAdv
    {
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
    }
}

namespace DevComponents.DotNetBar.ScrollBar
{
    public class HScrollBarAdv : HScrollBar, ScrollBarAdv
    {
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
    }
}
