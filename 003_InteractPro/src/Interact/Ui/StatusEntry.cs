/*
 * A status row control with a right-aligned name label, a separator label and a value label placed
 * left to right. The constructor builds the labels and then assigns their fonts and colours. After
 * that, callers set the texts, switch emphasis with SetImportant and fit the width with
 * SetValueWidth.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using Singletons;

namespace Fensatix.Interact.UI
{
    public class StatusEntry : PanelEx
    {
        private const string NO_VALUE = "---";

        private LabelX lblName;
        private LabelX lblSeparator;
        private LabelX lblValue;

        private Font boldFont;
        private Font normalFont;

        /// <summary>
        /// InitializeComponent must run first, because SetupFonts writes to the labels it creates.
        /// </summary>
        public StatusEntry()
        {
            InitializeComponent();
            SetupFonts();
        }

        public string EntryName
        {
            set { lblName.Text = value; }
        }

        public virtual string Value
        {
            set { lblValue.Text = value; }
        }

        /// <summary>
        /// The width is counted from the control's left edge, so with the value label at its
        /// initial X of 135, a width of 200 gives 335.
        /// </summary>
        public void SetValueWidth(int width)
        {
            this.Width = lblValue.Location.X + width;
        }

        /// <summary>
        /// Both fonts are kept in fields so SetImportant can swap them later without creating new
        /// ones.
        /// </summary>
        private void SetupFonts()
        {
            this.normalFont = SingletonHolder077.cf826aee1cfcd3bc4dd484ad24f974eae(FontHelper.Instance, (FontStyle)EmbeddedBinaryReader.ReadInt32(395416), EmbeddedBinaryReader.ReadSingle(395420));
            this.boldFont = SingletonHolder077.cf826aee1cfcd3bc4dd484ad24f974eae(FontHelper.Instance, (FontStyle)EmbeddedBinaryReader.ReadInt32(395424), EmbeddedBinaryReader.ReadSingle(395428));

            this.lblName.Font = this.normalFont;
            this.lblValue.Font = this.normalFont;
            Marker075.cf826aee1cfcd3bc4dd484ad24f974eae(this, EmbeddedStringTable.ReadString(1365062));
            this.lblSeparator.Font = SingletonHolder077.cf826aee1cfcd3bc4dd484ad24f974eae(FontHelper.Instance, (FontStyle)EmbeddedBinaryReader.ReadInt32(395432), EmbeddedBinaryReader.ReadSingle(395436));

            this.lblName.ForeColor = SingletonHolder057.c6f729e9985d9d9ea1be576161f28a9db();
            this.lblSeparator.ForeColor = SingletonHolder057.c6f729e9985d9d9ea1be576161f28a9db();
            this.lblValue.ForeColor = InstanceHolder1163.c6f729e9985d9d9ea1be576161f28a9db();
        }

        /// <summary>
        /// Name and value always get the same font: bold when important, normal otherwise.
        /// </summary>
        public void SetImportant(bool important)
        {
            this.lblName.Font = !important ? this.normalFont : this.boldFont;
            this.lblValue.Font = important ? this.boldFont : this.normalFont;
        }

        private void InitializeComponent()
        {
            this.lblName = new LabelX();
            this.lblSeparator = new LabelX();
            this.lblValue = new LabelX();
            this.SuspendLayout();

            this.lblName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lblName.Location = new Point(0, 3);
            this.lblName.Margin = new Padding(2, 2, 2, 2);
            this.lblName.Size = new Size(114, 17);
            this.lblName.TextAlignment = StringAlignment.Far;

            this.lblSeparator.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lblSeparator.Location = new Point(115, 3);
            this.lblSeparator.Size = new Size(20, 17);
            this.lblSeparator.TextAlignment = StringAlignment.Center; ;
            this.lblSeparator.Text = EmbeddedStringTable.ReadString(1365069);

            this.lblValue.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lblValue.Location = new Point(135, 3);
            this.lblValue.Margin = new Padding(2, 2, 2, 2);
            this.lblValue.Size = new Size(490, 17);

            this.Controls.Add(this.lblSeparator);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblValue);
            this.Size = new Size(5000, 500);
            this.ResumeLayout(EmbeddedBinaryReader.ReadInt32(395548) != 0);
        }
    }
}
