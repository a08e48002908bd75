using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// The content of a scroll panel.  Its size and position are virtual: the items are laid out by a layout
	/// coordinator at virtual positions, and only the items inside the viewport get a control, placed on the viewport.
	/// </summary>
	public class SimulatedFlowLayoutPanel : PanelSizePositionProxy, ILayoutCoordinatorClient
	{
		/// <summary>
		/// How large the items are shown at one zoom (density) level.
		/// </summary>
		public class ZoomLevelParameters
		{
			public DensityLevel DensityLevel { get; set; }
			public LayoutStrategy LayoutStrategy { get; set; }
			public int MinimumColumnWidth { get; set; }
			public int ContactLines { get; set; }
			public float ContactLine1FontSize { get; set; }
			public float ContactLine2FontSize { get; set; }
			public int RowPadding { get; set; }
			public int ColumnGutterSize { get; set; }

			public ZoomLevelParameters Copy()
			{
				return (ZoomLevelParameters)MemberwiseClone();
			}
		}

		private const int DefaultColumnGutter = 4;

		private readonly Control viewport;
		private readonly List<ScrollPanelItem> items = new List<ScrollPanelItem>();
		private LayoutCoordinator coordinator;
		private LayoutStrategy layoutStrategy = LayoutStrategy.SingleColumn;
		private ZoomLevelParameters zoomLevel;
		private Size size;
		private Point location;
		private int suspendCount;
		private bool inUpdate;
		private bool resizing;

		public SimulatedFlowLayoutPanel(Control viewport)
		{
			this.viewport = viewport;
			ColumnGutterSize = DefaultColumnGutter;
			FlowDirection = FlowDirection.TopDown;
			viewport.SizeChanged += (sender, e) => UpdateDisplayedItems();
		}

		#region Virtual size and position

		public override Size Size
		{
			get { return size; }
			set
			{
				if (size == value)
				{
					return;
				}
				size = value;
				PanelSizeChanged(this, EventArgs.Empty);
			}
		}

		public override int Width
		{
			get { return size.Width; }
			set { Size = new Size(value, size.Height); }
		}

		public override int Height
		{
			get { return size.Height; }
			set { Size = new Size(size.Width, value); }
		}

		public override Point Location
		{
			get { return location; }
			set
			{
				if (location == value)
				{
					return;
				}
				location = value;
				PlaceItems();
			}
		}

		public override int Left
		{
			get { return location.X; }
			set { Location = new Point(value, location.Y); }
		}

		public override int Top
		{
			get { return location.Y; }
			set { Location = new Point(location.X, value); }
		}

		#endregion

		#region Layout settings

		public LayoutStrategy LayoutStrategy
		{
			get { return layoutStrategy; }
			set
			{
				if (layoutStrategy == value)
				{
					return;
				}
				layoutStrategy = value;
				ResetCoordinator();
			}
		}

		public FlowDirection FlowDirection { get; set; }

		public int? MinimumColumnWidth { get; set; }

		public int ColumnGutterSize { get; set; }

		public int MinimumSectionItems { get; set; }

		public int MaximumSectionItems { get; set; }

		public float SectionHeadingFontSize { get; set; }

		public int SectionHeadingHeight { get; set; }

		/// <summary>
		/// True while the owner changes many items; the layout waits until it is false again.
		/// </summary>
		public bool Updating { get; set; }

		/// <summary>
		/// True while the scroll panel is being resized; passed on to the items.
		/// </summary>
		public bool Resizing
		{
			get { return resizing; }
			set
			{
				resizing = value;
				foreach (ScrollPanelItem item in items)
				{
					item.Resizing = value;
				}
			}
		}

		public void SetZoomLevelParameters(ZoomLevelParameters parameters)
		{
			zoomLevel = parameters;
			foreach (ScrollPanelItem item in items)
			{
				item.ZoomLevelParameters = parameters;
			}
			MinimumColumnWidth = parameters.MinimumColumnWidth > 0 ? parameters.MinimumColumnWidth : (int?)null;
			layoutStrategy = parameters.LayoutStrategy;
			ResetCoordinator();
		}

		#endregion

		#region Items

		public int NumItems
		{
			get { return items.Count; }
		}

		public void Add(ScrollPanelItem item)
		{
			if (zoomLevel != null)
			{
				item.ZoomLevelParameters = zoomLevel;
			}
			items.Add(item);
			UpdateDisplayedItems();
		}

		public void Remove(ScrollPanelItem item)
		{
			if (items.Remove(item))
			{
				item.MakeNotVisible(this);
				UpdateDisplayedItems();
			}
		}

		/// <summary>
		/// Removes all items; the action is done on each item before it is taken away.
		/// </summary>
		public void Clear(Action<ScrollPanelItem> beforeRemove)
		{
			foreach (ScrollPanelItem item in items.ToList())
			{
				beforeRemove?.Invoke(item);
				item.MakeNotVisible(this);
			}
			items.Clear();
			coordinator?.ClearVisibleControls();
			UpdateDisplayedItems();
		}

		public ScrollPanelItem GetItemAtPt(Point viewportPoint)
		{
			return coordinator?.GetItemAtPt(viewportPoint);
		}

		public Control GetControlAtPt(Point viewportPoint)
		{
			return viewport.GetChildAtPoint(viewportPoint);
		}

		/// <summary>
		/// Converts a screen point to the viewport's coordinates.
		/// </summary>
		public Point PointToClient(Point screenPoint)
		{
			return viewport.PointToClient(screenPoint);
		}

		public void SuspendLayout()
		{
			suspendCount++;
		}

		public void ResumeLayout(bool performLayout)
		{
			if (suspendCount > 0)
			{
				suspendCount--;
			}
			if (suspendCount == 0 && performLayout)
			{
				UpdateDisplayedItems();
			}
		}

		/// <summary>
		/// Lays all items out again and shows the ones inside the viewport.
		/// </summary>
		public void UpdateDisplayedItems()
		{
			if (suspendCount > 0 || Updating || inUpdate)
			{
				return;
			}

			inUpdate = true;
			try
			{
				List<ILayoutItem> layoutItems = ItemsInOrder();
				LayoutCoordinator current = Coordinator;
				int width = current.CalculateWidth(layoutItems);
				int height = current.CalculateHeight(layoutItems);
				current.LayoutItems(layoutItems);
				Size = new Size(width, height);
			}
			finally
			{
				inUpdate = false;
			}
		}

		public override void Dispose()
		{
			Clear(null);
		}

		private void PlaceItems()
		{
			if (suspendCount > 0 || Updating || inUpdate)
			{
				return;
			}
			Coordinator.LayoutItems(ItemsInOrder());
		}

		/// <summary>
		/// The items in the order they were added: the panel's owner sorts them.
		/// </summary>
		private List<ILayoutItem> ItemsInOrder()
		{
			return items.Cast<ILayoutItem>().ToList();
		}

		private LayoutCoordinator Coordinator
		{
			get { return coordinator ?? (coordinator = LayoutCoordinator.SelectLayoutCoordinator(this)); }
		}

		private void ResetCoordinator()
		{
			coordinator?.ClearVisibleControls();
			coordinator = null;
			UpdateDisplayedItems();
		}

		#endregion

		#region ILayoutCoordinatorClient

		/// <summary>
		/// Strategy the coordinator uses: Auto means columns when a column width is set, else a single column.
		/// </summary>
		LayoutStrategy ILayoutCoordinatorClient.LayoutStrategy
		{
			get
			{
				switch (layoutStrategy)
				{
					case LayoutStrategy.Auto:
					case LayoutStrategy.ByColumn:
					case LayoutStrategy.UseAll:
						return MinimumColumnWidth.HasValue ? LayoutStrategy.MultiColumnSimple : LayoutStrategy.SingleColumn;
					default:
						return layoutStrategy;
				}
			}
		}

		public int VisibleDisplayWidth
		{
			get { return viewport.ClientSize.Width; }
		}

		public int VisibleDisplayHeight
		{
			get { return viewport.ClientSize.Height; }
		}

		public void AddControl(Control control)
		{
			if (control.Parent != viewport)
			{
				viewport.Controls.Add(control);
			}
		}

		public void RemoveControl(Control control)
		{
			viewport.Controls.Remove(control);
		}

		public Control GetChildAtPoint(Point point)
		{
			return viewport.GetChildAtPoint(point);
		}

		public ILayoutItem GetSectionHeader(string startText, string endText)
		{
			string text = string.IsNullOrEmpty(endText) || endText == startText ? startText : startText + " - " + endText;
			return new SectionHeaderItem(text, SectionHeadingHeight, SectionHeadingFontSize);
		}

		#endregion

		/// <summary>
		/// Heading shown above a section of items.
		/// </summary>
		private sealed class SectionHeaderItem : ScrollPanelItem
		{
			private readonly string text;
			private readonly float fontSize;

			public SectionHeaderItem(string text, int height, float fontSize)
				: base(0, height)
			{
				this.text = text ?? string.Empty;
				this.fontSize = fontSize;
			}

			public override string SortKey
			{
				get { return text; }
			}

			protected override Control CreateNewControl()
			{
				return new Label
				{
					Text = text,
					Font = FontHelper.Instance.CreateFont(FontStyle.Bold, fontSize),
					BackColor = ThemeSupport.ItemListHeaderBackground,
					ForeColor = ThemeSupport.ItemListHeaderText,
					TextAlign = ContentAlignment.MiddleLeft,
				};
			}
		}
	}
}
