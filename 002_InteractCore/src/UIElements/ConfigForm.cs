/*
 * Builds and runs a tabbed options dialog. A tab provider supplies named configuration panels,
 * each hosted in a scrolling view window on its own tab, and a map from tab item to panel lets tab
 * switches, the mouse wheel and closing reach the right panel. Panel events re-evaluate the Apply
 * button. Apply and OK first ask every panel whether it may proceed, then apply or save on all of
 * them, while Cancel or closing without OK cancels changes on all panels. When a window
 * configuration element is given, its window size and expanded sections are restored at
 * construction and written back and saved when the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App;
using DevComponents.DotNetBar;
using Fensatix.Interact.UI.Invoke;
using DevComponents.DotNetBar.Rendering;
using Fensatix.Interact.Data;
using DevComponents.DotNetBar.ScrollBar;

namespace Fensatix.Interact.UI
{
	public class ConfigForm : BrandedForm
	{
		/// <summary>
		/// Ensures tabs are added only once by PrepareTabsFrom; after it is set, later calls only
		/// reload defaults.
		/// </summary>
		private bool preparedPanels;
		/// <summary>
		/// Panels in the order their tabs were added; every loop that applies, saves, cancels or
		/// computes button state walks this list.
		/// </summary>
		private readonly List<IConfigurationPanel> configurationPanels = new List<IConfigurationPanel>();
		/// <summary>
		/// Every tab lookup (selected panel, tab change, mouse wheel, navigation) goes through this
		/// map, so each tab must be added through AddTab.
		/// </summary>
		private readonly Dictionary<SuperTabItem, IConfigurationPanel> panelTabItems = new Dictionary<SuperTabItem, IConfigurationPanel>();
		/// <summary>
		/// May be null, in which case window size and expanded sections are neither restored nor
		/// exported.
		/// </summary>
		private readonly OptionsWindowConfigurationElement configCache;
		/// <summary>
		/// Set true only on the OK path just before closing; OnShown and Cancel reset it, so any
		/// other close counts as a cancel.
		/// </summary>
		private bool closedWithOk;

		private IContainer components;
		private SuperTabControl superTabControl1;
		private PanelEx panelEx1;
		private PanelEx panelEx2;
		protected MetroUIButtonX btnOK;
		private MetroUIButtonX btnCancel;
		protected MetroUIButtonX btnApply;

		#region Constructor

		/// <summary>
		/// InitializeComponent must run first because the later steps use the buttons and tab
		/// control it creates, and configCache must be set before PrepareTabsFrom reads it to
		/// restore expanded sections.
		/// </summary>
		public ConfigForm(IConfigurationTabProvider tabProvider, OptionsWindowConfigurationElement windowConfig)
		{
			this.InitializeComponent();

			this.configCache = windowConfig;
			this.PrepareTextAndChrome();
			this.PrepareTabsFrom(tabProvider);
			this.PrepareSizeFor(windowConfig);
		}

		/// <summary>
		/// Background of every panel's view window, matching the selected tab colour in
		/// SetTabStyle.
		/// </summary>
		private static readonly Color TabPaneColor = ThemeSupport.OptionsTabPane;

		public sealed override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		/// <summary>
		/// With no element the form keeps the designer's 684 by 561 client size.
		/// </summary>
		private void PrepareSizeFor(OptionsWindowConfigurationElement configElement)
		{
			if (configElement == null)
				return;

			this.Size = configElement.WindowSize;
		}

		private void PrepareTextAndChrome()
		{
			this.btnApply.Text = UIStrings.Config_Apply;
			this.btnCancel.Text = UIStrings.Config_Cancel;
			this.btnOK.Text = UIStrings.Config_OK;
			this.Text = UIStrings.Config_Title;

			// Keep everything in the background on the wallpaper, so there are no unsightly edges
			this.BackColor = ThemeSupport.WindowBackground;
			this.superTabControl1.BackColor = ThemeSupport.WindowBackground;

			this.panelEx1.BackColor = ThemeSupport.ControlsPanel;
			this.panelEx2.BackColor = ThemeSupport.WindowBackground;
		}

		#endregion

		#region Base Class Overrides

		/// <summary>
		/// Virtual so derived forms can redefine when closing work is skipped; hidden forms also
		/// count as not open.
		/// </summary>
		protected virtual bool IsNotCurrentlyOpen { get { return this.IsDisposed || !this.Visible; } }

		/// <summary>
		/// The size is clamped before the form is shown. The panel on the tab that is already
		/// selected is told it is shown here, since no tab switch happens as the form appears.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			this.RestrictSizeToScreen();

			base.OnShown(e);
			this.closedWithOk = false;
			this.SelectedPanel.RaiseShown();
		}

		private void RestrictSizeToScreen()
		{
			// Example: a working area of 1920 by 1040 and a stored size of 800 by 1200 give 800 by
			// 1040.
			var screenSize = Screen.FromControl(this).WorkingArea.Size;
			this.Size = new Size(Math.Min(Size.Width, screenSize.Width), Math.Min(Size.Height, screenSize.Height));

			// centered on a window at the screen's edge, the form is moved back inside the screen
			var workingArea = Screen.FromControl(this).WorkingArea;
			// Each coordinate is clamped into the working area: with Left 1500 and width 800 on a
			// 1920-wide area, min(1500, 1120) is 1120, so the right edge lands on the screen edge.
			this.Location = new Point(Math.Max(workingArea.Left, Math.Min(Left, workingArea.Right - Width)), Math.Max(workingArea.Top, Math.Min(Top, workingArea.Bottom - Height)));
		}

		/// <summary>
		/// The dictionary indexer throws unless the selected tab is one added by AddTab.
		/// </summary>
		private IConfigurationPanel SelectedPanel
		{
			get
			{
				return this.panelTabItems[this.superTabControl1.SelectedTab];
			}
		}

		/// <summary>
		/// Every call loads defaults into all panels and disables Apply, which only panel events
		/// turn back on.
		/// </summary>
		private void PrepareTabsFrom(IConfigurationTabProvider tabProvider)
		{
			if (!this.preparedPanels)
			{
				this.AddTabsFrom(tabProvider);
				this.preparedPanels = true;
			}

			this.btnApply.Enabled = false;

			foreach (var panel in this.configurationPanels)
			{
				var panelCopy = panel;
				panelCopy.LoadDefaults();

				if (this.configCache != null)
				{
					panelCopy.RestoreExpandedSections(this.configCache.ExpandedSections);
				}
			}
		}

		/// <summary>
		/// The tab change handler is attached only after all tabs exist, so adding tabs raises no
		/// Shown or Hidden calls.
		/// </summary>
		private void AddTabsFrom(IConfigurationTabProvider tabProvider)
		{
			foreach (var tab in tabProvider.GetTabs())
			{
				this.AddTab(tab.Name, tab.Panel);
			}

			this.superTabControl1.SelectedTabChanged += OnSelectedTabChange;
		}

		/// <summary>
		/// OldValue is null on a first selection. The old panel is hidden before the new one is
		/// shown, so only one panel counts as visible at a time.
		/// </summary>
		private void OnSelectedTabChange(object sender, SuperTabStripSelectedTabChangedEventArgs args)
		{
			if (args.OldValue != null)
			{
				this.panelTabItems[(SuperTabItem)args.OldValue].RaiseHidden();
			}
			this.panelTabItems[(SuperTabItem)args.NewValue].RaiseShown();
		}

		/// <summary>
		/// Each call creates a new tab item, so map keys never collide. The tab panel and tab item
		/// are linked both ways before both are added to the control.
		/// </summary>
		private void AddTab(string tabName, IConfigurationPanel panel)
		{
			AddConfigPanel(panel);

			var tabPanel = CreateControlPanelFor(tabName, panel);
			var tabItem = CreateTab(tabName, tabPanel);

			tabPanel.TabItem = tabItem;
			this.superTabControl1.Tabs.Add(tabItem);
			this.superTabControl1.Controls.Add(tabPanel);

			this.panelTabItems.Add(tabItem, panel);

			// Apply button enabled is not propgated, act like it is ... although only to update the dialog's controls
			panel.ApplyEnabledChanged += OnPanelApplyEnabledChanged;
		}

		/// <summary>
		/// Re-evaluates the button states whenever a panel's Apply availability changes.
		/// </summary>
		private void OnPanelApplyEnabledChanged(object sender, EventArgs args)
		{
			EnableApplyForConfigBool();
			EnableOkForConfigBool();
		}

		private void AddConfigPanel(IConfigurationPanel panel)
		{
			this.configurationPanels.Add(panel);
			panel.DataChanged += OnPanelDataChanged;
		}

		/// <summary>
		/// For a tab named General the controls are named GeneralPanelUserControl and
		/// GeneralControlPanel.
		/// </summary>
		private static SuperTabControlPanel CreateControlPanelFor(string tabName, IConfigurationPanel panel)
		{
			var tabPanel = new SuperTabControlPanel();
			if (panel != null)
			{
				panel.Name = tabName + "PanelUserControl";
				CreateAndAddHostFor(panel, tabPanel);
			}
			tabPanel.Dock = DockStyle.Fill;
			tabPanel.Name = tabName + "ControlPanel";
			return tabPanel;
		}

		private static void CreateAndAddHostFor(IConfigurationPanel panel, SuperTabControlPanel tabPanel)
		{
			// Contain UI elements in a window so it can expand based on sizes and not resize the dialog constantly
			var viewWindow = new Panel { Name = panel.Name + "ViewWindow", BackColor = TabPaneColor };

			// The host of the scollbar matters. It must be positioned left of the view window
			// or empty space on the right will cause erratic scrolling bar hiding.
			// The scrollbar programmatically hides when no scrolling is needed, which is cool. The timing of that, not so
			var hScroll = new HScrollBarAdv { Visible = false };
			var vScroll = new DevComponents.DotNetBar.VScrollBarAdv { Visible = false, Width = 16, Name = panel.Name + "VScroll" };

			// Add the panel that honestly wants scrollbars into the panel that contains scrollbars
			var panelPanel = panel.Panel;
			// Anchoring only top and left keeps the content at its own size, so the scroll manager
			// can move it within the smaller view window.
			panelPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			viewWindow.Controls.Add(panelPanel);
			panel.ViewWindow = viewWindow;

			// Add everything to tab Panel
			tabPanel.Controls.Add(viewWindow);
			tabPanel.Controls.Add(hScroll);
			tabPanel.Controls.Add(vScroll);


			// For some reason the width gets set to an absurd small number... just ignore it.
			panelPanel.Width = viewWindow.Width;

			// Links the content panel, its view window and both scrollbars; the 16 matches the
			// vertical bar's width.
			var scrollManager = new ScrollingManager(new PanelSizePositionProxy(panelPanel),
													new PanelSizePositionProxy(viewWindow),
													new ScrollbarProxy(hScroll, vScroll, 16));

			// The sizer is started for the tab panel, its view window and the scroll manager.
			new ConfigScrollPanelSizer(tabPanel, viewWindow, scrollManager).Start();

			// The wheel scroller is stored on the panel so OnMouseWheel can fetch it for whichever
			// tab is selected.
			var mouseWheelScroller = new ConfigMouseWheelScroller(tabPanel, scrollManager);
			mouseWheelScroller.Start();
			panel.SetMouseWheelScroller(mouseWheelScroller);
		}

		/// <summary>
		/// Normal and selected fonts are the same bold 13.5, so selecting a tab does not change its
		/// text size.
		/// </summary>
		private static SuperTabItem CreateTab(string tabName, Control controlActuallyOnTab)
		{
			var tabItem = new SuperTabItem();

			var fontHelper = FontHelper.Instance;

			tabItem.AttachedControl = controlActuallyOnTab;
			tabItem.GlobalItem = false;
			tabItem.Name = tabName + "SuperTabItem";
			tabItem.TabFont = fontHelper.CreateFont(FontStyle.Bold, 13.5f);
			tabItem.SelectedTabFont = fontHelper.CreateFont(FontStyle.Bold, 13.5f);

			var tabStyle = SetTabStyle(tabItem);
			tabStyle.Text = tabName;
			return tabStyle;
		}

		/// <summary>
		/// Wheel input on the form is forwarded to the selected panel's scroller before base
		/// handling.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			var panel = this.panelTabItems[this.superTabControl1.SelectedTab];
			panel.GetMouseWheelScroller().MouseWheelScroll(panel.Panel, e);

			base.OnMouseWheel(e);
		}

		// don't set the global options
		private static SuperTabItem SetTabStyle(SuperTabItem sti)
		{
			// Selected and hover states use the tab pane colour so the active tab blends into its
			// pane; the normal state uses the window background.
			sti.TabColor = new SuperTabItemColorTable()
			{
				Default = new SuperTabColorStates()
				{
					MouseOver = new SuperTabItemStateColorTable() { Background = new SuperTabLinearGradientColorTable(ThemeSupport.OptionsTabPane), OuterBorder = ThemeSupport.OptionsTabBorder, InnerBorder = ThemeSupport.OptionsTabBorder, SelectionMarker = ThemeSupport.FensatixBlue, Text = ThemeSupport.ImportantText },
					Normal = new SuperTabItemStateColorTable() { Background = new SuperTabLinearGradientColorTable(ThemeSupport.WindowBackground), OuterBorder = ThemeSupport.OptionsTabBorder, InnerBorder = ThemeSupport.OptionsTabBorder, Text = ThemeSupport.ImportantText },
					Selected = new SuperTabItemStateColorTable() { Background = new SuperTabLinearGradientColorTable(ThemeSupport.OptionsTabPane), OuterBorder = ThemeSupport.OptionsTabBorder, InnerBorder = ThemeSupport.OptionsTabBorder, SelectionMarker = ThemeSupport.FensatixBlue, Text = ThemeSupport.ImportantText },
					SelectedMouseOver = new SuperTabItemStateColorTable() { Background = new SuperTabLinearGradientColorTable(ThemeSupport.OptionsTabPane), OuterBorder = ThemeSupport.OptionsTabBorder, InnerBorder = ThemeSupport.OptionsTabBorder, SelectionMarker = ThemeSupport.FensatixBlue, Text = ThemeSupport.ImportantText }
				}
			};

			return sti;
		}

		#endregion

		#region Button Management

		/// <summary>
		/// Apply is enabled if any panel reports changed data or asks for Apply. For example, one
		/// changed panel among five is enough.
		/// </summary>
		private void EnableApplyForConfigBool()
		{
			var enableApply = false;
			foreach (var configPanel in this.configurationPanels)
			{
				enableApply |= configPanel.IsDataChanged;
			}

			foreach (var configPanel in this.configurationPanels)
			{
				enableApply |= configPanel.ApplyEnabled;
			}

			EnableApplyButton(enableApply);
		}

		/// <summary>
		/// Virtual so derived forms can change how the Apply state is shown.
		/// </summary>
		protected virtual void EnableApplyButton(bool enabled)
		{
			InvokeExtensions.BeginInvokeIfRequired(this, () =>
			{
				this.btnApply.Enabled = enabled;
			});
		}

		private void EnableOkForConfigBool()
		{
			var enableOk = true;
			foreach (var configPanel in this.configurationPanels)
			{
				enableOk |= configPanel.OkEnabled;
			}

			this.btnOK.Enabled = enableOk;
		}

		private void OnPanelDataChanged(object sender, EventArgs args)
		{
			EnableApplyForConfigBool();
		}

		/// <summary>
		/// After OK hides the form, Visible is false, so this returns early and OK's own save and
		/// export stand. A Windows shutdown also skips all closing work.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (IsNotCurrentlyOpen || e.CloseReason == CloseReason.WindowsShutDown)
			{
				return;
			}

			// Discard changes for may times the dialog is opened, to avoid a flicker
			// However! If the user selects OK, the currently opened dialog might be a slightly different one then what is being closed
			// So only call Cancel changes if they clicked cancel or hit the x
			if (!this.closedWithOk)
			{
				CancelChangesOnAllConfigTabs();
			}

			// The visible panel is hidden, then every panel gets FormClosing, then window state is
			// exported.
			SelectedPanel.RaiseHidden();
			foreach (var configTab in this.configurationPanels)
			{
				configTab.FormClosing();
			}

			this.ExportFormConfigState();
		}

		/// <summary>
		/// Each panel writes into the same ExpandedSections object, which is stored back with the
		/// current size before saving.
		/// </summary>
		private void ExportFormConfigState()
		{
			if (this.configCache == null)
			{
				return;
			}

			var expandedSections = this.configCache.ExpandedSections;
			foreach (var config in this.configurationPanels)
			{
				config.SaveExpandedSections(expandedSections);
			}

			this.configCache.WindowSize = this.Size;
			this.configCache.ExpandedSections = expandedSections;


			// Update the cache
			this.configCache.SaveChanges();
		}

		/// <summary>
		/// One refusing panel blocks Apply for all of them. The button is disabled before panels
		/// apply, so it stays off unless a panel event re-enables it.
		/// </summary>
		protected void btnApply_Click(object sender, EventArgs e)
		{
			if (!AllConfigurationPanelsShouldApply())
			{
				return;
			}

			this.btnApply.Enabled = false;
			foreach (var config in this.configurationPanels)
			{
				config.ApplyChanges();
			}
		}

		/// <summary>
		/// With no panels this returns true; any single false makes it false.
		/// </summary>
		private bool AllConfigurationPanelsShouldApply()
		{
			var allShouldApply = true;
			foreach (var config in this.configurationPanels)
			{
				allShouldApply &= config.ShouldApplyChanges;
			}
			return allShouldApply;
		}

		/// <summary>
		/// Reverts all panels and exports state before closing, so the size and expanded sections
		/// persist even on Cancel.
		/// </summary>
		protected void btnCancel_Click(object sender, EventArgs e)
		{
			CancelChangesOnAllConfigTabs();
			ExportFormConfigState();
			this.closedWithOk = false;

			this.CloseForm();
		}

		/// <summary>
		/// Virtual so derived forms can close differently.
		/// </summary>
		protected virtual void CloseForm()
		{
			this.Close();
		}

		private void CancelChangesOnAllConfigTabs()
		{
			foreach (var configTab in this.configurationPanels)
			{
				configTab.CancelChanges();
			}
		}

		/// <summary>
		/// Hiding first makes the later Close hit the early return in OnFormClosing, so saved
		/// changes are not cancelled there.
		/// </summary>
		protected void btnOK_Click(object sender, EventArgs e)
		{
			if (!AllConfigurationPanelsShouldOk())
			{
				return;
			}

			this.Hide();
			foreach (var configTab in this.configurationPanels)
			{
				configTab.SaveChanges();
			}

			// Export the state now, just in case the upcoming dispose takes a bit of time
			ExportFormConfigState();
			this.closedWithOk = true;

			this.CloseForm();
		}

		/// <summary>
		/// Same rule as for Apply, but based on ShouldSaveChanges.
		/// </summary>
		private bool AllConfigurationPanelsShouldOk()
		{
			var allShouldApply = true;
			foreach (var config in this.configurationPanels)
			{
				allShouldApply &= config.ShouldSaveChanges;
			}
			return allShouldApply;
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Matches by substring of the panel's type full name; for example "Network" picks the
		/// first enumerated panel whose type name contains it. No match, or a blank name, leaves
		/// the selection unchanged.
		/// </summary>
		public void NavigateToTabFor(string tabName)
		{
			if (string.IsNullOrWhiteSpace(tabName))
			{
				return;
			}

			var tabToSwitchTo = this.panelTabItems.Keys.FirstOrDefault(sti => this.panelTabItems[sti].GetType().FullName.Contains(tabName));
			if (tabToSwitchTo == null)
			{
				return;
			}

			try
			{
				this.superTabControl1.SelectedTab = tabToSwitchTo;
			}
			// ReSharper disable once EmptyGeneralCatchClause
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Disposes the designer component container before base disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates the controls and fixes the layout: a 60-pixel branding band, a left-aligned tab
		/// strip filling 451 pixels, and a 50-pixel button bar, giving the 561 client height. The
		/// three 90-wide buttons sit at x 392, 488 and 584, leaving a 6-pixel gap between them.
		/// </summary>
		private void InitializeComponent()
		{
			var superTabColorTable1 = new SuperTabColorTable();
			var superTabLinearGradientColorTable1 = new SuperTabLinearGradientColorTable();
			var superTabControlBoxStateColorTable1 = new SuperTabControlBoxStateColorTable();
			var superTabControlBoxStateColorTable2 = new SuperTabControlBoxStateColorTable();
			this.superTabControl1 = new SuperTabControl();
			this.panelEx1 = new PanelEx();
			this.btnOK = new MetroUIButtonX();
			this.btnCancel = new MetroUIButtonX();
			this.btnApply = new MetroUIButtonX();
			this.panelEx2 = new PanelEx();
			this.brandingPanel.SuspendLayout();
			((ISupportInitialize)this.superTabControl1).BeginInit();
			this.panelEx1.SuspendLayout();
			this.SuspendLayout();
			// 
			// brandingPanel
			// 
			this.brandingPanel.Controls.Add(this.panelEx2);
			this.brandingPanel.Size = new Size(684, 60);
			// 
			// superTabControl1
			// 
			this.superTabControl1.BackColor = ThemeSupport.WindowBackground;
			this.superTabControl1.ControlBox.CloseBox.Name = "";
			this.superTabControl1.ControlBox.MenuBox.Name = "";
			this.superTabControl1.ControlBox.Name = "";
			this.superTabControl1.ControlBox.SubItems.AddRange(new BaseItem[] {
				this.superTabControl1.ControlBox.MenuBox,
				this.superTabControl1.ControlBox.CloseBox});
			this.superTabControl1.ControlBox.Visible = false;
			this.superTabControl1.Dock = DockStyle.Fill;
			this.superTabControl1.ForeColor = Color.Black;
			this.superTabControl1.Location = new Point(0, 60);
			this.superTabControl1.Name = Strings.ReadString(7287);
			this.superTabControl1.ReorderTabsEnabled = false;
			this.superTabControl1.SelectedTabIndex = 0;
			this.superTabControl1.Size = new Size(684, 451);
			this.superTabControl1.TabAlignment = eTabStripAlignment.Left;
			this.superTabControl1.TabFont = new Font(Strings.ReadString(7296), 9.75F);
			this.superTabControl1.TabHorizontalSpacing = 10;
			this.superTabControl1.TabIndex = 1;
			superTabLinearGradientColorTable1.Colors = new Color[] {
				ThemeSupport.WindowBackground};
			superTabColorTable1.Background = superTabLinearGradientColorTable1;
			superTabControlBoxStateColorTable1.Border = ThemeSupport.OptionsTabBorder;
			superTabColorTable1.ControlBoxMouseOver = superTabControlBoxStateColorTable1;
			superTabControlBoxStateColorTable2.Border = ThemeSupport.OptionsTabBorder;
			superTabColorTable1.ControlBoxPressed = superTabControlBoxStateColorTable2;
			superTabColorTable1.InnerBorder = ThemeSupport.OptionsTabBorder;
			superTabColorTable1.InsertMarker = ThemeSupport.OptionsTabBorder;
			superTabColorTable1.OuterBorder = ThemeSupport.OptionsTabBorder;
			superTabColorTable1.SelectionMarker = ThemeSupport.FensatixBlue;
			this.superTabControl1.TabStripColor = superTabColorTable1;
			this.superTabControl1.TabStyle = eSuperTabStyle.Office2010BackstageBlue;
			this.superTabControl1.TabVerticalSpacing = 10;
			// 
			// panelEx1
			// 
			this.panelEx1.Controls.Add(this.btnOK);
			this.panelEx1.Controls.Add(this.btnCancel);
			this.panelEx1.Controls.Add(this.btnApply);
			this.panelEx1.DisabledBackColor = Color.Empty;
			this.panelEx1.Dock = DockStyle.Bottom;
			this.panelEx1.Location = new Point(0, 511);
			this.panelEx1.Name = Strings.ReadString(6986);
			this.panelEx1.Size = new Size(684, 50);
			this.panelEx1.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.AccessibleRole = AccessibleRole.PushButton;
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.ColorTable = eButtonColor.OrangeWithBackground;
			this.btnOK.FocusCuesEnabled = false;
			this.btnOK.Font = new Font(Strings.ReadString(6921), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnOK.ImageFixedSize = new Size(16, 16);
			this.btnOK.Location = new Point(392, 10);
			this.btnOK.Name = Strings.ReadString(7313);
			this.btnOK.Shape = new RoundRectangleShapeDescriptor();
			this.btnOK.Size = new Size(90, 30);
			this.btnOK.Style = eDotNetBarStyle.StyleManagerControlled;
			this.btnOK.TabIndex = 0;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleRole = AccessibleRole.PushButton;
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.ColorTable = eButtonColor.OrangeWithBackground;
			this.btnCancel.FocusCuesEnabled = false;
			this.btnCancel.Font = new Font(Strings.ReadString(6921), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnCancel.ImageFixedSize = new Size(16, 16);
			this.btnCancel.Location = new Point(488, 10);
			this.btnCancel.Name = Strings.ReadString(7324);
			this.btnCancel.Shape = new RoundRectangleShapeDescriptor();
			this.btnCancel.Size = new Size(90, 30);
			this.btnCancel.Style = eDotNetBarStyle.StyleManagerControlled;
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// btnApply
			// 
			this.btnApply.AccessibleRole = AccessibleRole.PushButton;
			this.btnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnApply.ColorTable = eButtonColor.OrangeWithBackground;
			this.btnApply.FocusCuesEnabled = false;
			this.btnApply.Font = new Font(Strings.ReadString(6921), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnApply.ImageFixedSize = new Size(16, 16);
			this.btnApply.Location = new Point(584, 10);
			this.btnApply.Name = Strings.ReadString(7343);
			this.btnApply.Shape = new RoundRectangleShapeDescriptor();
			this.btnApply.Size = new Size(90, 30);
			this.btnApply.Style = eDotNetBarStyle.StyleManagerControlled;
			this.btnApply.TabIndex = 2;
			this.btnApply.Click += new EventHandler(this.btnApply_Click);
			// 
			// panelEx2
			// 
			this.panelEx2.DisabledBackColor = Color.Empty;
			this.panelEx2.Dock = DockStyle.Fill;
			this.panelEx2.Location = new Point(0, 0);
			this.panelEx2.Name = Strings.ReadString(7360);
			this.panelEx2.Size = new Size(684, 60);
			this.panelEx2.TabIndex = 0;
			this.panelEx2.TabStop = false;
			// 
			// ConfigForm
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = ThemeSupport.WindowBackground;
			this.ClientSize = new Size(684, 561);
			this.ControlBox = false;
			this.Controls.Add(this.superTabControl1);
			this.Controls.Add(this.panelEx1);
			this.MaximizeBox = false;
			this.Name = Strings.ReadString(7389);
			this.ShowIcon = false;
			this.Text = Strings.ReadString(7410);
			this.Controls.SetChildIndex(this.brandingPanel, 0);
			this.Controls.SetChildIndex(this.panelEx1, 0);
			this.Controls.SetChildIndex(this.superTabControl1, 0);
			this.brandingPanel.ResumeLayout(false);
			((ISupportInitialize)this.superTabControl1).EndInit();
			this.panelEx1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
