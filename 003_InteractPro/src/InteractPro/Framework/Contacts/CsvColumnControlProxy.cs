using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// One column of a CSV file in the mapping form: the column's heading and the contact field the user maps it to.
    /// </summary>
    public class CsvColumnControlProxy : UserControl
    {
        private readonly LabelX headingLabel;
        private readonly ComboBoxEx fieldCombo;

        public CsvColumnControlProxy(string heading, ContactFileFieldType fieldType)
        {
            headingLabel = new LabelX
                {
                    Dock = DockStyle.Left,
                    Width = 160,
                    Text = heading,
                };

            fieldCombo = new ComboBoxEx
                {
                    Dock = DockStyle.Fill,
                    DropDownStyle = ComboBoxStyle.DropDownList,
                };
            fieldCombo.Items.AddRange(Array.ConvertAll((ContactFileFieldType[])Enum.GetValues(typeof(ContactFileFieldType)), type => (object)type));
            fieldCombo.SelectedItem = fieldType;

            Size = new Size(340, 24);
            Dock = DockStyle.Top;
            Controls.Add(fieldCombo);
            Controls.Add(headingLabel);
        }

        /// <summary>
        /// The contact field chosen for the column.
        /// </summary>
        public ContactFileFieldType ContactFieldType
        {
            get { return fieldCombo.SelectedItem is ContactFileFieldType type ? type : ContactFileFieldType.Unused; }
        }
    }
}
