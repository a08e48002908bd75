/*
 * Provides the contact-information section of the settings screen, with three text boxes for
 * contact name, contact email and reseller email. Once ConfigElement is set,
 * SetControlsFromConfigurationElement fills the boxes, and every later edit is copied back,
 * trimmed, to the configuration element through the TextChanged handlers. ValidateData checks the
 * two email fields before the caller saves and queues a dialog for the first bad address. The
 * resize handlers recompute the section's FullHeight from the nested panels whenever the
 * description label resizes or a panel moves.
 */
using System;
using System.Windows.Forms;
using App;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI.Framework.Notifications;

namespace Fensatix.Interact.UI
{
    public class ContactInformationControl : ExpandableSettingsSection
    {
        private readonly System.Drawing.Font descriptionFont = FontHelper.Instance.CreateFont(System.Drawing.FontStyle.Regular, 10.5f);
        private readonly System.Drawing.Font controlFont = FontHelper.Instance.CreateFont(System.Drawing.FontStyle.Regular, 9.75f);
        private SupportConfigurationElement configElement;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayout;
        private AutoSizingLabel lblContactInfoDescription;
        private System.Windows.Forms.Panel textboxLayoutPanel;
        private System.Windows.Forms.Label lblContactName;
        private DevComponents.DotNetBar.Controls.TextBoxX contactName;
        private System.Windows.Forms.Label lblContactEmail;
        private DevComponents.DotNetBar.Controls.TextBoxX contactEmail;
        private System.Windows.Forms.Panel lblContactNameLayoutPanel;
        private DevComponents.DotNetBar.Controls.TextBoxX resellerEmail;
        private System.Windows.Forms.Label lblResellerEmail;

        /// <summary>
        /// The designer layout must be built first, because RefactorInitiailizeComponent styles
        /// those controls and then attaches the handlers.
        /// </summary>
        public ContactInformationControl()
        {
            InitializeComponent();
            RefactorInitiailizeComponent();
        }

        protected override string SectionId => PredefinedControlIds.ContactInformation;

        /// <summary>
        /// The three getters trim surrounding whitespace, so the values that are validated and
        /// stored never carry leading or trailing spaces.
        /// </summary>
        private string ContactName => contactName.Text.Trim();
        private string ContactEmail => contactEmail.Text.Trim();
        private string ContactReseller => resellerEmail.Text.Trim();
        /// <summary>
        /// This must be assigned before any box's text changes, since each TextChanged handler
        /// writes straight into it.
        /// </summary>
        public SupportConfigurationElement ConfigElement { private get { return configElement; } set { configElement = value; } }

