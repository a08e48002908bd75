using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// A scroll panel drawn without a border.
    /// </summary>
    public class BorderlessScrollPanel : ScrollPanel
    {
        public BorderlessScrollPanel()
        {
            BorderStyle = BorderStyle.None;
        }
    }
}
