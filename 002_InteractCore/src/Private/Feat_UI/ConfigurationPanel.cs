using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI.Invoke;

namespace Fensatix.Interact.UI
{
	public class UpdatedDataEventArgs : EventArgs
	{
		ConfigurationPanel panel;
		object dataValue;

		public UpdatedDataEventArgs()
		{
		}

		public ConfigurationPanel Panel
		{
			get { return panel; }
			set { panel = value; }
		}

		public object data
		{
			get { return this.dataValue; }
			set { this.dataValue = value; }
		}
	}

	/// <summary>
	/// ConfigurationPanel class
	/// The base class for "subpanels" in the mutli-panel config section.  Derived panels
	/// will implement SetControlsFromConfigurationElement() to reflect their underlying
	/// ConfigurationElement in the UI. From then on, the UI can change only
	/// the values in the property it's backed with, and all panels share that object if
	/// they're derived from the same element.
	/// </summary>
	public class ConfigurationPanel : UserControl, IConfigurationPanel
	{
		ConfigurationElement _configElement = null;
		public event EventHandler DataChanged;
		public event EventHandler Shown;
		public event EventHandler Hidden;

		ConfigMouseWheelScroller GlobalMouseWheel;

		ConfigurationElement _clonedConfigElement = null;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The clone takes precedence, so edits made through it count even while the main element
		/// has none.
		/// </summary>
		public bool IsDataChanged
		{
			get
			{
				if (_clonedConfigElement != null)
					return _clonedConfigElement.HasPendingChanges;
				if (_configElement != null)
					return _configElement.HasPendingChanges;
				return false; // No element bound.
			}
		}

		public ConfigurationElement ConfigElement
		{
			get { return _configElement; }
			set 
			{
				// Returning on the same element keeps the handlers from being attached twice,
				// which would raise DataChanged twice per update.
				if (_configElement == value)
					return;

				// Detaching from the old element stops it from driving this panel after the swap.
				if (_configElement != null)
					_configElement.ChangesApplied -= ConfigElement_ChangesApplied;

				// Ignore DataUpdated as well.  it'll get raised by whichever element the
				// UI changes first, an doesn't really tell us anything we need to know.
				if (_configElement != null)
					ConfigElement.DataUpdated -= Element_DataUpdated;

				_configElement = value;

				_configElement.ChangesApplied += new EventHandler(ConfigElement_ChangesApplied);

				// And just hook the data update for derived class convenience.
				_configElement.DataUpdated += new EventHandler(Element_DataUpdated);
			}
		}

		bool _applyEnabled = false;
		public bool ApplyEnabled
		{
			get { return _applyEnabled; }
			protected set
			{
				// The event fires only on a real change of state.
				if (_applyEnabled == value)
					return;
				_applyEnabled = value;
				if (ApplyEnabledChanged != null)
					ApplyEnabledChanged(this, EventArgs.Empty);
			}
		}

		public bool OkEnabled
		{
			// OK is available exactly when Apply is.
			get { return ApplyEnabled; }
		}

		public UserControl Panel
		{
			get { return this; }
		}

		public virtual bool ShouldSaveChanges
		{
			get { return true; }
		}

		public virtual bool ShouldApplyChanges
		{
			get { return true; }
		}

		Panel _viewwindow;

		public Panel ViewWindow
		{
			set { _viewwindow = value; }
			protected get { return _viewwindow; }
		}

		public event EventHandler ApplyEnabledChanged;

		public ConfigurationPanel()
		{
			_applyEnabled = false;
			InitializeComponent();
		}

		/// <summary>
		/// Subscribes a provided ConfigurationElement (presumably a clone of the UI's configuration element)
		/// to this panel.  This panel will operate on the provided element instead of its setting objects,
		/// and it will save any pending changes to the specified element when ApplyChanges/SaveChanges are 
		/// called.
		/// 
		/// intended for Call Handling
		/// </summary>
		/// <param name="clone"></param>
		protected void UsingClonedConfig(Data.ConfigurationElement clone)
		{
			// Only one clone feeds this panel at a time, so the previous clone is detached before
			// it is replaced.
			if (_clonedConfigElement != null)
			{
				_clonedConfigElement.ChangesApplied -= ConfigElement_ChangesApplied;
				_clonedConfigElement.DataUpdated -= Element_DataUpdated;
			}
			_clonedConfigElement = clone;

			_clonedConfigElement.ChangesApplied += new EventHandler(ConfigElement_ChangesApplied);

			// And just hook the data update for derived class convenience.
			_clonedConfigElement.DataUpdated += new EventHandler(Element_DataUpdated);
		}

