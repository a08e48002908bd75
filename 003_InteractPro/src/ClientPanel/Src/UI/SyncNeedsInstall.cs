/*
 * Shows a column of wrapped text labels and one button, taking each label's text, font and colors
 * from delegate fields on Singletons when the control loads. Each label sits in a Top-docked
 * panel. The label is resized to the height its text needs at its current width, and its panel is
 * resized to hold it, so the panels below shift when text wraps onto more lines. Size-change and
 * location-change handlers repeat this after later resizes, and the control's own height follows
 * the height of the stacked content.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Fensatix.Interact.Controls;

namespace Fensatix.Interact.UI
{
   public class SyncNeedsInstall : UserControl
   {
      private System.ComponentModel.IContainer components;
      private Label titleLabel;
      private Label installedAppsLabel;
      private MetroUIButtonX copyToClipboardbutton;
      private Panel panel1;
      private Panel TopPanel;
      private Panel panel2;
      private Panel panel18;
      private Panel panel17;
      private Label additionalInfoTitle;
      private Label installedTitle;
      private Panel panel4;
      private Label needsToInstallLabel;
      private Panel panel3;
      private Panel panel41;
      private Panel panel5;
      private Label needsInstallTitle;
      private Label additionalInfoLabel;
      private Label detailsTitle;
      private Label detailsLabel;
      /// <summary>
      /// Gap in pixels left below a label inside its panel; each panel-height update adds it.
      /// </summary>
      private const int ITEM_SPACING = 6;

      public SyncNeedsInstall()
      {
         InitializeComponent();
      }

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);

         // One font is shared by every label, and GetLabelHeight measures each label with that
         // same font.
         Font font = Singletons.SingletonHolder077.Invoke(FontHelper.Instance, FontStyle.Regular, FONTS.NEW_FONT_SIZE);

         installedAppsLabel.Text = Singletons.Sentinel143.Invoke();
         installedAppsLabel.Font = font;
         installedAppsLabel.ForeColor = Singletons.InstanceHolder1163.Invoke();

         titleLabel.Text = Singletons.LarkMarker.Invoke();
         titleLabel.Font = font;
         titleLabel.ForeColor = Singletons.InstanceHolder1163.Invoke();

         additionalInfoLabel.Text = Singletons.SingletonHolder1362.Invoke();
         additionalInfoLabel.Font = font;
         additionalInfoLabel.ForeColor = Singletons.InstanceHolder1163.Invoke();

         needsInstallTitle.Text = Singletons.Sentinel0272.Invoke();
         needsInstallTitle.Font = font;
         needsInstallTitle.ForeColor = Singletons.InstanceHolder1163.Invoke();

         detailsLabel.Text = Singletons.InstanceHolder1185.Invoke();
         detailsLabel.Font = font;
         detailsLabel.ForeColor = Singletons.InstanceHolder1163.Invoke();

         copyToClipboardbutton.Text = Singletons.SingletonHolder114.Invoke();
         copyToClipboardbutton.Click += copyToClipboardbutton_Click;

         installedTitle.Font = font;
         installedTitle.ForeColor = Singletons.InstanceHolder1163.Invoke();

         additionalInfoTitle.Font = font;
         additionalInfoTitle.ForeColor = Singletons.InstanceHolder1163.Invoke();

         needsToInstallLabel.Font = font;
         needsToInstallLabel.ForeColor = Singletons.InstanceHolder1163.Invoke();

         detailsTitle.Font = font;
         detailsTitle.ForeColor = Singletons.InstanceHolder1163.Invoke();

         BackColor = Singletons.StaticHolder001.Invoke();

         // Each update runs once here because the texts were just set, and is then hooked to a
         // size event so later resizes repeat it. When a handler sets its own label's height,
         // SizeChanged fires again, but that second pass measures the same text at the same width,
         // so the height is unchanged and the chain stops.
         updateInstalledAppsWidth();

         installedAppsLabel.SizeChanged += delegate
         {
            updateInstalledAppsWidth();
         };

         updateAdditionalInfoLabel();

         titleLabel.SizeChanged += delegate
         {
            updateAdditionalInfoLabel();
         };

         updateNeedsInstallWidth();

         additionalInfoLabel.SizeChanged += delegate
         {
            updateNeedsInstallWidth();
         };

         updateCopyToClipBoardWidth();

         // The needs-install and details heights are recomputed when additionalInfoLabel changes
         // size, not when their own labels do.
         additionalInfoLabel.SizeChanged += delegate
         {
            updateCopyToClipBoardWidth();
         };

         updateDetailsHeight();

         additionalInfoLabel.SizeChanged += delegate
         {
            updateDetailsHeight();
         };

         updateMainHeight();

         // panel4 moves down when the panels above it grow, so its Top gives the height the
         // stacked content needs.
         panel4.LocationChanged += delegate
         {
            updateMainHeight();
         };
      }

      /// <summary>
      /// Raised when the user starts the Sync setup (the install button).
      /// </summary>
      public event EventHandler InitiateSyncSetup
      {
         // Subscribers are attached directly to the button's Click, so they run together with
         // copyToClipboardbutton_Click on each click.
         add { copyToClipboardbutton.Click += value; }
         remove { copyToClipboardbutton.Click -= value; }
      }

      private void updateMainHeight()
      {
         // For example, if panel4.Top is 202 and TopPanel.Top is 0, both TopPanel and the control
         // become 202 high, which leaves panel4 itself outside the visible area.
         TopPanel.Height = panel4.Top;
         Height = TopPanel.Height + TopPanel.Top;
      }

      private void updateInstalledAppsWidth()
      {
         installedAppsLabel.Height = GetLabelHeight(installedAppsLabel);
      }

      private void updateAdditionalInfoLabel()
      {
         titleLabel.Height = GetLabelHeight(titleLabel);
         // The panel ends ITEM_SPACING below the label; for example, titleLabel at Top 6 measuring
         // 45 gives panel17 a height of 57.
         panel17.Height = titleLabel.Top + titleLabel.Height + ITEM_SPACING;
      }

      private void updateNeedsInstallWidth()
      {
         additionalInfoLabel.Height = GetLabelHeight(additionalInfoLabel);
         panel2.Height = additionalInfoLabel.Top + additionalInfoLabel.Height + ITEM_SPACING;
      }
      
      private void updateCopyToClipBoardWidth()
      {
         needsInstallTitle.Height = GetLabelHeight(needsInstallTitle);
         panel18.Height = needsInstallTitle.Top + needsInstallTitle.Height + ITEM_SPACING;
      }

      private void updateDetailsHeight()
      {
         detailsLabel.Height = GetLabelHeight(detailsLabel);
         panel3.Height = detailsLabel.Top + detailsLabel.Height + ITEM_SPACING;
      }

      private static int GetLabelHeight(Control control)
      {
         // The width is fixed and the height is unbounded, so WordBreak wraps the text at the
         // label's width and returns the height of all the wrapped lines; for example, three
         // 15-pixel lines at width 320 give 45.
         return TextRenderer.MeasureText(control.Text, control.Font, new Size(control.Width, Int32.MaxValue), TextFormatFlags.WordBreak).Height;
      }

      private void copyToClipboardbutton_Click(object sender, EventArgs e)
      {
         // FindForm returns null when this control is not on a form, so the first argument can be
         // null.
         Singletons.InstanceHolder1056.Invoke(this.FindForm(), null);
      }
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Sizes and texts set here are only starting values, since OnLoad replaces the label texts,
      /// fonts and colors and recomputes the label and panel heights.
      /// </summary>
      private void InitializeComponent()
      {
         this.additionalInfoLabel = new System.Windows.Forms.Label();
         this.titleLabel = new System.Windows.Forms.Label();
         this.TopPanel = new System.Windows.Forms.Panel();
         this.panel17 = new System.Windows.Forms.Panel();
         this.panel41 = new System.Windows.Forms.Panel();
         this.panel18 = new System.Windows.Forms.Panel();
         this.additionalInfoTitle = new System.Windows.Forms.Label();
         this.needsInstallTitle = new System.Windows.Forms.Label();
         this.panel2 = new System.Windows.Forms.Panel();
         this.installedTitle = new System.Windows.Forms.Label();
         this.installedAppsLabel = new System.Windows.Forms.Label();
         this.panel4 = new System.Windows.Forms.Panel();
         this.needsToInstallLabel = new System.Windows.Forms.Label();
         this.panel3 = new System.Windows.Forms.Panel();
         this.panel5 = new System.Windows.Forms.Panel();
         this.panel1 = new System.Windows.Forms.Panel();
         this.detailsTitle = new System.Windows.Forms.Label();
         this.detailsLabel = new System.Windows.Forms.Label();
         this.copyToClipboardbutton = new MetroUIButtonX();
         this.TopPanel.SuspendLayout();
         this.panel1.SuspendLayout();
         this.panel2.SuspendLayout();
         this.panel17.SuspendLayout();
         this.panel18.SuspendLayout();
         this.panel3.SuspendLayout();
         this.SuspendLayout();
         // 
         // additionalInfoLabel
         // 
         this.additionalInfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
         this.additionalInfoLabel.ForeColor = System.Drawing.Color.Silver;
         this.additionalInfoLabel.Location = new System.Drawing.Point(139, 13);
         this.additionalInfoLabel.Name = "additionalInfoLabel";
         this.additionalInfoLabel.Size = new System.Drawing.Size(320, 84);
         this.additionalInfoLabel.TabIndex = 2;
         this.additionalInfoLabel.Text = "label1";
         // 
         // titleLabel
         // 
         this.titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
         this.titleLabel.ForeColor = System.Drawing.Color.Silver;
         this.titleLabel.Location = new System.Drawing.Point(139, 6);
         this.titleLabel.Name = "titleLabel";
         this.titleLabel.Size = new System.Drawing.Size(320, 78);
         this.titleLabel.TabIndex = 1;
         this.titleLabel.Text = "label1";
         // 
         // TopPanel
         // 
         this.TopPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
         this.TopPanel.Controls.Add(this.panel4);
         this.TopPanel.Controls.Add(this.panel1);
         this.TopPanel.Controls.Add(this.panel41);
         this.TopPanel.Controls.Add(this.panel3);
         this.TopPanel.Controls.Add(this.panel18);
         this.TopPanel.Controls.Add(this.panel2);
         this.TopPanel.Controls.Add(this.panel17);
         this.TopPanel.Controls.Add(this.panel5);
         this.TopPanel.Controls.Add(this.installedAppsLabel);
         this.TopPanel.Location = new System.Drawing.Point(0, 0);
         this.TopPanel.Name = "TopPanel";
         this.TopPanel.Size = new System.Drawing.Size(460, 664);
         this.TopPanel.TabIndex = 1;
         // 
         // panel17
         // 
         this.panel17.Controls.Add(this.installedTitle);
         this.panel17.Controls.Add(this.titleLabel);
         this.panel17.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel17.Location = new System.Drawing.Point(0, 138);
         this.panel17.Name = "panel17";
         this.panel17.Size = new System.Drawing.Size(804, 49);
         this.panel17.TabIndex = 7;
         // 
         // panel41
         // 
         this.panel41.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel41.Location = new System.Drawing.Point(0, 123);
         this.panel41.Name = "panel41";
         this.panel41.Size = new System.Drawing.Size(804, 15);
         this.panel41.TabIndex = 11;
         //
         // panel18
         // 
         this.panel18.Controls.Add(this.needsToInstallLabel);
         this.panel18.Controls.Add(this.needsInstallTitle);
         this.panel18.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel18.Location = new System.Drawing.Point(0, 69);
         this.panel18.Name = "panel18";
         this.panel18.Size = new System.Drawing.Size(804, 110);
         this.panel18.TabIndex = 8;
         //
         // label4
         // 
         this.additionalInfoTitle.AutoSize = true;
         this.additionalInfoTitle.ForeColor = System.Drawing.Color.Silver;
         this.additionalInfoTitle.Location = new System.Drawing.Point(0, 13);
         this.additionalInfoTitle.Name = "label4";
         this.additionalInfoTitle.Size = new System.Drawing.Size(34, 15);
         this.additionalInfoTitle.TabIndex = 1;
         this.additionalInfoTitle.Text = "What it does";
         //
         // label2
         // 
         this.needsInstallTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
         this.needsInstallTitle.ForeColor = System.Drawing.Color.Silver;
         this.needsInstallTitle.Location = new System.Drawing.Point(139, 13);
         this.needsInstallTitle.Name = "label2";
         this.needsInstallTitle.Size = new System.Drawing.Size(320, 45);
         this.needsInstallTitle.TabIndex = 2;
         this.needsInstallTitle.Text = "label2";
         // 
         // panel2
         // 
         this.panel2.Controls.Add(this.additionalInfoTitle);
         this.panel2.Controls.Add(this.additionalInfoLabel);
         this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel2.Location = new System.Drawing.Point(0, 0);
         this.panel2.Name = "panel2";
         this.panel2.Size = new System.Drawing.Size(804, 69);
         this.panel2.TabIndex = 5;
         // 
         // label3
         // 
         this.installedTitle.AutoSize = true;
         this.installedTitle.ForeColor = System.Drawing.Color.Silver;
         this.installedTitle.Location = new System.Drawing.Point(0, 6);
         this.installedTitle.Name = "label3";
         this.installedTitle.Size = new System.Drawing.Size(34, 15);
         this.installedTitle.TabIndex = 1;
         this.installedTitle.Text = "Sync";
         // 
         // label1
         // 
         this.installedAppsLabel.Dock = System.Windows.Forms.DockStyle.Top;
         this.installedAppsLabel.ForeColor = System.Drawing.Color.Silver;
         this.installedAppsLabel.Location = new System.Drawing.Point(139, 13);
         this.installedAppsLabel.Name = "label1";
         this.installedAppsLabel.Size = new System.Drawing.Size(320, 23);
         this.installedAppsLabel.TabIndex = 2;
         this.installedAppsLabel.Text = "label1";
         // 
         // panel4
         // 
         this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel4.Location = new System.Drawing.Point(0, 202);
         this.panel4.Name = "panel4";
         this.panel4.Size = new System.Drawing.Size(804, 50);
         this.panel4.TabIndex = 9;
         // 
         // panel5
         // 
         this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel5.Location = new System.Drawing.Point(0, 64);
         this.panel5.Name = "panel5";
         this.panel5.Size = new System.Drawing.Size(804, 5);
         this.panel5.TabIndex = 11;
         // 
         // label5
         // 
         this.needsToInstallLabel.AutoSize = true;
         this.needsToInstallLabel.ForeColor = System.Drawing.Color.Silver;
         this.needsToInstallLabel.Location = new System.Drawing.Point(0, 13);
         this.needsToInstallLabel.Name = "label5";
         this.needsToInstallLabel.Size = new System.Drawing.Size(34, 15);
         this.needsToInstallLabel.TabIndex = 1;
         this.needsToInstallLabel.Text = "Status";
         // 
         // panel3
         // 
         this.panel3.Controls.Add(this.detailsTitle);
         this.panel3.Controls.Add(this.detailsLabel);
         this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel3.Location = new System.Drawing.Point(0, 191);
         this.panel3.Name = "panel3";
         this.panel3.Size = new System.Drawing.Size(804, 11);
         this.panel3.TabIndex = 10;
         // 
         // label6
         // 
         this.detailsTitle.AutoSize = true;
         this.detailsTitle.ForeColor = System.Drawing.Color.Silver;
         this.detailsTitle.Location = new System.Drawing.Point(0, 13);
         this.detailsTitle.Name = "label6";
         this.detailsTitle.Size = new System.Drawing.Size(34, 15);
         this.detailsTitle.TabIndex = 1;
         this.detailsTitle.Text = "Setup";
         // 
         // detailsLabel
         // 
         this.detailsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
         this.detailsLabel.ForeColor = System.Drawing.Color.Silver;
         this.detailsLabel.Location = new System.Drawing.Point(139, 13);
         this.detailsLabel.Name = "detailsLabel";
         this.detailsLabel.Size = new System.Drawing.Size(320, 23);
         this.detailsLabel.TabIndex = 2;
         this.detailsLabel.Text = "label1";
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.copyToClipboardbutton);
         this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel1.Location = new System.Drawing.Point(0, 153);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(804, 49);
         this.panel1.TabIndex = 12;
         // 
         // button1
         // 
         this.copyToClipboardbutton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this.copyToClipboardbutton.Anchor = System.Windows.Forms.AnchorStyles.Left;
         this.copyToClipboardbutton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
         this.copyToClipboardbutton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.copyToClipboardbutton.ImageFixedSize = new System.Drawing.Size(20, 20);
         this.copyToClipboardbutton.Location = new System.Drawing.Point(139, 6);
         this.copyToClipboardbutton.Name = "button1";
         this.copyToClipboardbutton.Size = new System.Drawing.Size(40, 40);
         this.copyToClipboardbutton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
         this.copyToClipboardbutton.TabIndex = 3;
         this.copyToClipboardbutton.Text = "button1";
         // 
         // UpdaterNeedsInstall
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6, 15);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = Singletons.StaticHolder001.Invoke();
         this.Controls.Add(this.TopPanel);
         this.Name = "UpdaterNeedsInstall";
         this.Size = new System.Drawing.Size(1209, 1016);
         this.TopPanel.ResumeLayout(false);
         this.panel1.ResumeLayout(false);
         this.panel2.ResumeLayout(false);
         this.panel2.PerformLayout();
         this.panel17.ResumeLayout(false);
         this.panel17.PerformLayout();
         this.panel18.ResumeLayout(false);
         this.panel18.PerformLayout();
         this.panel3.ResumeLayout(false);
         this.panel3.PerformLayout();
         this.ResumeLayout(false);
      }
   }
}
