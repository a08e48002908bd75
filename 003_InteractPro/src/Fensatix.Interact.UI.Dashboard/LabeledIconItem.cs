/*
 * Builds a dashboard scroll-panel row with a bold text label, an optional warning icon before it,
 * and a bottom border that is thicker for the current row. The constructor stores the flags, and
 * CreateNewControl reads them when the row's controls are built.
 */
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.UI;
using Fensatix.Interact.Dashboard;

namespace Singletons
{
    internal class LabeledIconItem : ScrollPanelItem
    {
        static Image _exclamationMarkImage;
        readonly string _text;
        readonly bool _isCurrent;
        readonly bool _showWarning;

        /// <summary>
        /// The base receives two values read from embedded data, and isCurrent selects which one is
        /// passed second.
        /// </summary>
        public LabeledIconItem(string text, bool isCurrent, bool showWarning)
            : base(EmbeddedBinaryReader.ReadInt32(407724), isCurrent ? EmbeddedBinaryReader.ReadInt32(407732) : EmbeddedBinaryReader.ReadInt32(407728))
        {
            _text = text;
            _isCurrent = isCurrent;
            _showWarning = showWarning;
        }

        static Image ExclamationMarkImage
        {
            // The image is loaded on first access and kept in the static field, so all rows share
            // one Image instance.
            get { return _exclamationMarkImage ?? (_exclamationMarkImage = Fensatix.Interact.Properties.Resources.ExclamationMark); }
        }

        protected override Control CreateNewControl()
        {
            FlowLayoutPanel versionPanel =
                new FlowLayoutPanel { BackColor = DashboardColors.White.Color, Padding = new Padding(16, 0, 0, 0), Height = 48, Dock = DockStyle.Top, FlowDirection = FlowDirection.LeftToRight };
            // When the icon is hidden, the flow layout skips it, so the label no longer sits after
            // the 136-pixel left margin.
            PictureBox exclamation = new PictureBox { Height = 32, Width = 32, Image = ExclamationMarkImage, Margin = new Padding(136, 8, 8, 8), SizeMode = PictureBoxSizeMode.Zoom, Visible = _showWarning };
            Label versionLabel = new Label { Text = _text, Font = FontHelper.Instance.Create(FontStyle.Bold, 9), ForeColor = DashboardColors.MidGrey.Color, TextAlign = ContentAlignment.MiddleLeft, Height = 48, AutoSize = true };
            versionPanel.Controls.Add(exclamation);
            versionPanel.Controls.Add(versionLabel);

            Panel readPanel = new Panel();
            // The border is 2 pixels high for the current row and 1 pixel otherwise.
            Panel bottomBorder = new Panel { Height = _isCurrent ? 2 : 1, Dock = DockStyle.Bottom };
            readPanel.Controls.Add(versionPanel);

            readPanel.Controls.Add(bottomBorder);
            return readPanel;
        }
    }
}
