using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
  partial class ThPtyRuleAggregator
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._ruleFooter = new DevComponents.DotNetBar.PanelEx();
      this._buttonNewPtyRule = new MetroUIButtonX();
      this.colorBourder = new System.Windows.Forms.Panel();
      this._textRules = new System.Windows.Forms.Label();
      this._ruleFooter.SuspendLayout();
      this.colorBourder.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelEx1
      // 
      this._ruleFooter.Controls.Add(this._buttonNewPtyRule);
      this._ruleFooter.Dock = System.Windows.Forms.DockStyle.Top;
      this._ruleFooter.Location = new System.Drawing.Point(0, 0);
      this._ruleFooter.Name = "panelEx1";
      this._ruleFooter.Size = new System.Drawing.Size(299, 30);
      this._ruleFooter.TabIndex = 0;
      // 
      // _buttonNewPtyRule
      // 
      this._buttonNewPtyRule.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this._buttonNewPtyRule.AutoSize = true;
      this._buttonNewPtyRule.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._buttonNewPtyRule.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
      this._buttonNewPtyRule.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._buttonNewPtyRule.ImageFixedSize = new System.Drawing.Size(16, 16);
      this._buttonNewPtyRule.Location = new System.Drawing.Point(0, 1);
      this._buttonNewPtyRule.Name = "_buttonNewPtyRule";
      this._buttonNewPtyRule.Size = new System.Drawing.Size(160, 27);
      this._buttonNewPtyRule.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this._buttonNewPtyRule.TabIndex = 0;
      this._buttonNewPtyRule.Text = "New Application Rule";
      // 
      // colorBourder
      // 
      this.colorBourder.Controls.Add(this._textRules);
      this.colorBourder.Dock = System.Windows.Forms.DockStyle.Top;
      this.colorBourder.Location = new System.Drawing.Point(0, 30);
      this.colorBourder.Name = "colorBourder";
      this.colorBourder.Size = new System.Drawing.Size(299, 290);
      this.colorBourder.TabIndex = 1;
      // 
      // label1
      // 
      this._textRules.AutoSize = true;
      this._textRules.ForeColor = System.Drawing.Color.Silver;
      this._textRules.Location = new System.Drawing.Point(20, 13);
      this._textRules.Name = "label1";
      this._textRules.Size = new System.Drawing.Size(261, 26);
      this._textRules.TabIndex = 0;
      this._textRules.Text = "Use the Application Rules button below to create rules first.";
      // 
      // ThPtyRuleAggregator
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(89)))), ((int)(((byte)(89)))));
      this.Controls.Add(this._ruleFooter);
      this.Controls.Add(this.colorBourder);
      this.Name = "ThPtyRuleAggregator";
      this.Size = new System.Drawing.Size(299, 320);
      this._ruleFooter.ResumeLayout(false);
      this._ruleFooter.PerformLayout();
      this.colorBourder.ResumeLayout(false);
      this.colorBourder.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    private PanelEx _ruleFooter;
    private MetroUIButtonX _buttonNewPtyRule;
    private Panel colorBourder;
    private Label _textRules;
  }
}
