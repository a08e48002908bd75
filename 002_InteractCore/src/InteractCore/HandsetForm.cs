using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Class for handset selection form
    /// </summary>
    [CLSCompliant(false)]
    public class HandsetForm : BrandedForm
    {
        #region Members
        /// <summary>
        /// Container for component
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Selected handset
        /// </summary>
        private LoggedOnHandset selectedHandset;

        /// <summary>
        /// List of logged on handsets
        /// </summary>
        private List<LoggedOnHandset> handsets;

        /// <summary>
        /// Current handset for the user
        /// </summary>
        private string currentHandset;

        /// <summary>
        /// Dropdown of handsets
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxEx1;

        /// <summary>
        /// Selection label
        /// </summary>
        private DevComponents.DotNetBar.LabelX labelx1;

        /// <summary>
        /// OK button
        /// </summary>
        private MetroUIButtonX metroButton1;

        /// <summary>
        /// Content panel
        /// </summary>
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Button panel
        /// </summary>
        private System.Windows.Forms.Panel panel2;
        #endregion  //Members

        #region Public Properties
        /// <summary>
        /// Gets or sets selected handset
        /// </summary>
        /// <value>
        ///   LoggedOnHandset containing the currently selected handset.
        /// </value>
        public LoggedOnHandset SelectedHandset { get { return selectedHandset; } set { selectedHandset = value; } }

        /// <summary>
        /// Gets or sets list of logged on handsets
        /// </summary>
        public List<LoggedOnHandset> Handsets { get { return handsets; } set { handsets = value; } }

        /// <summary>
        /// Gets or sets current handset of user
        /// </summary>
        public string CurrentHandset { private get => currentHandset; set => currentHandset = value; }
        #endregion  //Public Properties

        #region Construction and Destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="HandsetForm">handset selection form</see> class
        /// useful for initalization of a non-topmost form
        /// </summary>
        public HandsetForm()
        {
            InitializeComponent();
            InitializeUIStrings();

            this.Shown += new EventHandler(HandsetForm_Shown);
            ControlBox = this.MinimizeBox = this.MaximizeBox = this.ShouldBlinkWhenInactive = false;
        }
        #endregion      // Construction and Destruction

        #region Methods
        /// <summary>
        /// HandsetForm Shown Handler
        /// </summary>
        /// <param name="sender">object requesting the shown event</param>
        /// <param name="e">Event arguments</param>
        private void HandsetForm_Shown(object sender, EventArgs e)
        {
            this.Visible = true;
        }

        /// <summary>
        /// Initializes localization alongside control values to overcome designer
        /// </summary>
        private void InitializeUIStrings()
        {
            // System Text
            this.Text = UIStrings.Title_HandsetSelection;

            // Form Text
            this.labelx1.Text = UIStrings.Handset_Selection;
            this.metroButton1.Text = UIStrings.Handset_OK;

            // Styles
            panel1.BackColor = ThemeSupport.WindowBackground;
            panel2.BackColor = ThemeSupport.ControlsPanel;
            labelx1.Font = comboBoxEx1.Font = FontHelper.Instance.CreateFont(FontStyle.Regular, ThemeSupport.FormFontSize);
        }

        /// <summary>
        /// Override for Visible Change on form,
        /// useful for setting data binding and such
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible == true)
            {
                BindHandsets();
            }

            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Selected Index has changed, save and provide feedback to user.
        /// </summary>
        /// <param name="sender">whom requested this event</param>
        /// <param name="e">event arguments</param>
        private void HandsetSelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedHandset = Handsets[comboBoxEx1.SelectedIndex];
            metroButton1.Text = SelectedHandset.InUseElsewhere ? UIStrings.Handset_BackupSubscriber : UIStrings.Handset_OK;
        }

        /// <summary>
        /// Initialize the handsets into the dropdown box,
        /// and select any current handset.
        /// </summary>
        internal void BindHandsets()
        {
            this.comboBoxEx1.DataSource = this.Handsets;
            this.comboBoxEx1.DisplayMember = nameof(LoggedOnHandset.NodeID);
            this.comboBoxEx1.ValueMember = nameof(LoggedOnHandset.Device);            // defaults to first one in list if not found
            if (Handsets.Count > 1)
            {
                LoggedOnHandset handset = null;

                if (CurrentHandset != null)
                {
                    handset = Handsets.Find(handset0 => handset0.MatchesNode(CurrentHandset));
                }

                if (handset == null)
                {
                    handset = Handsets[0];     // automatic selection of first one.
                }

                this.comboBoxEx1.SelectedItem = handset;
            }
        }

        /// <summary>
        /// Select the handset with the given name in the dropdown box,
        /// when it is found.
        /// </summary>
        internal void SelectHandsetByName(String searchName)
        {
            var primary_handset = Handsets.Find(handset0 => (handset0.NodeID.ID.Equals(searchName)));
            if (primary_handset != null)
            {
                this.comboBoxEx1.SelectedItem = primary_handset;
            }
        }

        /// <summary>
        /// Disposes Handset container
        /// </summary>
        /// <param name="disposing">dispose required</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer component (don't edit)
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Style", "IDE0017:Simplify object initialization", Justification = "Designer code.")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HandsetForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelx1 = new DevComponents.DotNetBar.LabelX();
            this.comboBoxEx1 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.panel2 = new System.Windows.Forms.Panel();
            this.metroButton1 = new Fensatix.Interact.UI.MetroUIButtonX();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            //
            // brandingPanel
            // 
            this.brandingPanel.Size = new System.Drawing.Size(440, 60);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelx1);
            this.panel1.Controls.Add(this.comboBoxEx1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 60);
            this.panel1.Name = nameof(panel1);
            this.panel1.Size = new System.Drawing.Size(440, 110);
            this.panel1.TabIndex = 5;
            // 
            // labelx1
            // 
            this.labelx1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.labelx1.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelx1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelx1.ForeColor = Fensatix.Interact.UI.ThemeSupport.Text;
            this.labelx1.Location = new System.Drawing.Point(11, 10);
            this.labelx1.Name = nameof(labelx1);
            this.labelx1.Size = new System.Drawing.Size(418, 30);
            this.labelx1.TabIndex = 3;
            this.labelx1.Text = nameof(labelx1);
            this.labelx1.TextAlignment = StringAlignment.Center;
            // 
            // comboBoxEx1
            // 
            this.comboBoxEx1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.comboBoxEx1.DisplayMember = "Text";
            this.comboBoxEx1.DrawMode = DrawMode.OwnerDrawFixed;
            this.comboBoxEx1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxEx1.FormattingEnabled = true;
            this.comboBoxEx1.ItemHeight = 25;
            this.comboBoxEx1.Location = new System.Drawing.Point(57, 45);
            this.comboBoxEx1.Name = nameof(comboBoxEx1);
            this.comboBoxEx1.Size = new System.Drawing.Size(327, 31);
            this.comboBoxEx1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxEx1.TabIndex = 1;
            this.comboBoxEx1.SelectedIndexChanged += new EventHandler(this.HandsetSelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.AntiqueWhite;
            this.panel2.Controls.Add(this.metroButton1);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 170);
            this.panel2.Name = nameof(panel2);
            this.panel2.Size = new System.Drawing.Size(440, 50);
            this.panel2.TabIndex = 4;
            // 
            // metroButton1
            // 
            this.metroButton1.AccessibleRole = AccessibleRole.PushButton;
            this.metroButton1.Anchor = ((AnchorStyles)(AnchorStyles.Bottom));
            this.metroButton1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.metroButton1.DialogResult = DialogResult.OK;
            this.metroButton1.FocusCuesEnabled = false;
            this.metroButton1.Font = new System.Drawing.Font("Segoe UI Semibold", 12.0F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.metroButton1.ImageFixedSize = new System.Drawing.Size(18, 18);
            this.metroButton1.Location = new System.Drawing.Point(167, 10);
            this.metroButton1.Name = nameof(metroButton1);
            this.metroButton1.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.metroButton1.Size = new System.Drawing.Size(100, 30);
            this.metroButton1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.metroButton1.TabIndex = 1;
            this.metroButton1.Text = nameof(metroButton1);
            // 
            // HandsetForm
            // 
            this.AcceptButton = this.metroButton1;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(47)))), ((int)(((byte)(47)))));
            this.ClientSize = new System.Drawing.Size(440, 220);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(nameof(Icon))));
            this.Name = nameof(HandsetForm);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = nameof(HandsetForm);
            this.Controls.SetChildIndex(this.brandingPanel, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion  //Methods
    }
}