		void Element_DataUpdated(object sender, EventArgs e)
		{
			if (DataChanged != null)
				DataChanged(this, EventArgs.Empty);
		}

		void ConfigElement_ChangesApplied(object sender, EventArgs e)
		{
			this.ConfigElement_ChangesApplied();
		}

		void ConfigElement_ChangesApplied()
		{
			// The clone is refreshed from the main element only when it holds no pending edits, so
			// unapplied user changes in the clone are not overwritten.
			if (_clonedConfigElement != null)
			{
				if (_clonedConfigElement.HasPendingChanges == false)
				{
					// Grab the latest data from the split object, BUT don't flag the split object
					// as having uncommitted changes.
					_clonedConfigElement.UpdateFromWithoutDirtyFlag(_configElement);
				}
			}

			// Control updates go through InvokeIfRequired, so this handler can be raised off the
			// UI thread.
			this.InvokeIfRequired(() =>
			{
				SetControlsFromConfigurationElement();
			});
		}

		// Must set values into the underling object, possibly the cloned object
		// via _clonedConfigElement
		protected virtual void SetControlsFromConfigurationElement()
		{
		}

		public void ApplyChanges()
		{
			if (!ShouldApplyChanges) return;

			// The clone's edits must reach the main element before it applies, or the main element
			// would apply its older values.
			CopyCloneChangesToMainObject();

			_configElement?.ApplyChanges();
		}

		void CopyCloneChangesToMainObject()
		{
			// Nothing to do if we don't have a clone.
			if (_clonedConfigElement == null)
				return;

			// Copy the changes from the clone to the displayed object.
			_configElement.UpdateFrom(_clonedConfigElement);
			_clonedConfigElement.ApplyChanges();
		}

		public void SaveChanges()
		{
			if (!ShouldSaveChanges) return;
			// Same order as ApplyChanges: fold the clone in first, then save the main element.
			CopyCloneChangesToMainObject();

			Console.WriteLine("Saving changes for panel");

			_configElement?.SaveChanges();
		}

		public void CancelChanges()
		{
			// Both copies are dropped, so neither keeps edits the user cancelled.
			if (_clonedConfigElement != null)
				_clonedConfigElement.DropPendingChanges();
			_configElement?.DropPendingChanges();
		}

		public virtual void LoadDefaults()
		{
			SetControlsFromConfigurationElement();
		}

		public virtual void FormClosing()
		{
		}

		public virtual void SaveExpandedSections(Dictionary<string, Boolean> expandedSections)
		{
		}

		public virtual void RestoreExpandedSections(Dictionary<string, Boolean> expandedSections)
		{
		}

		public void SetMouseWheelScroller(ConfigMouseWheelScroller scroller)
		{
			GlobalMouseWheel = scroller;
		}

		public void RaiseShown()
		{
			// Without a window handle the panel is not on screen, so Shown is not raised; Hidden
			// has no such check.
			if (this.IsHandleCreated == false)
				return;

			if (Shown != null)
			{
				Shown(this, EventArgs.Empty);
			}
		}

		public void RaiseHidden()
		{
			if (Hidden != null)
			{
				Hidden(this, EventArgs.Empty);
			}
		}

		public ConfigMouseWheelScroller GetMouseWheelScroller()
		{
			return GlobalMouseWheel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				// Detaching here stops the elements from calling into a disposed panel and from
				// keeping it reachable.
				if (_configElement != null)
				{
					_configElement.ChangesApplied -= ConfigElement_ChangesApplied;
					_configElement.DataUpdated -= Element_DataUpdated;
				}
				if (_clonedConfigElement != null)
				{
					_clonedConfigElement.ChangesApplied -= ConfigElement_ChangesApplied;
					_clonedConfigElement.DataUpdated -= Element_DataUpdated;
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "ConfigurationPanel";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Explicit implementation that forwards to the control's own Name.
		/// </summary>
		string IConfigurationPanel.Name
		{
			get { return this.Name; }
			set { this.Name = value; }
		}
	}
}
