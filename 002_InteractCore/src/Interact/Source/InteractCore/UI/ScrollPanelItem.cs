/*
 * Defines an abstract layout item that keeps its own size, position, cursor and mouse handlers,
 * and builds its WinForms control only on demand. MakeVisible calls GetControl, which asks the
 * subclass for a control through CreateNewControl and copies the stored state onto it.
 * MakeNotVisible removes that control from the client and disposes it. While a control exists,
 * property setters also write through to it, so values set while hidden take effect when the
 * control is next built. Zoom parameters are compared first, and only a real change calls
 * OnZoomLevelParametersChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Annotations;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI.Invoke;

// ReSharper disable once CheckNamespace

namespace Fensatix.Interact.UI
{
	public abstract class ScrollPanelItem : ILayoutItem, IDisposable
	{
		protected ScrollPanelItem(int width,
		                          int height)
		{
			Width = width;
			Height = height;
			IsDisposed = false;
			IsItemVisible = false;
		}

		private int m_ActualTop;
		/// <summary>
		/// The stored value becomes the control's Top both now and whenever a new control is built.
		/// </summary>
		public int ActualTop
		{
			get { return m_ActualTop; }
			set
			{
				m_ActualTop = value;
				if (m_Control != null)
				{
					m_Control.Top = value;
				}
			}
		}

		// Allows access to subclasses
		protected bool IsDisposed { get; private set; }

		private bool m_IsItemVisible;

		public bool IsItemVisible
		{
			get { return m_IsItemVisible; }
			private set { m_IsItemVisible = value; }
		}
		private int m_VirtualTop;
		/// <summary>
		/// Only stored here; unlike ActualTop it is never copied to the control.
		/// </summary>
		public int VirtualTop
		{
			get { return m_VirtualTop; }
			set { m_VirtualTop = value; }
		}
		// ReSharper disable once MemberCanBePrivate.Global - Used by Derived class
		public Cursor Cursor
		{
			private get { return m_Cursor; }
			set
			{
				m_Cursor = value;
				if (m_Control != null)
				{
					m_Control.Cursor = value;
				}
			}
		}

		public Point Location
		{
			get { return (m_Control.Location); }
			set { m_Control.Location = value; }
		}
		private int m_Width;
		public int Width
		{
			get { return m_Width; }
			set
			{
				// Unchanged widths return early, so the control is not touched.
				if (m_Width != value)
				{
					m_Width = value;
					if (m_Control != null)
					{
						m_Control.Width = value;
					}
				}
			}
		}
		private int m_Height;
		public int Height
		{
			get { return m_Height; }
			// Only subclasses can change the height, for example in response to new zoom
			// parameters.
			protected set
			{
				if (m_Height != value)
				{
					m_Height = value;
					if (m_Control != null)
					{
						m_Control.Height = value;
					}
				}
			}
		}
		private int m_Left;
		public int Left
		{
			get { return m_Left; }
			set
			{
				m_Left = value;
				if (m_Control != null)
				{
					m_Control.Left = value;
				}
			}
		}

		public virtual string SortKey => "";

		public List<ScrollPanelItem> AddToVisibleItems(List<ScrollPanelItem> visibleItems)
		{
			// Returns the same list it was given, with this item appended.
			visibleItems.Add(this);
			return visibleItems;
		}

		/// <summary>
		/// GetControl builds a new control if none exists or the last one was disposed.
		/// </summary>
		public void MakeVisible(ILayoutCoordinatorClient client)
		{
			IsItemVisible = true;
			client.AddControl(GetControl());
		}

		public void MakeNotVisible(ILayoutCoordinatorClient client)
		{
			// Without this check, GetControl would build a control only to remove it straight
			// away.
			if (HasControl())
			{
				client.RemoveControl(GetControl());
			}
			IsItemVisible = false;
			DisposeControl();
		}

		#region Mouse Hook

		// ReSharper disable once EventNeverSubscribedTo.Local - Not used by Derived.cs
		private event EventHandler m_MouseEnter;
		private event MouseEventHandler m_MouseDown;
		private event MouseEventHandler m_MouseClick;

		#region Mouse Hook - Local Functions

		public event EventHandler MouseEnter
		{
			add { m_MouseEnter += value; }
			// ReSharper disable RedundantNameQualifier
			remove { m_MouseEnter -= value; }
		}

		public event MouseEventHandler MouseDown
		{
			add { m_MouseDown += value; }
			// ReSharper disable RedundantNameQualifier
			remove { m_MouseDown -= value; }
		}

		public event MouseEventHandler MouseClick
		{
			add { m_MouseClick += value; }
			// ReSharper disable RedundantNameQualifier
			remove { m_MouseClick -= value; }
		}
		#endregion

		#endregion
		protected abstract Control CreateNewControl();
		private Control m_Control;
		// Subclass DisposeControlInternal will reference this

		protected int NumLines { get; private set; } = 2;

		public DensityLevel DensityLevel { get; private set; } = DensityLevel.Relaxed;

		public float Line1FontSize { get; private set; } = 12;
		public float Line2FontSize { get; private set; } = 8;

		public SimulatedFlowLayoutPanel.ZoomLevelParameters ZoomLevelParameters
		{
			// Write-only. Comparing against float.Epsilon makes this an exact-equality test. For
			// example, going from 2 contact lines to 3 stores all four values and notifies
			// subclasses.
			set
			{
				// Check if we actually have a change.
				if (NumLines == value.ContactLines &&
				    Math.Abs(Line1FontSize - value.ContactLine1FontSize) < float.Epsilon &&
				    Math.Abs(Line2FontSize - value.ContactLine2FontSize) < float.Epsilon &&
				    DensityLevel == value.DensityLevel)
				{
					return;
				}

				// Set new values and notify of change.
				NumLines = value.ContactLines;
				Line1FontSize = value.ContactLine1FontSize;
				Line2FontSize = value.ContactLine2FontSize;
				DensityLevel = value.DensityLevel;
				OnZoomLevelParametersChanged();
			}
		}

		public virtual bool Resizing
		{
			[UsedImplicitly]
			get { return m_Resizing; }
			set { m_Resizing = value; }
		}

		protected virtual void OnZoomLevelParametersChanged()
		{

		}

		public bool HasControl()
		{
			// A control disposed elsewhere counts as absent, so the next GetControl replaces it.
			return m_Control != null && !m_Control.IsDisposed;
		}

		public Control GetControl()
		{
			return !HasControl() ? CreateControl() : m_Control;
		}

		private Control CreateControl()
		{
			// The new control gets the handlers and geometry held by this item, including
			// ActualTop as its Top.
			m_Control = CreateNewControl();
			m_Control.Cursor = Cursor;
			m_Control.MouseEnter += m_MouseEnter;
			m_Control.MouseClick += m_MouseClick;
			m_Control.MouseDown += m_MouseDown;
			m_Control.Width = Width;
			m_Control.Height = Height;
			m_Control.Top = m_ActualTop;
			m_Control.Left = Left;
			return m_Control;
		}

		public void DisposeControl()
		{
			// Setting the user state after a user has already disconnected using the sleep gesture can result in a null reference exception.
			// Let's trap for it and see what happens...I don't think it should hurt anything, since the user state
			// changes will just go through but nothing will be displayed.
			if (!HasControl())
			{
				return;
			}

			// Disposal, handler detachment and clearing the field run together inside one
			// delegate.
			m_Control.InvokeIfRequired(() =>
			{
				// Runs while m_Control is still set, so overrides can still reach the control.
				DisposeControlInternal();
				m_Control.MouseEnter -= m_MouseEnter;
				m_Control.MouseClick -= m_MouseClick;
				m_Control.MouseDown -= m_MouseDown;
				// Once cleared, HasControl returns false and a later GetControl builds a fresh
				// control.
				m_Control = null;
			});
		}

		protected virtual void DisposeControlInternal()
		{
			m_Control.Dispose();
		}

		public void Dispose()
		{
			// Repeat calls do nothing. Otherwise the control is released first, then subclass item
			// cleanup runs, and finally the flag is set.
			if (IsDisposed)
			{
				return;
			}

			DisposeControl();
			DisposeItemInternal();
			IsDisposed = true;
		}

		protected virtual void DisposeItemInternal()
		{
		}
		private Cursor m_Cursor;
		private bool m_Resizing;
	}
}
