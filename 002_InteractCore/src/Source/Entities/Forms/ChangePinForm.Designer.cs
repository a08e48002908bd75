using App;

namespace Fensatix.Interact.UI
{
	partial class ChangePinForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePinForm));
			this.acceptButton = new MetroUIButtonX();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.newPinBox = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.passwordBox = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.newPinAgainBox = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.passwordLabel = new DevComponents.DotNetBar.LabelX();
			this.pinLabel = new DevComponents.DotNetBar.LabelX();
			this.pinAgainLabel = new DevComponents.DotNetBar.LabelX();
			this.cancelButton = new MetroUIButtonX();
			this.highlighter1 = new DevComponents.DotNetBar.Validator.Highlighter();
			this.controlsPanel = new System.Windows.Forms.Panel();
			this.errorPanel = new System.Windows.Forms.Panel();
			this.errorLabel = new System.Windows.Forms.Label();
			this.errorPictureBox = new System.Windows.Forms.PictureBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.controlsPanel.SuspendLayout();
			this.errorPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorPictureBox)).BeginInit();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			//
			// brandingPanel
			//
			this.brandingPanel.Size = new System.Drawing.Size(ConstantTable.GetInt32(8632), ConstantTable.GetInt32(8636));
			//
			// acceptButton
			//
			this.acceptButton.AccessibleRole = (System.Windows.Forms.AccessibleRole)ConstantTable.GetInt32(8640);
			this.acceptButton.Anchor = (System.Windows.Forms.AnchorStyles)ConstantTable.GetInt32(8644);
			this.acceptButton.ColorTable = (DevComponents.DotNetBar.eButtonColor)ConstantTable.GetInt32(8648);
			this.acceptButton.FocusCuesEnabled = ConstantTable.GetInt32(8652) != 0;
			this.acceptButton.Font = new System.Drawing.Font(Strings.ReadString(6921), ConstantTable.GetSingle(8656), (System.Drawing.FontStyle)ConstantTable.GetInt32(8660), (System.Drawing.GraphicsUnit)ConstantTable.GetInt32(8664), (byte)ConstantTable.GetInt32(8668));
			this.acceptButton.ImageFixedSize = new System.Drawing.Size(ConstantTable.GetInt32(8672), ConstantTable.GetInt32(8676));
			this.acceptButton.Location = new System.Drawing.Point(ConstantTable.GetInt32(8680), ConstantTable.GetInt32(8684));
			this.acceptButton.Name = Strings.ReadString(7313);
			this.acceptButton.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
			this.acceptButton.Size = new System.Drawing.Size(ConstantTable.GetInt32(8688), ConstantTable.GetInt32(8692));
			this.acceptButton.Style = (DevComponents.DotNetBar.eDotNetBarStyle)ConstantTable.GetInt32(8696);
			this.acceptButton.TabIndex = ConstantTable.GetInt32(8700);
			this.acceptButton.Text = Strings.ReadString(13071);
			this.acceptButton.Click += new System.EventHandler(this.acceptButton_Click);
			//
			// errorProvider1
			//
			this.errorProvider1.BlinkRate = ConstantTable.GetInt32(8704);
			this.errorProvider1.ContainerControl = this;
			this.errorProvider1.Icon = (System.Drawing.Icon)resources.GetObject(Strings.ReadString(13937));
			//
			// newPinBox
			//
			this.newPinBox.Anchor = (System.Windows.Forms.AnchorStyles)ConstantTable.GetInt32(8708);
			this.newPinBox.BackColor = System.Drawing.Color.White;
			this.newPinBox.Border.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8712);
			this.newPinBox.Border.BorderBottomWidth = ConstantTable.GetInt32(8716);
			this.newPinBox.Border.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8720);
			this.newPinBox.Border.BorderLeftWidth = ConstantTable.GetInt32(8724);
			this.newPinBox.Border.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8728);
			this.newPinBox.Border.BorderRightWidth = ConstantTable.GetInt32(8732);
			this.newPinBox.Border.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8736);
			this.newPinBox.Border.BorderTopWidth = ConstantTable.GetInt32(8740);
			this.newPinBox.Border.CornerType = (DevComponents.DotNetBar.eCornerType)ConstantTable.GetInt32(8744);
			this.newPinBox.ForeColor = System.Drawing.Color.Black;
			this.newPinBox.Location = new System.Drawing.Point(ConstantTable.GetInt32(8748), ConstantTable.GetInt32(8752));
			this.newPinBox.Margin = new System.Windows.Forms.Padding(ConstantTable.GetInt32(8756), ConstantTable.GetInt32(8760), ConstantTable.GetInt32(8764), ConstantTable.GetInt32(8768));
			this.newPinBox.MaxLength = ConstantTable.GetInt32(8772);
			this.newPinBox.Name = Strings.ReadString(13980);
			this.newPinBox.PasswordChar = (char)ConstantTable.GetInt32(8776);
			this.newPinBox.Size = new System.Drawing.Size(ConstantTable.GetInt32(8780), ConstantTable.GetInt32(8784));
			this.newPinBox.TabIndex = ConstantTable.GetInt32(8788);
			this.newPinBox.UseSystemPasswordChar = ConstantTable.GetInt32(8792) != 0;
			//
			// passwordBox
			//
			this.passwordBox.Anchor = (System.Windows.Forms.AnchorStyles)ConstantTable.GetInt32(8796);
			this.passwordBox.BackColor = System.Drawing.Color.White;
			this.passwordBox.Border.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8800);
			this.passwordBox.Border.BorderBottomWidth = ConstantTable.GetInt32(8804);
			this.passwordBox.Border.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8808);
			this.passwordBox.Border.BorderLeftWidth = ConstantTable.GetInt32(8812);
			this.passwordBox.Border.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8816);
			this.passwordBox.Border.BorderRightWidth = ConstantTable.GetInt32(8820);
			this.passwordBox.Border.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8824);
			this.passwordBox.Border.BorderTopWidth = ConstantTable.GetInt32(8828);
			this.passwordBox.Border.CornerType = (DevComponents.DotNetBar.eCornerType)ConstantTable.GetInt32(8832);
			this.passwordBox.ForeColor = System.Drawing.Color.Black;
			this.passwordBox.Location = new System.Drawing.Point(ConstantTable.GetInt32(8836), ConstantTable.GetInt32(8840));
			this.passwordBox.Margin = new System.Windows.Forms.Padding(ConstantTable.GetInt32(8844), ConstantTable.GetInt32(8848), ConstantTable.GetInt32(8852), ConstantTable.GetInt32(8856));
			this.passwordBox.MaxLength = ConstantTable.GetInt32(8860);
			this.passwordBox.Name = Strings.ReadString(14001);
			this.passwordBox.PasswordChar = (char)ConstantTable.GetInt32(8864);
			this.passwordBox.Size = new System.Drawing.Size(ConstantTable.GetInt32(8868), ConstantTable.GetInt32(8872));
			this.passwordBox.TabIndex = ConstantTable.GetInt32(8876);
			this.passwordBox.UseSystemPasswordChar = ConstantTable.GetInt32(8880) != 0;
			//
			// newPinAgainBox
			//
			this.newPinAgainBox.Anchor = (System.Windows.Forms.AnchorStyles)ConstantTable.GetInt32(8884);
			this.newPinAgainBox.BackColor = System.Drawing.Color.White;
			this.newPinAgainBox.Border.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8888);
			this.newPinAgainBox.Border.BorderBottomWidth = ConstantTable.GetInt32(8892);
			this.newPinAgainBox.Border.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8896);
			this.newPinAgainBox.Border.BorderLeftWidth = ConstantTable.GetInt32(8900);
			this.newPinAgainBox.Border.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8904);
			this.newPinAgainBox.Border.BorderRightWidth = ConstantTable.GetInt32(8908);
			this.newPinAgainBox.Border.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ConstantTable.GetInt32(8912);
			this.newPinAgainBox.Border.BorderTopWidth = ConstantTable.GetInt32(8916);
			this.newPinAgainBox.Border.CornerType = (DevComponents.DotNetBar.eCornerType)ConstantTable.GetInt32(8920);
			this.newPinAgainBox.ForeColor = System.Drawing.Color.Black;
			this.newPinAgainBox.Location = new System.Drawing.Point(ConstantTable.GetInt32(8924), ConstantTable.GetInt32(8928));
			this.newPinAgainBox.Margin = new System.Windows.Forms.Padding(ConstantTable.GetInt32(8932), ConstantTable.GetInt32(8936), ConstantTable.GetInt32(8940), ConstantTable.GetInt32(8944));
			this.newPinAgainBox.MaxLength = ConstantTable.GetInt32(8948);
			this.newPinAgainBox.Name = Strings.ReadString(14026);
			this.newPinAgainBox.PasswordChar = (char)ConstantTable.GetInt32(8952);
			this.newPinAgainBox.Size = new System.Drawing.Size(ConstantTable.GetInt32(8956), ConstantTable.GetInt32(8960));
			this.newPinAgainBox.TabIndex = ConstantTable.GetInt32(8964);
			this.newPinAgainBox.UseSystemPasswordChar = ConstantTable.GetInt32(8968) != 0;
			//
			// tableLayoutPanel1
			//
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.CausesValidation = ConstantTable.GetInt32(8972) != 0;
			this.tableLayoutPanel1.ColumnCount = ConstantTable.GetInt32(8976);
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle((System.Windows.Forms.SizeType)ConstantTable.GetInt32(8980), ConstantTable.GetSingle(8984)));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.passwordLabel, ConstantTable.GetInt32(8988), ConstantTable.GetInt32(8992));
			this.tableLayoutPanel1.Controls.Add(this.pinLabel, ConstantTable.GetInt32(8996), ConstantTable.GetInt32(9000));
			this.tableLayoutPanel1.Controls.Add(this.pinAgainLabel, ConstantTable.GetInt32(9004), ConstantTable.GetInt32(9008));
			this.tableLayoutPanel1.Controls.Add(this.passwordBox, ConstantTable.GetInt32(9012), ConstantTable.GetInt32(9016));
			this.tableLayoutPanel1.Controls.Add(this.newPinAgainBox, ConstantTable.GetInt32(9020), ConstantTable.GetInt32(9024));
			this.tableLayoutPanel1.Controls.Add(this.newPinBox, ConstantTable.GetInt32(9028), ConstantTable.GetInt32(9032));
			this.tableLayoutPanel1.ForeColor = System.Drawing.Color.White;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(ConstantTable.GetInt32(9036), ConstantTable.GetInt32(9040));
			this.tableLayoutPanel1.Name = Strings.ReadString(14051);
			this.tableLayoutPanel1.RowCount = ConstantTable.GetInt32(9044);
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ConstantTable.GetInt32(9048), ConstantTable.GetSingle(9052)));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ConstantTable.GetInt32(9056), ConstantTable.GetSingle(9060)));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ConstantTable.GetInt32(9064), ConstantTable.GetSingle(9068)));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(ConstantTable.GetInt32(9072), ConstantTable.GetInt32(9076));
			this.tableLayoutPanel1.TabIndex = ConstantTable.GetInt32(9080);
			//
			// passwordLabel
			//
			this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
			this.passwordLabel.BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)ConstantTable.GetInt32(9084);
			this.passwordLabel.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(9088);
			this.passwordLabel.ForeColor = System.Drawing.Color.FromArgb(ConstantTable.GetInt32(9092), ConstantTable.GetInt32(9096), ConstantTable.GetInt32(9100));
			this.passwordLabel.Location = new System.Drawing.Point(ConstantTable.GetInt32(9104), ConstantTable.GetInt32(9108));
			this.passwordLabel.Name = Strings.ReadString(14090);
			this.passwordLabel.PaddingRight = ConstantTable.GetInt32(9112);
			this.passwordLabel.Size = new System.Drawing.Size(ConstantTable.GetInt32(9116), ConstantTable.GetInt32(9120));
			this.passwordLabel.TabIndex = ConstantTable.GetInt32(9124);
			this.passwordLabel.Text = Strings.ReadString(14117);
			this.passwordLabel.TextAlignment = (System.Drawing.StringAlignment)ConstantTable.GetInt32(9128);
			//
			// pinLabel
			//
			this.pinLabel.BackColor = System.Drawing.Color.Transparent;
			this.pinLabel.BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)ConstantTable.GetInt32(9132);
			this.pinLabel.CausesValidation = ConstantTable.GetInt32(9136) != 0;
			this.pinLabel.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(9140);
			this.pinLabel.ForeColor = System.Drawing.Color.FromArgb(ConstantTable.GetInt32(9144), ConstantTable.GetInt32(9148), ConstantTable.GetInt32(9152));
			this.pinLabel.Location = new System.Drawing.Point(ConstantTable.GetInt32(9156), ConstantTable.GetInt32(9160));
			this.pinLabel.Name = Strings.ReadString(14152);
			this.pinLabel.PaddingRight = ConstantTable.GetInt32(9164);
			this.pinLabel.Size = new System.Drawing.Size(ConstantTable.GetInt32(9168), ConstantTable.GetInt32(9172));
			this.pinLabel.TabIndex = ConstantTable.GetInt32(9176);
			this.pinLabel.Text = Strings.ReadString(14175);
			this.pinLabel.TextAlignment = (System.Drawing.StringAlignment)ConstantTable.GetInt32(9180);
			//
			// pinAgainLabel
			//
			this.pinAgainLabel.BackColor = System.Drawing.Color.Transparent;
			this.pinAgainLabel.BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)ConstantTable.GetInt32(9184);
			this.pinAgainLabel.CausesValidation = ConstantTable.GetInt32(9188) != 0;
			this.pinAgainLabel.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(9192);
			this.pinAgainLabel.ForeColor = System.Drawing.Color.FromArgb(ConstantTable.GetInt32(9196), ConstantTable.GetInt32(9200), ConstantTable.GetInt32(9204));
			this.pinAgainLabel.Location = new System.Drawing.Point(ConstantTable.GetInt32(9208), ConstantTable.GetInt32(9212));
			this.pinAgainLabel.Name = Strings.ReadString(14192);
			this.pinAgainLabel.PaddingRight = ConstantTable.GetInt32(9216);
			this.pinAgainLabel.Size = new System.Drawing.Size(ConstantTable.GetInt32(9220), ConstantTable.GetInt32(9224));
			this.pinAgainLabel.TabIndex = ConstantTable.GetInt32(9228);
			this.pinAgainLabel.Text = Strings.ReadString(14225);
			this.pinAgainLabel.TextAlignment = (System.Drawing.StringAlignment)ConstantTable.GetInt32(9232);
			//
			// cancelButton
			//
			this.cancelButton.AccessibleRole = (System.Windows.Forms.AccessibleRole)ConstantTable.GetInt32(9236);
			this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles)ConstantTable.GetInt32(9240);
			this.cancelButton.CausesValidation = ConstantTable.GetInt32(9244) != 0;
			this.cancelButton.ColorTable = (DevComponents.DotNetBar.eButtonColor)ConstantTable.GetInt32(9248);
			this.cancelButton.DialogResult = (System.Windows.Forms.DialogResult)ConstantTable.GetInt32(9252);
			this.cancelButton.FocusCuesEnabled = ConstantTable.GetInt32(9256) != 0;
			this.cancelButton.Font = new System.Drawing.Font(Strings.ReadString(6921), ConstantTable.GetSingle(9260), (System.Drawing.FontStyle)ConstantTable.GetInt32(9264), (System.Drawing.GraphicsUnit)ConstantTable.GetInt32(9268), (byte)ConstantTable.GetInt32(9272));
			this.cancelButton.ImageFixedSize = new System.Drawing.Size(ConstantTable.GetInt32(9276), ConstantTable.GetInt32(9280));
			this.cancelButton.Location = new System.Drawing.Point(ConstantTable.GetInt32(9284), ConstantTable.GetInt32(9288));
			this.cancelButton.Name = Strings.ReadString(7324);
			this.cancelButton.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
			this.cancelButton.Size = new System.Drawing.Size(ConstantTable.GetInt32(9292), ConstantTable.GetInt32(9296));
			this.cancelButton.Style = (DevComponents.DotNetBar.eDotNetBarStyle)ConstantTable.GetInt32(9300);
			this.cancelButton.TabIndex = ConstantTable.GetInt32(9304);
			this.cancelButton.Text = Strings.ReadString(13358);
			//
			// highlighter1
			//
			this.highlighter1.ContainerControl = this;
			this.highlighter1.LicenseKey = Strings.ReadString(13373);
			//
			// controlsPanel
			//
			this.controlsPanel.BackColor = System.Drawing.Color.White;
			this.controlsPanel.Controls.Add(this.errorPanel);
			this.controlsPanel.Controls.Add(this.tableLayoutPanel1);
			this.controlsPanel.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(9308);
			this.controlsPanel.ForeColor = System.Drawing.Color.White;
			this.controlsPanel.Location = new System.Drawing.Point(ConstantTable.GetInt32(9312), ConstantTable.GetInt32(9316));
			this.controlsPanel.Name = Strings.ReadString(12319);
			this.controlsPanel.Size = new System.Drawing.Size(ConstantTable.GetInt32(9320), ConstantTable.GetInt32(9324));
			this.controlsPanel.TabIndex = ConstantTable.GetInt32(9328);
			//
			// errorPanel
			//
			this.errorPanel.Anchor = (System.Windows.Forms.AnchorStyles)ConstantTable.GetInt32(9332);
			this.errorPanel.Controls.Add(this.errorLabel);
			this.errorPanel.Controls.Add(this.errorPictureBox);
			this.errorPanel.Location = new System.Drawing.Point(ConstantTable.GetInt32(9336), ConstantTable.GetInt32(9340));
			this.errorPanel.Name = Strings.ReadString(13573);
			this.errorPanel.Size = new System.Drawing.Size(ConstantTable.GetInt32(9344), ConstantTable.GetInt32(9348));
			this.errorPanel.TabIndex = ConstantTable.GetInt32(9352);
			//
			// errorLabel
			//
			this.errorLabel.AutoSize = ConstantTable.GetInt32(9356) != 0;
			this.errorLabel.BackColor = System.Drawing.Color.AntiqueWhite;
			this.errorLabel.ForeColor = System.Drawing.Color.Red;
			this.errorLabel.Location = new System.Drawing.Point(ConstantTable.GetInt32(9360), ConstantTable.GetInt32(9364));
			this.errorLabel.MaximumSize = new System.Drawing.Size(ConstantTable.GetInt32(9368), ConstantTable.GetInt32(9372));
			this.errorLabel.Name = Strings.ReadString(13594);
			this.errorLabel.Size = new System.Drawing.Size(ConstantTable.GetInt32(9376), ConstantTable.GetInt32(9380));
			this.errorLabel.TabIndex = ConstantTable.GetInt32(9384);
			//
			// errorPictureBox
			//
			this.errorPictureBox.Image = (System.Drawing.Image)resources.GetObject(Strings.ReadString(13625));
			this.errorPictureBox.Location = new System.Drawing.Point(ConstantTable.GetInt32(9388), ConstantTable.GetInt32(9392));
			this.errorPictureBox.Name = Strings.ReadString(13652);
			this.errorPictureBox.Size = new System.Drawing.Size(ConstantTable.GetInt32(9396), ConstantTable.GetInt32(9400));
			this.errorPictureBox.TabIndex = ConstantTable.GetInt32(9404);
			this.errorPictureBox.TabStop = ConstantTable.GetInt32(9408) != 0;
			//
			// tableLayoutPanel2
			//
			this.tableLayoutPanel2.BackColor = System.Drawing.Color.FromArgb(ConstantTable.GetInt32(9412), ConstantTable.GetInt32(9416), ConstantTable.GetInt32(9420));
			// Mono validates a click on Cancel when any container of it causes validation
			this.tableLayoutPanel2.CausesValidation = false;
			this.tableLayoutPanel2.Controls.Add(this.cancelButton);
			this.tableLayoutPanel2.Controls.Add(this.acceptButton);
			this.tableLayoutPanel2.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(9424);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(ConstantTable.GetInt32(9428), ConstantTable.GetInt32(9432));
			this.tableLayoutPanel2.Name = Strings.ReadString(6986);
			this.tableLayoutPanel2.Size = new System.Drawing.Size(ConstantTable.GetInt32(9436), ConstantTable.GetInt32(9440));
			this.tableLayoutPanel2.TabIndex = ConstantTable.GetInt32(9444);
			//
			// ChangePinForm
			//
			this.AcceptButton = this.acceptButton;
			this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)ConstantTable.GetInt32(9448);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(ConstantTable.GetInt32(9452), ConstantTable.GetInt32(9456));
			this.Controls.Add(this.controlsPanel);
			this.Controls.Add(this.tableLayoutPanel2);
			this.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)ConstantTable.GetInt32(9460);
			this.Icon = (System.Drawing.Icon)resources.GetObject(Strings.ReadString(12447));
			this.Name = Strings.ReadString(14254);
			this.ShowIcon = ConstantTable.GetInt32(9464) != 0;
			this.TopMost = ConstantTable.GetInt32(9468) != 0;
			this.Controls.SetChildIndex(this.tableLayoutPanel2, ConstantTable.GetInt32(9472));
			this.Controls.SetChildIndex(this.brandingPanel, ConstantTable.GetInt32(9476));
			this.Controls.SetChildIndex(this.controlsPanel, ConstantTable.GetInt32(9480));
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(ConstantTable.GetInt32(9484) != 0);
			this.controlsPanel.ResumeLayout(ConstantTable.GetInt32(9488) != 0);
			this.errorPanel.ResumeLayout(ConstantTable.GetInt32(9492) != 0);
			this.errorPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorPictureBox)).EndInit();
			this.tableLayoutPanel2.ResumeLayout(ConstantTable.GetInt32(9496) != 0);
			this.ResumeLayout(ConstantTable.GetInt32(9500) != 0);
		}

		private System.Windows.Forms.Panel controlsPanel;
		private System.Windows.Forms.Panel tableLayoutPanel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private MetroUIButtonX acceptButton;
		private MetroUIButtonX cancelButton;
		private DevComponents.DotNetBar.Controls.TextBoxX passwordBox;
		private DevComponents.DotNetBar.Controls.TextBoxX newPinBox;
		private DevComponents.DotNetBar.Controls.TextBoxX newPinAgainBox;
		private DevComponents.DotNetBar.LabelX passwordLabel;
		private DevComponents.DotNetBar.LabelX pinLabel;
		private DevComponents.DotNetBar.LabelX pinAgainLabel;
		private DevComponents.DotNetBar.Validator.Highlighter highlighter1;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.Label errorLabel;
		private System.Windows.Forms.PictureBox errorPictureBox;
		private System.Windows.Forms.Panel errorPanel;
	}
}
