using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Fensatix.Interact.Cats;
using Fensatix.Utility;
using Fensatix.Interact.Server;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// About box shared by many Cats applications
    /// </summary>
    public partial class CatsAboutBox : FensatixBrandedForm
    {
        /// <summary>
        /// Fensatix Support URL
        /// </summary>
        protected const string FENSATIX_SUPPORT_URL = "http://www.vendor-support.example/support";

        /// <summary>
        /// Fensatix Support Phone
        /// </summary>
        protected const string FENSATIX_SUPPORT_PHONE = "1-800-555-0100";

        /// <summary>
        /// Licensed tools.
        /// </summary>
        protected string tools;

        /// <summary>
        /// Interact Sync Version
        /// </summary>
        private string syncVersion;

        /// <summary>
        /// Interact Softphone Version
        /// </summary>
        private string softphoneVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="CatsAboutBox"/> class.
        /// </summary>
        public CatsAboutBox()
        {
            this.InitializeComponent();
            this.InitializeLocalizedResources();
        }

        /// <summary>
        /// Gets or sets the licensed tools.
        /// </summary>
        /// <value>
        /// The licensed tools.
        /// </value>
        public string LicensedTools
        {
            get
            {
                return this.tools;
            }

            set
            {
                this.tools = value;
                this.ShowToolInformation();
            }
        }

        /// <summary>
        /// Gets or sets the sync version. Only appears in Interact.
        /// </summary>
        /// <value>
        /// The sync version.
        /// </value>
        public string SyncVersion
        {
            get
            {
                return this.syncVersion;
            }

            set
            {
                this.syncVersion = (!string.IsNullOrEmpty(value)) ? value
                                                                  : UIStrings.About_NotInstalled;
                this.ShowSyncVersion();
            }
        }

        /// <summary>
        /// Gets or sets the softphone version.
        /// </summary>
        /// <value>
        /// The softphone version.
        /// </value>
        public string SoftphoneVersion
        {
            get
            {
                return this.softphoneVersion;
            }

            set
            {
                this.softphoneVersion = (!string.IsNullOrEmpty(value)) ? UIStrings.About_Installed
                                                                       : UIStrings.About_NotInstalled;
                this.ShowOtherProducts();
            }
        }

        /// <summary>
        /// Localizes the resources.
        /// </summary>
        void InitializeLocalizedResources()
        {
            var fontHelper = FontHelper.Instance;
            var labelFont = fontHelper.CreateFont(FontStyle.Regular, FontSize.Subtitle);
            this.toolLabel.Font = 
            this.copyrightLabel.Font =
            this.syncLabel.Font =
            this.serverLabel.Font =
            this.versionLabel.Font = labelFont;
            labelFont = fontHelper.CreateFont(FontStyle.Regular, FontSize.MainText);
            productLabel.Font = labelFont;

            this.BackColor = ThemeSupport.WindowBackground;
            this.panel1.BackColor = ThemeSupport.ControlsPanel;

            this.LicensedTools = string.Empty;
            this.Text = UIStrings.About + " " + UIStrings.Title_Interact;
            string version = ApplicationHelper.ApplicationVersion.ToString();
            string tagItem = PortalInfo.SandBoxTag();
            if (!string.IsNullOrEmpty(tagItem))
            {
                version += ("  (" + tagItem + ")");
            }

            this.productLabel.Text = string.Format(UIStrings.About_Version, version);
            string configuredServer = FensatixServerImpl.Instance.Login.Host;
            string server = configuredServer;
            if (FensatixServerImpl.Instance.Login.UseSoftphone)
            {
                string sipAddress = FensatixServerImpl.Instance.SipAddress;
                if (!string.IsNullOrEmpty(sipAddress))
                {
                    if (!string.Equals(configuredServer, sipAddress))
                    {
                        server += (" (" + sipAddress + ")");
                    }
                }
            }

            this.serverLabel.Text = UIStrings.About_Server + " " + server;
            this.copyrightLabel.Text = this.AssemblyCopyright;
            this.okButton.Text = UIStrings.Handset_OK;
            this.logoPictureBox.Image = UIResource.Interact.ToBitmap();
            this.ShowToolInformation();
            this.ShowSyncVersion();
            this.ShowOtherProducts();
            this.ShowSupportLink();
        }

        void ShowToolInformation()
        {
            this.toolLabel.Text = UIStrings.About_Tools + " " + LicensedTools;
        }

        void ShowSyncVersion()
        {
            this.syncLabel.Text = string.Format(UIStrings.About_Sync, SyncVersion);
        }

        void ShowOtherProducts()
        {
            this.versionLabel.Text = string.Format(UIStrings.About_Version_Softphone, SoftphoneVersion);
        }

        #region Assembly Attribute Accessors

        /// <summary>
        /// Gets the assembly title.
        /// </summary>
        /// <value>
        /// The assembly title.
        /// </value>
        private string AssemblyTitle
        {
            get
            {
                // Get all Title attributes on this assembly
                Object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }

                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// Gets the assembly description.
        /// </summary>
        /// <value>
        /// The assembly description.
        /// </value>
        private string AssemblyDescription
        {
            get
            {
                // Get all Description attributes on this assembly
                Object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // If there aren't any Description attributes, return an empty string
                if (attributes.Length == 0)
                {
                    return "";
                }

                // If there is a Description attribute, return its value
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        /// <summary>
        /// Gets the assembly product.
        /// </summary>
        /// <value>
        /// The assembly product.
        /// </value>
        private string AssemblyProduct
        {
            get
            {
                // Get all Product attributes on this assembly
                Object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // If there aren't any Product attributes, return an empty string
                if (attributes.Length == 0)
                {
                    return "";
                }
                // If there is a Product attribute, return its value
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        /// <summary>
        /// Gets the assembly copyright.
        /// </summary>
        /// <value>
        /// The assembly copyright.
        /// </value>
        private string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                Object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                {
                    return "";
                }
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        /// <summary>
        /// Gets the assembly company.
        /// </summary>
        /// <value>
        /// The assembly company.
        /// </value>
        private string AssemblyCompany
        {
            get
            {
                // Get all Company attributes on this assembly
                Object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                // If there aren't any Company attributes, return an empty string
                if (attributes.Length == 0)
                {
                    return "";
                }
                // If there is a Company attribute, return its value
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        #endregion

        /// <summary>
        /// Show Support link.
        /// </summary>
        void ShowSupportLink()
        {
            this.supportLabel.Text = String.Format(UIStrings.About_Support, FENSATIX_SUPPORT_PHONE, FENSATIX_SUPPORT_URL);
            int linkStart = this.supportLabel.Text.IndexOf("http://");
            int linkLength = FENSATIX_SUPPORT_URL.Length;
            this.supportLabel.LinkArea = new LinkArea(linkStart, linkLength);
            this.supportLabel.Links[0].LinkData = FENSATIX_SUPPORT_URL;
            this.supportLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.SupportLinkClicked);
        }

        /// <summary>
        /// Handle clicks on List Links.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">An event that contains the event data.</param> 
        void SupportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.supportLabel.Links[this.supportLabel.Links.IndexOf(e.Link)].Visited = true;
            string url = e.Link.LinkData as string;
            if (!string.IsNullOrEmpty(url) && url.StartsWith("http://"))
            {
                System.Diagnostics.Process.Start(url);
                return;
            }

            Trace.Instance.TraceError("Ignoring bad URL");
        }

        /// <summary>
        /// Set colors based on theme.
        /// </summary>
        void SetLabelColors()
        {
            this.productLabel.ForeColor =
            this.versionLabel.ForeColor =
            this.toolLabel.ForeColor =
            this.copyrightLabel.ForeColor =
            this.syncLabel.ForeColor =
            this.serverLabel.ForeColor =
            this.supportLabel.ForeColor = ThemeSupport.Text;
            this.supportLabel.LinkColor = ThemeSupport.LinkText;
        }

        /// <summary>
        /// Set form colors.
        /// </summary>
        public override void SetColorTheme()
        {
            this.SetLabelColors();
            base.SetColorTheme();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
