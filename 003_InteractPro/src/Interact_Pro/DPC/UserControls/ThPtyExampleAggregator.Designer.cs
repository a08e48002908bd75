using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
    public sealed partial class ThPtyExampleAggregator : UserControl
    {
        private ConfigMouseWheelScroller m_scroller = default(ConfigMouseWheelScroller);
        private IContainer components = null;
        private PanelEx pnlBottomContainer;
        private Panel pnlNoPluginsLoaded;
        private Label lblNoPluginsLoaded;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBottomContainer = new PanelEx();
            this.pnlNoPluginsLoaded = new System.Windows.Forms.Panel();
            this.lblNoPluginsLoaded = new System.Windows.Forms.Label();
            this.pnlNoPluginsLoaded.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottomContainer
            // 
            this.pnlBottomContainer.Dock = DockStyle.Bottom;
            this.pnlBottomContainer.Location = new Point(0, 0);
            this.pnlBottomContainer.Name = "pnlBottomContainer";
            this.pnlBottomContainer.Size = new Size(100, 50);
            this.pnlBottomContainer.TabIndex = 0;
            // 
            // pnlNoPluginsLoaded
            // 
            this.pnlNoPluginsLoaded.Controls.Add(this.lblNoPluginsLoaded);
            this.pnlNoPluginsLoaded.Dock = DockStyle.Fill;
            this.pnlNoPluginsLoaded.Location = new Point(0, 0);
            this.pnlNoPluginsLoaded.Name = "pnlNoPluginsLoaded";
            this.pnlNoPluginsLoaded.Size = new Size(100, 20);
            this.pnlNoPluginsLoaded.TabIndex = 7;
            // 
            // lblNoPluginsLoaded
            // 
            this.lblNoPluginsLoaded.AutoSize = true;
            this.lblNoPluginsLoaded.ForeColor = Color.Silver;
            this.lblNoPluginsLoaded.Location = new Point(3, 3);
            this.lblNoPluginsLoaded.Name = "lblNoPluginsLoaded";
            this.lblNoPluginsLoaded.Size = new Size(68, 13);
            this.lblNoPluginsLoaded.TabIndex = 0;
            this.lblNoPluginsLoaded.Text = "No plugins loaded";
            // 
            // ThPtyExampleAggregator
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(250, 250, 250);
            this.Controls.Add(this.pnlBottomContainer);
            this.Controls.Add(this.pnlNoPluginsLoaded);
            this.Name = "ThPtyExampleAggregator";
            this.Size = new Size(331, 669);
            this.pnlNoPluginsLoaded.ResumeLayout(false);
            this.pnlNoPluginsLoaded.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
