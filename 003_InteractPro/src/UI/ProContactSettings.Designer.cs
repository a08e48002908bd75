#pragma warning disable 1591

namespace Fensatix.Interact.UI {
   using System.ComponentModel;
   
   public partial class ProContactSettings : ConfigurationPanel
   {
      IContainer components;
    protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
            components.Dispose();
         Singletons.ControlDisposer.Dispose(this, disposing);
      }

      #region Component Designer generated code

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.contactSettings = new Fensatix.Interact.UI.ContactSettings();
         this.firstSeparator = new Fensatix.Interact.UI.SettingsSeparator();
         this.firstPanel = new System.Windows.Forms.Panel();
         this.buttonFlow = new System.Windows.Forms.FlowLayoutPanel();
         this.addAccountButton = new Fensatix.Interact.UI.MetroUIButtonX();
         this.importButton = new Fensatix.Interact.UI.MetroUIButtonX();
         this.exportButton = new Fensatix.Interact.UI.MetroUIButtonX();
         this.sourceLabel = new DevComponents.DotNetBar.LabelX();
         this.labelPanel = new System.Windows.Forms.Panel();
         this.firstLabel = new Fensatix.Interact.UI.AutoSizingLabel();
         this.importFileDialog = new System.Windows.Forms.OpenFileDialog();
         this.exportFileDialog = new System.Windows.Forms.SaveFileDialog();
         this.middleSeparator = new Fensatix.Interact.UI.SettingsSeparator();
         this.middlePanel = new System.Windows.Forms.Panel();
         this.middleLabel = new DevComponents.DotNetBar.LabelX();
         this.accountsSeparator = new Fensatix.Interact.UI.SettingsSeparator();
         this.accountsPanel = new System.Windows.Forms.Panel();
         this.accountsBodyPanel = new System.Windows.Forms.Panel();
         this.firstSectionPanel = new System.Windows.Forms.Panel();
         this.secondLabel = new Fensatix.Interact.UI.AutoSizingLabel();
         this.cardPanel = new System.Windows.Forms.Panel();
         this.statusLabel = new DevComponents.DotNetBar.LabelX();
         this.progressIndicator = new DevComponents.DotNetBar.Controls.CircularProgress();
         this.removeButton = new Fensatix.Interact.UI.MetroUIButtonX();
         this.refreshLabel = new DevComponents.DotNetBar.LabelX();
         this.refreshButton = new Fensatix.Interact.UI.MetroUIButtonX();
         this.sourcesPanel = new System.Windows.Forms.Panel();
         this.sourceFlow = new System.Windows.Forms.FlowLayoutPanel();
         this.sourceItemPanel = new System.Windows.Forms.Panel();
         this.thirdLabel = new Fensatix.Interact.UI.AutoSizingLabel();
         this.listPanel = new System.Windows.Forms.Panel();
         this.contactsSeparator = new Fensatix.Interact.UI.SettingsSeparator();
         this.emptyStateLabel = new System.Windows.Forms.Label();
         this.accountList = new Fensatix.Interact.UI.AccountListControl();
         this.secondAccountList = new Fensatix.Interact.UI.AccountListControl();
         this.editButton = new Fensatix.Interact.UI.MetroUIButtonX();
         this.deleteButton = new Fensatix.Interact.UI.MetroUIButtonX();
         this.lowerSeparator = new Fensatix.Interact.UI.SettingsSeparator();
         this.lowerPanel = new System.Windows.Forms.Panel();
         this.lowerBodyPanel = new System.Windows.Forms.Panel();
         this.secondSectionPanel = new System.Windows.Forms.Panel();
         this.secondFlow = new System.Windows.Forms.FlowLayoutPanel();
         this.secondItemPanel = new System.Windows.Forms.Panel();
         this.thirdFlow = new System.Windows.Forms.FlowLayoutPanel();
         this.thirdItemPanel = new System.Windows.Forms.Panel();
         this.bottomPanel = new System.Windows.Forms.Panel();
         this.fourthPanel = new System.Windows.Forms.Panel();
         this.fourthFlow = new System.Windows.Forms.FlowLayoutPanel();
         this.fourthLabel = new System.Windows.Forms.Label();
         this.limitLabel = new System.Windows.Forms.Label();
         this.limitNumeric = new System.Windows.Forms.NumericUpDown();
         ((System.ComponentModel.ISupportInitialize)(this.limitNumeric)).BeginInit();
         this.SuspendLayout();
         // 
         // contactSettings
         // 
         this.contactSettings.Dock = System.Windows.Forms.DockStyle.Top;
         this.contactSettings.Name = "contactSettings";
         this.contactSettings.TabIndex = 0;
         // 
         // separators
         // 
         this.firstSeparator.Dock = System.Windows.Forms.DockStyle.Top;
         this.firstSeparator.Name = "firstSeparator";
         this.firstSeparator.Height = 12;
         this.middleSeparator.Dock = System.Windows.Forms.DockStyle.Top;
         this.middleSeparator.Name = "middleSeparator";
         this.middleSeparator.Height = 12;
         this.accountsSeparator.Dock = System.Windows.Forms.DockStyle.Top;
         this.accountsSeparator.Name = "accountsSeparator";
         this.accountsSeparator.Height = 12;
         this.lowerSeparator.Dock = System.Windows.Forms.DockStyle.Top;
         this.lowerSeparator.Name = "lowerSeparator";
         this.lowerSeparator.Height = 12;
         this.contactsSeparator.Dock = System.Windows.Forms.DockStyle.Top;
         this.contactsSeparator.Name = "contactsSeparator";
         this.contactsSeparator.Height = 12;
         // 
         // firstPanel: heading, then the import and export buttons
         // 
         this.firstLabel.Dock = System.Windows.Forms.DockStyle.Top;
         this.firstLabel.Name = "firstLabel";
         this.labelPanel.Controls.Add(this.firstLabel);
         this.labelPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.labelPanel.Height = 28;
         this.labelPanel.Name = "labelPanel";
         this.sourceLabel.Dock = System.Windows.Forms.DockStyle.Top;
         this.sourceLabel.Height = 40;
         this.sourceLabel.Name = "sourceLabel";
         this.sourceLabel.WordWrap = true;
         this.addAccountButton.Name = "addAccountButton";
         this.addAccountButton.Size = new System.Drawing.Size(150, 28);
         this.addAccountButton.TabIndex = 0;
         this.importButton.Name = "importButton";
         this.importButton.Size = new System.Drawing.Size(150, 28);
         this.importButton.TabIndex = 1;
         this.exportButton.Name = "exportButton";
         this.exportButton.Size = new System.Drawing.Size(150, 28);
         this.exportButton.TabIndex = 2;
         this.buttonFlow.AutoSize = true;
         this.buttonFlow.Controls.Add(this.addAccountButton);
         this.buttonFlow.Controls.Add(this.importButton);
         this.buttonFlow.Controls.Add(this.exportButton);
         this.buttonFlow.Dock = System.Windows.Forms.DockStyle.Top;
         this.buttonFlow.Name = "buttonFlow";
         this.firstPanel.AutoSize = true;
         this.firstPanel.Controls.Add(this.buttonFlow);
         this.firstPanel.Controls.Add(this.sourceLabel);
         this.firstPanel.Controls.Add(this.labelPanel);
         this.firstPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.firstPanel.Name = "firstPanel";
         // 
         // file dialogs
         // 
         this.importFileDialog.Filter = "Contact files (*.csv;*.vcf)|*.csv;*.vcf|All files (*.*)|*.*";
         this.importFileDialog.Title = UIStrings.Config_ContactsImportButton;
         this.exportFileDialog.OverwritePrompt = true;
         // 
         // middlePanel
         // 
         this.middleLabel.Dock = System.Windows.Forms.DockStyle.Top;
         this.middleLabel.Height = 24;
         this.middleLabel.Name = "middleLabel";
         this.middlePanel.AutoSize = true;
         this.middlePanel.Controls.Add(this.middleLabel);
         this.middlePanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.middlePanel.Name = "middlePanel";
         // 
         // accountsPanel: activity status and refresh
         // 
         this.secondLabel.Dock = System.Windows.Forms.DockStyle.Top;
         this.secondLabel.Name = "secondLabel";
         this.firstSectionPanel.Controls.Add(this.secondLabel);
         this.firstSectionPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.firstSectionPanel.Height = 28;
         this.firstSectionPanel.Name = "firstSectionPanel";
         this.progressIndicator.Location = new System.Drawing.Point(0, 4);
         this.progressIndicator.Name = "progressIndicator";
         this.progressIndicator.Size = new System.Drawing.Size(20, 20);
         this.progressIndicator.Visible = false;
         this.statusLabel.Location = new System.Drawing.Point(24, 4);
         this.statusLabel.Name = "statusLabel";
         this.statusLabel.Size = new System.Drawing.Size(300, 20);
         this.removeButton.Location = new System.Drawing.Point(330, 0);
         this.removeButton.Name = "removeButton";
         this.removeButton.Size = new System.Drawing.Size(120, 28);
         this.cardPanel.Controls.Add(this.removeButton);
         this.cardPanel.Controls.Add(this.statusLabel);
         this.cardPanel.Controls.Add(this.progressIndicator);
         this.cardPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.cardPanel.Height = 32;
         this.cardPanel.Name = "cardPanel";
         this.refreshLabel.Location = new System.Drawing.Point(0, 4);
         this.refreshLabel.Name = "refreshLabel";
         this.refreshLabel.Size = new System.Drawing.Size(320, 20);
         this.refreshButton.Location = new System.Drawing.Point(330, 0);
         this.refreshButton.Name = "refreshButton";
         this.refreshButton.Size = new System.Drawing.Size(120, 28);
         this.accountsBodyPanel.Controls.Add(this.refreshButton);
         this.accountsBodyPanel.Controls.Add(this.refreshLabel);
         this.accountsBodyPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.accountsBodyPanel.Height = 32;
         this.accountsBodyPanel.Name = "accountsBodyPanel";
         this.accountsPanel.AutoSize = true;
         this.accountsPanel.Controls.Add(this.accountsBodyPanel);
         this.accountsPanel.Controls.Add(this.cardPanel);
         this.accountsPanel.Controls.Add(this.firstSectionPanel);
         this.accountsPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.accountsPanel.Name = "accountsPanel";
         // 
         // sourcesPanel: the account lists with their edit and delete buttons
         // 
         this.thirdLabel.Dock = System.Windows.Forms.DockStyle.Top;
         this.thirdLabel.Name = "thirdLabel";
         this.sourceItemPanel.Controls.Add(this.thirdLabel);
         this.sourceItemPanel.Height = 28;
         this.sourceItemPanel.Name = "sourceItemPanel";
         this.sourceItemPanel.Width = 450;
         this.sourceFlow.AutoSize = true;
         this.sourceFlow.Controls.Add(this.sourceItemPanel);
         this.sourceFlow.Dock = System.Windows.Forms.DockStyle.Top;
         this.sourceFlow.Name = "sourceFlow";
         this.emptyStateLabel.AutoSize = true;
         this.emptyStateLabel.Dock = System.Windows.Forms.DockStyle.Top;
         this.emptyStateLabel.Name = "emptyStateLabel";
         this.emptyStateLabel.Visible = false;
         this.secondAccountList.Dock = System.Windows.Forms.DockStyle.Top;
         this.secondAccountList.Name = "secondAccountList";
         this.accountList.Dock = System.Windows.Forms.DockStyle.Top;
         this.accountList.ForLocalAccounts = true;
         this.accountList.Name = "accountList";
         this.editButton.Location = new System.Drawing.Point(0, 0);
         this.editButton.Name = "editButton";
         this.editButton.Size = new System.Drawing.Size(150, 28);
         this.deleteButton.Location = new System.Drawing.Point(156, 0);
         this.deleteButton.Name = "deleteButton";
         this.deleteButton.Size = new System.Drawing.Size(150, 28);
         this.listPanel.Controls.Add(this.deleteButton);
         this.listPanel.Controls.Add(this.editButton);
         this.listPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.listPanel.Height = 32;
         this.listPanel.Name = "listPanel";
         this.sourcesPanel.AutoSize = true;
         this.sourcesPanel.Controls.Add(this.listPanel);
         this.sourcesPanel.Controls.Add(this.accountList);
         this.sourcesPanel.Controls.Add(this.secondAccountList);
         this.sourcesPanel.Controls.Add(this.emptyStateLabel);
         this.sourcesPanel.Controls.Add(this.contactsSeparator);
         this.sourcesPanel.Controls.Add(this.sourceFlow);
         this.sourcesPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.sourcesPanel.Name = "sourcesPanel";
         // 
         // lowerPanel: search result limit
         // 
         this.limitNumeric.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
         this.limitNumeric.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
         this.limitNumeric.Name = "limitNumeric";
         this.limitNumeric.Size = new System.Drawing.Size(80, 22);
         this.limitNumeric.Value = new decimal(new int[] { 100, 0, 0, 0 });
         this.limitLabel.AutoSize = true;
         this.limitLabel.Name = "limitLabel";
         this.fourthLabel.AutoSize = true;
         this.fourthLabel.Name = "fourthLabel";
         this.fourthFlow.AutoSize = true;
         this.fourthFlow.Controls.Add(this.fourthLabel);
         this.fourthFlow.Controls.Add(this.limitNumeric);
         this.fourthFlow.Controls.Add(this.limitLabel);
         this.fourthFlow.Dock = System.Windows.Forms.DockStyle.Top;
         this.fourthFlow.Name = "fourthFlow";
         this.fourthPanel.AutoSize = true;
         this.fourthPanel.Controls.Add(this.fourthFlow);
         this.fourthPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.fourthPanel.Name = "fourthPanel";
         this.thirdItemPanel.Height = 4;
         this.thirdItemPanel.Name = "thirdItemPanel";
         this.thirdFlow.AutoSize = true;
         this.thirdFlow.Controls.Add(this.thirdItemPanel);
         this.thirdFlow.Dock = System.Windows.Forms.DockStyle.Top;
         this.thirdFlow.Name = "thirdFlow";
         this.secondItemPanel.Height = 4;
         this.secondItemPanel.Name = "secondItemPanel";
         this.secondFlow.AutoSize = true;
         this.secondFlow.Controls.Add(this.secondItemPanel);
         this.secondFlow.Dock = System.Windows.Forms.DockStyle.Top;
         this.secondFlow.Name = "secondFlow";
         this.secondSectionPanel.AutoSize = true;
         this.secondSectionPanel.Controls.Add(this.thirdFlow);
         this.secondSectionPanel.Controls.Add(this.secondFlow);
         this.secondSectionPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.secondSectionPanel.Name = "secondSectionPanel";
         this.lowerBodyPanel.AutoSize = true;
         this.lowerBodyPanel.Controls.Add(this.fourthPanel);
         this.lowerBodyPanel.Controls.Add(this.secondSectionPanel);
         this.lowerBodyPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.lowerBodyPanel.Name = "lowerBodyPanel";
         this.lowerPanel.AutoSize = true;
         this.lowerPanel.Controls.Add(this.lowerBodyPanel);
         this.lowerPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.lowerPanel.Name = "lowerPanel";
         this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Top;
         this.bottomPanel.Height = 8;
         this.bottomPanel.Name = "bottomPanel";
         // 
         // ProContactSettings (docked Top controls are added bottom-most first)
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.bottomPanel);
         this.Controls.Add(this.lowerPanel);
         this.Controls.Add(this.lowerSeparator);
         this.Controls.Add(this.sourcesPanel);
         this.Controls.Add(this.accountsPanel);
         this.Controls.Add(this.accountsSeparator);
         this.Controls.Add(this.middlePanel);
         this.Controls.Add(this.middleSeparator);
         this.Controls.Add(this.firstPanel);
         this.Controls.Add(this.firstSeparator);
         this.Controls.Add(this.contactSettings);
         this.Name = "ProContactSettings";
         this.Size = new System.Drawing.Size(480, 760);
         ((System.ComponentModel.ISupportInitialize)(this.limitNumeric)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion
   }}
