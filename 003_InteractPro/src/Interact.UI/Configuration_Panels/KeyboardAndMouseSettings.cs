/*
 * A settings panel that stacks a keyboard-shortcuts section, an 8-pixel spacer and a drag-and-drop
 * section, each docked to the top of a background panel. Assigning ConfigElement hands the same
 * element to the base class and to both sections, then has each section refresh its controls from
 * it. The panel's height follows the bottom edge of the drag-and-drop section, so it grows and
 * shrinks with the sections' content. Saving and restoring which sections are expanded is passed
 * to both sections with one shared dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
	public class KeyboardAndMouseSettings : ConfigurationPanel
	{
		private KeyboardAndMouseConfigurationElement mConfigElement;

		private IContainer components;
		protected Panel background;
		private KeyboardShortcutsSection KeyboardShortcuts;
		private DragAndDropCallsSection DragAndDrop;
		private Panel panel1;

		/// <summary>
		/// Whether typed text is sent (as DTMF) while a call is ringing.
		/// </summary>
		public bool SendTextWhileRinging { get; set; }

		public KeyboardAndMouseSettings()
		{
			InitializeComponent();

			InitializeControlPositioning();

			Load += KeyboardAndMouseSettings_load;
		}

		public KeyboardAndMouseConfigurationElement ConfigElement
		{
			set
			{
				// Assigning the same element again skips the whole cascade, so the controls are
				// not reset from it for no reason.
				if (mConfigElement != value)
				{
					mConfigElement = value;
					base.ConfigElement = value;
					KeyboardShortcuts.ConfigElement = value;
					DragAndDrop.ConfigElement = value;
					// Runs last because the refresh reads from the element that was just handed to
					// both sections.
					SetControlsFromConfigurationElement();
				}
			}
		}

		private void InitializeControlPositioning()
		{
			KeyboardShortcuts.LegendColor = InteractVisualStyle.LinkMainFormAccessible;
			DragAndDrop.LegendColor = InteractVisualStyle.LinkMainFormAccessible;

			BackColor = InteractVisualStyle.PanelBackground;
			background.BackColor = InteractVisualStyle.PanelBackground;

			// Location is watched as well as size: when the shortcuts section above grows, the
			// drag-and-drop section moves down without resizing, and the panel must still reach
			// its new bottom edge.
			DragAndDrop.LocationChanged += DragAndDropSectionSizeChanged;
			DragAndDrop.SizeChanged += DragAndDropSectionSizeChanged;
		}

		private void DragAndDropSectionSizeChanged(object sender, EventArgs e)
		{
			SetDesiredHeight();
		}

		private void SetDesiredHeight()
		{
			// The drag-and-drop section is the lowest docked control, so its Bottom is the full
			// content height; with the designer sizes, 232 + 8 + 264 gives 504.
			background.Height = DragAndDrop.Bottom;
			Height = DragAndDrop.Bottom;
		}

		protected override void SetControlsFromConfigurationElement()
		{
			KeyboardShortcuts.SetControlsFromConfigurationElement();

			DragAndDrop.SetControlsFromConfigurationElement();
		}

		public override void SaveExpandedSections(Dictionary<string, bool> expandedSections)
		{
			KeyboardShortcuts.SaveExpandedSectionState(expandedSections);
			DragAndDrop.SaveExpandedSectionState(expandedSections);
		}

		public override void RestoreExpandedSections(Dictionary<string, bool> expandedSections)
		{
			KeyboardShortcuts.RestoreExpandedSectionState(expandedSections);
			DragAndDrop.RestoreExpandedSectionState(expandedSections);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.background = new System.Windows.Forms.Panel();
			this.DragAndDrop = new Fensatix.Interact.UI.DragAndDropCallsSection();
			this.KeyboardShortcuts = new Fensatix.Interact.UI.KeyboardShortcutsSection();
			this.panel1 = new System.Windows.Forms.Panel();
			this.background.SuspendLayout();
			this.SuspendLayout();
			// 
			// background
			// 
			this.background.Controls.Add(this.DragAndDrop);
			this.background.Controls.Add(this.panel1);
			this.background.Controls.Add(this.KeyboardShortcuts);
			this.background.Dock = System.Windows.Forms.DockStyle.Top;
			this.background.Location = new System.Drawing.Point(0, 0);
			this.background.Name = "background";
			this.background.Size = new System.Drawing.Size(656, 584);
			this.background.TabIndex = ((System.Int32)(0));
			this.background.Text = "background";
			// 
			// DragAndDrop
			// 
			this.DragAndDrop.Dock = System.Windows.Forms.DockStyle.Top;
			this.DragAndDrop.DrawText = true;
			this.DragAndDrop.FontScaleHeader = 1F;
			this.DragAndDrop.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.DragAndDrop.LegendColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(177)))), ((int)(((byte)(247)))));
			this.DragAndDrop.Location = new System.Drawing.Point(0, 240);
			this.DragAndDrop.Name = "DragAndDrop";
			this.DragAndDrop.Size = new System.Drawing.Size(656, 264);
			this.DragAndDrop.TabIndex = ((System.Int32)(0));
			// 
			// KeyboardShortcuts
			// 
			this.KeyboardShortcuts.Dock = System.Windows.Forms.DockStyle.Top;
			this.KeyboardShortcuts.DrawText = true;
			this.KeyboardShortcuts.FontScaleHeader = 1F;
			this.KeyboardShortcuts.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.KeyboardShortcuts.LegendColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(177)))), ((int)(((byte)(247)))));
			this.KeyboardShortcuts.Location = new System.Drawing.Point(0, 0);
			this.KeyboardShortcuts.Name = "KeyboardShortcuts";
			this.KeyboardShortcuts.Size = new System.Drawing.Size(656, 232);
			this.KeyboardShortcuts.TabIndex = ((System.Int32)(1));
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 232);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(656, 8);
			this.panel1.TabIndex = ((System.Int32)(2));
			// 
			// KeyboardAndMouseSettings
			// 
			this.Controls.Add(this.background);
			this.Name = "KeyboardAndMouseSettings";
			this.Size = new System.Drawing.Size(656, 584);
			this.background.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void KeyboardAndMouseSettings_load(object sender, EventArgs e)
		{
			// Forces a layout pass once the panel loads, so the docked positions and the height
			// derived from them are up to date.
			PerformLayout();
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
