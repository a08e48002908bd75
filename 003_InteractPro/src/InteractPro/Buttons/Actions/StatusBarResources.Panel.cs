using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public static partial class StatusBarResources
    {
        /// <summary>A new scrolling panel that fills the status bar</summary>
        public static SimpleScrollPanel ContainerPanel => new SimpleScrollPanel { Dock = DockStyle.Fill };
    }
}