        private void RefactorInitiailizeComponent()
        {
            // These text assignments replace the resource strings set in InitializeComponent with
            // the UI string table values.
            this.lblContactInfoDescription.Text = UIStrings.Config_ContactInformationDescription;
            this.lblContactInfoDescription.ForeColor = ThemeSupport.Text;
            this.lblContactInfoDescription.Font = this.descriptionFont;

            this.lblContactName.Text = UIStrings.Config_ContactName;
            this.lblContactName.ForeColor = ThemeSupport.Text;
            this.lblContactName.Font = this.controlFont;

            this.lblContactEmail.Text = UIStrings.Config_ContactEmail;
            this.lblContactEmail.ForeColor = ThemeSupport.Text;
            this.lblContactEmail.Font = this.controlFont;

            this.lblResellerEmail.Text = UIStrings.Config_ContactReseller;
            this.lblResellerEmail.ForeColor = ThemeSupport.Text;
            this.lblResellerEmail.Font = this.controlFont;

            this.contactName.BackColor = ThemeSupport.TextBoxBackground;
            this.contactName.ForeColor = ThemeSupport.TextBoxText;
            this.contactName.Border.BorderColor = ThemeSupport.TextBoxBorder;
            this.contactName.Border.BorderWidth = 1;
            this.contactName.Border.Border = DevComponents.DotNetBar.eStyleBorderType.Solid;

            this.contactEmail.BackColor = ThemeSupport.TextBoxBackground;
            this.contactEmail.ForeColor = ThemeSupport.TextBoxText;
            this.contactEmail.Border.BorderColor = ThemeSupport.TextBoxBorder;
            this.contactEmail.Border.BorderWidth = 1;
            this.contactEmail.Border.Border = DevComponents.DotNetBar.eStyleBorderType.Solid;

            this.resellerEmail.BackColor = ThemeSupport.TextBoxBackground;
            this.resellerEmail.ForeColor = ThemeSupport.TextBoxText;
            this.resellerEmail.Border.BorderColor = ThemeSupport.TextBoxBorder;
            this.resellerEmail.Border.BorderWidth = 1;
            this.resellerEmail.Border.Border = DevComponents.DotNetBar.eStyleBorderType.Solid;

            this.BackColor = ThemeSupport.OptionsTabPane;

            // The description label can change height, so its resize and any panel move trigger a
            // height recompute.
            this.lblContactInfoDescription.SizeChanged += resizeControl;
            this.lblContactNameLayoutPanel.LocationChanged += resizeControl;
            this.textboxLayoutPanel.LocationChanged += resizeControl;

            // Handlers are attached last, so the text set during initialisation is not pushed into
            // a ConfigElement that may still be unset.
            this.contactName.TextChanged += contactName_TextChanged;
            this.contactEmail.TextChanged += contactEmail_TextChanged;
            this.resellerEmail.TextChanged += resellerEmail_TextChanged;
        }

        /// <summary>
        /// Each edit overwrites the stored value with the trimmed text. Typing " Ann " stores
        /// "Ann".
        /// </summary>
        private void contactName_TextChanged(object sender, EventArgs e)
        {
            this.ConfigElement.ContactName = ContactName;
        }

        private void contactEmail_TextChanged(object sender, EventArgs e)
        {
            this.ConfigElement.ContactEmail = ContactEmail;
        }

        private void resellerEmail_TextChanged(object sender, EventArgs e)
        {
            this.ConfigElement.ResellerEmail = ContactReseller;
        }

        private void resizeControl(object sender, EventArgs e)
        {
            resizeControl();
        }

        /// <summary>
        /// Heights are set innermost first, because each outer height reads the inner control's
        /// Bottom. If resellerEmail.Bottom is 120, the inner panel becomes 120 tall, and the next
        /// two heights follow from the new Bottom values.
        /// </summary>
        private void resizeControl()
        {
            this.lblContactNameLayoutPanel.Height = this.resellerEmail.Bottom;
            this.textboxLayoutPanel.Height = lblContactNameLayoutPanel.Bottom;
            this.tableLayout.Height = textboxLayoutPanel.Bottom;

            // FullHeight is the header offset plus the content, which the expandable base section
            // uses as its expanded height.
            this.FullHeight = this.panelContent.Top + this.tableLayout.Bottom;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // While hidden, the measured bounds are not reliable, so the recompute waits until the
            // section is shown.
            if (!this.Visible)
            {
                return;
            }

            resizeControl();
        }

