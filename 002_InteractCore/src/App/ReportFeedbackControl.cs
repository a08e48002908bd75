/*
 * A collapsible settings section that builds a zip archive of the application's logs, trace files
 * and configuration report, and offers two links: a mailto link for sending feedback and a
 * knowledge-base link. The Generate Report button calls GenerateReportArchive, which asks where to
 * save the zip, copies files into a staging folder named by a timestamp, zips it, deletes the
 * staging folder and selects the result in Explorer. The field logsTimestamp is the state the two
 * paths share. It stays zero until an archive is attempted; after that, RefreshEmailComponents
 * reuses it as the request ID shown in the box and in the email subject, so support can match the
 * email to the archive.
 */
namespace Fensatix.Interact.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Fensatix.Interact.Data;
    using Fensatix.Utility;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Collections.Generic;
    using Trace = Fensatix.Utility.Trace;

    public class ReportFeedbackControl : ExpandableSettingsSection
    {
        #region Fields

        /// <summary>
        /// InitializeControls applies this font to every Label and RichTextBox in mainPanel, so the
        /// description, the links and the request ID box all share one bold size.
        /// </summary>
        private readonly Font headerFont = FontHelper.Instance.CreateFont(FontStyle.Bold, 9.25f);
        private readonly Font labelFont = FontHelper.Instance.CreateFont(FontStyle.Regular, 9);
        private SupportConfigurationElement configElement;
        /// <summary>
        /// Zero means no archive has been attempted yet, and each refresh then takes a new
        /// timestamp; once set, the request ID stays fixed to the latest attempt.
        /// </summary>
        private int logsTimestamp;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel mainPanel;
        private AutoSizingLabel descriptionLabel;
        private AutoSizingLabel piTagIDLabel;
        private AutoSizingLabel requestIDLabel;
        private RichTextBox requestIDBox;
        private LinkLabel reportLink;
        private LinkLabel documentationLink;
        private MetroUIButtonX generateReport;
        #endregion
        public ReportFeedbackControl()
        {
            // This must run before InitializeControls, which reads the controls it creates.
            InitializeComponent();
            InitializeControls();
        }



        #region Methods

        private void InitializeControls()
        {
            descriptionLabel.Text = UIStrings.Config_ReportFeedbackDescription;

            BackColor = ThemeSupport.OptionsTabPane;

            // LinkLabel derives from Label, so the two links are restyled here as well.
            foreach (var control in mainPanel.Controls)
            {
                if (control is Label || control is RichTextBox)
                {
                    Control ctrl = (Control)control;
                    ctrl.ForeColor = ThemeSupport.Text;
                    ctrl.Font = headerFont;
                    ctrl.BackColor = BackColor;
                }
            }

            // Fills the request ID box and builds both links, so they are ready before any report
            // is generated.
            RefreshEmailComponents();

       }

        private void RefreshEmailComponents()
        {
            // AddLink appends, so the existing links are cleared first; without this, each refresh
            // would add a second link over the same text.
            reportLink.Links.Clear();
            documentationLink.Links.Clear();
            int timestamp = (logsTimestamp != 0) ? logsTimestamp : GetRequestIDTimestamp();
            requestIDBox.Text = timestamp.ToString();
            string productFeedbackEmailAddress = "ProductFeedback@feedback.example";
            string mailTo = "mailto:" + productFeedbackEmailAddress;
            // For example, a timestamp of 12345 gives the subject "Feedback - Interact 12345".
            string subject = string.Format("Feedback - Interact {0}", timestamp);
            string message = "Please describe your problem here...";

            // Escaping turns spaces into %20, so the subject becomes
            // "Feedback%20-%20Interact%2012345" and the mailto stays one well-formed URI.
            subject = Uri.EscapeUriString(subject);
            message = Uri.EscapeUriString(message);

            string fullEmailAddress =
                string.Concat(mailTo, "?Subject=", subject, "&body=", message);
            AddLink(reportLink, "click here", fullEmailAddress);
            AddLink(documentationLink, "click here", "http://www.kb.example/go/appkb");
        }

        /// <summary>
        /// Finds displayText inside the label's existing Text and links that span, storing url as
        /// the link data that LinkClicked reads back. The handler is removed before it is added, so
        /// repeated refreshes register it only once per label.
        /// </summary>
        private void AddLink(LinkLabel linkLabel, string displayText, string url)
        {
            //first, find the location of the text to be converted to a link      
            int startOfLink = linkLabel.Text.IndexOf(displayText);
            //add the link
            LinkLabel.Link link = linkLabel.Links.Add(startOfLink, displayText.Length, url);

            linkLabel.LinkClicked -= LinkClicked;
            linkLabel.LinkClicked += LinkClicked;
        }

        /// <summary>
        /// Only link data starting with "mailto:" or "http" is launched, and the "http" prefix also
        /// matches https. Any other data, null data or an exception from the launch leaves success
        /// false and shows the error box.
        /// </summary>
        void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            //set the text color to show that the link has been updated
            e.Link.Visited = true;
            string url = e.Link.LinkData as string;
            bool success = false;
            //then attempt to start a process using the selected   link
            if (url != null)
            {
                if (url.StartsWith("mailto:") || url.StartsWith("http"))
                {
                    try
                    {
                        Process p = Process.Start(url);
                        success = true;
                    }
                    catch (System.Exception)
                    {
                        // We simply report it to the user.
                    }
                }
            }

            if (!success)
            {
                DialogResult result = MessageBox.Show("Unable to perform the specified action. Please ensure you have Outlook or Outlook Express installed and set up for e-mail. The category installer can not be run. The interact trace can not be .");
            }
        }
        #region UI Event Handlers
        
        private void GenerateReport_Click(object sender, EventArgs e)
        {
            GenerateReportArchive();
        }

        private void GenerateReportArchive()
        {
            try
            {
            string newDir = ApplicationHelper.LogsDirectoryPath;
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(newDir);
            // Stored before the dialog opens, so a later refresh uses this ID even if the user
            // cancels the save.
            int timestamp = GetRequestIDTimestamp();
                logsTimestamp = timestamp; 
            string currentApplicationVersion = ApplicationHelper.ApplicationVersion.ToString();
            currentApplicationVersion = currentApplicationVersion.Replace(".", "_");
            // The InteractReport folder sits beside the logs directory under the same parent, and
            // it is created first so the save dialog can open there.
            string logName = Path.Combine(Directory.GetParent(newDir).FullName, @"InteractReport");
            DirectoryInfo dinfo = Directory.CreateDirectory(logName);


            string defaultName = String.Format("Interact_{0}_{1}.zip", currentApplicationVersion, timestamp);
            var saveFilesDialog=new SaveFileDialog()
            {
                Filter="zip files (*.zip)|*.zip",
                
            };

            saveFilesDialog.Title = "Save the compressed Interact Report file.";
            saveFilesDialog.FileName = defaultName;
            saveFilesDialog.InitialDirectory = logName;
            saveFilesDialog.RestoreDirectory = true;

            var result = saveFilesDialog.ShowDialog();

            string path = saveFilesDialog.FileName;

                // If the user cancels or gives no path, nothing has been copied yet, so returning
                // here leaves no staging folder behind.
                if (result != DialogResult.OK || string.IsNullOrEmpty(path))
                {
                    return;
                }

                // The staging folder is named by the timestamp, so archives from different
                // attempts do not share a folder.
                string reportName = Path.Combine(logName, String.Format("{0}", timestamp));
                System.IO.DirectoryInfo dInfo = Directory.CreateDirectory(reportName);

            // The empty sub-path copies the files at the top of the logs directory. Each sub-path
            // is recreated under the staging folder, so the zip mirrors the logs layout.
            CopyDirectoryFiles(newDir, reportName, "", "*.*");
            CopyDirectoryFiles(newDir, reportName, "TraceFiles", "*.*");
            BaseFramework.TrimCrashReports(newDir);
            CopyDirectoryFiles(newDir, reportName, Path.Combine("ConfigReports", "Reports"), "Report.txt");
                logsTimestamp = timestamp;
                // ZipFile.CreateFromDirectory throws if the destination file already exists, so a
                // file the user chose to overwrite is removed first.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                ZipFile.CreateFromDirectory(reportName, path);
                // The email subject and the ID box now carry this archive's timestamp.
                RefreshEmailComponents();
                DeleteDirectory(dInfo);

            if (!File.Exists(path))
            {
                DialogResult result2 = MessageBox.Show("Unable to generate an Interact Report. Please verify that you have write permission to the file system.");
                return;
            }

                // The /select switch opens the folder with the new zip highlighted.
                string explorerArguments = @"/select, " + path + @"";
                try
                {
                    Process.Start("explorer.exe", explorerArguments);
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    // off Windows there is no explorer to show the folder; the report is written
                    Trace.Instance.TraceInformation("Report Feedback could not show the report folder: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                DialogResult result = MessageBox.Show("An exception occurred while trying to create the Interact Report: " + ex.Message);
                Trace.Instance.TraceInformation("Report Feedback FormGenerate Report: " +  ex.Message);
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Whole seconds since the Unix epoch in UTC, truncated to int; this number serves as the
        /// request ID.
        /// </summary>
        static int GetRequestIDTimestamp()
        {
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
        }
        #endregion

        /// <summary>
        /// Copies only the files in path/reportSubPath that match pattern, without descending into
        /// subfolders, and overwrites existing copies. A missing source folder returns before the
        /// destination is created. A file that fails to copy is traced and skipped, so the rest
        /// still copy.
        /// </summary>
        private static void CopyDirectoryFiles(string path, string destPath, string reportSubPath, string pattern)
        {
            string sourcePath = Path.Combine(path, reportSubPath);
            if(!Directory.Exists(sourcePath))
            {
                return;
            }
            DirectoryInfo sourceInfo = new DirectoryInfo(sourcePath);

            FileInfo[] allLogs = sourceInfo.GetFiles(pattern);
            List<FileInfo> logFiles = new List<FileInfo>();
            logFiles.AddRange(allLogs);
            string reportSourcePath = Path.Combine(destPath, reportSubPath);
            DirectoryInfo destinationInfo = Directory.CreateDirectory(reportSourcePath);
            foreach (var file in logFiles)
            {
                try
                {
                    string destinationFile = Path.Combine(reportSourcePath, file.Name);
                    FileInfo result = file.CopyTo(destinationFile, true);
                }
                catch (Exception ex)
                {
                    Trace.Instance.TraceInformation("Install Tools Pane Private CopyLogs: " + ex.Message);
                }
            }

        }
        /// <summary>
        /// Deletes depth-first, so each subfolder is emptied and removed before this folder's own
        /// files and the folder itself. A file that fails to delete is only traced.
        /// </summary>
        private static void DeleteDirectory(DirectoryInfo target)
        {
            DirectoryInfo[] directories = target.GetDirectories();
            for (int ii = 0; ii < directories.Length; ++ii)
            {
                DeleteDirectory(directories[ii]);
            }

            FileInfo[] files = target.GetFiles();
            for (int ii = 0; ii < files.Length; ++ii)
            {
                FileInfo file = files[ii];
                try
                {
                    file.Delete();
                }
                catch (Exception ex)
                {
                    Trace.Instance.TraceInformation("Problem in DeleteDirectory: " + ex.Message);
                }
            }

            target.Delete();
        }

        #endregion Methods
        #region Properties

        protected override string SectionId
        {
            get { return "ReportFeedback"; }
        }

        #endregion Properties

        public SupportConfigurationElement ConfigElement
        {
            // Outside code can set the element, but only this class can read it back.
            private get { return this.configElement; }
            set { this.configElement = value; }
        }

        protected override void Dispose( bool disposing )
        {
            // Only a call with disposing set to true releases the designer container; the base
            // class handles the rest.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        
        /// <summary>
        /// Lays out mainPanel in rows: description (0), report label (1), button (2), request ID
        /// box (3), report link (4), documentation link (5) and request ID label (6). The header
        /// panels and the triangle are inherited from ExpandableSettingsSection. Layout is
        /// suspended while they are configured and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportFeedbackControl));
            this.mainPanel = new System.Windows.Forms.TableLayoutPanel();
            this.descriptionLabel = new AutoSizingLabel();
            this.piTagIDLabel = new AutoSizingLabel();
            this.requestIDLabel = new AutoSizingLabel();
            this.generateReport = new MetroUIButtonX();
            this.requestIDBox = new System.Windows.Forms.RichTextBox();
            this.reportLink = new System.Windows.Forms.LinkLabel();
            this.documentationLink = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pctTriangle)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeaderDock.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pctTriangle
            // 
            this.pctTriangle.Image = ((System.Drawing.Image)(resources.GetObject("pctTriangle.Image")));
            // 
            // lblSectionName
            // 
            this.lblSectionName.Size = new System.Drawing.Size(104, 23);
            this.lblSectionName.Text = "Report and Feedback";
            // 
            // panelHeader
            // 
            this.panelHeader.AutoSize = true;
            this.panelHeader.Controls.Add(this.pctTriangle);
            this.panelHeader.Controls.Add(this.lblSectionName);
            this.panelHeader.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panelHeader.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(263, 23);
            this.panelHeader.TabIndex = 0;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.mainPanel);
            this.panelContent.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(0, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(330, 149);
            this.panelContent.TabIndex = 0;
            // 
            // panelHeaderDock
            // 
            this.panelHeaderDock.Controls.Add(this.panelHeader);
            this.panelHeaderDock.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelHeaderDock.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeaderDock.Location = new System.Drawing.Point(0, 0);
            this.panelHeaderDock.Name = "panelHeaderDock";
            this.panelHeaderDock.Size = new System.Drawing.Size(330, 23);
            this.panelHeaderDock.TabIndex = 1;
            //
            // mainPanel
            //
            this.mainPanel.ColumnCount = 2;
            this.mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mainPanel.ColumnStyles.Add(new ColumnStyle());
            this.mainPanel.Controls.Add(this.descriptionLabel, 0, 0);
            this.mainPanel.Controls.Add(this.piTagIDLabel, 0, 1);
            this.mainPanel.Controls.Add(this.requestIDLabel, 0, 6);
            this.mainPanel.Controls.Add(this.generateReport, 0, 2);
            this.mainPanel.Controls.Add(this.requestIDBox, 0, 3);
            this.mainPanel.Controls.Add(this.reportLink, 0, 4);
            this.mainPanel.Controls.Add(this.documentationLink, 0, 5);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mainPanel.Location = new System.Drawing.Point(7, 7);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.RowCount = 8;
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.Size = new System.Drawing.Size(317, 239);
            this.mainPanel.TabIndex = 0;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.descriptionLabel.Location = new System.Drawing.Point(0, 0);
            this.descriptionLabel.Name = "descriptionBox";
            this.descriptionLabel.Padding = new System.Windows.Forms.Padding(3, 5, 3, 10);
            this.descriptionLabel.Size = new System.Drawing.Size(428, 130);
            this.descriptionLabel.TabIndex = 14;
            this.descriptionLabel.Text = "Are you having difficulties using the phone system? Having a feature access issue?";
            this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RequestIDLabel
            // 
            this.piTagIDLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.piTagIDLabel.Location = new System.Drawing.Point(0, 130);
            this.piTagIDLabel.Name = "reportLabel";
            this.piTagIDLabel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.piTagIDLabel.Size = new System.Drawing.Size(428, 36);
            this.piTagIDLabel.TabIndex = 13;
            this.piTagIDLabel.Text = "Generate and download a report archive, then send it to support if you have an is" +
    "sue.";
            this.piTagIDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // requestIDLabel
            // 
            this.requestIDLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.requestIDLabel.Location = new System.Drawing.Point(0, 290);
            this.requestIDLabel.Name = "requestIDLabel";
            this.requestIDLabel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.requestIDLabel.Size = new System.Drawing.Size(428, 23);
            this.requestIDLabel.TabIndex = 12;
            this.requestIDLabel.Text = "Please include the Request ID with your feedback.";
            this.requestIDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // reportButton
            // 
            this.generateReport.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.generateReport.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.generateReport.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.generateReport.FocusCuesEnabled = false;
            this.generateReport.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.generateReport.ImageFixedSize = new System.Drawing.Size(32, 32);
            this.generateReport.Location = new System.Drawing.Point(2, 173);
            this.generateReport.Margin = new System.Windows.Forms.Padding(2, 3, 3, 3);
            this.generateReport.Name = "reportButton";
            this.generateReport.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.generateReport.Size = new Size(422, 25);
            this.generateReport.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.generateReport.TabIndex = 8;
            this.generateReport.Text = "Generate Report";
            this.generateReport.Click += GenerateReport_Click;
            // 
            // requestIDBox
            // 
            this.requestIDBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.requestIDBox.BackColor = this.BackColor;
            this.requestIDBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.requestIDBox.Location = new System.Drawing.Point(3, 207);
            this.requestIDBox.Name = "requestIDBox";
            this.requestIDBox.Padding = new System.Windows.Forms.Padding(0, 0, 3, 10);
            this.requestIDBox.ReadOnly = true;
            this.requestIDBox.Size = new System.Drawing.Size(115, 20);
            this.requestIDBox.TabIndex = 1;
            this.requestIDBox.TabStop = false;
            this.requestIDBox.Text = "";
            // 
            // reportLink
            // 
            this.reportLink.ActiveLinkColor = System.Drawing.SystemColors.ActiveCaption;
            this.reportLink.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.reportLink.LinkColor = System.Drawing.SystemColors.Highlight;
            this.reportLink.Location = new System.Drawing.Point(3, 233);
            this.reportLink.Name = "reportLink";
            this.reportLink.Padding = new System.Windows.Forms.Padding(0, 0, 3, 10);
            this.reportLink.Size = new System.Drawing.Size(422, 21);
            this.reportLink.TabIndex = 5;
            this.reportLink.TabStop = true;
            this.reportLink.Text = "To send to support staff, click here.";
            this.reportLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.reportLink.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            // 
            // documentationLink
            // 
            this.documentationLink.ActiveLinkColor = System.Drawing.SystemColors.ActiveCaption;
            this.documentationLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left))));
            this.documentationLink.LinkColor = System.Drawing.SystemColors.Highlight;
            this.documentationLink.Location = new System.Drawing.Point(3, 267);
            this.documentationLink.Margin = new System.Windows.Forms.Padding(3);
            this.documentationLink.Name = "reportLink";
            this.documentationLink.Size = new System.Drawing.Size(422, 21);
            this.documentationLink.TabIndex = 6;
            this.documentationLink.TabStop = true;
            this.documentationLink.Text = "To view knowledge base articles click here.";
            this.documentationLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.documentationLink.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            // 
            // ReportFeedbackControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ReportFeedback";
            this.SectionName = "Report and Feedback";
            this.Size = new System.Drawing.Size(330, 247);
            ((System.ComponentModel.ISupportInitialize)(this.pctTriangle)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelHeaderDock.ResumeLayout(false);
            this.panelHeaderDock.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
