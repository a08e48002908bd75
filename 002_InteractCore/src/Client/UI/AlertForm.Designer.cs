using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Invoke;
using App;
using DevComponents.DotNetBar;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Fensatix.Interact.UI
{
 partial class AlertForm
 {
  /// <summary> 
  /// Designer variable used to keep track of non-visual components.
  /// </summary>
  private System.ComponentModel.IContainer components = null;

  #region Windows Form Designer generated code

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertForm));
   this._labelLine3 = new System.Windows.Forms.Label();
   this._labelLocation = new System.Windows.Forms.Label();
   this._labelEmergencyMessage = new System.Windows.Forms.Label();
   this._labelLine2 = new System.Windows.Forms.Label();
   this.panelFooter = new System.Windows.Forms.Panel();
   this._btndismissAlert = new MetroUIButtonX();
   this._btnAckAlert = new MetroUIButtonX();
   this.pictureBoxAlertIcon = new System.Windows.Forms.PictureBox();
   this.brandingPanel.SuspendLayout();
   this.panelFooter.SuspendLayout();
   ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAlertIcon)).BeginInit();
   this.SuspendLayout();
   // 
   // brandingPanel
   // 
   this.brandingPanel.Controls.Add(this.pictureBoxAlertIcon);
   this.brandingPanel.Controls.Add(this._labelEmergencyMessage);
   this.brandingPanel.Controls.Add(this._labelLocation);
   this.brandingPanel.Controls.Add(this._labelLine3);
   this.brandingPanel.Dock = System.Windows.Forms.DockStyle.Top;
   this.brandingPanel.Size = new System.Drawing.Size(388, 200);
   // 
   // _labelEmergencyType
   // 
   this._labelLine3.AutoSize = true;
   this._labelLine3.Location = new System.Drawing.Point(217, 50);
   this._labelLine3.Name = "_labelEmergencyType";
   this._labelLine3.Size = new System.Drawing.Size(35, 13);
   this._labelLine3.TabIndex = 3;
   this._labelLine3.Text = "_labelEmergencyType";
   // 
   // _labelLocation
   // 
   this._labelLocation.AutoSize = true;
   this._labelLocation.Location = new System.Drawing.Point(217, 71);
   this._labelLocation.Name = "_labelLocation";
   this._labelLocation.Size = new System.Drawing.Size(35, 13);
   this._labelLocation.TabIndex = 2;
   this._labelLocation.Text = "_labelLocation";
   // 
   // _labelEmergencyMessage
   // 
   this._labelEmergencyMessage.AutoSize = true;
   this._labelEmergencyMessage.Location = new System.Drawing.Point(221, 94);
   this._labelEmergencyMessage.Name = "_labelEmergencyMessage";
   this._labelEmergencyMessage.Size = new System.Drawing.Size(35, 13);
   this._labelEmergencyMessage.TabIndex = 1;
   this._labelEmergencyMessage.Text = "_labelEmergencyMessage";
   // 
   // _labelLine2
   // 
   this._labelLine2.AutoSize = true;
   this._labelLine2.Location = new System.Drawing.Point(38, 26);
   this._labelLine2.Name = "_labelLine2";
   this._labelLine2.Size = new System.Drawing.Size(35, 13);
   this._labelLine2.TabIndex = 0;
   this._labelLine2.Text = "_labelLine2";
   this._labelLine2.Visible = false;
   // 
   // panelFooter
   // 
   this.panelFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))));
   this.panelFooter.Controls.Add(this._btndismissAlert);
   this.panelFooter.Controls.Add(this._labelLine2);
   this.panelFooter.Controls.Add(this._btnAckAlert);
   this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
   this.panelFooter.ForeColor = System.Drawing.Color.White;
   this.panelFooter.Location = new System.Drawing.Point(0, 200);
   this.panelFooter.Name = "panelFooter";
   this.panelFooter.Size = new System.Drawing.Size(388, 100);
   this.panelFooter.TabIndex = 7;
   // 
   // _btndismissAlert
   // 
   this._btndismissAlert.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
   this._btndismissAlert.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
   this._btndismissAlert.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
   this._btndismissAlert.DialogResult = System.Windows.Forms.DialogResult.Cancel;
   this._btndismissAlert.FocusCuesEnabled = false;
   this._btndismissAlert.Font = new System.Drawing.Font("Open Sans", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
   this._btndismissAlert.ImageFixedSize = new System.Drawing.Size(18, 18);
   this._btndismissAlert.Location = new System.Drawing.Point(192, 58);
   this._btndismissAlert.Name = "_btndismissAlert";
   this._btndismissAlert.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
   this._btndismissAlert.Size = new System.Drawing.Size(163, 32);
   this._btndismissAlert.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
   this._btndismissAlert.TabIndex = 0;
   this._btndismissAlert.Text = "Dismiss Alert";
   this._btndismissAlert.Click += new System.EventHandler(this.btnAckAlert_Click);
   // 
   // _btnAckAlert
   // 
   this._btnAckAlert.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
   this._btnAckAlert.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
   this._btnAckAlert.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
   this._btnAckAlert.FocusCuesEnabled = false;
   this._btnAckAlert.Font = new System.Drawing.Font("Open Sans", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
   this._btnAckAlert.ImageFixedSize = new System.Drawing.Size(18, 18);
   this._btnAckAlert.Location = new System.Drawing.Point(34, 58);
   this._btnAckAlert.Name = "_btnAckAlert";
   this._btnAckAlert.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
   this._btnAckAlert.Size = new System.Drawing.Size(139, 32);
   this._btnAckAlert.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
   this._btnAckAlert.TabIndex = 2;
   this._btnAckAlert.Text = "Acknowledge";
   this._btnAckAlert.Click += new System.EventHandler(this.OnSilenceAlertClicked);
   // 
   // pictureBoxAlertIcon
   // 
   this.pictureBoxAlertIcon.Image = SoundResources.ic_emergency_large;
   this.pictureBoxAlertIcon.Location = new System.Drawing.Point(18, 24);
   this.pictureBoxAlertIcon.Margin = new System.Windows.Forms.Padding(2);
   this.pictureBoxAlertIcon.Name = "pictureBoxAlertIcon";
   this.pictureBoxAlertIcon.Size = new System.Drawing.Size(148, 152);
   this.pictureBoxAlertIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
   this.pictureBoxAlertIcon.TabIndex = 0;
   this.pictureBoxAlertIcon.TabStop = false;
   // 
   // AlertForm
   // 
   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
   this.ClientSize = new System.Drawing.Size(388, 300);
   this.ControlBox = false;
   this.Controls.Add(this.panelFooter);
   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
   this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
   this.MaximizeBox = false;
   this.Name = "AlertForm";
   this.ShowInTaskbar = false;
   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
   this.Text = "Fensatix Alert !";
   this.VisibleChanged += new System.EventHandler(this.OnActivated);
   this.Controls.SetChildIndex(this.brandingPanel, 0);
   this.Controls.SetChildIndex(this.panelFooter, 0);
   this.brandingPanel.ResumeLayout(false);
   this.brandingPanel.PerformLayout();
   this.panelFooter.ResumeLayout(false);
   this.panelFooter.PerformLayout();
   ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAlertIcon)).EndInit();
   this.ResumeLayout(false);

  }

  private void ShowFormPrivate()
  {
   if (Visible)
    return;

   Opacity = 0;
   SetEmergencyAlertInfo();
   Show(_parentFramework);
   Activate();
   CenterToParent();
   Opacity = 1;
  }

  #endregion

  private Label _labelLine3;
  private Label _labelLocation;
  private Label _labelEmergencyMessage;
  private Label _labelLine2;
  private Panel panelFooter;
  private MetroUIButtonX _btnAckAlert;
  private MetroUIButtonX _btndismissAlert;
  private PictureBox pictureBoxAlertIcon;
 }
}