        /// <summary>
        /// Empty fields are accepted. The contact email is checked before the reseller email, and
        /// the first failure returns false, so at most one notification is queued per call.
        /// </summary>
        public bool ValidateData()
        {
            var adminEmail = ContactEmail;
            var resellerEmail = ContactReseller;

            if (!String.IsNullOrEmpty(adminEmail))
            {
                if (!ValidEmail(adminEmail))
                {
                    // The lambda captures the address, so the dialog shows the exact value that
                    // failed.
                    NotificationSerializer.QueueNotification(() => NotifyInvalidEmail(adminEmail));
                    return false;
                }
            }

            if (!String.IsNullOrEmpty(resellerEmail))
            {
                if (!ValidEmail(resellerEmail))
                {
                    NotificationSerializer.QueueNotification(() => NotifyInvalidEmail(resellerEmail));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Used for both email fields despite the parameter name. It shows a modal information
        /// dialog carrying the invalid address and disposes it on close.
        /// </summary>
        private void NotifyInvalidEmail(string adminEmail)
        {
            using (var msgBox = new MessageForm())
            {
                msgBox.ShowDialog(
                    MessageForm.DisplayType.DISPLAY_TYPE_INFORMATION,
                    new Validation.StatusState(
                        Validation.State.EMAIL_INVALID,
                        new Validation.StateDetails(
                            Validation.StatusDetailType.EMAIL_ADDRESS,
                            adminEmail
                        )
                    ),
                    null
                );
            }
        }

        static bool ValidEmail(string emailaddress)
        {
            try
            {
                var m = new System.Net.Mail.MailAddress(emailaddress);
                return m.Address == emailaddress;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public void SetControlsFromConfigurationElement()
        {
            this.contactName.Text = this.ConfigElement.ContactName;
            this.contactEmail.Text = this.ConfigElement.ContactEmail;
            this.resellerEmail.Text = this.ConfigElement.ResellerEmail;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the nested layout of table, outer panel, inner panel and the label and text-box
        /// pairs. All child layouts are suspended until every property is set, then resumed in
        /// order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactInformationControl));
            this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.textboxLayoutPanel = new System.Windows.Forms.Panel();
            this.lblContactNameLayoutPanel = new System.Windows.Forms.Panel();
            this.resellerEmail = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblResellerEmail = new System.Windows.Forms.Label();
            this.contactEmail = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblContactEmail = new System.Windows.Forms.Label();
            this.contactName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblContactName = new System.Windows.Forms.Label();
            this.lblContactInfoDescription = new AutoSizingLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pctTriangle)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeaderDock.SuspendLayout();
            this.tableLayout.SuspendLayout();
            this.textboxLayoutPanel.SuspendLayout();
            this.lblContactNameLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            this.pctTriangle.Image = ((System.Drawing.Image)(resources.GetObject(Strings.ReadString(9758))));

            this.lblSectionName.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5392), ConstantTable.ReadInt32(5396));
            this.lblSectionName.Text = Strings.ReadString(10967);

            this.panelHeader.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5400), ConstantTable.ReadInt32(5404));

            this.panelContent.Controls.Add(this.tableLayout);

            this.tableLayout.AutoSize = ConstantTable.ReadInt32(5408) != 0;
            this.tableLayout.ColumnCount = ConstantTable.ReadInt32(5412);
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle((System.Windows.Forms.SizeType)ConstantTable.ReadInt32(5416), ConstantTable.ReadSingle(5420)));
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayout.Controls.Add(this.textboxLayoutPanel, ConstantTable.ReadInt32(5424), ConstantTable.ReadInt32(5428));
            this.tableLayout.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt32(5432);
            this.tableLayout.Location = new System.Drawing.Point(ConstantTable.ReadInt32(5436), ConstantTable.ReadInt32(5440));
            this.tableLayout.Name = Strings.ReadString(9917);
            this.tableLayout.RowCount = ConstantTable.ReadInt32(5444);
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ConstantTable.ReadInt32(5448), ConstantTable.ReadSingle(5452)));
            this.tableLayout.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5456), ConstantTable.ReadInt32(5460));
            this.tableLayout.TabIndex = ConstantTable.ReadInt32(5464);

            this.textboxLayoutPanel.AutoSize = ConstantTable.ReadInt32(5468) != 0;
            this.textboxLayoutPanel.Controls.Add(this.lblContactNameLayoutPanel);
            this.textboxLayoutPanel.Controls.Add(this.lblContactInfoDescription);
            this.textboxLayoutPanel.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt32(5472);
            this.textboxLayoutPanel.Location = new System.Drawing.Point(ConstantTable.ReadInt32(5476), ConstantTable.ReadInt32(5480));
            this.textboxLayoutPanel.Name = Strings.ReadString(11036);
            this.textboxLayoutPanel.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5484), ConstantTable.ReadInt32(5488));
            this.textboxLayoutPanel.TabIndex = ConstantTable.ReadInt32(5492);
            this.textboxLayoutPanel.Margin = new System.Windows.Forms.Padding(ConstantTable.ReadInt32(5496));

            this.lblContactNameLayoutPanel.AutoSize = ConstantTable.ReadInt32(5500) != 0;
            this.lblContactNameLayoutPanel.Controls.Add(this.resellerEmail);
            this.lblContactNameLayoutPanel.Controls.Add(this.lblResellerEmail);
            this.lblContactNameLayoutPanel.Controls.Add(this.contactEmail);
            this.lblContactNameLayoutPanel.Controls.Add(this.lblContactEmail);
            this.lblContactNameLayoutPanel.Controls.Add(this.contactName);
            this.lblContactNameLayoutPanel.Controls.Add(this.lblContactName);
            this.lblContactNameLayoutPanel.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt32(5504);
            this.lblContactNameLayoutPanel.Location = new System.Drawing.Point(ConstantTable.ReadInt32(5508), ConstantTable.ReadInt32(5512));
            this.lblContactNameLayoutPanel.MaximumSize = new System.Drawing.Size(ConstantTable.ReadInt32(5516), ConstantTable.ReadInt32(5520));
            this.lblContactNameLayoutPanel.Name = Strings.ReadString(11049);
            this.lblContactNameLayoutPanel.Padding = new System.Windows.Forms.Padding(ConstantTable.ReadInt32(5524), ConstantTable.ReadInt32(5528), ConstantTable.ReadInt32(5532), ConstantTable.ReadInt32(5536));
            this.lblContactNameLayoutPanel.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5540), ConstantTable.ReadInt32(5544));
            this.lblContactNameLayoutPanel.TabIndex = ConstantTable.ReadInt32(5548);

            this.resellerEmail.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt32(5552);
            this.resellerEmail.Location = new System.Drawing.Point(ConstantTable.ReadInt32(5556), ConstantTable.ReadInt32(5560));
            this.resellerEmail.Name = Strings.ReadString(11062);
            this.resellerEmail.Padding = new System.Windows.Forms.Padding(ConstantTable.ReadInt32(5564), ConstantTable.ReadInt32(5568), ConstantTable.ReadInt32(5572), ConstantTable.ReadInt32(5576));
            this.resellerEmail.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5580), ConstantTable.ReadInt32(5584));
            this.resellerEmail.TabIndex = ConstantTable.ReadInt32(5588);

            this.lblResellerEmail.AutoSize = ConstantTable.ReadInt32(5592) != 0;
            this.lblResellerEmail.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt32(5596);
            this.lblResellerEmail.Location = new System.Drawing.Point(ConstantTable.ReadInt32(5600), ConstantTable.ReadInt32(5604));
            this.lblResellerEmail.Name = Strings.ReadString(11085);
            this.lblResellerEmail.Padding = new System.Windows.Forms.Padding(ConstantTable.ReadInt32(5608), ConstantTable.ReadInt32(5612), ConstantTable.ReadInt32(5616), ConstantTable.ReadInt32(5620));
            this.lblResellerEmail.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5624), ConstantTable.ReadInt32(5628));
            this.lblResellerEmail.TabIndex = ConstantTable.ReadInt32(5632);
            this.lblResellerEmail.Text = Strings.ReadString(11108);

            this.contactEmail.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt32(5636);
            this.contactEmail.Location = new System.Drawing.Point(ConstantTable.ReadInt32(5640), ConstantTable.ReadInt32(5644));
            this.contactEmail.Name = Strings.ReadString(11133);
            this.contactEmail.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5648), ConstantTable.ReadInt32(5652));
            this.contactEmail.TabIndex = ConstantTable.ReadInt32(5656);

            this.lblContactEmail.AutoSize = ConstantTable.ReadInt32(5660) != 0;
            this.lblContactEmail.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt32(5664);
            this.lblContactEmail.Location = new System.Drawing.Point(ConstantTable.ReadInt32(5668), ConstantTable.ReadInt32(5672));
            this.lblContactEmail.Name = Strings.ReadString(11150);
            this.lblContactEmail.Padding = new System.Windows.Forms.Padding(ConstantTable.ReadInt32(5676), ConstantTable.ReadInt32(5680), ConstantTable.ReadInt32(5684), ConstantTable.ReadInt32(5688));
            this.lblContactEmail.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5692), ConstantTable.ReadInt32(5696));
            this.lblContactEmail.TabIndex = ConstantTable.ReadInt32(5700);
            this.lblContactEmail.Text = Strings.ReadString(11167);

            this.contactName.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt32(5704);
            this.contactName.Location = new System.Drawing.Point(ConstantTable.ReadInt32(5708), ConstantTable.ReadInt32(5712));
            this.contactName.Name = Strings.ReadString(11186);
            this.contactName.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5716), ConstantTable.ReadInt32(5720));
            this.contactName.TabIndex = ConstantTable.ReadInt32(5724);

            this.lblContactName.AutoSize = ConstantTable.ReadInt32(5728) != 0;
            this.lblContactName.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt32(5732);
            this.lblContactName.Location = new System.Drawing.Point(ConstantTable.ReadInt32(5736), ConstantTable.ReadInt32(5740));
            this.lblContactName.Name = Strings.ReadString(11201);
            this.lblContactName.Padding = new System.Windows.Forms.Padding(ConstantTable.ReadInt32(5744), ConstantTable.ReadInt32(5748), ConstantTable.ReadInt32(5752), ConstantTable.ReadInt32(5756));
            this.lblContactName.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5760), ConstantTable.ReadInt32(5764));
            this.lblContactName.TabIndex = ConstantTable.ReadInt32(5768);
            this.lblContactName.Text = Strings.ReadString(11216);

            this.lblContactInfoDescription.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt32(5772);
            this.lblContactInfoDescription.Location = new System.Drawing.Point(ConstantTable.ReadInt32(5776), ConstantTable.ReadInt32(5780));
            this.lblContactInfoDescription.Name = Strings.ReadString(7611);
            this.lblContactInfoDescription.Padding = new System.Windows.Forms.Padding(ConstantTable.ReadInt32(5784), ConstantTable.ReadInt32(5788), ConstantTable.ReadInt32(5792), ConstantTable.ReadInt32(5796));
            this.lblContactInfoDescription.Size = new System.Drawing.Size(ConstantTable.ReadInt32(5800), ConstantTable.ReadInt32(5804));
            this.lblContactInfoDescription.TabIndex = ConstantTable.ReadInt32(5808);
            this.lblContactInfoDescription.Text = Strings.ReadString(11233);

            this.AutoScaleDimensions = new System.Drawing.SizeF(ConstantTable.ReadSingle(5812), ConstantTable.ReadSingle(5816));
            this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)ConstantTable.ReadInt32(5820);
            this.Name = Strings.ReadString(11413);
            this.SectionName = Strings.ReadString(10967);
            ((System.ComponentModel.ISupportInitialize)(this.pctTriangle)).EndInit();
            this.panelHeader.ResumeLayout(ConstantTable.ReadInt32(5824) != 0);
            this.panelHeader.PerformLayout();
            this.panelContent.ResumeLayout(ConstantTable.ReadInt32(5828) != 0);
            this.panelContent.PerformLayout();
            this.panelHeaderDock.ResumeLayout(ConstantTable.ReadInt32(5832) != 0);
            this.panelHeaderDock.PerformLayout();
            this.tableLayout.ResumeLayout(ConstantTable.ReadInt32(5836) != 0);
            this.tableLayout.PerformLayout();
            this.textboxLayoutPanel.ResumeLayout(ConstantTable.ReadInt32(5840) != 0);
            this.textboxLayoutPanel.PerformLayout();
            this.lblContactNameLayoutPanel.ResumeLayout(ConstantTable.ReadInt32(5844) != 0);
            this.lblContactNameLayoutPanel.PerformLayout();
            this.ResumeLayout(ConstantTable.ReadInt32(5848) != 0);
        }
    }
}
