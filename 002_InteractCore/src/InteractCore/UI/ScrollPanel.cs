using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Utility;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
	public class ScrollPanel : PanelEx
	{
		/// <summary>
		/// Edge scrolling delays in milliseconds: the wait before the first step and between later
		/// steps.
		/// </summary>
		protected const int InitialEdgeScrollTime = 500;
		protected const int DeltaEdgeScrollTime = 200;
		/// <summary>
		/// Width given to the vertical bar panel and height given to the horizontal one when shown.
		/// </summary>
		protected const int ScrollBarWidth = 19;
		protected const int ScrollBarHeight = 20;

		protected PanelEx viewportPanel; // holds simulated layout panel.
		protected SimulatedFlowLayoutPanel content;

		protected PanelEx vertBarPanel;
		protected PanelEx horizBarPanel;
		
		protected DevComponents.DotNetBar.ScrollBar.HScrollBarAdv horizontalScrollBar;
		protected VScrollBarAdv verticalScrollBar;
		protected enum ScrollDirection { Up, Down, Left, Right,}
		
		protected ScrollingManager _scrollingManager;

		protected PanelSizePositionProxy viewport;

		private ScrollbarProxy scrollbarProxy;
		private int layoutSuspendCount;
		private ScrollbarPositionToken clientScrollbarPositionToken;
		private IDisposable scrollingTransaction;
		private bool mouseShieldOn;
		private Size ContentSizeHistory;
		
		protected ScrollPanel() : base()
		{
			// SetItUp must run first: the subscriptions and FillDirection below go through content
			// and the scrollbars it creates.
			ContentSizeHistory = new Size(267, 49);
			SetItUp();
			horizontalScrollBar.Scroll += OnScroll;
			verticalScrollBar.Scroll += OnScroll;
			FillDirection = FlowDirection.LeftToRight;
			ControlAutoFill = true;
			NearEdgeDistance = 100;
			CurrentAutoEdgeScrollPt = Point.Empty;
			AutoEdgeScrollActive = false;
			setupInitialColors();
			setupInteractions();
			ParentChanged += onContainerParentChange;
		}

		/// <summary>
		/// LayoutSuspended refers to when we suspend the layout of the top-level panel. The "smart"
		/// scrollbars respond in real-time as the layout of the container changes. In some cases
		/// (e.g. when we rebuild the user list after a call state change), this messes up the scrollbar
		/// state (position, range, etc.), and we could not restore it to where it was before layout
		/// suspension because the content can have an unrecognizable structure. Therefore we store
		/// the scrollbar state in ScrollbarPositionToken and wait until the layout suspend counter
		/// hits zero to restore it.
		/// </summary>
		protected bool LayoutSuspended {
			get { return layoutSuspendCount > 0; }
		}

		#region ColorSupport
		public new Color BackColor1
		{
			get { return Style.BackColor1.Color; }
			set {
				Style.BackColor1.Color = viewportPanel.Style.BackColor1.Color = vertBarPanel.Style.BackColor1.Color = value; 
			}
		}

		public new Color BackColor2
		{
			get { return Style.BackColor2.Color; }
			set {
				Style.BackColor2.Color = viewportPanel.Style.BackColor2.Color = vertBarPanel.Style.BackColor2.Color = value;
			}
		}
		#endregion

		public bool Initialized { get; set; }

		protected bool ControlAutoFill { get; set; }
		
		protected int MinNoneScrollWidth
		{
			// An unset minimum reads as 0.
			get { return content.MinimumWidth ?? 0; }
			set { content.MinimumWidth = value; }
		}

		protected int MinNoneScrollHeight
		{
			get { return content.MinimumHeight ?? 0; }
			set { content.MinimumHeight = value; }
		}

		/// <summary>
		/// The position of the overall control relative to its container. Use this if you're overlaying
		/// another control on top of a scrollpanel.
		/// </summary>
		public Point OffsetLocation {
			get {
				return Location;
			}
		}


		public bool MulticolumnSupport { get; set; }

		/// <summary>
		/// This event is raised whenever the content panel of the scroll panel changes its location. This usually
		/// happens when the scrollbars are moved, or when an element in the content collection changes visibility state.
		/// </summary>
		public event EventHandler ContentPositionChanged;
		
		public LayoutStrategy LayoutStrategy
		{
			get { return content.LayoutStrategy; }
			set { content.LayoutStrategy = value; }
		}

		public FlowDirection FillDirection
		{
			get { return content.FlowDirection; }
			set { content.FlowDirection = value; }
		}

		protected bool AutoHide { get; set; }
		protected int Entries { get { return content.NumItems; } }

		#region Edge Scrolling (Drag to top/bottom)

		protected Timer EdgeScrollTimer { get; set; }
		protected int NearEdgeDistance { get; set; }
		protected bool AutoEdgeScrollActive { get; set; }
		protected Point CurrentAutoEdgeScrollPt { get; set; }
		protected ScrollDirection EdgeScrollDirection { get; set; }
		protected int EdgeScrollDistance { get; set; }
		protected bool IncreaseScrollDistance { get; set; }

		#endregion

		#region Events
		
		/// <summary>
		/// ActiveMouseWheel is a custom event that fully processes mouse scroll events in ScrollPanelItems
		/// or ScrollPanel controls that enables the desired scroll functionality for all panels inside of other panels
		/// </summary>
		public event EventHandler ActiveMouseWheel;

		#endregion

		protected override void OnMouseEnter(EventArgs e)
		{
			InvokeMouseEnterEvent();
			base.OnMouseEnter(e);
		}

		public virtual void SetColorTheme()
		{
			BackColor1 = ThemeSupport.WindowBackground;
			BackColor2 = Color.Empty;
			Style.Border = eBorderType.None;
			viewportPanel.BorderStyle = BorderStyle.None;
			viewportPanel.BackColor = ThemeSupport.WindowBackground;
			updateScrollBarColors();
		}

		private void updateScrollBarColors()
		{
			// Only scrollbars that currently take space are repainted.
			if (vertBarPanel.Width > 0)
			{
				verticalScrollBar.Invalidate();
			}
			if (horizBarPanel.Height > 0)
			{
				horizontalScrollBar.Invalidate();
			}
		}
		#region event handlers

		private void OnScroll(object sender, ScrollEventArgs e)
		{
			if (ContentPositionChanged != null)
			{
				ContentPositionChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Walks up to the top-level ancestor. If it is a Bar, its mouse buttons are hooked to mark
		/// resize drags. Otherwise the handler waits for that ancestor to get a parent and tries
		/// again.
		/// </summary>
		private void onContainerParentChange(object sender, EventArgs e)
		{
			var container = getTopAncestor(sender as Control);
			var bar = container as Bar;
			if (bar != null)
			{
				bar.MouseDown += bar_MouseDown;
				bar.MouseUp += bar_MouseUp;
			}
			else
			{
				container.ParentChanged += onContainerParentChange;
			}
		}

		/// <summary>
		/// Ends the drag state and forces a reconcile so the final size is laid out without the
		/// Resizing flag.
		/// </summary>
		private void bar_MouseUp(object sender, MouseEventArgs e)
		{
			mouseShieldOn = false;
			content.Resizing = false;
			OnResize(EventArgs.Empty);
		}

		private void bar_MouseDown(object sender, MouseEventArgs e)
		{
			mouseShieldOn = true;
		}

		private void onItemMouseEnter(object sender, EventArgs e)
		{
			InvokeMouseEnterEvent();
		}

		/// <summary>
		/// Recurses until a control without a parent is found. The control passed in must not be
		/// null.
		/// </summary>
		private Control getTopAncestor(Control control)
		{
			if (control.Parent != null)
			{
				return getTopAncestor(control.Parent);
			}
			return control;
		}

		#endregion

		/// <summary>
		/// suspend the layout of this control and its children. Consider updating this to use ILayoutTransactionManager.
		/// </summary>
		public new void SuspendLayout()
		{
			// Only the outermost suspend opens the scrolling transaction. The position token is
			// taken again on every call, so nested suspends overwrite it.
			base.SuspendLayout();
			++layoutSuspendCount;
			if (layoutSuspendCount == 1) {
				scrollingTransaction = _scrollingManager.Transaction();
			}
			content.SuspendLayout();
			content.Updating = true;
			clientScrollbarPositionToken = getScrollbarPositionToken();
		}

		/// <summary>
		/// resume the layout on this control and its children. Consider updating this to use ILayoutTransactionManager.
		/// </summary>
		public new void ResumeLayout(bool performLayout)
		{
			// Content is put back at the stored vertical offset before layout resumes, so the
			// nested layout cannot move it.
			if (clientScrollbarPositionToken != null) {
				content.Top = -clientScrollbarPositionToken.Vertical;
			}
			content.Updating = false;
			content.ResumeLayout(performLayout);
			ReconcileViewportAndScrollbarSizes();
			--layoutSuspendCount;
			// The transaction is disposed only when the outermost resume brings the counter back
			// to zero.
			if (layoutSuspendCount == 0) {
				scrollingTransaction.Dispose();
			}
			// We do NOT perform any layout within ReconcileViewportAndScrollbarSizes. This resume call
			// could still be part of a nested series of suspend layout calls, so we must force the
			// scrollbar position to remain unchanged until we have finished layout. If we do not do so,
			// then nested layout calls can still change the scrollbar state in ways we cannot restore.
			// So let that final layout call (with the scrollbar state) kick off the reconcile routine
			// so that we can guarantee restoring scrollbar state at the proper time.
			base.ResumeLayout(performLayout);
			// The stored token is applied only once the counter is back to zero. While suspends
			// are still open, it is kept until a later resume.
			restoreScrollbarPositionIfPossible();
		}

		public void SetZoomLevelParameters(SimulatedFlowLayoutPanel.ZoomLevelParameters parameters)
		{
			content.SetZoomLevelParameters(parameters);
		}

		private void restoreScrollbarPositionIfPossible()
		{
			if (clientScrollbarPositionToken == null) {
				return;
			}
			restoreScrollbarPositionFromToken(clientScrollbarPositionToken);
			clientScrollbarPositionToken = null;
		}

		/// <summary>
		/// Clear any references from controls in this 'content' container to it.
		/// </summary>
		public virtual void Clear()
		{
			// Runs on the UI thread and unhooks the MouseEnter handler from every item before it
			// is removed.
			this.InvokeIfRequired(() => { content.Clear(e => { e.MouseEnter -= onItemMouseEnter; }); });
		}

		protected virtual void initializeAttributes()
		{
			return;
		}

		
		private void setupInitialColors()
		{
			BackColor1 = BackColor2 = Style.BackColor1.Color;
		}


		private void setupInteractions()
		{
			verticalScrollBar.MouseEnter += onItemMouseEnter;
			viewportPanel.MouseEnter += onItemMouseEnter;
		}

		//this function is used by subclasses only
		public void SetEdgeAutoScroll(Point pt)
		{
			if (vertDisplayScroll)
			{
				Point clientPt = PointToClient(pt);
				int topEdge = viewport.Location.Y + NearEdgeDistance;
				int bottomEdge = viewport.Location.Y + viewport.Height - NearEdgeDistance;

				if (clientPt.Y > bottomEdge)
				{
					// Scrolls down only while content extends below the viewport. With a 400 high
					// viewport, content at Y -200 and content height 800, the visible bottom is
					// 600, so 200 pixels remain.
					if (viewport.Height - content.Location.Y < content.Height)
					{
						if (AutoEdgeScrollActive)
						{
							// Point.Empty marks "no previous pointer position", so a pointer
							// exactly at the origin counts as none.
							if (CurrentAutoEdgeScrollPt != Point.Empty)
							{
								int distance = CurrentAutoEdgeScrollPt.Y - clientPt.Y;

								// Moving back towards the centre cancels edge scrolling, and
								// moving deeper into the zone requests a doubled step.
								if (distance > 0)
								{
									ResetEdgeScroll();
								}
								else if(distance < 0)
								{
									IncreaseScrollDistance = true;
								}
							}
						}
						else
						{
							StartEdgeScroll(ScrollDirection.Down);
						}
						CurrentAutoEdgeScrollPt = clientPt;
						return;
					}
				}
				if (clientPt.Y < topEdge)
				{
					// Scrolls up only while the content is not already at its top.
					if (content.Location.Y != 0)
					{
						if (AutoEdgeScrollActive)
						{
							if(CurrentAutoEdgeScrollPt != Point.Empty)
							{
								int distance = clientPt.Y - CurrentAutoEdgeScrollPt.Y;

								if (distance > 0)
								{
									ResetEdgeScroll();
								}
								else if (distance < 0)
								{
									IncreaseScrollDistance = true;
								}
							}	
						}
						else
						{
							StartEdgeScroll(ScrollDirection.Up);
						}
						CurrentAutoEdgeScrollPt = clientPt;
						return;
					}
				}
				
				ResetEdgeScroll();
			}
		}

		private void StartEdgeScroll(ScrollDirection scrollDirection)
		{
			AutoEdgeScrollActive = true;
			EdgeScrollDirection = scrollDirection;
			setupEdgeScrollTimer();
		}

		public void ResetEdgeScroll()
		{
			stopEdgeScrollTimer();
			AutoEdgeScrollActive = false;
			IncreaseScrollDistance = false;
			CurrentAutoEdgeScrollPt = Point.Empty;
		}

		private void setupEdgeScrollTimer()
		{
			if(EdgeScrollTimer == null)
			{
				EdgeScrollTimer = new Timer();
				EdgeScrollTimer.Tick += tickEdgeScroll;
			}
			EdgeScrollTimer.Interval = InitialEdgeScrollTime;
			EdgeScrollDistance = verticalScrollBar.SmallChange;
			EdgeScrollTimer.Start();
		}

		protected void stopEdgeScrollTimer()
		{
			if(EdgeScrollTimer != null)
			{
				EdgeScrollTimer.Stop();
			}
		}

		/// <summary>
		/// The first tick waits InitialEdgeScrollTime ms and later ticks use DeltaEdgeScrollTime
		/// ms. Each time the pointer moves further into the edge zone, the step doubles:
		/// SmallChange 10 becomes 20, then 40.
		/// </summary>
		private void tickEdgeScroll(object o, EventArgs e)
		{
			int scrollDistance = 0;
			if (IncreaseScrollDistance)
			{
				EdgeScrollDistance = 2*EdgeScrollDistance;
				IncreaseScrollDistance = false;
			}
			switch (EdgeScrollDirection)
			{
				case ScrollDirection.Up:
					{
						scrollDistance = EdgeScrollDistance;
						break;
					}
				case ScrollDirection.Down:
					{
						scrollDistance = -EdgeScrollDistance;
						break;
					}
				// Left and Right give a zero distance, which normally leaves the position
				// unchanged and so ends edge scrolling.
				default:
					break;
			}
			// Edge scrolling stops by itself once the content can move no further.
			if (!SetContentPosition(scrollDistance))
			{
				ResetEdgeScroll();
				return;
			}
			EdgeScrollTimer.Interval = DeltaEdgeScrollTime;
		}

		public void mouseWheelScroll(object sender, MouseEventArgs e)
		{
			if (sender == this && vertDisplayScroll)
			{
				if (e.Delta != 0)
				{
					// With a positive ScrollStep every wheel event moves exactly one step in the
					// wheel's direction. With 0 the raw delta is used, so a wheel-up delta of 120
					// moves 120 pixels towards Minimum.
					SetContentPosition(ScrollStep > 0 ? Math.Sign(e.Delta) * ScrollStep : e.Delta);
				}
			}
		}

		/// <summary>
		/// Moves the vertical position by verticalDistance, where a positive distance lowers the
		/// position towards Minimum (content moves down) and a negative one raises it. The lower
		/// bound is Maximum minus the viewport height: with Maximum 1000 and a 300 high viewport
		/// the position stops at 700. Returns true only when the position was actually changed.
		/// </summary>
		private bool SetContentPosition(int verticalDistance)
		{
			bool contentPositionChanged = false;
			int oldPositionY = scrollbarProxy.Position.Y;
			int newPositionY = oldPositionY - verticalDistance;

			if (verticalDistance > 0)
			{
				if (newPositionY < verticalScrollBar.Minimum)
				{
					newPositionY = verticalScrollBar.Minimum;
				}
			}
			else if (newPositionY > verticalScrollBar.Maximum - viewport.Height)
			{
				newPositionY = verticalScrollBar.Maximum - viewport.Height;
			}

			if (newPositionY != oldPositionY)
			{
				try
				{
					scrollbarProxy.Position = new Point(scrollbarProxy.Position.X, newPositionY);
					contentPositionChanged = true;
				}
				catch (Exception)
				{
					var exceptionData = string.Format("Could not set vertical scrollbar position to {0}. ContentResize", newPositionY);
					Trace.Instance.TraceVerbose(exceptionData);
					if (newPositionY > verticalScrollBar.Maximum)
					{
						scrollbarProxy.Position = new Point(scrollbarProxy.Position.X, verticalScrollBar.Maximum);
					}
				}
			}
			return contentPositionChanged;
		}

		private void InvokeMouseEnterEvent()
		{
			if (ActiveMouseWheel != null)
			{
				ActiveMouseWheel(this, EventArgs.Empty);
			}
		}


		private void SetItUp()
		{
			viewportPanel = new PanelEx();

			content = new SimulatedFlowLayoutPanel(viewportPanel);

			content.MinimumSectionItems = 2;
			content.MaximumSectionItems = 200;
			content.SectionHeadingFontSize = 9;
			content.SectionHeadingHeight = 21;
			content.SizeChanged += ContentOnSizeChanged;

			horizontalScrollBar = new DevComponents.DotNetBar.ScrollBar.HScrollBarAdv();
			vertBarPanel = new PanelEx();
			horizBarPanel = new PanelEx();

			verticalScrollBar = new VScrollBarAdv();

			viewport = new PanelSizePositionProxy(viewportPanel);
			viewport.SizeChanged += ViewportOnSizeChanged;

			base.SuspendLayout();
			// 
			// viewportPanel
			// 
			viewportPanel.Location = new Point(0, 0);
			viewportPanel.Name = ("viewportPanel");
			viewportPanel.Size = new Size(76, 94);
			viewportPanel.Style.Alignment = StringAlignment.Center;
			viewportPanel.Style.Border = eBorderType.SingleLine;
			viewportPanel.Style.BorderColor.Color = ThemeSupport.BaseShade4;
			viewportPanel.Dock = DockStyle.Fill;
			viewportPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			viewportPanel.Style.GradientAngle = 90;
			// 
			// horizBarPanel
			// 
			horizBarPanel.CanvasColor = SystemColors.Control;
			horizBarPanel.ColorSchemeStyle = eDotNetBarStyle.Office2007;
			horizBarPanel.Controls.Add(horizontalScrollBar);
			horizBarPanel.Dock = DockStyle.Bottom;
			horizBarPanel.Name = "horizBarPanel";
			// The horizontal bar starts hidden at zero height and is sized by
			// ReconcileViewportAndScrollbarSizes.
			horizBarPanel.Height = 0;
			horizBarPanel.Style.BackColor1.Color = Color.Transparent;
			horizBarPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			horizBarPanel.Style.GradientAngle = 90;
			// 
			// horizontalScrollBar
			// 
			horizontalScrollBar.Anchor = (AnchorStyles.Top | AnchorStyles.Right) | AnchorStyles.Left;
			horizontalScrollBar.Location = new Point(0, 0);
			horizontalScrollBar.Height = 20;
			horizontalScrollBar.Name = "horizontalScrollBar";
			horizontalScrollBar.Visible = false;
			// 
			// vertBarPanel
			// 
			vertBarPanel.CanvasColor = SystemColors.Control;
			vertBarPanel.ColorSchemeStyle = eDotNetBarStyle.Office2007;
			vertBarPanel.Controls.Add(verticalScrollBar);
			vertBarPanel.Dock = DockStyle.Right;
			vertBarPanel.Name = "vertBarPanel";
			vertBarPanel.Width = ScrollBarWidth;
			vertBarPanel.Style.BackColor1.Color = Color.Transparent;
			vertBarPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			vertBarPanel.Style.GradientAngle = 90;
			// 
			// verticalScrollBar
			// 
			verticalScrollBar.Anchor = (AnchorStyles.Top | AnchorStyles.Right) | AnchorStyles.Left;
			verticalScrollBar.Name = ("verticalScrollBar");
			verticalScrollBar.Location = new System.Drawing.Point(0, 0);
			verticalScrollBar.Width = 20;
			// 
			// ScrollPanel
			// 
			Controls.Add(viewportPanel);
			Controls.Add(horizBarPanel);
			Controls.Add(vertBarPanel);
			Name = "ScrollPanel";
			BorderStyle = BorderStyle.FixedSingle;
			Size = new Size(150, 150);
			Style.Alignment = StringAlignment.Center;
			Style.BackColor1.Color = ThemeSupport.WindowBackground;
			Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			TabIndex = 0;

			// The proxy and manager are created last. Until they exist,
			// ReconcileViewportAndScrollbarSizes returns early.
			scrollbarProxy = new ScrollbarProxy(horizontalScrollBar, verticalScrollBar, 0);
			_scrollingManager = new ScrollingManager(content, viewport, scrollbarProxy);
			_scrollingManager.ScrollbarVisiblilityChanged += OnScrollbarVisibilityChanged;

			base.ResumeLayout(false);
		}

		protected virtual void ContentOnSizeChanged(object sender, EventArgs eventArgs)
		{
			var contentSize = content.Size;
			// The viewport is repainted only when content shrinks in either dimension, so the area
			// it no longer covers is redrawn. The first comparison uses the seed size set in the
			// constructor.
			if (contentSize.Width < ContentSizeHistory.Width || contentSize.Height < ContentSizeHistory.Height)
			{
				viewportPanel.Refresh();
			}
			ContentSizeHistory = new Size(contentSize.Width, contentSize.Height);
		}

		protected virtual void ViewportOnSizeChanged(object sender, EventArgs eventArgs)
		{
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// While a mouse button is held on the hosting Bar, content is told it is being
			// resized.
			if (mouseShieldOn)
			{
				content.Resizing = true;
			}
			ReconcileViewportAndScrollbarSizes();
		}

		private void OnScrollbarVisibilityChanged(object sender, EventArgs eventArgs)
		{
			// We want to apply scrolling update changes immediately instead of waiting for layout to complete
			// (it will finish quicker this way). Because these scrollbar visibility changes can never change
			// the size of this container, we know they are safe to apply at their current moment.
			ReconcileViewportAndScrollbarSizes();
		}

		protected virtual void ReconcileViewportAndScrollbarSizes()
		{
			// SetItUp adds child controls before the scrolling manager exists, and resizes during
			// that time must be ignored.
			if (_scrollingManager == null) {
				return; // Called from SetItUp before scrollbars were initialized
			}
			// We do not wait for these reconciliations to occur at the end of a suspendlayout/resumelayout call
			// because these calculations are quick and do not impact reentrancy. At each point that this function
			// is called, we need the change to occur immediately to ensure a sane and quick transition to a state
			// in which the resume/suspend layout behavior can properly apply its reduced layout requests.
			if (LayoutSuspended) {
				return;
			}
			base.SuspendLayout();
			content.SuspendLayout();
			// Visibility is decided against a size that already excludes both bars, so a bar
			// appears whenever content would not fit with both bars present. A 150x150 panel is
			// tested at 131x130.
			var innerSize = Size.Subtract(Size, new Size(ScrollBarWidth, ScrollBarHeight));
			vertBarPanel.Width = _scrollingManager.WouldVerticalScrollbarBeVisible(innerSize) ? ScrollBarWidth : 0;
			horizBarPanel.Height = _scrollingManager.WouldHorizontalScrollbarBeVisible(innerSize) ? ScrollBarHeight : 0;
			// Math.Max keeps the viewport at zero instead of negative when the panel is smaller
			// than the bars. A 150 wide panel with the vertical bar gets a 129 wide viewport.
			var viewportWidth = Math.Max(0, Width - vertBarPanel.Width - 2);
			var viewportHeight = Math.Max(0, Height - horizBarPanel.Height - 2);
			viewport.Size = new Size(viewportWidth, viewportHeight);
			if (vertBarPanel.Width > 0)
			{
				verticalScrollBar.Height = viewport.Height;
				vertBarPanel.Location = new Point(viewport.Width, 0);
				vertBarPanel.Height = Height;
			}
			if (horizBarPanel.Height > 0)
			{
				horizontalScrollBar.Width = viewport.Width;
				horizBarPanel.Location = new Point(0, viewport.Height);
				horizBarPanel.Width = viewport.Width;
			}
			content.UpdateDisplayedItems();
			content.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		public ScrollPanelItem GetItemAt(Point pt)
		{
			var clientPt = content.PointToClient(pt);
			return content.GetItemAtPt(clientPt);
		}

		public Control GetControlAt(Point pt)
		{
			var clientPt = content.PointToClient(pt);
			return content.GetControlAtPt(clientPt);
		}

		/// <summary>
		/// The deltas are subtracted, so positive values move content up and left. AdjustOrigin(0,
		/// 30) on content at (0, -50) gives (0, -80).
		/// </summary>
		public void AdjustOrigin(int deltaX, int deltaY)
		{
			var position = content.Location;
			position.Offset(-deltaX, -deltaY);
			SetOrigin(position.X, position.Y);
		}

		public void SetOrigin(int x, int y)
		{
			this.InvokeIfRequired(() => {
			var position = new Point(x, y);
			content.Location = position;});
		}
		#region Scrollbar Position Suspend/Resume Helpers
		/// <summary>
		/// Can be used to store the position of the scrollbars. This is especially useful in
		/// combination with the *LayoutProtectionToken functions, since those functions will
		/// prevent layout from interfering with our manual scrollbar position modifications. (In
		/// fact, this is exactly how we use these two functions combined).
		/// </summary>
		public class ScrollbarPositionToken
		{
			/// <summary>
			/// Tokens are immutable, so one shared default instance is enough.
			/// </summary>
			public static readonly ScrollbarPositionToken Default = new ScrollbarPositionToken(0,0);

			private int vertical;
			private int horizontal;

			public ScrollbarPositionToken(int horizontal, int vertical) {
				Horizontal = horizontal;
				Vertical = vertical;
			}
			public int Vertical
			{
				get { return vertical; }
				private set { vertical = value; }
			}
			public int Horizontal
			{
				get { return horizontal; }
				private set { horizontal = value; }
			}
		}
			
		protected ScrollbarPositionToken getScrollbarPositionToken() {
			return new ScrollbarPositionToken(scrollbarProxy.Position.X, scrollbarProxy.Position.Y);
		}

		/// <summary>
		/// The token's values are capped at each scrollbar's Maximum. A stored vertical value of
		/// 900 with Maximum 600 restores to 600.
		/// </summary>
		protected void restoreScrollbarPositionFromToken(ScrollbarPositionToken token) {
			if (layoutSuspendCount == 0) {
				var bounded = Math.Min(token.Horizontal, horizontalScrollBar.Maximum);
				var taller = Math.Min(token.Vertical, verticalScrollBar.Maximum);
				scrollbarProxy.Position = new Point(bounded, taller);
			} else {
				clientScrollbarPositionToken = token;
			}
		}

		protected bool vertDisplayScroll
		{
			get { return scrollbarProxy.VerticalVisible; }
		}

		#endregion

		#region Members needed for the ScrollPanelItem interface

		public int Count { get { return content.NumItems; } }

		public void Add(ScrollPanelItem item)
		{
			try
			{
				content.Add(item);
				item.MouseEnter += onItemMouseEnter;
			}
			catch (Exception)
			{
			}
		}

		public virtual void Remove(ScrollPanelItem item)
		{
			item.MouseEnter -= onItemMouseEnter;
			content.Remove(item);
		}
		#endregion

		#region Single content (one item the panel scrolls)

		// Distance the content moves per mouse wheel notch; 0 moves it by the wheel delta.
		public int ScrollStep { get; set; }

		/// <summary>
		/// True when either scrollbar currently takes space in the layout.
		/// </summary>
		protected bool IsScrollable => vertBarPanel.Width > 0 || horizBarPanel.Height > 0;

		/// <summary>
		/// Replaces all items with the single given item.
		/// </summary>
		public void SetContent(ScrollPanelItem item)
		{
			Clear();
			Add(item);
		}

		public void InvokeAction(Action action)
		{
			this.InvokeIfRequired(action);
		}

		// Fits the viewport and scrollbars to the current size of the content.
		public void UpdatePanelScroll()
		{
			ReconcileViewportAndScrollbarSizes();
		}
		#endregion
	}

}
