/*
 * Shows a modal dialog in which the user picks a contact field for each column of a CSV file. The
 * caller fills ColumnHeadings and Mapping, which is keyed by column index, then calls PromptUser.
 * PromptUser adds one CsvColumnControlProxy per heading to the scrolling panel, shows the dialog
 * and copies each proxy's chosen field back into Mapping. HasHeader reads the header-row checkbox
 * after the dialog closes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Core;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Utilities;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Singletons;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public class CsvMappingForm : BrandedForm
    {
        private readonly Font _boldFont;
        private List<string> columnHeadings;
        /// <summary>
        /// Keyed by column position, so it needs a key for every index below ColumnHeadings.Count.
        /// </summary>
        private Dictionary<int, ContactFileFieldType> mapping;
        private IContainer components;
        private Panel contentPanel;
        private Panel mapPanel;
        private MetroUIButtonX cancelButton;
        private BorderlessScrollPanel columnsPanel;
        private MetroUIButtonX okButton;
        private LabelX headingLabel;
        private CheckBoxX hasHeaderRow;

        public CsvMappingForm()
        {
            // The controls must exist first, because InitializeText sets their text, fonts and
            // colours.
            InitializeComponent();

            _boldFont = new Font(FontHelper.Instance, EmbeddedBinaryReader.ReadSingle(413000), FontStyle.Bold);
            InitializeText();

            columnsPanel.Scroll += columnsPanel_Scroll;
        }

        public List<string> ColumnHeadings
        {
            get { return columnHeadings; }
            set { columnHeadings = value; }
        }

        public Dictionary<int, ContactFileFieldType> Mapping
        {
            get { return mapping; }
            set { mapping = value; }
        }

        public bool HasHeader
        {
            get { return hasHeaderRow.Checked; }
        }

        private void columnsPanel_Scroll(object sender, ScrollEventArgs e)
        {
            // Moves focus to the heading label each time the column list scrolls.
            headingLabel.Focus();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Forwards wheel input that reaches the form to the column list so the list scrolls.
            columnsPanel.DoMouseWheel(columnsPanel, e);
            base.OnMouseWheel(e);
        }

        public DialogResult PromptUser(Form parent)
        {
            // Columns are added while layout is suspended, so the panel is laid out once in
            // ResumeLayout(true) instead of once per column.
            columnsPanel.SuspendLayout();

            var columns = new List<CsvColumnControlProxy>();
            for (int i = 0; i < ColumnHeadings.Count; i++)
            {
                // With three headings, Mapping needs keys 0, 1 and 2, or this indexer throws
                // KeyNotFoundException.
                var column = new CsvColumnControlProxy(ColumnHeadings[i], Mapping[i]);
                columnsPanel.Controls.Add(column);
                columns.Add(column);
            }

            columnsPanel.ResumeLayout(true);

            var result = ShowDialog(parent);
            // Runs whatever the dialog result is, so Mapping is overwritten even after Cancel, and
            // callers must check the returned value.
            for (int i = 0; i < ColumnHeadings.Count; i++)
                Mapping[i] = columns[i].ContactFieldType;

            return result;
        }

        private void InitializeText()
        {
            Text = T.csv_mapping_form_caption;
            headingLabel.Text = T.csv_mapping_form_heading_label_text;
            hasHeaderRow.Text = T.csv_mapping_form_has_header_row;
            //Apply styles
            headingLabel.Font = _boldFont;
            hasHeaderRow.Font = _boldFont;
            headingLabel.ForeColor = Colors.Text;
            hasHeaderRow.TextColor = Colors.Text;
            BackColor = Colors.BackgroundColor;
            mapPanel.BackColor = Colors.DialogButtonPanelBackground;
            // The checkbox's initial state comes from a stored integer, where nonzero means
            // checked.
            hasHeaderRow.Checked = EmbeddedBinaryReader.ReadInt32(412600) != 0;
            okButton.Text = T.okay;
            cancelButton.Text = T.cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places every control while layout is suspended, then resumes layout once all
        /// properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CsvMappingForm));
            mapPanel = new Panel();
            okButton = new MetroUIButtonX();
            cancelButton = new MetroUIButtonX();
            contentPanel = new Panel();
            hasHeaderRow = new CheckBoxX();
            headingLabel = new LabelX();
            columnsPanel = new BorderlessScrollPanel();
            mapPanel.SuspendLayout();
            contentPanel.SuspendLayout();
            SuspendLayout();
            //
            // brandingPanel
            //
            brandingPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(412604), EmbeddedBinaryReader.ReadInt32(412608));
            //
            // mapPanel
            //
            mapPanel.BackColor = Color.FromArgb(EmbeddedBinaryReader.ReadInt32(412612), EmbeddedBinaryReader.ReadInt32(412616), EmbeddedBinaryReader.ReadInt32(412620));
            mapPanel.Controls.Add(okButton);
            mapPanel.Controls.Add(cancelButton);
            mapPanel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(412624);
            mapPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(412628), EmbeddedBinaryReader.ReadInt32(412632));
            mapPanel.Name = EmbeddedStringTable.ReadString(1382118);
            mapPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(412636), EmbeddedBinaryReader.ReadInt32(412640));
            mapPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(412644);
            //
            // okButton
            //
            okButton.AccessibleRole = (AccessibleRole)EmbeddedBinaryReader.ReadInt32(412648);
            okButton.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(412652);
            okButton.ColorTable = (eButtonColor)EmbeddedBinaryReader.ReadInt32(412656);
            okButton.DialogResult = (DialogResult)EmbeddedBinaryReader.ReadInt32(412660);
            okButton.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(412664) != 0;
            okButton.Font = new Font(EmbeddedStringTable.ReadString(4214), EmbeddedBinaryReader.ReadSingle(412668), (FontStyle)EmbeddedBinaryReader.ReadInt32(412672), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(412676), (byte)EmbeddedBinaryReader.ReadInt32(412680));
            okButton.ImageFixedSize = new Size(EmbeddedBinaryReader.ReadInt32(412684), EmbeddedBinaryReader.ReadInt32(412688));
            okButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(412692), EmbeddedBinaryReader.ReadInt32(412696));
            okButton.Name = EmbeddedStringTable.ReadString(1264);
            okButton.Shape = new RoundRectangleShapeDescriptor();
            okButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(412700), EmbeddedBinaryReader.ReadInt32(412704));
            okButton.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(412708);
            okButton.TabIndex = EmbeddedBinaryReader.ReadInt32(412712);
            okButton.Text = EmbeddedStringTable.ReadString(1382806);
            //
            // cancelButton
            //
            cancelButton.AccessibleRole = (AccessibleRole)EmbeddedBinaryReader.ReadInt32(412716);
            cancelButton.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(412720);
            cancelButton.ColorTable = (eButtonColor)EmbeddedBinaryReader.ReadInt32(412724);
            cancelButton.DialogResult = (DialogResult)EmbeddedBinaryReader.ReadInt32(412728);
            cancelButton.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(412732) != 0;
            cancelButton.Font = new Font(EmbeddedStringTable.ReadString(4214), EmbeddedBinaryReader.ReadSingle(412736), (FontStyle)EmbeddedBinaryReader.ReadInt32(412740), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(412744), (byte)EmbeddedBinaryReader.ReadInt32(412748));
            cancelButton.ImageFixedSize = new Size(EmbeddedBinaryReader.ReadInt32(412752), EmbeddedBinaryReader.ReadInt32(412756));
            cancelButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(412760), EmbeddedBinaryReader.ReadInt32(412764));
            cancelButton.Name = EmbeddedStringTable.ReadString(1232);
            cancelButton.Shape = new RoundRectangleShapeDescriptor();
            cancelButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(412768), EmbeddedBinaryReader.ReadInt32(412772));
            cancelButton.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(412776);
            cancelButton.TabIndex = EmbeddedBinaryReader.ReadInt32(412780);
            cancelButton.Text = EmbeddedStringTable.ReadString(1382813);
            //
            // contentPanel
            //
            contentPanel.BackColor = Color.Transparent;
            contentPanel.Controls.Add(hasHeaderRow);
            contentPanel.Controls.Add(headingLabel);
            contentPanel.Controls.Add(columnsPanel);
            contentPanel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(412784);
            contentPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(412788), EmbeddedBinaryReader.ReadInt32(412792));
            contentPanel.Name = EmbeddedStringTable.ReadString(1362758);
            contentPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(412796), EmbeddedBinaryReader.ReadInt32(412800));
            contentPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(412804);
            //
            // hasHeaderRow
            //
            hasHeaderRow.AutoSize = EmbeddedBinaryReader.ReadInt32(412808) != 0;
            hasHeaderRow.BackgroundStyle.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(412812);
            hasHeaderRow.ForeColor = Color.Black;
            hasHeaderRow.Location = new Point(EmbeddedBinaryReader.ReadInt32(412816), EmbeddedBinaryReader.ReadInt32(412820));
            hasHeaderRow.Name = EmbeddedStringTable.ReadString(1382828);
            hasHeaderRow.Size = new Size(EmbeddedBinaryReader.ReadInt32(412824), EmbeddedBinaryReader.ReadInt32(412828));
            hasHeaderRow.TabIndex = EmbeddedBinaryReader.ReadInt32(412832);
            hasHeaderRow.Text = EmbeddedStringTable.ReadString(1382865);
            //
            // headingLabel
            //
            headingLabel.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(412836);
            headingLabel.BackgroundStyle.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(412840);
            headingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(412844), EmbeddedBinaryReader.ReadInt32(412848));
            headingLabel.Name = EmbeddedStringTable.ReadString(1992);
            headingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(412852), EmbeddedBinaryReader.ReadInt32(412856));
            headingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(412860);
            headingLabel.Text = EmbeddedStringTable.ReadString(1362783);
            headingLabel.WordWrap = EmbeddedBinaryReader.ReadInt32(412864) != 0;
            //
            // columnsPanel
            //
            columnsPanel.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(412868);
            columnsPanel.CanvasColor = SystemColors.Control;
            columnsPanel.ColorSchemeStyle = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(412872);
            columnsPanel.DisabledBackColor = Color.Empty;
            columnsPanel.FlowDirection = (FlowDirection)EmbeddedBinaryReader.ReadInt32(412876);
            columnsPanel.HorizontalScrollEnabled = EmbeddedBinaryReader.ReadInt32(412880) != 0;
            columnsPanel.LayoutStrategy = (LayoutStrategy)EmbeddedBinaryReader.ReadInt32(412884);
            columnsPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(412888), EmbeddedBinaryReader.ReadInt32(412892));
            columnsPanel.MouseWheelScrollEnabled = EmbeddedBinaryReader.ReadInt32(412896) != 0;
            columnsPanel.Name = EmbeddedStringTable.ReadString(1382940);
            columnsPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(412900), EmbeddedBinaryReader.ReadInt32(412904));
            columnsPanel.Style.Alignment = (StringAlignment)EmbeddedBinaryReader.ReadInt32(412908);
            columnsPanel.Style.Border = (eBorderType)EmbeddedBinaryReader.ReadInt32(412912);
            columnsPanel.Style.BorderColor.ColorSchemePart = (eColorSchemePart)EmbeddedBinaryReader.ReadInt32(412916);
            columnsPanel.Style.ForeColor.ColorSchemePart = (eColorSchemePart)EmbeddedBinaryReader.ReadInt32(412920);
            columnsPanel.Style.GradientAngle = EmbeddedBinaryReader.ReadInt32(412924);
            columnsPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(412928);
            columnsPanel.Text = EmbeddedStringTable.ReadString(1382963);
            //
            // CsvMappingForm
            //
            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(EmbeddedBinaryReader.ReadSingle(412932), EmbeddedBinaryReader.ReadSingle(412936));
            AutoScaleMode = (AutoScaleMode)EmbeddedBinaryReader.ReadInt32(412940);
            CancelButton = cancelButton;
            ClientSize = new Size(EmbeddedBinaryReader.ReadInt32(412944), EmbeddedBinaryReader.ReadInt32(412948));
            ControlBox = EmbeddedBinaryReader.ReadInt32(412952) != 0;
            Controls.Add(contentPanel);
            Controls.Add(mapPanel);
            Icon = (Icon)resources.GetObject(EmbeddedStringTable.ReadString(1362798));
            MaximizeBox = EmbeddedBinaryReader.ReadInt32(412956) != 0;
            Name = EmbeddedStringTable.ReadString(1383008);
            ShowIcon = EmbeddedBinaryReader.ReadInt32(412960) != 0;
            StartPosition = (FormStartPosition)EmbeddedBinaryReader.ReadInt32(412964);
            TopMost = EmbeddedBinaryReader.ReadInt32(412968) != 0;
            Controls.SetChildIndex(mapPanel, EmbeddedBinaryReader.ReadInt32(412972));
            Controls.SetChildIndex(contentPanel, EmbeddedBinaryReader.ReadInt32(412976));
            Controls.SetChildIndex(brandingPanel, EmbeddedBinaryReader.ReadInt32(412980));
            mapPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(412984) != 0);
            contentPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(412988) != 0);
            contentPanel.PerformLayout();
            ResumeLayout(EmbeddedBinaryReader.ReadInt32(412992) != 0);
        }
    }
}
