/*
 * A modal confirmation dialog with OK and Cancel buttons and a "don't ask again" checkbox, whose
 * message warns that an import will overwrite the current image. The constructor builds the
 * controls and layout with designer values, then replaces those fonts, colours and texts with
 * values from the application's font, string and colour caches. The caller reads DialogResult,
 * which the OK and Cancel buttons set, and DontAskAgain after the dialog closes.
 */
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Drawing;

namespace Fensatix.Interact.UI
{
    public class SetContactImageForm : BrandedForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelBody;
        private MetroUIButtonX cancelButton;
        private CheckBoxX dontAskAgain;
        private bool passwordVisible = false;
        private MetroUIButtonX okButton;
        private DevComponents.DotNetBar.LabelX label1;

        public SetContactImageForm()
        {
            // InitializeComponent must run first: InitializeForm sets properties on controls that
            // only exist after it, and its cached values overwrite the designer's hard-coded fonts
            // and texts.
            InitializeComponent();
            InitializeForm();
        }

        /// <summary>
        /// Reads and writes the checkbox directly, so a value set before the dialog is shown
        /// appears as its initial state.
        /// </summary>
        public bool DontAskAgain
        {
            get
            {
                return dontAskAgain.Checked;
            }
            set
            {
                dontAskAgain.Checked = value;
            }
        }

        private void InitializeForm()
        {
            Font font = FontHelper.Instance.GetFont(FontStyle.Regular, 10);
            label1.Font = font;
            okButton.Font = font;
            cancelButton.Font = font;
            dontAskAgain.Font = font;
            label1.ForeColor = FontHelper.Instance.SetupFormText();
            dontAskAgain.TextColor = FontHelper.Instance.SetupFormText();
            label1.Text = StringCache.Instance.Application_ContinueImportProcess();
            okButton.Text = StringCache.Instance.Button_Ok();
            cancelButton.Text = StringCache.Instance.Button_Cancel();
            dontAskAgain.Text = StringCache.Instance.CheckBox_DontAskAgain();
            this.Text = StringCache.Instance.ProfileImage_Label();
            this.BackColor = ColorCache.Instance.BackgroundColor();
            panelButtons.BackColor = ColorCache.Instance.ControlBaseDark();
        }
        /// <summary>
        /// Because this override is sealed, the assignment to Text in InitializeForm, reached from
        /// the constructor, cannot run a subclass override.
        /// </summary>
        public sealed override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// The container is disposed only on explicit disposal, but the base is always called.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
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
		/// Enter and Escape map to OK and Cancel through AcceptButton and CancelButton. The
		/// child-index calls set the docking order of the branding strip, the bottom button panel
		/// and the fill body.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetContactImageForm));
            this.cancelButton = new MetroUIButtonX();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.okButton = new MetroUIButtonX();
            this.dontAskAgain = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.panelBody = new System.Windows.Forms.Panel();
            this.label1 = new DevComponents.DotNetBar.LabelX();
            this.panelButtons.SuspendLayout();
            this.panelBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // brandingPanel
            // 
            this.brandingPanel.Size = new System.Drawing.Size(598, 25);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FocusCuesEnabled = false;
            this.cancelButton.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.ImageFixedSize = new System.Drawing.Size(25, 25);
            this.cancelButton.Location = new System.Drawing.Point(184, 7);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.cancelButton.Size = new System.Drawing.Size(103, 30);
            this.cancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "&Cancel";
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.Color.Gainsboro;
            this.panelButtons.Controls.Add(this.okButton);
            this.panelButtons.Controls.Add(this.cancelButton);
            this.panelButtons.Controls.Add(this.dontAskAgain);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.ForeColor = System.Drawing.Color.White;
            this.panelButtons.Location = new System.Drawing.Point(0, 120);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(551, 45);
            this.panelButtons.TabIndex = 17;
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.FocusCuesEnabled = false;
            this.okButton.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okButton.ImageFixedSize = new System.Drawing.Size(25, 25);
            this.okButton.Location = new System.Drawing.Point(22, 7);
            this.okButton.Name = "okButton";
            this.okButton.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.okButton.Size = new System.Drawing.Size(103, 30);
            this.okButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            // 
            // dontAskAgain
            // 
            this.dontAskAgain.AutoSize = true;
            // 
            // 
            // 
            this.dontAskAgain.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dontAskAgain.ForeColor = System.Drawing.Color.Black;
            this.dontAskAgain.Location = new System.Drawing.Point(296, 10);
            this.dontAskAgain.Name = "dontAskAgain";
            this.dontAskAgain.Size = new System.Drawing.Size(243, 24);
            this.dontAskAgain.TabIndex = 2;
            this.dontAskAgain.Text = "Don\'t ask me again";
            // 
            // panelBody
            // 
            this.panelBody.Controls.Add(this.label1);
            this.panelBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBody.Location = new System.Drawing.Point(0, 25);
            this.panelBody.Name = "panelBody";
            this.panelBody.Size = new System.Drawing.Size(551, 95);
            this.panelBody.TabIndex = 18;
            // 
            // label1
            // 
            // 
            // 
            // 
            this.label1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label1.Location = new System.Drawing.Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(531, 62);
            this.label1.TabIndex = 0;
            this.label1.Text = "You\'re about to overwrite the current image.  Continue with the import process?";
            this.label1.WordWrap = true;
            // 
            // SetContactImageForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(551, 165);
            this.ControlBox = false;
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelBody);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "SetContactImageForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = false;
            this.Controls.SetChildIndex(this.panelBody, 0);
            this.Controls.SetChildIndex(this.panelButtons, 0);
            this.Controls.SetChildIndex(this.brandingPanel, 0);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.panelBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
