/*
 * Builds the whole control tree of the contact edit popup in the single method
 * InitializeComponent2. The method creates each child control, sets its properties, nests it into
 * panels and table layouts, and finally attaches the top containers to the form. Nearly every
 * number, enum, flag and string comes from EmbeddedBinaryReader or EmbeddedStringTable at a fixed
 * offset, so the layout lives in that data rather than in literals. Layout is suspended on every
 * container before any change and resumed at the end, so all changes land before any layout pass.
 * Only the cancel button gets an event handler here; the save button is wired only through its
 * DialogResult and the form's AcceptButton property.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Singletons;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI.Framework.Contacts
{
	/// <summary>
	/// Popup form for editing contact properties.
	/// </summary>
	public partial class ContactEditForm : BrandedForm
	{
		/// <summary>
		/// Creates and configures every control the form shows except brandingPanel, which it only
		/// resizes and reorders. brandingPanel must therefore already exist when this runs, or its
		/// first property access throws NullReferenceException. A second call on the same form
		/// would create a second set of controls and add them to the form beside the first set.
		/// </summary>
		private void InitializeComponent2()
		{
			// Every field gets a new instance before any property is set. That way the
			// configuration blocks below can refer to any control, including containers that hold
			// controls configured further down.
			mainLayout = new TableLayoutPanel();
			prefixCombo = new ComboBoxEx();
			firstNameBox = new TextBoxX();
			lastNameBox = new TextBoxX();
			companyBox = new TextBoxX();
			countryCombo = new ComboBoxEx();
			titleLabel = new LabelX();
			emailLabel = new LabelX();
			noteBox = new TextBoxX();
			countryLabel = new LabelX();
			emailBox = new TextBoxX();
			phoneNumbersLayout = new TableLayoutPanel();
			addressLabel = new LabelX();
			noteLabel = new LabelX();
			phoneLabel = new LabelX();
			footerPanel = new Panel();
			photoLabel = new LabelX();
			// cancelButton and saveButton come from the Falcon2.Create factory rather than a
			// constructor. The blocks below use the result as a button with ColorTable, Shape,
			// DialogResult and Click members.
			cancelButton = Falcon2.Create();
			saveButton = Falcon2.Create();
			photoBox = new PictureBox();
			// photoDialog is a component, not a control. It is never added to a Controls
			// collection here and only gets DefaultExt and Filter set below.
			photoDialog = new OpenFileDialog();
			addressLayout = new TableLayoutPanel();
			addressPanel = new Panel();
			// The three photo links come from Sentinel47.Create and the three separators from
			// Marker045.Create. All six are configured and added to containers further down like
			// the constructed controls.
			addPhotoLink = Sentinel47.Create();
			nameSeparator = Marker045.Create();
			detailsLayout = new TableLayoutPanel();
			detailsPanel = new Panel();
			notepanel = new Panel();
			phoneSeparator = Marker045.Create();
			addressSeparator = Marker045.Create();
			photoLayout = new TableLayoutPanel();
			photoTitleLabel = new LabelX();
			primaryIcon = new PictureBox();
			photoPanel = new Panel();
			changePhotoLink = Sentinel47.Create();
			removePhotoLink = Sentinel47.Create();
			// Suspending a container before its children are added or resized stops each
			// Controls.Add and Size change from triggering its own layout pass. Every
			// SuspendLayout here is paired with a ResumeLayout at the end of the method.
			mainLayout.SuspendLayout();
			phoneNumbersLayout.SuspendLayout();
			footerPanel.SuspendLayout();
			((ISupportInitialize)photoBox).BeginInit();
			// The BeginInit on photoBox just above, like the one on primaryIcon below, holds off
			// that PictureBox's initialization work until its matching EndInit near the end.
			addressLayout.SuspendLayout();
			addressPanel.SuspendLayout();
			detailsLayout.SuspendLayout();
			detailsPanel.SuspendLayout();
			notepanel.SuspendLayout();
			photoLayout.SuspendLayout();
			((ISupportInitialize)primaryIcon).BeginInit();
			photoPanel.SuspendLayout();
			// The form itself is suspended last and resumed last. Its own layout pass therefore
			// runs once, after all nested containers have resumed.
			SuspendLayout();

			// brandingPanel is not created in this method. It only gets its size here and, at the
			// end, its z-order among the form's top-level controls.
			brandingPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(414652), EmbeddedBinaryReader.ReadInt32(414656));

			// mainLayout
			mainLayout.ColumnCount = EmbeddedBinaryReader.ReadInt32(414660);
			// mainLayout gets six column styles, and TableLayoutPanel applies them in order, the
			// first to column 0. Each style pairs a SizeType read as an int with a width read as a
			// float, so whether the width means pixels or a share of the space depends on the
			// SizeType beside it.
			mainLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(414664), EmbeddedBinaryReader.ReadSingle(414668)));
			mainLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(414672), EmbeddedBinaryReader.ReadSingle(414676)));
			mainLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(414680), EmbeddedBinaryReader.ReadSingle(414684)));
			mainLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(414688), EmbeddedBinaryReader.ReadSingle(414692)));
			mainLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(414696), EmbeddedBinaryReader.ReadSingle(414700)));
			mainLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(414704), EmbeddedBinaryReader.ReadSingle(414708)));
			// Controls.Add(control, column, row) pins each control to a fixed cell. mainLayout
			// holds the prefix combo, the two name boxes, the company box and the country combo,
			// and no other control is added to it in this method.
			mainLayout.Controls.Add(prefixCombo, EmbeddedBinaryReader.ReadInt32(414712), EmbeddedBinaryReader.ReadInt32(414716));
			mainLayout.Controls.Add(firstNameBox, EmbeddedBinaryReader.ReadInt32(414720), EmbeddedBinaryReader.ReadInt32(414724));
			mainLayout.Controls.Add(lastNameBox, EmbeddedBinaryReader.ReadInt32(414728), EmbeddedBinaryReader.ReadInt32(414732));
			mainLayout.Controls.Add(companyBox, EmbeddedBinaryReader.ReadInt32(414736), EmbeddedBinaryReader.ReadInt32(414740));
			mainLayout.Controls.Add(countryCombo, EmbeddedBinaryReader.ReadInt32(414744), EmbeddedBinaryReader.ReadInt32(414748));
			mainLayout.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(414752);
			mainLayout.Location = new Point(EmbeddedBinaryReader.ReadInt32(414756), EmbeddedBinaryReader.ReadInt32(414760));
			// Names and texts are looked up in EmbeddedStringTable by index. Several controls in
			// this method share an index, so they receive the same string.
			mainLayout.Name = EmbeddedStringTable.ReadString(1353906);
			// RowCount is read from data, but only one row style is added to mainLayout.
			mainLayout.RowCount = EmbeddedBinaryReader.ReadInt32(414764);
			mainLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(414768), EmbeddedBinaryReader.ReadSingle(414772)));
			mainLayout.Size = new Size(EmbeddedBinaryReader.ReadInt32(414776), EmbeddedBinaryReader.ReadInt32(414780));
			mainLayout.TabIndex = EmbeddedBinaryReader.ReadInt32(414784);

			// prefixCombo
			prefixCombo.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(414788);
			// prefixCombo and countryCombo read DisplayMember from the same string index, so both
			// show their items through the same property name.
			prefixCombo.DisplayMember = EmbeddedStringTable.ReadString(1382739);
			prefixCombo.DrawMode = (DrawMode)EmbeddedBinaryReader.ReadInt32(414792);
			// Flags are stored as ints. Any nonzero value turns the property on and only zero
			// turns it off.
			prefixCombo.FormattingEnabled = EmbeddedBinaryReader.ReadInt32(414796) != 0;
			prefixCombo.ItemHeight = EmbeddedBinaryReader.ReadInt32(414800);
			prefixCombo.Location = new Point(EmbeddedBinaryReader.ReadInt32(414804), EmbeddedBinaryReader.ReadInt32(414808));
			prefixCombo.Name = EmbeddedStringTable.ReadString(1383687);
			prefixCombo.Size = new Size(EmbeddedBinaryReader.ReadInt32(414812), EmbeddedBinaryReader.ReadInt32(414816));
			// The int is cast straight to the enum. Any range check is left to the property
			// setter.
			prefixCombo.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(414820);
			prefixCombo.TabIndex = EmbeddedBinaryReader.ReadInt32(414824);

			// firstNameBox
			firstNameBox.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(414828);
			// Each of the four border sides gets a type and a width. lastNameBox, companyBox,
			// noteBox and emailBox repeat the same set of properties from their own offsets, while
			// Border.Class comes from one shared string index for all five boxes.
			firstNameBox.Border.BorderBottom = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414832);
			firstNameBox.Border.BorderBottomWidth = EmbeddedBinaryReader.ReadInt32(414836);
			firstNameBox.Border.BorderLeft = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414840);
			firstNameBox.Border.BorderLeftWidth = EmbeddedBinaryReader.ReadInt32(414844);
			firstNameBox.Border.BorderRight = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414848);
			firstNameBox.Border.BorderRightWidth = EmbeddedBinaryReader.ReadInt32(414852);
			firstNameBox.Border.BorderTop = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414856);
			firstNameBox.Border.BorderTopWidth = EmbeddedBinaryReader.ReadInt32(414860);
			firstNameBox.Border.Class = EmbeddedStringTable.ReadString(3034);
			firstNameBox.Border.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(414864);
			// The Location is set even though the box sits in a TableLayoutPanel cell. The panel
			// recomputes the position from the cell and the Anchor during layout, so this value
			// only matters until the first layout pass.
			firstNameBox.Location = new Point(EmbeddedBinaryReader.ReadInt32(414868), EmbeddedBinaryReader.ReadInt32(414872));
			firstNameBox.Name = EmbeddedStringTable.ReadString(1383708);
			// PreventEnterBeep is read per box and controls whether pressing Enter in the box
			// makes a system beep. This is relevant because Enter is also routed to the form's
			// AcceptButton.
			firstNameBox.PreventEnterBeep = EmbeddedBinaryReader.ReadInt32(414876) != 0;
			firstNameBox.Size = new Size(EmbeddedBinaryReader.ReadInt32(414880), EmbeddedBinaryReader.ReadInt32(414884));
			// TabIndex values come from data. Keyboard order among the controls of each container
			// is set by these numbers, not by the order in which the controls are added.
			firstNameBox.TabIndex = EmbeddedBinaryReader.ReadInt32(414888);

			// lastNameBox
			lastNameBox.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(414892);
			lastNameBox.Border.BorderBottom = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414896);
			lastNameBox.Border.BorderBottomWidth = EmbeddedBinaryReader.ReadInt32(414900);
			lastNameBox.Border.BorderLeft = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414904);
			lastNameBox.Border.BorderLeftWidth = EmbeddedBinaryReader.ReadInt32(414908);
			lastNameBox.Border.BorderRight = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414912);
			lastNameBox.Border.BorderRightWidth = EmbeddedBinaryReader.ReadInt32(414916);
			lastNameBox.Border.BorderTop = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414920);
			lastNameBox.Border.BorderTopWidth = EmbeddedBinaryReader.ReadInt32(414924);
			lastNameBox.Border.Class = EmbeddedStringTable.ReadString(3034);
			lastNameBox.Border.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(414928);
			lastNameBox.Location = new Point(EmbeddedBinaryReader.ReadInt32(414932), EmbeddedBinaryReader.ReadInt32(414936));
			lastNameBox.Name = EmbeddedStringTable.ReadString(1383725);
			lastNameBox.PreventEnterBeep = EmbeddedBinaryReader.ReadInt32(414940) != 0;
			lastNameBox.Size = new Size(EmbeddedBinaryReader.ReadInt32(414944), EmbeddedBinaryReader.ReadInt32(414948));
			lastNameBox.TabIndex = EmbeddedBinaryReader.ReadInt32(414952);

			// companyBox
			companyBox.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(414956);
			companyBox.Border.BorderBottom = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414960);
			companyBox.Border.BorderBottomWidth = EmbeddedBinaryReader.ReadInt32(414964);
			companyBox.Border.BorderLeft = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414968);
			companyBox.Border.BorderLeftWidth = EmbeddedBinaryReader.ReadInt32(414972);
			companyBox.Border.BorderRight = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414976);
			companyBox.Border.BorderRightWidth = EmbeddedBinaryReader.ReadInt32(414980);
			companyBox.Border.BorderTop = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(414984);
			companyBox.Border.BorderTopWidth = EmbeddedBinaryReader.ReadInt32(414988);
			companyBox.Border.Class = EmbeddedStringTable.ReadString(3034);
			companyBox.Border.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(414992);
			companyBox.Location = new Point(EmbeddedBinaryReader.ReadInt32(414996), EmbeddedBinaryReader.ReadInt32(415000));
			companyBox.Name = EmbeddedStringTable.ReadString(1383744);
			companyBox.PreventEnterBeep = EmbeddedBinaryReader.ReadInt32(415004) != 0;
			companyBox.Size = new Size(EmbeddedBinaryReader.ReadInt32(415008), EmbeddedBinaryReader.ReadInt32(415012));
			companyBox.TabIndex = EmbeddedBinaryReader.ReadInt32(415016);

			// countryCombo
			countryCombo.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(415020);
			countryCombo.DisplayMember = EmbeddedStringTable.ReadString(1382739);
			countryCombo.DrawMode = (DrawMode)EmbeddedBinaryReader.ReadInt32(415024);
			countryCombo.FormattingEnabled = EmbeddedBinaryReader.ReadInt32(415028) != 0;
			countryCombo.ItemHeight = EmbeddedBinaryReader.ReadInt32(415032);
			countryCombo.Location = new Point(EmbeddedBinaryReader.ReadInt32(415036), EmbeddedBinaryReader.ReadInt32(415040));
			countryCombo.Name = EmbeddedStringTable.ReadString(1383759);
			countryCombo.Size = new Size(EmbeddedBinaryReader.ReadInt32(415044), EmbeddedBinaryReader.ReadInt32(415048));
			countryCombo.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(415052);
			countryCombo.TabIndex = EmbeddedBinaryReader.ReadInt32(415056);

			// titleLabel
			titleLabel.BackgroundStyle.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(415060);
			titleLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(415064);
			titleLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(415068), EmbeddedBinaryReader.ReadInt32(415072));
			titleLabel.Name = EmbeddedStringTable.ReadString(474);
			titleLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(415076), EmbeddedBinaryReader.ReadInt32(415080));
			titleLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(415084);
			// Unlike the Name strings, this Text is what the user sees on the title label.
			titleLabel.Text = EmbeddedStringTable.ReadString(1383782);

			// emailLabel
			emailLabel.BackgroundStyle.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(415088);
			emailLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(415092);
			emailLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(415096), EmbeddedBinaryReader.ReadInt32(415100));
			emailLabel.Name = EmbeddedStringTable.ReadString(1383305);
			emailLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(415104), EmbeddedBinaryReader.ReadInt32(415108));
			emailLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(415112);
			emailLabel.Text = EmbeddedStringTable.ReadString(1383791);

			// noteBox
			noteBox.Border.BorderBottom = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(415116);
			noteBox.Border.BorderBottomWidth = EmbeddedBinaryReader.ReadInt32(415120);
			noteBox.Border.BorderLeft = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(415124);
			noteBox.Border.BorderLeftWidth = EmbeddedBinaryReader.ReadInt32(415128);
			noteBox.Border.BorderRight = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(415132);
			noteBox.Border.BorderRightWidth = EmbeddedBinaryReader.ReadInt32(415136);
			noteBox.Border.BorderTop = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(415140);
			noteBox.Border.BorderTopWidth = EmbeddedBinaryReader.ReadInt32(415144);
			noteBox.Border.Class = EmbeddedStringTable.ReadString(3034);
			noteBox.Border.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(415148);
			// noteBox is docked inside notepanel together with countryLabel. The two share
			// notepanel's area according to their Dock values and the order in which they were
			// added.
			noteBox.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(415152);
			noteBox.Location = new Point(EmbeddedBinaryReader.ReadInt32(415156), EmbeddedBinaryReader.ReadInt32(415160));
			noteBox.Name = EmbeddedStringTable.ReadString(1383816);
			noteBox.PreventEnterBeep = EmbeddedBinaryReader.ReadInt32(415164) != 0;
			noteBox.Size = new Size(EmbeddedBinaryReader.ReadInt32(415168), EmbeddedBinaryReader.ReadInt32(415172));
			noteBox.TabIndex = EmbeddedBinaryReader.ReadInt32(415176);

			// countryLabel
			countryLabel.BackgroundStyle.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(415180);
			countryLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(415184);
			countryLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(415188), EmbeddedBinaryReader.ReadInt32(415192));
			countryLabel.Name = EmbeddedStringTable.ReadString(1383847);
			countryLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(415196), EmbeddedBinaryReader.ReadInt32(415200));
			countryLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(415204);
			countryLabel.Text = EmbeddedStringTable.ReadString(1383870);

			// emailBox
			emailBox.Border.BorderBottom = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(415208);
			emailBox.Border.BorderBottomWidth = EmbeddedBinaryReader.ReadInt32(415212);
			emailBox.Border.BorderLeft = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(415216);
			emailBox.Border.BorderLeftWidth = EmbeddedBinaryReader.ReadInt32(415220);
			emailBox.Border.BorderRight = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(415224);
			emailBox.Border.BorderRightWidth = EmbeddedBinaryReader.ReadInt32(415228);
			emailBox.Border.BorderTop = (eStyleBorderType)EmbeddedBinaryReader.ReadInt32(415232);
			emailBox.Border.BorderTopWidth = EmbeddedBinaryReader.ReadInt32(415236);
			emailBox.Border.Class = EmbeddedStringTable.ReadString(3034);
			emailBox.Border.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(415240);
			// emailBox is docked inside detailsPanel beside emailLabel. The space split between
			// them follows the same Dock and add-order rules as notepanel.
			emailBox.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(415244);
			emailBox.Location = new Point(EmbeddedBinaryReader.ReadInt32(415248), EmbeddedBinaryReader.ReadInt32(415252));
			emailBox.Name = EmbeddedStringTable.ReadString(1383887);
			emailBox.PreventEnterBeep = EmbeddedBinaryReader.ReadInt32(415256) != 0;
			emailBox.Size = new Size(EmbeddedBinaryReader.ReadInt32(415260), EmbeddedBinaryReader.ReadInt32(415264));
			emailBox.TabIndex = EmbeddedBinaryReader.ReadInt32(415268);

			// phoneNumbersLayout
			phoneNumbersLayout.ColumnCount = EmbeddedBinaryReader.ReadInt32(415272);
			// phoneNumbersLayout gets five column styles and, below, seventeen row styles. Only
			// three labels are placed in it in this method, so the other cells stay empty here.
			phoneNumbersLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415276), EmbeddedBinaryReader.ReadSingle(415280)));
			phoneNumbersLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415284), EmbeddedBinaryReader.ReadSingle(415288)));
			phoneNumbersLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415292), EmbeddedBinaryReader.ReadSingle(415296)));
			phoneNumbersLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415300), EmbeddedBinaryReader.ReadSingle(415304)));
			phoneNumbersLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415308), EmbeddedBinaryReader.ReadSingle(415312)));
			// The three labels are placed by (column, row) pairs read from data. Moving a label
			// means changing those two offsets, not the order of these calls.
			phoneNumbersLayout.Controls.Add(addressLabel, EmbeddedBinaryReader.ReadInt32(415316), EmbeddedBinaryReader.ReadInt32(415320));
			phoneNumbersLayout.Controls.Add(noteLabel, EmbeddedBinaryReader.ReadInt32(415324), EmbeddedBinaryReader.ReadInt32(415328));
			phoneNumbersLayout.Controls.Add(phoneLabel, EmbeddedBinaryReader.ReadInt32(415332), EmbeddedBinaryReader.ReadInt32(415336));
			phoneNumbersLayout.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(415340);
			phoneNumbersLayout.Location = new Point(EmbeddedBinaryReader.ReadInt32(415344), EmbeddedBinaryReader.ReadInt32(415348));
			phoneNumbersLayout.Name = EmbeddedStringTable.ReadString(1380363);
			phoneNumbersLayout.RowCount = EmbeddedBinaryReader.ReadInt32(415352);
			// Each row style pairs a SizeType with a height, and the SizeType decides what the
			// float means. For example, 20 under Absolute is 20 pixels. Two Percent rows of 20 and
			// 60 split the leftover height one quarter to three quarters.
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415356), EmbeddedBinaryReader.ReadSingle(415360)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415364), EmbeddedBinaryReader.ReadSingle(415368)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415372), EmbeddedBinaryReader.ReadSingle(415376)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415380), EmbeddedBinaryReader.ReadSingle(415384)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415388), EmbeddedBinaryReader.ReadSingle(415392)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415396), EmbeddedBinaryReader.ReadSingle(415400)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415404), EmbeddedBinaryReader.ReadSingle(415408)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415412), EmbeddedBinaryReader.ReadSingle(415416)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415420), EmbeddedBinaryReader.ReadSingle(415424)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415428), EmbeddedBinaryReader.ReadSingle(415432)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415436), EmbeddedBinaryReader.ReadSingle(415440)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415444), EmbeddedBinaryReader.ReadSingle(415448)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415452), EmbeddedBinaryReader.ReadSingle(415456)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415460), EmbeddedBinaryReader.ReadSingle(415464)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415468), EmbeddedBinaryReader.ReadSingle(415472)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415476), EmbeddedBinaryReader.ReadSingle(415480)));
			phoneNumbersLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415484), EmbeddedBinaryReader.ReadSingle(415488)));
			phoneNumbersLayout.Size = new Size(EmbeddedBinaryReader.ReadInt32(415492), EmbeddedBinaryReader.ReadInt32(415496));
			phoneNumbersLayout.TabIndex = EmbeddedBinaryReader.ReadInt32(415500);

			// addressLabel
			addressLabel.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(415504);
			// AutoSize on these labels lets each one size itself to its text, with the Anchor then
			// placing it within its cell.
			addressLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(415508) != 0;
			addressLabel.BackgroundStyle.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(415512);
			addressLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(415516), EmbeddedBinaryReader.ReadInt32(415520));
			addressLabel.Name = EmbeddedStringTable.ReadString(1380284);
			addressLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(415524), EmbeddedBinaryReader.ReadInt32(415528));
			addressLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(415532);
			// addressLabel, noteLabel and phoneLabel all read Text from the same string index, so
			// they start with identical text.
			addressLabel.Text = EmbeddedStringTable.ReadString(1383910);

			// noteLabel
			noteLabel.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(415536);
			noteLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(415540) != 0;
			noteLabel.BackgroundStyle.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(415544);
			noteLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(415548), EmbeddedBinaryReader.ReadInt32(415552));
			noteLabel.Name = EmbeddedStringTable.ReadString(1383208);
			noteLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(415556), EmbeddedBinaryReader.ReadInt32(415560));
			noteLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(415564);
			noteLabel.Text = EmbeddedStringTable.ReadString(1383910);

			// phoneLabel
			phoneLabel.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(415568);
			phoneLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(415572) != 0;
			phoneLabel.BackgroundStyle.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(415576);
			phoneLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(415580), EmbeddedBinaryReader.ReadInt32(415584));
			phoneLabel.Name = EmbeddedStringTable.ReadString(1383240);
			phoneLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(415588), EmbeddedBinaryReader.ReadInt32(415592));
			phoneLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(415596);
			phoneLabel.Text = EmbeddedStringTable.ReadString(1383910);

			// footerPanel
			footerPanel.Controls.Add(photoLabel);
			footerPanel.Controls.Add(cancelButton);
			footerPanel.Controls.Add(saveButton);
			footerPanel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(415600);
			footerPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(415604), EmbeddedBinaryReader.ReadInt32(415608));
			footerPanel.Name = EmbeddedStringTable.ReadString(1382118);
			footerPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(415612), EmbeddedBinaryReader.ReadInt32(415616));
			footerPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(415620);

			// photoLabel
			photoLabel.BackgroundStyle.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(415624);
			photoLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(415628), EmbeddedBinaryReader.ReadInt32(415632));
			photoLabel.Name = EmbeddedStringTable.ReadString(1383925);
			photoLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(415636), EmbeddedBinaryReader.ReadInt32(415640));
			photoLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(415644);

			// cancelButton
			cancelButton.AccessibleRole = (AccessibleRole)EmbeddedBinaryReader.ReadInt32(415648);
			cancelButton.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(415652);
			cancelButton.ColorTable = (eButtonColor)EmbeddedBinaryReader.ReadInt32(415656);
			// cancelButton is the only button whose Enabled property is read from data.
			// saveButton's Enabled is not set in this method.
			cancelButton.Enabled = EmbeddedBinaryReader.ReadInt32(415660) != 0;
			cancelButton.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(415664) != 0;
			// Both buttons take the font family from the same string index. Size is a float, and
			// style, unit and character set are ints. The character set is cast to byte, which in
			// C#'s default unchecked context keeps only the low eight bits, so 300 would become
			// 44.
			cancelButton.Font = new Font(EmbeddedStringTable.ReadString(4214), EmbeddedBinaryReader.ReadSingle(415668), (FontStyle)EmbeddedBinaryReader.ReadInt32(415672), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(415676), (byte)EmbeddedBinaryReader.ReadInt32(415680));
			cancelButton.ImageFixedSize = new Size(EmbeddedBinaryReader.ReadInt32(415684), EmbeddedBinaryReader.ReadInt32(415688));
			cancelButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(415692), EmbeddedBinaryReader.ReadInt32(415696));
			cancelButton.Name = EmbeddedStringTable.ReadString(1376873);
			// Each button gets its own new RoundRectangleShapeDescriptor, built with no arguments.
			// The corner shape is therefore that type's default.
			cancelButton.Shape = new RoundRectangleShapeDescriptor();
			cancelButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(415700), EmbeddedBinaryReader.ReadInt32(415704));
			cancelButton.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(415708);
			cancelButton.TabIndex = EmbeddedBinaryReader.ReadInt32(415712);
			// OnCancelButtonClick is the only event handler attached in this method. Besides a
			// mouse click, Escape can reach this button because the form's CancelButton is set to
			// it below.
			cancelButton.Click += OnCancelButtonClick;

			// saveButton
			saveButton.AccessibleRole = (AccessibleRole)EmbeddedBinaryReader.ReadInt32(415716);
			saveButton.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(415720);
			saveButton.ColorTable = (eButtonColor)EmbeddedBinaryReader.ReadInt32(415724);
			// saveButton gets no Click handler here; its DialogResult is read from data instead.
			// In a form shown with ShowDialog, clicking a button whose DialogResult is not None
			// sets the form's DialogResult to that value and closes the form.
			saveButton.DialogResult = (DialogResult)EmbeddedBinaryReader.ReadInt32(415728);
			saveButton.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(415732) != 0;
			saveButton.Font = new Font(EmbeddedStringTable.ReadString(4214), EmbeddedBinaryReader.ReadSingle(415736), (FontStyle)EmbeddedBinaryReader.ReadInt32(415740), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(415744), (byte)EmbeddedBinaryReader.ReadInt32(415748));
			saveButton.ImageFixedSize = new Size(EmbeddedBinaryReader.ReadInt32(415752), EmbeddedBinaryReader.ReadInt32(415756));
			saveButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(415760), EmbeddedBinaryReader.ReadInt32(415764));
			saveButton.Name = EmbeddedStringTable.ReadString(1232);
			saveButton.Shape = new RoundRectangleShapeDescriptor();
			saveButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(415768), EmbeddedBinaryReader.ReadInt32(415772));
			saveButton.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(415776);
			saveButton.TabIndex = EmbeddedBinaryReader.ReadInt32(415780);

			// photoBox
			photoBox.Location = new Point(EmbeddedBinaryReader.ReadInt32(415784), EmbeddedBinaryReader.ReadInt32(415788));
			photoBox.Name = EmbeddedStringTable.ReadString(1380250);
			photoBox.Size = new Size(EmbeddedBinaryReader.ReadInt32(415792), EmbeddedBinaryReader.ReadInt32(415796));
			// SizeMode decides how an image is fitted into photoBox. Under Zoom, for example, a
			// 400×200 image in a 100×100 box is scaled by the smaller ratio, 0.25, and drawn at
			// 100×50.
			photoBox.SizeMode = (PictureBoxSizeMode)EmbeddedBinaryReader.ReadInt32(415800);
			photoBox.TabIndex = EmbeddedBinaryReader.ReadInt32(415804);
			// TabStop is read from data, so whether Tab can stop on photoBox depends on that flag.
			photoBox.TabStop = EmbeddedBinaryReader.ReadInt32(415808) != 0;

			// photoDialog
			photoDialog.DefaultExt = EmbeddedStringTable.ReadString(1383942);
			photoDialog.Filter = EmbeddedStringTable.ReadString(1383949);

			// addressLayout
			addressLayout.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(415812);
			addressLayout.ColumnCount = EmbeddedBinaryReader.ReadInt32(415816);
			addressLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415820), EmbeddedBinaryReader.ReadSingle(415824)));
			addressLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415828), EmbeddedBinaryReader.ReadSingle(415832)));
			// addressLayout holds two cells: addressPanel, which carries nearly all the fields,
			// and photoPanel, which carries the photo and its links. The cell coordinates are read
			// from data.
			addressLayout.Controls.Add(addressPanel, EmbeddedBinaryReader.ReadInt32(415836), EmbeddedBinaryReader.ReadInt32(415840));
			addressLayout.Controls.Add(photoPanel, EmbeddedBinaryReader.ReadInt32(415844), EmbeddedBinaryReader.ReadInt32(415848));
			addressLayout.Location = new Point(EmbeddedBinaryReader.ReadInt32(415852), EmbeddedBinaryReader.ReadInt32(415856));
			addressLayout.Name = EmbeddedStringTable.ReadString(1384081);
			addressLayout.RowCount = EmbeddedBinaryReader.ReadInt32(415860);
			addressLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415864), EmbeddedBinaryReader.ReadSingle(415868)));
			addressLayout.Size = new Size(EmbeddedBinaryReader.ReadInt32(415872), EmbeddedBinaryReader.ReadInt32(415876));
			addressLayout.TabIndex = EmbeddedBinaryReader.ReadInt32(415880);

			// addressPanel
			addressPanel.Controls.Add(addPhotoLink);
			addressPanel.Controls.Add(phoneNumbersLayout);
			addressPanel.Controls.Add(nameSeparator);
			addressPanel.Controls.Add(detailsLayout);
			addressPanel.Controls.Add(phoneSeparator);
			addressPanel.Controls.Add(mainLayout);
			addressPanel.Controls.Add(titleLabel);
			addressPanel.Controls.Add(addressSeparator);
			addressPanel.Controls.Add(photoLayout);
			addressPanel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(415884);
			addressPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(415888), EmbeddedBinaryReader.ReadInt32(415892));
			addressPanel.Name = EmbeddedStringTable.ReadString(365);
			addressPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(415896), EmbeddedBinaryReader.ReadInt32(415900));
			addressPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(415904);

			// addPhotoLink
			addPhotoLink.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(415908);
			addPhotoLink.Location = new Point(EmbeddedBinaryReader.ReadInt32(415912), EmbeddedBinaryReader.ReadInt32(415916));
			addPhotoLink.Name = EmbeddedStringTable.ReadString(1360695);
			addPhotoLink.Size = new Size(EmbeddedBinaryReader.ReadInt32(415920), EmbeddedBinaryReader.ReadInt32(415924));
			addPhotoLink.TabIndex = EmbeddedBinaryReader.ReadInt32(415928);
			addPhotoLink.Text = EmbeddedStringTable.ReadString(1384100);
			// After the standard properties, the link is passed through
			// HorizontalAlignmentSetter.Apply and SingletonHolder0164.Apply, each with its own
			// StringAlignment read from data. changePhotoLink and removePhotoLink get the same
			// pair of calls.
			HorizontalAlignmentSetter.Apply(addPhotoLink, (StringAlignment)EmbeddedBinaryReader.ReadInt32(415932));
			SingletonHolder0164.Apply(addPhotoLink, (StringAlignment)EmbeddedBinaryReader.ReadInt32(415936));

			// nameSeparator
			nameSeparator.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(415940);
			// Each separator passes through SingletonHolder056.Apply and SingletonHolder039.Apply
			// with its own int values. phoneSeparator and addressSeparator repeat the same two
			// calls.
			SingletonHolder056.Apply(nameSeparator, EmbeddedBinaryReader.ReadInt32(415944));
			SingletonHolder039.Apply(nameSeparator, EmbeddedBinaryReader.ReadInt32(415948));
			nameSeparator.Location = new Point(EmbeddedBinaryReader.ReadInt32(415952), EmbeddedBinaryReader.ReadInt32(415956));
			nameSeparator.Name = EmbeddedStringTable.ReadString(1350407);
			nameSeparator.Size = new Size(EmbeddedBinaryReader.ReadInt32(415960), EmbeddedBinaryReader.ReadInt32(415964));
			nameSeparator.TabIndex = EmbeddedBinaryReader.ReadInt32(415968);

			// detailsLayout
			detailsLayout.ColumnCount = EmbeddedBinaryReader.ReadInt32(415972);
			detailsLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415976), EmbeddedBinaryReader.ReadSingle(415980)));
			detailsLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(415984), EmbeddedBinaryReader.ReadSingle(415988)));
			// detailsLayout splits its area between detailsPanel, which holds the email box and
			// its label, and notepanel, which holds the note box and the country label.
			detailsLayout.Controls.Add(detailsPanel, EmbeddedBinaryReader.ReadInt32(415992), EmbeddedBinaryReader.ReadInt32(415996));
			detailsLayout.Controls.Add(notepanel, EmbeddedBinaryReader.ReadInt32(416000), EmbeddedBinaryReader.ReadInt32(416004));
			detailsLayout.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(416008);
			detailsLayout.Location = new Point(EmbeddedBinaryReader.ReadInt32(416012), EmbeddedBinaryReader.ReadInt32(416016));
			detailsLayout.Name = EmbeddedStringTable.ReadString(1384141);
			detailsLayout.RowCount = EmbeddedBinaryReader.ReadInt32(416020);
			detailsLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(416024), EmbeddedBinaryReader.ReadSingle(416028)));
			detailsLayout.Size = new Size(EmbeddedBinaryReader.ReadInt32(416032), EmbeddedBinaryReader.ReadInt32(416036));
			detailsLayout.TabIndex = EmbeddedBinaryReader.ReadInt32(416040);

			// detailsPanel
			detailsPanel.Controls.Add(emailBox);
			detailsPanel.Controls.Add(emailLabel);
			detailsPanel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(416044);
			detailsPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(416048), EmbeddedBinaryReader.ReadInt32(416052));
			// Margin matters here because a TableLayoutPanel insets each child from its cell by
			// the child's Margin. With zero on all four sides, the panel would fill its cell edge
			// to edge.
			detailsPanel.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(416056), EmbeddedBinaryReader.ReadInt32(416060), EmbeddedBinaryReader.ReadInt32(416064), EmbeddedBinaryReader.ReadInt32(416068));
			detailsPanel.Name = EmbeddedStringTable.ReadString(1537);
			detailsPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(416072), EmbeddedBinaryReader.ReadInt32(416076));
			detailsPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(416080);

			// notepanel
			notepanel.Controls.Add(noteBox);
			notepanel.Controls.Add(countryLabel);
			notepanel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(416084);
			notepanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(416088), EmbeddedBinaryReader.ReadInt32(416092));
			notepanel.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(416096), EmbeddedBinaryReader.ReadInt32(416100), EmbeddedBinaryReader.ReadInt32(416104), EmbeddedBinaryReader.ReadInt32(416108));
			notepanel.Name = EmbeddedStringTable.ReadString(1758);
			notepanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(416112), EmbeddedBinaryReader.ReadInt32(416116));
			notepanel.TabIndex = EmbeddedBinaryReader.ReadInt32(416120);

			// phoneSeparator
			phoneSeparator.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(416124);
			SingletonHolder056.Apply(phoneSeparator, EmbeddedBinaryReader.ReadInt32(416128));
			SingletonHolder039.Apply(phoneSeparator, EmbeddedBinaryReader.ReadInt32(416132));
			phoneSeparator.Location = new Point(EmbeddedBinaryReader.ReadInt32(416136), EmbeddedBinaryReader.ReadInt32(416140));
			phoneSeparator.Name = EmbeddedStringTable.ReadString(718);
			phoneSeparator.Size = new Size(EmbeddedBinaryReader.ReadInt32(416144), EmbeddedBinaryReader.ReadInt32(416148));
			phoneSeparator.TabIndex = EmbeddedBinaryReader.ReadInt32(416152);

			// addressSeparator
			addressSeparator.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(416156);
			SingletonHolder056.Apply(addressSeparator, EmbeddedBinaryReader.ReadInt32(416160));
			SingletonHolder039.Apply(addressSeparator, EmbeddedBinaryReader.ReadInt32(416164));
			addressSeparator.Location = new Point(EmbeddedBinaryReader.ReadInt32(416168), EmbeddedBinaryReader.ReadInt32(416172));
			addressSeparator.Name = EmbeddedStringTable.ReadString(1351406);
			addressSeparator.Size = new Size(EmbeddedBinaryReader.ReadInt32(416176), EmbeddedBinaryReader.ReadInt32(416180));
			addressSeparator.TabIndex = EmbeddedBinaryReader.ReadInt32(416184);

			// photoLayout
			photoLayout.ColumnCount = EmbeddedBinaryReader.ReadInt32(416188);
			photoLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(416192), EmbeddedBinaryReader.ReadSingle(416196)));
			photoLayout.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(416200), EmbeddedBinaryReader.ReadSingle(416204)));
			// photoLayout places photoTitleLabel and primaryIcon by cell coordinates read from
			// data and gets a single row style.
			photoLayout.Controls.Add(photoTitleLabel, EmbeddedBinaryReader.ReadInt32(416208), EmbeddedBinaryReader.ReadInt32(416212));
			photoLayout.Controls.Add(primaryIcon, EmbeddedBinaryReader.ReadInt32(416216), EmbeddedBinaryReader.ReadInt32(416220));
			photoLayout.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(416224);
			photoLayout.Location = new Point(EmbeddedBinaryReader.ReadInt32(416228), EmbeddedBinaryReader.ReadInt32(416232));
			photoLayout.Name = EmbeddedStringTable.ReadString(1384176);
			photoLayout.RowCount = EmbeddedBinaryReader.ReadInt32(416236);
			photoLayout.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(416240), EmbeddedBinaryReader.ReadSingle(416244)));
			photoLayout.Size = new Size(EmbeddedBinaryReader.ReadInt32(416248), EmbeddedBinaryReader.ReadInt32(416252));
			photoLayout.TabIndex = EmbeddedBinaryReader.ReadInt32(416256);

			// photoTitleLabel
			photoTitleLabel.BackgroundStyle.CornerType = (eCornerType)EmbeddedBinaryReader.ReadInt32(416260);
			photoTitleLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(416264);
			// photoTitleLabel is the only label in this method with FontBold or TextLineAlignment
			// set.
			photoTitleLabel.FontBold = EmbeddedBinaryReader.ReadInt32(416268) != 0;
			photoTitleLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(416272), EmbeddedBinaryReader.ReadInt32(416276));
			photoTitleLabel.Name = EmbeddedStringTable.ReadString(1383455);
			photoTitleLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(416280), EmbeddedBinaryReader.ReadInt32(416284));
			photoTitleLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(416288);
			photoTitleLabel.Text = EmbeddedStringTable.ReadString(1362783);
			// TextLineAlignment sets the vertical placement of the text within the label's height;
			// Near puts it at the top.
			photoTitleLabel.TextLineAlignment = (StringAlignment)EmbeddedBinaryReader.ReadInt32(416292);

			// primaryIcon
			primaryIcon.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(416296);
			primaryIcon.Location = new Point(EmbeddedBinaryReader.ReadInt32(416300), EmbeddedBinaryReader.ReadInt32(416304));
			primaryIcon.Name = EmbeddedStringTable.ReadString(1383509);
			primaryIcon.Size = new Size(EmbeddedBinaryReader.ReadInt32(416308), EmbeddedBinaryReader.ReadInt32(416312));
			primaryIcon.TabIndex = EmbeddedBinaryReader.ReadInt32(416316);
			primaryIcon.TabStop = EmbeddedBinaryReader.ReadInt32(416320) != 0;

			// photoPanel
			photoPanel.Controls.Add(changePhotoLink);
			photoPanel.Controls.Add(removePhotoLink);
			photoPanel.Controls.Add(photoBox);
			photoPanel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(416324);
			photoPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(416328), EmbeddedBinaryReader.ReadInt32(416332));
			photoPanel.Name = EmbeddedStringTable.ReadString(2149);
			photoPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(416336), EmbeddedBinaryReader.ReadInt32(416340));
			photoPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(416344);

			// changePhotoLink
			changePhotoLink.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(416348);
			changePhotoLink.Location = new Point(EmbeddedBinaryReader.ReadInt32(416352), EmbeddedBinaryReader.ReadInt32(416356));
			changePhotoLink.Name = EmbeddedStringTable.ReadString(1384211);
			changePhotoLink.Size = new Size(EmbeddedBinaryReader.ReadInt32(416360), EmbeddedBinaryReader.ReadInt32(416364));
			changePhotoLink.TabIndex = EmbeddedBinaryReader.ReadInt32(416368);
			changePhotoLink.Text = EmbeddedStringTable.ReadString(1384238);
			HorizontalAlignmentSetter.Apply(changePhotoLink, (StringAlignment)EmbeddedBinaryReader.ReadInt32(416372));
			SingletonHolder0164.Apply(changePhotoLink, (StringAlignment)EmbeddedBinaryReader.ReadInt32(416376));

			// removePhotoLink
			removePhotoLink.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(416380);
			removePhotoLink.Location = new Point(EmbeddedBinaryReader.ReadInt32(416384), EmbeddedBinaryReader.ReadInt32(416388));
			removePhotoLink.Name = EmbeddedStringTable.ReadString(1384269);
			removePhotoLink.Size = new Size(EmbeddedBinaryReader.ReadInt32(416392), EmbeddedBinaryReader.ReadInt32(416396));
			removePhotoLink.TabIndex = EmbeddedBinaryReader.ReadInt32(416400);
			removePhotoLink.Text = EmbeddedStringTable.ReadString(1384298);
			HorizontalAlignmentSetter.Apply(removePhotoLink, (StringAlignment)EmbeddedBinaryReader.ReadInt32(416404));
			SingletonHolder0164.Apply(removePhotoLink, (StringAlignment)EmbeddedBinaryReader.ReadInt32(416408));

			// form
			AcceptButton = saveButton;
			// AutoScaleDimensions records the scale the stored sizes were laid out for. With
			// AutoScaleMode active, Windows Forms scales every Location and Size above by the
			// ratio to the current value. For example, sizes laid out at 96 DPI grow by 120/96 =
			// 1.25 on a 120 DPI display.
			AutoScaleDimensions = new SizeF(EmbeddedBinaryReader.ReadSingle(416412), EmbeddedBinaryReader.ReadSingle(416416));
			AutoScaleMode = (AutoScaleMode)EmbeddedBinaryReader.ReadInt32(416420);
			CancelButton = cancelButton;
			ClientSize = new Size(EmbeddedBinaryReader.ReadInt32(416424), EmbeddedBinaryReader.ReadInt32(416428));
			ControlBox = EmbeddedBinaryReader.ReadInt32(416432) != 0;
			// Only addressLayout and footerPanel are added to the form here. brandingPanel must
			// already be among the form's controls, because SetChildIndex below throws
			// ArgumentException for a control that is not a child.
			Controls.Add(addressLayout);
			Controls.Add(footerPanel);
			FormBorderStyle = (FormBorderStyle)EmbeddedBinaryReader.ReadInt32(416436);
			MaximizeBox = EmbeddedBinaryReader.ReadInt32(416440) != 0;
			// Name and Text read the same string index, so the window caption equals the form's
			// Name.
			Name = EmbeddedStringTable.ReadString(1383584);
			StartPosition = (FormStartPosition)EmbeddedBinaryReader.ReadInt32(416444);
			Text = EmbeddedStringTable.ReadString(1383584);
			// BackColor comes from StaticHolder042.Get() rather than from the data readers, and is
			// resolved when this line runs.
			BackColor = StaticHolder042.Get();
			// These three calls fix the z-order of the form's top-level controls, which also fixes
			// their docking order, highest index first. addressLayout has an Anchor and no Dock,
			// so its index only decides which control draws on top where they overlap.
			Controls.SetChildIndex(footerPanel, EmbeddedBinaryReader.ReadInt32(416448));
			Controls.SetChildIndex(brandingPanel, EmbeddedBinaryReader.ReadInt32(416452));
			Controls.SetChildIndex(addressLayout, EmbeddedBinaryReader.ReadInt32(416456));
			// Containers resume in the order they were suspended. Each bool read from data picks
			// between ResumeLayout(false), which only re-enables layout, and ResumeLayout(true),
			// which also runs any pending layout at once.
			mainLayout.ResumeLayout(EmbeddedBinaryReader.ReadInt32(416460) != 0);
			phoneNumbersLayout.ResumeLayout(EmbeddedBinaryReader.ReadInt32(416464) != 0);
			// phoneNumbersLayout alone gets an explicit PerformLayout. This forces its layout pass
			// whatever flag was passed to ResumeLayout just before.
			phoneNumbersLayout.PerformLayout();
			footerPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(416468) != 0);
			((ISupportInitialize)photoBox).EndInit();
			// photoBox's EndInit has just run, so the containers resumed from here on lay out a
			// fully initialized picture box.
			addressLayout.ResumeLayout(EmbeddedBinaryReader.ReadInt32(416472) != 0);
			addressPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(416476) != 0);
			detailsLayout.ResumeLayout(EmbeddedBinaryReader.ReadInt32(416480) != 0);
			detailsPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(416484) != 0);
			notepanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(416488) != 0);
			photoLayout.ResumeLayout(EmbeddedBinaryReader.ReadInt32(416492) != 0);
			((ISupportInitialize)primaryIcon).EndInit();
			// photoPanel resumes after primaryIcon's EndInit. The form resumes last, so its final
			// layout sees the settled size of every child.
			photoPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(416496) != 0);
			ResumeLayout(EmbeddedBinaryReader.ReadInt32(416500) != 0);
		}
	}
}
