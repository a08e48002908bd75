/*
 * A collapsible settings section that hosts the drag-and-drop controls inside the inherited
 * content panel. It passes the configuration element and refresh requests straight through to
 * those controls. Its own height is recomputed from theirs whenever they resize or the section
 * becomes visible.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Properties;

namespace Fensatix.Interact.UI
{
	public sealed class DragAndDropCallsSection : ExpandableSettingsSection
	{
		private IContainer components;
		private DragAndDropCallsControls mControls;

		public DragAndDropCallsSection()
		{
			InitializeComponent();

			// Subscribed after InitializeComponent has created mControls, so the section's height
			// follows every later size change of the hosted controls.
			mControls.SizeChanged += mControls_SizeChanged;

			BackColor = InteractVisualStyle.PanelBackground;
		}

		public KeyboardAndMouseConfigurationElement ConfigElement
		{
			set { mControls.ConfigElement = value; }
		}

		private void SetDesiredHeight()
		{
			// The height is the hosted controls' height plus the content panel's offset below the
			// header, so the section ends where its content ends.
			Height = mControls.Height + panelContent.Top;
		}

		private void mControls_SizeChanged(object sender, System.EventArgs e)
		{
			SetDesiredHeight();
		}

		public void SetControlsFromConfigurationElement()
		{
			mControls.SetControlsFromConfigurationElement();
		}

		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);

			// A hidden section is not resized; its height is recomputed as soon as it becomes
			// visible again.
			if (!Visible)
			{
				return;
			}

			SetDesiredHeight();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(KeyboardShortcutsSection));
			this.mControls = new Fensatix.Interact.UI.DragAndDropCallsControls();
			((ISupportInitialize)(this.pctTriangle)).BeginInit();
			this.panelHeader.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.panelHeaderDock.SuspendLayout();
			this.SuspendLayout();
			// 
			// mControls
			// 
			this.mControls.ConfigElement = null;
			this.mControls.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mControls.Location = new System.Drawing.Point(12, 16);
			this.mControls.Name = "mControls";
			this.mControls.Size = new System.Drawing.Size(623, 232);
			this.mControls.TabIndex = ((System.Int32)(128));
			this.mControls.Padding = new System.Windows.Forms.Padding(4,4,4,4);
			// 
			// DragAndDropCallsSection
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "DragAndDropCallsSection";
			this.SectionName = UIStrings.Config_DragDropHeading;
			this.Size = new System.Drawing.Size(647, 264);
			this.panelContent.Controls.Add(this.mControls);
			((ISupportInitialize)(this.pctTriangle)).EndInit();
			this.panelHeader.ResumeLayout(false);
			this.panelHeader.PerformLayout();
			this.panelContent.ResumeLayout(false);
			this.panelHeaderDock.ResumeLayout(false);
			this.panelHeaderDock.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Disposal
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
