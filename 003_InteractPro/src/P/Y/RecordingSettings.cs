using System;
using System.Windows.Forms;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Recording tab of the options window: record every call, and the folder the recordings go to.
    /// The whole tab is disabled when recording is not enabled for this client.
    /// </summary>
    public class RecordingSettings : ConfigurationPanel
    {
        private bool enable = true;
        private CheckBox recordAllCheckBox;
        private Label pathLabel;
        private TextBox pathTextBox;
        private Button browseButton;
        private FolderBrowserDialog folderDialog;

        public RecordingSettings()
        {
            InitializeComponent();
            recordAllCheckBox.CheckedChanged += OnRecordAllChanged;
            pathTextBox.TextChanged += OnPathChanged;
            browseButton.Click += OnBrowseClick;
        }

        /// <summary>
        /// Whether call recording is available; when false the settings cannot be changed.
        /// </summary>
        public bool Enable
        {
            get { return enable; }
            set
            {
                enable = value;
                recordAllCheckBox.Enabled = value;
                pathTextBox.Enabled = value;
                browseButton.Enabled = value;
            }
        }

        /// <summary>Whether every call is recorded.</summary>
        public bool RecordAll
        {
            get { return recordAllCheckBox.Checked; }
            set { recordAllCheckBox.Checked = value; }
        }

        /// <summary>The folder the recordings are written to.</summary>
        public string RecordingPath
        {
            get { return pathTextBox.Text; }
            set { pathTextBox.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// The recording settings the tab shows and saves.
        /// </summary>
        public new RecordingConfigurationElement ConfigElement
        {
            get { return base.ConfigElement as RecordingConfigurationElement; }
            set { base.ConfigElement = value; }
        }

        protected override void SetControlsFromConfigurationElement()
        {
            if (ConfigElement == null)
            {
                return;
            }
            RecordAll = ConfigElement.RecordAll;
            RecordingPath = ConfigElement.PathToRecordings;
        }

        private void OnRecordAllChanged(object sender, EventArgs e)
        {
            if (ConfigElement != null)
            {
                ConfigElement.RecordAll = RecordAll;
            }
            ApplyEnabled = enable && IsDataChanged;
        }

        private void OnPathChanged(object sender, EventArgs e)
        {
            if (ConfigElement != null)
            {
                ConfigElement.PathToRecordings = RecordingPath;
            }
            ApplyEnabled = enable && IsDataChanged;
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            folderDialog.SelectedPath = pathTextBox.Text;
            if (folderDialog.ShowDialog(this) == DialogResult.OK)
            {
                pathTextBox.Text = folderDialog.SelectedPath;
            }
        }

        private void InitializeComponent()
        {
            this.recordAllCheckBox = new CheckBox();
            this.pathLabel = new Label();
            this.pathTextBox = new TextBox();
            this.browseButton = new Button();
            this.folderDialog = new FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // recordAllCheckBox
            // 
            this.recordAllCheckBox.AutoSize = true;
            this.recordAllCheckBox.Location = new System.Drawing.Point(12, 12);
            this.recordAllCheckBox.Name = "recordAllCheckBox";
            this.recordAllCheckBox.TabIndex = 0;
            this.recordAllCheckBox.Text = UIStrings.Config_RecordAll;
            // 
            // pathLabel
            // 
            this.pathLabel.AutoSize = true;
            this.pathLabel.Location = new System.Drawing.Point(12, 44);
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Text = UIStrings.Config_RecordingPath;
            // 
            // pathTextBox
            // 
            this.pathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.pathTextBox.Location = new System.Drawing.Point(12, 64);
            this.pathTextBox.Name = "pathTextBox";
            this.pathTextBox.Size = new System.Drawing.Size(330, 20);
            this.pathTextBox.TabIndex = 1;
            // 
            // browseButton
            // 
            this.browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.browseButton.Location = new System.Drawing.Point(350, 62);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(80, 24);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "...";
            // 
            // RecordingSettings
            // 
            this.Controls.Add(this.recordAllCheckBox);
            this.Controls.Add(this.pathLabel);
            this.Controls.Add(this.pathTextBox);
            this.Controls.Add(this.browseButton);
            this.Name = "RecordingSettings";
            this.Size = new System.Drawing.Size(440, 110);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
