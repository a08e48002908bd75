using DevComponents.DotNetBar.Rendering;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The colours of one state of a button, copied from another colour table so they can be changed
    /// without touching the table they came from.
    /// </summary>
    public class ButtonBackgroundColor : Office2007ButtonItemStateColorTable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="source">the state colours to start from</param>
        public ButtonBackgroundColor(Office2007ButtonItemStateColorTable source)
        {
            if (source == null)
            {
                return;
            }
            Background = source.Background;
            TopBackground = source.TopBackground;
            TopBackgroundHighlight = source.TopBackgroundHighlight;
            BottomBackground = source.BottomBackground;
            BottomBackgroundHighlight = source.BottomBackgroundHighlight;
            ExpandBackground = source.ExpandBackground;
            ExpandLight = source.ExpandLight;
            InnerBorder = source.InnerBorder;
            OuterBorder = source.OuterBorder;
            OuterBorderWidth = source.OuterBorderWidth;
            SplitBorder = source.SplitBorder;
            SplitBorderLight = source.SplitBorderLight;
            Text = source.Text;
        }
    }
}
