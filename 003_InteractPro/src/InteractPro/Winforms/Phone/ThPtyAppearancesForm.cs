/*
 * A modal dialog that shows a phone configuration's appearances, grouped by type into sections,
 * and lets the user edit a set of excluded appearance strings. The constructor builds one section
 * per non-empty appearance type inside a content panel. OnLoad, once only, moves that panel into a
 * scrolling host and wires up the Select All and Select None labels. GetExclusions loads the
 * existing set into every section, shows the dialog, and on OK builds a new set by passing one
 * hash set through the sections in order. A shared flag, set by the first press or release on
 * either label and never cleared, decides whether mouse moves restyle the labels.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Phone;
using Appearance = Fensatix.Interact.Phone.Appearance;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.ScrollBar;

namespace Fensatix.Interact.UI
{
  /// <summary>
  /// Allows the user to select from the available appearances and use this to form rule includes excludes
  /// </summary>
  public class ThPtyAppearancesForm : BrandedForm
  {
    private readonly PfkAndAppearanceConfiguration m_phoneConfig;
    /// <summary>
    /// Guards the OnLoad setup so that a repeated load does not wrap the content panel again or
    /// subscribe the label handlers a second time.
    /// </summary>
    private bool m_loaded;
    private PanelEx m_content;
    /// <summary>
    /// Holds only the sections for non-empty appearance types, in the order they were added; every
    /// bulk select, exclusion load and exclusion read loops over this list.
    /// </summary>
    private readonly List<ThPtyAppearancesSection> m_sections = new List<ThPtyAppearancesSection>();
    /// <summary>
    /// Becomes true on the first mouse press or release on either label and stays true; until then
    /// Control_MouseMove does nothing.
    /// </summary>
    private bool m_mouseOver = false;
    private IContainer components;
    private readonly Font m_normalFont;
    /// <summary>
    /// Same family and size as the normal font but underlined, for hover and pressed states.
    /// </summary>
    private readonly Font m_mouseOverFont;
    private PanelEx m_panel_Container;
    private System.Windows.Forms.Label label_Title;
    private MetroUIButtonX button_Ok;
    private MetroUIButtonX button_Cancel;
    private System.Windows.Forms.Label link_SelectAll;
    private System.Windows.Forms.Label link_SelectNone;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

    /// <summary>
    /// Constructs the form
    /// </summary>
    /// <param name="phoneConfig">The <see cref="PfkAndAppearanceConfiguration"/> configuration</param>
    /// <param name="ruleName">The rule name, for display purposes</param>
    public ThPtyAppearancesForm(PfkAndAppearanceConfiguration phoneConfig, string ruleName)
    {
      // Must run first, because ApplyConditionalText writes to the labels and buttons this
      // creates.
      InitializeComponent();

      m_normalFont = FontHelper.Instance.GetFensatixFont(FontStyle.Regular, 8F);
      m_mouseOverFont = new Font(m_normalFont.FontFamily, 8F, FontStyle.Underline);

      // Must be assigned before BrandConfiguration, which reads the appearances from it.
      m_phoneConfig = phoneConfig;

      ApplyConditionalText(ruleName);
      BrandConfiguration();

      // The branding panel is shown only when the theme supplies a logo image.
      brandingPanel.Visible = ThemeSupport.HasLogoImage;
    }

    private void ApplyConditionalText(string ruleName)
    {
      label_Title.Font = FontHelper.Instance.GetFensatixFont(FontStyle.Bold, 12);
      // The rule name fills the placeholder in the title format string.
      label_Title.Text = string.Format(MenuManager_Strings.InclusionExclusionTitle, ruleName);

      link_SelectAll.Font = m_normalFont;
      link_SelectAll.Text = UserInterface_Strings.Label_SelectAll;

      link_SelectNone.Font = m_normalFont;
      link_SelectNone.Text = UserInterface_Strings.Label_SelectNone;

      label_Title.ForeColor = BannerStripControl_Strings.ForeColor;
      link_SelectNone.ForeColor = ThemeSupport.FensatixBlue;
      link_SelectAll.ForeColor = ThemeSupport.FensatixBlue;

      BackColor = ThemeSupport.MessageForm_BackColor;

      Text = ApplicationInformationPair_Strings.Title;
      button_Cancel.Text = UserInterface_Strings.Label_Cancel;
      button_Ok.Text = UserInterface_Strings.Label_Ok;
    }

    protected override void OnLoad(System.EventArgs e)
    {
      base.OnLoad(e);
      
      if (m_loaded)
      {
        return;
      }

      m_loaded = true;
      // m_content was filled during construction; here it is placed inside a viewport within the
      // designer-sized m_panel_Container, whose size is known by load time.
      SetUpScrollablePanel(m_content, m_panel_Container);
      SetUpMouseoverActions();  
    }

    private void BrandConfiguration()
    {
      m_content = new PanelEx();

      // Each section docks Top and is brought to the front, and the front-most docked control is
      // laid out last, so sections appear top to bottom in this call order: call queues first,
      // outside lines last.
      AddSection(m_phoneConfig.GetAppearances(AppearanceType.CallQueues), ACM_Form_Strings.Label_CallQueues);
      AddSection(m_phoneConfig.GetAppearances(AppearanceType.Extensions), ACM_Form_Strings.Label_Extensions);
      AddSection(m_phoneConfig.GetAppearances(AppearanceType.Lights), ThPtyMigWizard_Strings.Label_Lights);
      AddSection(m_phoneConfig.GetAppearances(AppearanceType.ParkSlots), ThPtyMigWizard_Strings.Label_ParkSlots);
      AddSection(m_phoneConfig.GetAppearances(AppearanceType.RingGroups), ThPtyMigWizard_Strings.Label_RingGroups);
      AddSection(m_phoneConfig.GetAppearances(AppearanceType.OutsideLines), ThPtyMigWizard_Strings.Label_OutsideLines);

      // A fill-docked filler added after the sections takes the space below them, so its Top
      // equals the sections' combined height; its LocationChanged handler uses that to size
      // m_content.
      var scrolled = new PanelEx{ Dock = DockStyle.Fill};
      scrolled.LocationChanged += arg_DispositionSection_LocationChanged;

      m_content.Controls.Add(scrolled);
      scrolled.BringToFront();
    }

    private static void SetUpScrollablePanel(Control content, Control container)
    {
      // Acts as the viewport: it keeps the container's size while the content inside it can be
      // taller.
      var zippyPanel = new PanelEx
                           {
                             Name = content.Name + "ZippyPanel"
                           };

      var hScrollBar = new HScrollBarAdv
                         {
                           Visible = false,
                         };

      var vScrollBar = new DevComponents.DotNetBar.VScrollBarAdv
                         {
                           Visible = false,
                           Width = 15,
                           Name = content.Name + "VScrollBar"
                         };

      // Anchoring only top-left stops the viewport from stretching the content, whose height is
      // set by the filler handler instead.
      content.Anchor = AnchorStyles.Top | AnchorStyles.Left;

      zippyPanel.Controls.Add(content);

      container.Controls.Add(zippyPanel);
      container.Controls.Add(hScrollBar);
      container.Controls.Add(vScrollBar);

      // Set sizes to match the screen
      zippyPanel.Height = container.Height;
      zippyPanel.Width = container.Width;

      // Set appropriate widths
      content.Width = zippyPanel.Width;

      // Setup the scrolling behaviors
      var scrollingManager = new ScrollingManager(new PanelSizePositionProxy(content), new PanelSizePositionProxy(zippyPanel), new ScrollbarProxy(hScrollBar, vScrollBar, vScrollBar.Width));

      // Scrollbars are recomputed on every container layout and also once right away, so they are
      // correct before any layout pass occurs.
      container.Layout += delegate { scrollingManager.UpdateScrollBars(); };
      scrollingManager.UpdateScrollBars();
    }

    private void arg_DispositionSection_LocationChanged(object sender, System.EventArgs e)
    {
      // For example, three 100-pixel sections put the filler at Top 300, so the content panel
      // becomes 300 pixels tall and scrolls only when that exceeds the viewport.
      m_content.Height = ((Control) sender).Top;
    }

    private void AddSection(List<Appearance> appearances, string title)
    {
      // An empty type gets no section and no entry in m_sections, so it plays no part in the
      // select or exclusion methods.
      if (!appearances.Any())
      {
        return;
      }

      var section = new ThPtyAppearancesSection(appearances){Text = title};
      section.Dock = DockStyle.Top;
      section.BackColor = ThemeSupport.MessageForm_BackColor;

      m_content.Controls.Add(section);
      section.BringToFront();
      // Tooltips are turned on for each section as it is added.
      section.ShowTooltip(true);
      m_sections.Add(section);
    }

    private void SetExclusions(HashSet<string> appearanceExclusions)
    {
      foreach (var section in m_sections)
      {
        // Every section receives the same set instance.
        section.SetExclusions(appearanceExclusions);
      }
    }

    /// <summary>
    /// Show the dialog and allow the user to alter the exclusions in the Rule, which are the appearances selected
    /// </summary>
    /// <param name="form">The form</param>
    /// <param name="appearanceExclusions">The existing exclusions</param>
    /// <returns>The new exclusions</returns>
    public HashSet<string> GetExclusions(Form form, HashSet<string> appearanceExclusions)
    {
      SetExclusions(appearanceExclusions);

      // The OK button's DialogResult closes the dialog with OK; on any other result the caller's
      // own set instance is returned unchanged.
      if (ShowDialog(form) == DialogResult.OK)
      {
        return GetExclusions();
      }

      return appearanceExclusions;
    }

    private HashSet<string> GetExclusions()
    {
      // Starts from an empty set and passes it to the first section; whatever each section returns
      // becomes the input for the next, and the last return value is the result.
      return m_sections.Aggregate(
        new HashSet<string>(),
        (hashSet, section) => section.GetExclusions(hashSet));
    }

    private void SetUpMouseoverActions()
    {
      link_SelectNone.MouseEnter += Control_MouseEnter;
      link_SelectNone.MouseLeave += Control_MouseLeave;
      link_SelectNone.MouseMove += Control_MouseMove;
      link_SelectNone.MouseDown += Control_MouseDown;
      link_SelectNone.MouseUp += SelectNone_MouseUp;

      link_SelectAll.MouseEnter += Control_MouseEnter;
      link_SelectAll.MouseLeave += Control_MouseLeave;
      link_SelectAll.MouseMove += Control_MouseMove;
      link_SelectAll.MouseDown += Control_MouseDown;
      link_SelectAll.MouseUp += SelectAll_MouseUp;
    }

    // In the case that the Mouse moves from a BUTTON 1 state to a NOT BUTTON 1
    // state, we should change behavior.
    private void Control_MouseMove(object sender, MouseEventArgs e)
    {
      // Before the first press this handler does nothing, leaving hover styling to MouseEnter and
      // MouseLeave.
      if(!m_mouseOver)
      {
        return;
      }
      
      var control = (Control)sender;
      // While a button is held, the label keeps the mouse capture, so moves outside it still
      // arrive here; the pressed style shows only while the cursor is back over the label.
      if (IsMouseOverControl(control))
      {
        control.Font = m_mouseOverFont;
        control.ForeColor = ThemeSupport.SelectedPressedBlue;
        return;
      }
      
      control.Font = m_normalFont;
      control.ForeColor = ThemeSupport.FensatixBlue;
    }

    private void SelectNone_MouseUp(object sender, MouseEventArgs e)
    {
      m_mouseOver = true;

      var control = (Control)sender;
      control.ForeColor = ThemeSupport.FensatixBlue;

      // The action runs only if the button is released over the label, so dragging off the label
      // before release cancels the click.
      if (IsMouseOverControl(control))
      {
        DeselectAllAppearances();
      }
    }

    private void DeselectAllAppearances()
    {
      foreach (var section in m_sections)
      {
        section.DeselectAllAppearances();
      }
    }

    private void SelectAll_MouseUp(object sender, MouseEventArgs e)
    {
      m_mouseOver = true;

      var control = (Control)sender;
      control.ForeColor = ThemeSupport.SelectedMouseOverBlue;

      if (IsMouseOverControl(control))
      {
        SelectAllAppearances();
      }
    }

    private void SelectAllAppearances()
    {
      foreach (var section in m_sections)
      {
        section.SelectAllAppearances();
      }
    }

    private bool IsMouseOverControl(Control control)
    {
      var clientRectangle = control.ClientRectangle;
      // Cursor.Position is in screen coordinates, so it is converted to the label's client
      // coordinates before the bounds test.
      return clientRectangle.Contains(control.PointToClient(Cursor.Position));
    }

    private void Control_MouseDown(object sender, MouseEventArgs e)
    {
      ((Control)sender).ForeColor = ThemeSupport.SelectedPressedBlue;
      // Turning this on enables the restyling in Control_MouseMove for the rest of the dialog's
      // life.
      m_mouseOver = true;
    }

    private void Control_MouseLeave(object sender, System.EventArgs e)
    {
      var control = (Control)sender;
      // Restores the resting style that ApplyConditionalText set.
      control.Font = m_normalFont;
      control.ForeColor = ThemeSupport.FensatixBlue;
    }

    private void Control_MouseEnter(object sender, System.EventArgs e)
    {
      var control = (Control)sender;
      // The hover style is the underlined font with the mouse-over colour, which differs from the
      // pressed colour used in MouseDown and MouseMove.
      control.Font = m_mouseOverFont;
      control.ForeColor = ThemeSupport.SelectedMouseOverBlue;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only the components container is disposed here; the base class disposes everything else.
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_panel_Container = new PanelEx();
      this.label_Title = new System.Windows.Forms.Label();
      this.button_Ok = new MetroUIButtonX();
      this.button_Cancel = new MetroUIButtonX();
      this.link_SelectAll = new System.Windows.Forms.Label();
      this.link_SelectNone = new System.Windows.Forms.Label();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // brandingPanel
      // 
      this.brandingPanel.Size = new System.Drawing.Size(747, 83);
      // 
      // m_panel_Container
      // 
      this.m_panel_Container.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
      this.m_panel_Container.DisabledBackColor = System.Drawing.Color.Empty;
      this.m_panel_Container.Location = new System.Drawing.Point(0, 98);
      this.m_panel_Container.Name = "m_panel_Container";
      this.m_panel_Container.Size = new System.Drawing.Size(735, 517);
      this.m_panel_Container.TabIndex = 110;
      // 
      // label_Title
      // 
      this.label_Title.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
      this.label_Title.ForeColor = System.Drawing.Color.Silver;
      this.label_Title.Location = new System.Drawing.Point(2, 62);
      this.label_Title.Name = "label_Title";
      this.label_Title.Size = new System.Drawing.Size(720, 33);
      this.label_Title.TabIndex = 111;
      this.label_Title.Text = "This rule applies when call originate from or are received by the following extens" +
    "ions or are assigned to the listed call queues. Note: All appearances are select" +
    "ed by default.";
      // 
      // button_Ok
      // 
      this.button_Ok.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_Ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.button_Ok.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.button_Ok.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.button_Ok.FocusCuesEnabled = false;
      this.button_Ok.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.button_Ok.ImageFixedSize = new System.Drawing.Size(16, 16);
      this.button_Ok.Location = new System.Drawing.Point(282, 640);
      this.button_Ok.Name = "button_Ok";
      this.button_Ok.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
      this.button_Ok.Size = new System.Drawing.Size(86, 29);
      this.button_Ok.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.button_Ok.TabIndex = 118;
      this.button_Ok.Text = "Ok";
      // 
      // button_Cancel
      // 
      this.button_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.button_Cancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.button_Cancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button_Cancel.FocusCuesEnabled = false;
      this.button_Cancel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.button_Cancel.ImageFixedSize = new System.Drawing.Size(16, 16);
      this.button_Cancel.Location = new System.Drawing.Point(374, 640);
      this.button_Cancel.Name = "button_Cancel";
      this.button_Cancel.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
      this.button_Cancel.Size = new System.Drawing.Size(86, 29);
      this.button_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.button_Cancel.TabIndex = 119;
      this.button_Cancel.Text = "Cancel";
      // 
      // link_SelectAll
      // 
      this.link_SelectAll.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.link_SelectAll.AutoSize = true;
      this.link_SelectAll.Cursor = System.Windows.Forms.Cursors.Hand;
      this.link_SelectAll.ForeColor = System.Drawing.Color.Silver;
      this.link_SelectAll.Location = new System.Drawing.Point(4, 4);
      this.link_SelectAll.Name = "link_SelectAll";
      this.link_SelectAll.Size = new System.Drawing.Size(55, 13);
      this.link_SelectAll.TabIndex = 112;
      this.link_SelectAll.Text = "Select All";
      // 
      // link_SelectNone
      // 
      this.link_SelectNone.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.link_SelectNone.AutoSize = true;
      this.link_SelectNone.Cursor = System.Windows.Forms.Cursors.Hand;
      this.link_SelectNone.ForeColor = System.Drawing.Color.Silver;
      this.link_SelectNone.Location = new System.Drawing.Point(99, 4);
      this.link_SelectNone.Name = "link_SelectNone";
      this.link_SelectNone.Size = new System.Drawing.Size(60, 13);
      this.link_SelectNone.TabIndex = 113;
      this.link_SelectNone.Text = "Select None";
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 3;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Controls.Add(this.link_SelectNone, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.link_SelectAll, 0, 0);
      this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 85);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 1;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(720, 20);
      this.tableLayoutPanel1.TabIndex = 114;
      // 
      // ThPtyAppearancesForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(735, 681);
      this.ControlBox = false;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Controls.Add(this.button_Cancel);
      this.Controls.Add(this.button_Ok);
      this.Controls.Add(this.m_panel_Container);
      this.Controls.Add(this.label_Title);
      this.MaximizeBox = false;
      this.Name = "ThPtyAppearancesForm";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Inclusion/Exclusion Appearance Selection";
      this.Controls.SetChildIndex(this.brandingPanel, 0);
      this.Controls.SetChildIndex(this.label_Title, 0);
      this.Controls.SetChildIndex(this.m_panel_Container, 0);
      this.Controls.SetChildIndex(this.button_Ok, 0);
      this.Controls.SetChildIndex(this.button_Cancel, 0);
      this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
