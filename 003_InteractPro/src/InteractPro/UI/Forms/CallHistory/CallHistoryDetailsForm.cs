/*
 * Shows the details of one call-history entry in a dialog, and raises events when the user asks to
 * add a contact or delete the entry. The constructor builds three shared fonts, creates and places
 * the controls, applies theme colours, then assigns fonts, captions and button wiring, and finally
 * fills the values from the HistoriedCall. That order matters: every later step touches controls
 * that InitializeComponent creates, and PopulateForm runs last so its visibility and ClientSize
 * choices override the designer values. The phone's IsExtensionAllowed result picks which number
 * is displayed, whether the transfer and ending-condition rows show, and the dialog height. The
 * form does not delete or add anything itself; subscribers to DeleteEntry and AddContact do that
 * work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.Data;
using DevComponents.DotNetBar;
using Singletons;

namespace Fensatix.Interact.UI.Framework.CallHistory
{
    /// <summary>
    /// Form for detaling the details regarding the call
    /// </summary>
    public class CallHistoryDetailsForm : BrandedForm
    {
        /// <summary>
        /// Read in PopulateForm to choose the displayed number, row visibility and height, and in
        /// InitializeComponentFonts to decide whether the delete button is shown.
        /// </summary>
        private readonly Phone.Phone _phone;

        /// <summary>
        /// Shared by most heading and value labels and by all three buttons, replacing the fonts
        /// each button gets in InitializeComponent.
        /// </summary>
        private readonly Font _labelFont;
        /// <summary>
        /// Used only by the sought-number, transfer-number and origination-time labels in the
        /// header.
        /// </summary>
        private readonly Font _fieldFont;
        /// <summary>
        /// Used for the three section headings: call, transfer and ending condition.
        /// </summary>
        private readonly Font _headingFont;

        /// <summary>
        /// Disposed in Dispose when present; none of the shown code assigns it.
        /// </summary>
        private IContainer _components;
        private TableLayoutPanel _headerTableLayoutPanel;
        private TableLayoutPanel _detailsTableLayoutPanel;
        private Panel _footerPanel;
        private FlowLayoutPanel _buttonFlowLayoutPanel;
        private MetroUIButtonX _deleteEntryButton;
        private MetroUIButtonX _addContactButton;
        private MetroUIButtonX _closeButton;
        private ContactAvatar _contactAvatar;
        /// <summary>
        /// Shows the direction image that HistoriedCallFormatter picks for the call.
        /// </summary>
        private PictureBox _infoBox;
        private Label _connectedNumberLabel;
        private Label _soughtNumberLabel;
        private Label _transferNumberLabel;
        /// <summary>
        /// Despite its name, holds the formatted Commenced time of the call.
        /// </summary>
        private Label _callOrigination;
        private Label _trunkHeadingLabel;
        private Label _trunkLabel;
        private Label _startTimeHeadingLabel;
        private Label _startTimeLabel;
        private Label _displayedHeadingLabel;
        /// <summary>
        /// Shows either the connected display text or the sent number, depending on whether the
        /// phone allows extensions.
        /// </summary>
        private Label _connectedDisplayLabel;
        private Label _directionHeadingLabel;
        private Label _directionLabel;
        private Label _dispositionHeadingLabel;
        private Label _dispositionLabel;
        private Label _reasonHeadingLabel;
        private Label _reasonLabel;
        private Label _durationHeadingLabel;
        private Label _durationLabel;
        private Label _totalDurationHeadingLabel;
        private Label _totalDurationLabel;
        private Label _transferDirectionHeadingLabel;
        private Label _transferDirectionLabel;
        private Label _transferDispositionHeadingLabel;
        private Label _transferDispositionLabel;
        private Label _transferReasonHeadingLabel;
        private Label _transferReasonLabel;
        private Label _transferDurationHeadingLabel;
        private Label _transferDurationLabel;
        private Label _transferTotalDurationHeadingLabel;
        private Label _transferTotalDurationLabel;
        /// <summary>
        /// This label and the three line and answered-by labels below are shown or hidden together
        /// with the transfer group in PopulateForm.
        /// </summary>
        private Label _answeredByHeadingLabel;
        private Label _answeredByLabel;
        private Label _lineHeadingLabel;
        private Label _lineLabel;
        private Label _callHeadingLabel;
        private Label _transferHeadingLabel;
        private Label _endingConditionHeadingLabel;

        /// <summary>
        /// An entry has been requested to be deleted
        /// </summary>
        public event EventHandler DeleteEntry;
        
        /// <summary>
        /// Contact is to be added
        /// </summary>
        public event EventHandler AddContact;

        /// <summary>
        /// Constructor providing information about the call
        /// </summary>
        public CallHistoryDetailsForm(HistoriedCall call, Phone.Phone phone)
        {
            // Each font's style and size come from stored values, and each font is made once per
            // form and shared by many controls.
            _labelFont = FontHelper.Instance.GetFontFor((FontStyle)EmbeddedBinaryReader.ReadInt32(410988), EmbeddedBinaryReader.ReadSingle(410992));
            _fieldFont = FontHelper.Instance.GetFontFor((FontStyle)EmbeddedBinaryReader.ReadInt32(410996), EmbeddedBinaryReader.ReadSingle(411000));
            _headingFont = FontHelper.Instance.GetFontFor((FontStyle)EmbeddedBinaryReader.ReadInt32(411004), EmbeddedBinaryReader.ReadSingle(411008));
            _phone = phone;

            // Controls must exist before the theme, font and populate steps touch them, so this
            // call comes first.
            InitializeComponent();
            UpdatePrimaryLayout();
            InitializeComponentFonts();
            // Runs last so that the row visibility and ClientSize it sets are final and are not
            // reset by designer values.
            PopulateForm(call);
        }

        /// <summary>
        /// Fill the form with the details of the call.
        /// </summary>
        /// <param name="call"></param>
        private void PopulateForm(HistoriedCall call)
        {
            _connectedNumberLabel.Text = call.ConnectedNumber;
            // The formatter builds the sought and transfer numbers from the whole call, not from
            // one field.
            _soughtNumberLabel.Text = HistoriedCallFormatter.GetSoughtNumber(call);
            _transferNumberLabel.Text = HistoriedCallFormatter.GetTransferNumber(call);
            _callOrigination.Text = HistoriedCallFormatter.FormatTime(call.Commenced);
            _trunkLabel.Text = TrunkIdentifierToString(call.TrunkIdentifier);
            // TimeInitiated goes through the same empty check as the trunk, so an empty or null
            // start time shows CannotShowString instead of a blank cell.
            _startTimeLabel.Text = TrunkIdentifierToString(call.TimeInitiated);

            // Without the extension permission the caller-supplied display text is shown; with it,
            // the sent number is shown instead.
            if (!_phone.IsExtensionAllowed())
            {
                _connectedDisplayLabel.Text = call.ConnectedDisplay;
            }
            else
            {
               _connectedDisplayLabel.Text = call.SentNumber;
            }

            // The enum names are shown as they are, without localisation.
            _directionLabel.Text = call.Direction.ToString();
            _dispositionLabel.Text = call.Disposition.ToString();
            _reasonLabel.Text = call.Reason.ToString();
            // Durations use one stored format string and total durations another; the answered-by
            // and line values below reuse these same two formats.
            _durationLabel.Text = string.Format(EmbeddedStringTable.ReadString(1380226), call.Duration);
            _totalDurationLabel.Text = string.Format(EmbeddedStringTable.ReadString(1380237), call.TotalDuration);
            _transferDirectionLabel.Text = call.TransferDirection.ToString();
            _transferDispositionLabel.Text = call.TransferDisposition.ToString();
            _transferReasonLabel.Text = call.TransferReason.ToString();
            _transferDurationLabel.Text = string.Format(EmbeddedStringTable.ReadString(1380226), call.TransferDuration);
            _transferTotalDurationLabel.Text = string.Format(EmbeddedStringTable.ReadString(1380237), call.TransferTotalDuration);
            _answeredByLabel.Text = string.Format(EmbeddedStringTable.ReadString(1380226), call.HandledBy);
            _lineLabel.Text = string.Format(EmbeddedStringTable.ReadString(1380237), call.Line);

            // A call with no contact image falls back to the default contact picture, so the
            // avatar is never left empty.
            _contactAvatar.Image = call.ContactImage ?? ImageResources.DefaultContact;
            _contactAvatar.SetContactAppearance(call.ContactType);
            _infoBox.Image = HistoriedCallFormatter.GetDirectionImage(call);

            // These sixteen controls make up the transfer section, the ending-condition heading
            // and the answered-by and line rows, and they all share one visibility.
            foreach (Control control in new List<Control>
                {
                    _transferHeadingLabel, _transferDirectionHeadingLabel, _transferDispositionHeadingLabel, _transferReasonHeadingLabel,
                    _transferDurationHeadingLabel, _transferTotalDurationHeadingLabel, _transferDirectionLabel, _transferDispositionLabel,
                    _transferReasonLabel, _transferDurationLabel, _transferTotalDurationLabel, _endingConditionHeadingLabel,
                    _answeredByHeadingLabel, _lineHeadingLabel, _answeredByLabel, _lineLabel })
            {
               // The permission is turned into 0 or 1 and compared with a stored integer, so every
               // listed control gets the same Visible value.
               control.Visible = (_phone.IsExtensionAllowed() ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(408832);
            }

            // The height follows the same permission, so hiding the transfer rows goes with its
            // own stored height; the width is one stored value either way.
            int height = _phone.IsExtensionAllowed() ? EmbeddedBinaryReader.ReadInt32(408840) : EmbeddedBinaryReader.ReadInt32(408836);
            ClientSize = new Size(EmbeddedBinaryReader.ReadInt32(408844), height);
        }

      /// <summary>
      /// Convert a string meant to identify the trunk on which a call was placed, usually encoded in another field.
      /// </summary>
      /// <param name="trunkIdentifier">string - trunk identifier, which might be empty.</param>
      /// <returns>
      /// If the argument has any content, the value of the argument;
      /// Otherwise, a localized string describing the absence of the string value.
      /// </returns>
      private static string TrunkIdentifierToString(string trunkIdentifier)
        {
            // Null and empty are treated alike: a trunk of "" or null yields CannotShowString,
            // while "T1" is returned unchanged.
            if (!string.IsNullOrEmpty(trunkIdentifier))
            {
                return trunkIdentifier;
            }
            return CallHistoryResource.CannotShowString;
        }

        /// <summary>
        /// Set fonts, texts and button behaviour for the controls.
        /// </summary>
        private void InitializeComponentFonts()
        {
            // The connected number uses the label font, unlike the other header lines, which use
            // the field font.
            _connectedNumberLabel.Font = _labelFont;
            _soughtNumberLabel.Font = _fieldFont;
            _transferNumberLabel.Font = _fieldFont;
            _callOrigination.Font = _fieldFont;
            _trunkHeadingLabel.Font = _labelFont;
            _trunkLabel.Font = _labelFont;
            _startTimeHeadingLabel.Font = _labelFont;
            _startTimeLabel.Font = _labelFont;
            _displayedHeadingLabel.Font = _labelFont;
            _connectedDisplayLabel.Font = _labelFont;
            _directionHeadingLabel.Font = _labelFont;
            _directionLabel.Font = _labelFont;
            _dispositionHeadingLabel.Font = _labelFont;
            _dispositionLabel.Font = _labelFont;
            _reasonHeadingLabel.Font = _labelFont;
            _reasonLabel.Font = _labelFont;
            _durationHeadingLabel.Font = _labelFont;
            _durationLabel.Font = _labelFont;
            _totalDurationHeadingLabel.Font = _labelFont;
            _totalDurationLabel.Font = _labelFont;
            _transferDirectionHeadingLabel.Font = _labelFont;
            _transferDirectionLabel.Font = _labelFont;
            _transferDispositionHeadingLabel.Font = _labelFont;
            _transferDispositionLabel.Font = _labelFont;
            _transferReasonHeadingLabel.Font = _labelFont;
            _transferReasonLabel.Font = _labelFont;
            _transferDurationHeadingLabel.Font = _labelFont;
            _transferDurationLabel.Font = _labelFont;
            _transferTotalDurationHeadingLabel.Font = _labelFont;
            _transferTotalDurationLabel.Font = _labelFont;
            _answeredByHeadingLabel.Font = _labelFont;
            _answeredByLabel.Font = _labelFont;
            _lineHeadingLabel.Font = _labelFont;
            _lineLabel.Font = _labelFont;
            // Setting the button fonts here overrides the Font objects built for each button in
            // InitializeComponent.
            _closeButton.Font = _labelFont;
            _addContactButton.Font = _labelFont;
            _deleteEntryButton.Font = _labelFont;
            _callHeadingLabel.Font = _headingFont;
            _transferHeadingLabel.Font = _headingFont;
            _endingConditionHeadingLabel.Font = _headingFont;
            // Captions from the resource classes replace the placeholder texts set in
            // InitializeComponent, and the form title is replaced as well.
            _closeButton.Text = CallHistoryResource.Close;
            _addContactButton.Text = CallHistoryResource.AddContact;
            _deleteEntryButton.Text = CallHistoryResource.DeleteEntry;
            _trunkHeadingLabel.Text = CallHistoryResource.CallTrunk;
            _startTimeHeadingLabel.Text = CallHistoryResource.CallTrunkCallTime;
            _displayedHeadingLabel.Text = CallHistoryResource.NumberDisplayed;
            // The call and transfer direction headings both take their text from DirectoryResource
            // rather than CallHistoryResource.
            _directionHeadingLabel.Text = DirectoryResource.Direction;
            _dispositionHeadingLabel.Text = CallHistoryResource.Disposition;
            _reasonHeadingLabel.Text = CallHistoryResource.Reason;
            _durationHeadingLabel.Text = CallHistoryResource.CallTrunkDuration;
            _totalDurationHeadingLabel.Text = CallHistoryResource.CallTotalDuration;
            _transferDirectionHeadingLabel.Text = DirectoryResource.Direction;
            _transferDispositionHeadingLabel.Text = CallHistoryResource.Disposition;
            _transferReasonHeadingLabel.Text = CallHistoryResource.Reason;
            _transferDurationHeadingLabel.Text = CallHistoryResource.CallTrunkDuration;
            _transferTotalDurationHeadingLabel.Text = CallHistoryResource.CallTotalDuration;
            _answeredByHeadingLabel.Text = CallHistoryResource.HandledBy;
            _lineHeadingLabel.Text = CallHistoryResource.Line;
            Text = CallHistoryResource.CallDetails;
            _callHeadingLabel.Text = CallHistoryResource.CallOriginationHeading;
            _transferHeadingLabel.Text = CallHistoryResource.TransferHeading;
            _endingConditionHeadingLabel.Text = CallHistoryResource.EndingCondition;
            // Only the add-contact and delete buttons get the themed style; the close button keeps
            // its designer styling.
            VisualTheme.ApplyButtonStyle(_addContactButton);
            VisualTheme.ApplyButtonStyle(_deleteEntryButton);
            // The handlers are attached once, because the constructor calls this method once;
            // calling it again would raise each event twice per click.
            _addContactButton.Click += AddContactButtonClick;
            _deleteEntryButton.Click += DeleteEntryButtonClick;
            // PopulateForm never touches these two buttons, so the phone permission and the server
            // feature check set here stay in force.
            _deleteEntryButton.Visible = _phone.CanDeleteCallHistory;
            _addContactButton.Visible = ServerManager.Instance.IsFeatureSupported((ServerFeature)EmbeddedBinaryReader.ReadInt32(408848));
         }

      /// <summary>
      /// Gives the form and footer their theme backgrounds, gives heading labels the label text
      /// colour and value labels the content colour, and gives the three section headings the
      /// content colour too.
      /// </summary>
      private void UpdatePrimaryLayout()
      {
         _footerPanel.BackColor = VisualTheme.StandardStyle.FooterBackground;
         BackColor = VisualTheme.StandardStyle.MainContentAreaBackground;

         _connectedNumberLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _soughtNumberLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _transferNumberLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _callOrigination.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _trunkHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _trunkLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _startTimeHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _startTimeLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _displayedHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _connectedDisplayLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _directionHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _directionLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _dispositionHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _dispositionLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _reasonHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _reasonLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _durationHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _durationLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _totalDurationHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _totalDurationLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _transferDirectionHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _transferDirectionLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _transferDispositionHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _transferDispositionLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _transferReasonHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _transferReasonLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _transferDurationHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _transferDurationLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _transferTotalDurationHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _transferTotalDurationLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _answeredByHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _answeredByLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _lineHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldLabelText;
         _lineLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _callHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _transferHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
         _endingConditionHeadingLabel.ForeColor = VisualTheme.StandardStyle.DataFieldContentText;
      }

      /// <summary>
      /// Dispose resources.
      /// </summary>
      /// <param name="disposing">bool - true if disposing, false if finalizing.</param>
      protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose; base.Dispose runs in both
            // cases.
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Create and lay out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            _headerTableLayoutPanel = new TableLayoutPanel();
            _contactAvatar = new ContactAvatar();
            _connectedNumberLabel = new Label();
            _soughtNumberLabel = new Label();
            _transferNumberLabel = new Label();
            _callOrigination = new Label();
            _infoBox = new PictureBox();
            _detailsTableLayoutPanel = new TableLayoutPanel();
            _trunkHeadingLabel = new Label();
            _startTimeHeadingLabel = new Label();
            _startTimeLabel = new Label();
            _displayedHeadingLabel = new Label();
            _connectedDisplayLabel = new Label();
            _durationHeadingLabel = new Label();
            _durationLabel = new Label();
            _totalDurationHeadingLabel = new Label();
            _totalDurationLabel = new Label();
            _lineHeadingLabel = new Label();
            _lineLabel = new Label();
            _reasonHeadingLabel = new Label();
            _answeredByHeadingLabel = new Label();
            _directionHeadingLabel = new Label();
            _dispositionHeadingLabel = new Label();
            _reasonLabel = new Label();
            _answeredByLabel = new Label();
            _directionLabel = new Label();
            _dispositionLabel = new Label();
            _trunkLabel = new Label();
            _callHeadingLabel = new Label();
            _transferHeadingLabel = new Label();
            _transferDirectionHeadingLabel = new Label();
            _transferDirectionLabel = new Label();
            _transferDispositionHeadingLabel = new Label();
            _transferDispositionLabel = new Label();
            _transferReasonHeadingLabel = new Label();
            _transferReasonLabel = new Label();
            _transferDurationHeadingLabel = new Label();
            _transferDurationLabel = new Label();
            _transferTotalDurationHeadingLabel = new Label();
            _transferTotalDurationLabel = new Label();
            _endingConditionHeadingLabel = new Label();
            _footerPanel = new Panel();
            _buttonFlowLayoutPanel = new FlowLayoutPanel();
            _deleteEntryButton = new MetroUIButtonX();
            _addContactButton = new MetroUIButtonX();
            _closeButton = new MetroUIButtonX();
            _headerTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)_contactAvatar).BeginInit();
            ((ISupportInitialize)_infoBox).BeginInit();
            _detailsTableLayoutPanel.SuspendLayout();
            _footerPanel.SuspendLayout();
            _buttonFlowLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // brandingPanel
            // 
            brandingPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(408852), EmbeddedBinaryReader.ReadInt32(408856));
            // 
            // _headerTableLayoutPanel
            // 
            _headerTableLayoutPanel.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(408860);
            _headerTableLayoutPanel.ColumnCount = EmbeddedBinaryReader.ReadInt32(408864);
            _headerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(408868), EmbeddedBinaryReader.ReadSingle(408872)));
            _headerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(408876), EmbeddedBinaryReader.ReadSingle(408880)));
            _headerTableLayoutPanel.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(408884), EmbeddedBinaryReader.ReadSingle(408888)));
            _headerTableLayoutPanel.Controls.Add(_contactAvatar, EmbeddedBinaryReader.ReadInt32(408892), EmbeddedBinaryReader.ReadInt32(408896));
            _headerTableLayoutPanel.Controls.Add(_connectedNumberLabel, EmbeddedBinaryReader.ReadInt32(408900), EmbeddedBinaryReader.ReadInt32(408904));
            _headerTableLayoutPanel.Controls.Add(_soughtNumberLabel, EmbeddedBinaryReader.ReadInt32(408908), EmbeddedBinaryReader.ReadInt32(408912));
            _headerTableLayoutPanel.Controls.Add(_transferNumberLabel, EmbeddedBinaryReader.ReadInt32(408916), EmbeddedBinaryReader.ReadInt32(408920));
            _headerTableLayoutPanel.Controls.Add(_callOrigination, EmbeddedBinaryReader.ReadInt32(408924), EmbeddedBinaryReader.ReadInt32(408928));
            _headerTableLayoutPanel.Controls.Add(_infoBox, EmbeddedBinaryReader.ReadInt32(408932), EmbeddedBinaryReader.ReadInt32(408936));
            _headerTableLayoutPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(408940), EmbeddedBinaryReader.ReadInt32(408944));
            _headerTableLayoutPanel.Name = EmbeddedStringTable.ReadString(1353906);
            _headerTableLayoutPanel.RowCount = EmbeddedBinaryReader.ReadInt32(408948);
            _headerTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(408952), EmbeddedBinaryReader.ReadSingle(408956)));
            _headerTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(408960), EmbeddedBinaryReader.ReadSingle(408964)));
            _headerTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(408968), EmbeddedBinaryReader.ReadSingle(408972)));
            _headerTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(408976), EmbeddedBinaryReader.ReadSingle(408980)));
            _headerTableLayoutPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(408984), EmbeddedBinaryReader.ReadInt32(408988));
            _headerTableLayoutPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(408992);
            // 
            // _contactAvatar
            // 
            _contactAvatar.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(408996);
            _contactAvatar.Location = new Point(EmbeddedBinaryReader.ReadInt32(409000), EmbeddedBinaryReader.ReadInt32(409004));
            _contactAvatar.Name = EmbeddedStringTable.ReadString(1380250);
            _headerTableLayoutPanel.SetRowSpan(_contactAvatar, EmbeddedBinaryReader.ReadInt32(409008));
            _contactAvatar.Size = new Size(EmbeddedBinaryReader.ReadInt32(409012), EmbeddedBinaryReader.ReadInt32(409016));
            _contactAvatar.SizeMode = (PictureBoxSizeMode)EmbeddedBinaryReader.ReadInt32(409020);
            _contactAvatar.TabIndex = EmbeddedBinaryReader.ReadInt32(409024);
            _contactAvatar.TabStop = EmbeddedBinaryReader.ReadInt32(409028) != 0;
            // 
            // _connectedNumberLabel
            // 
            _headerTableLayoutPanel.SetColumnSpan(_connectedNumberLabel, EmbeddedBinaryReader.ReadInt32(409032));
            _connectedNumberLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409036);
            _connectedNumberLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409040), EmbeddedBinaryReader.ReadInt32(409044));
            _connectedNumberLabel.Name = EmbeddedStringTable.ReadString(1380269);
            _connectedNumberLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409048), EmbeddedBinaryReader.ReadInt32(409052));
            _connectedNumberLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409056);
            _connectedNumberLabel.Text = EmbeddedStringTable.ReadString(1362783);
            // 
            // _soughtNumberLabel
            // 
            _headerTableLayoutPanel.SetColumnSpan(_soughtNumberLabel, EmbeddedBinaryReader.ReadInt32(409060));
            _soughtNumberLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409064);
            _soughtNumberLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409068), EmbeddedBinaryReader.ReadInt32(409072));
            _soughtNumberLabel.Name = EmbeddedStringTable.ReadString(474);
            _soughtNumberLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409076), EmbeddedBinaryReader.ReadInt32(409080));
            _soughtNumberLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409084);
            _soughtNumberLabel.Text = EmbeddedStringTable.ReadString(1362783);
            // 
            // _transferNumberLabel
            // 
            _headerTableLayoutPanel.SetColumnSpan(_transferNumberLabel, EmbeddedBinaryReader.ReadInt32(409088));
            _transferNumberLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409092);
            _transferNumberLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409096), EmbeddedBinaryReader.ReadInt32(409100));
            _transferNumberLabel.Name = EmbeddedStringTable.ReadString(1380284);
            _transferNumberLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409104), EmbeddedBinaryReader.ReadInt32(409108));
            _transferNumberLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409112);
            _transferNumberLabel.Text = EmbeddedStringTable.ReadString(1362783);
            // 
            // _callOrigination
            // 
            _callOrigination.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409116);
            _callOrigination.Location = new Point(EmbeddedBinaryReader.ReadInt32(409120), EmbeddedBinaryReader.ReadInt32(409124));
            _callOrigination.Name = EmbeddedStringTable.ReadString(1380303);
            _callOrigination.Size = new Size(EmbeddedBinaryReader.ReadInt32(409128), EmbeddedBinaryReader.ReadInt32(409132));
            _callOrigination.TabIndex = EmbeddedBinaryReader.ReadInt32(409136);
            _callOrigination.Text = EmbeddedStringTable.ReadString(1362783);
            // 
            // _infoBox
            // 
            _infoBox.Location = new Point(EmbeddedBinaryReader.ReadInt32(409140), EmbeddedBinaryReader.ReadInt32(409144));
            _infoBox.Name = EmbeddedStringTable.ReadString(1380326);
            _infoBox.Size = new Size(EmbeddedBinaryReader.ReadInt32(409148), EmbeddedBinaryReader.ReadInt32(409152));
            _infoBox.SizeMode = (PictureBoxSizeMode)EmbeddedBinaryReader.ReadInt32(409156);
            _infoBox.TabIndex = EmbeddedBinaryReader.ReadInt32(409160);
            _infoBox.TabStop = EmbeddedBinaryReader.ReadInt32(409164) != 0;
            // 
            // _detailsTableLayoutPanel
            // 
            _detailsTableLayoutPanel.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(409168);
            _detailsTableLayoutPanel.ColumnCount = EmbeddedBinaryReader.ReadInt32(409172);
            _detailsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409176), EmbeddedBinaryReader.ReadSingle(409180)));
            _detailsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409184), EmbeddedBinaryReader.ReadSingle(409188)));
            _detailsTableLayoutPanel.Controls.Add(_trunkHeadingLabel, EmbeddedBinaryReader.ReadInt32(409192), EmbeddedBinaryReader.ReadInt32(409196));
            _detailsTableLayoutPanel.Controls.Add(_startTimeHeadingLabel, EmbeddedBinaryReader.ReadInt32(409200), EmbeddedBinaryReader.ReadInt32(409204));
            _detailsTableLayoutPanel.Controls.Add(_startTimeLabel, EmbeddedBinaryReader.ReadInt32(409208), EmbeddedBinaryReader.ReadInt32(409212));
            _detailsTableLayoutPanel.Controls.Add(_displayedHeadingLabel, EmbeddedBinaryReader.ReadInt32(409216), EmbeddedBinaryReader.ReadInt32(409220));
            _detailsTableLayoutPanel.Controls.Add(_connectedDisplayLabel, EmbeddedBinaryReader.ReadInt32(409224), EmbeddedBinaryReader.ReadInt32(409228));
            _detailsTableLayoutPanel.Controls.Add(_durationHeadingLabel, EmbeddedBinaryReader.ReadInt32(409232), EmbeddedBinaryReader.ReadInt32(409236));
            _detailsTableLayoutPanel.Controls.Add(_durationLabel, EmbeddedBinaryReader.ReadInt32(409240), EmbeddedBinaryReader.ReadInt32(409244));
            _detailsTableLayoutPanel.Controls.Add(_totalDurationHeadingLabel, EmbeddedBinaryReader.ReadInt32(409248), EmbeddedBinaryReader.ReadInt32(409252));
            _detailsTableLayoutPanel.Controls.Add(_totalDurationLabel, EmbeddedBinaryReader.ReadInt32(409256), EmbeddedBinaryReader.ReadInt32(409260));
            _detailsTableLayoutPanel.Controls.Add(_lineHeadingLabel, EmbeddedBinaryReader.ReadInt32(409264), EmbeddedBinaryReader.ReadInt32(409268));
            _detailsTableLayoutPanel.Controls.Add(_lineLabel, EmbeddedBinaryReader.ReadInt32(409272), EmbeddedBinaryReader.ReadInt32(409276));
            _detailsTableLayoutPanel.Controls.Add(_reasonHeadingLabel, EmbeddedBinaryReader.ReadInt32(409280), EmbeddedBinaryReader.ReadInt32(409284));
            _detailsTableLayoutPanel.Controls.Add(_answeredByHeadingLabel, EmbeddedBinaryReader.ReadInt32(409288), EmbeddedBinaryReader.ReadInt32(409292));
            _detailsTableLayoutPanel.Controls.Add(_directionHeadingLabel, EmbeddedBinaryReader.ReadInt32(409296), EmbeddedBinaryReader.ReadInt32(409300));
            _detailsTableLayoutPanel.Controls.Add(_dispositionHeadingLabel, EmbeddedBinaryReader.ReadInt32(409304), EmbeddedBinaryReader.ReadInt32(409308));
            _detailsTableLayoutPanel.Controls.Add(_reasonLabel, EmbeddedBinaryReader.ReadInt32(409312), EmbeddedBinaryReader.ReadInt32(409316));
            _detailsTableLayoutPanel.Controls.Add(_answeredByLabel, EmbeddedBinaryReader.ReadInt32(409320), EmbeddedBinaryReader.ReadInt32(409324));
            _detailsTableLayoutPanel.Controls.Add(_directionLabel, EmbeddedBinaryReader.ReadInt32(409328), EmbeddedBinaryReader.ReadInt32(409332));
            _detailsTableLayoutPanel.Controls.Add(_dispositionLabel, EmbeddedBinaryReader.ReadInt32(409336), EmbeddedBinaryReader.ReadInt32(409340));
            _detailsTableLayoutPanel.Controls.Add(_trunkLabel, EmbeddedBinaryReader.ReadInt32(409344), EmbeddedBinaryReader.ReadInt32(409348));
            _detailsTableLayoutPanel.Controls.Add(_callHeadingLabel, EmbeddedBinaryReader.ReadInt32(409352), EmbeddedBinaryReader.ReadInt32(409356));
            _detailsTableLayoutPanel.Controls.Add(_transferHeadingLabel, EmbeddedBinaryReader.ReadInt32(409360), EmbeddedBinaryReader.ReadInt32(409364));
            _detailsTableLayoutPanel.Controls.Add(_transferDirectionHeadingLabel, EmbeddedBinaryReader.ReadInt32(409368), EmbeddedBinaryReader.ReadInt32(409372));
            _detailsTableLayoutPanel.Controls.Add(_transferDirectionLabel, EmbeddedBinaryReader.ReadInt32(409376), EmbeddedBinaryReader.ReadInt32(409380));
            _detailsTableLayoutPanel.Controls.Add(_transferDispositionHeadingLabel, EmbeddedBinaryReader.ReadInt32(409384), EmbeddedBinaryReader.ReadInt32(409388));
            _detailsTableLayoutPanel.Controls.Add(_transferDispositionLabel, EmbeddedBinaryReader.ReadInt32(409392), EmbeddedBinaryReader.ReadInt32(409396));
            _detailsTableLayoutPanel.Controls.Add(_transferReasonHeadingLabel, EmbeddedBinaryReader.ReadInt32(409400), EmbeddedBinaryReader.ReadInt32(409404));
            _detailsTableLayoutPanel.Controls.Add(_transferReasonLabel, EmbeddedBinaryReader.ReadInt32(409408), EmbeddedBinaryReader.ReadInt32(409412));
            _detailsTableLayoutPanel.Controls.Add(_transferDurationHeadingLabel, EmbeddedBinaryReader.ReadInt32(409416), EmbeddedBinaryReader.ReadInt32(409420));
            _detailsTableLayoutPanel.Controls.Add(_transferDurationLabel, EmbeddedBinaryReader.ReadInt32(409424), EmbeddedBinaryReader.ReadInt32(409428));
            _detailsTableLayoutPanel.Controls.Add(_transferTotalDurationHeadingLabel, EmbeddedBinaryReader.ReadInt32(409432), EmbeddedBinaryReader.ReadInt32(409436));
            _detailsTableLayoutPanel.Controls.Add(_transferTotalDurationLabel, EmbeddedBinaryReader.ReadInt32(409440), EmbeddedBinaryReader.ReadInt32(409444));
            _detailsTableLayoutPanel.Controls.Add(_endingConditionHeadingLabel, EmbeddedBinaryReader.ReadInt32(409448), EmbeddedBinaryReader.ReadInt32(409452));
            _detailsTableLayoutPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409456), EmbeddedBinaryReader.ReadInt32(409460));
            _detailsTableLayoutPanel.Name = EmbeddedStringTable.ReadString(1380363);
            _detailsTableLayoutPanel.RowCount = EmbeddedBinaryReader.ReadInt32(409464);
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409468), EmbeddedBinaryReader.ReadSingle(409472)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409476), EmbeddedBinaryReader.ReadSingle(409480)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409484), EmbeddedBinaryReader.ReadSingle(409488)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409492), EmbeddedBinaryReader.ReadSingle(409496)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409500), EmbeddedBinaryReader.ReadSingle(409504)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409508), EmbeddedBinaryReader.ReadSingle(409512)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409516), EmbeddedBinaryReader.ReadSingle(409520)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409524), EmbeddedBinaryReader.ReadSingle(409528)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409532), EmbeddedBinaryReader.ReadSingle(409536)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409540), EmbeddedBinaryReader.ReadSingle(409544)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409548), EmbeddedBinaryReader.ReadSingle(409552)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409556), EmbeddedBinaryReader.ReadSingle(409560)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409564), EmbeddedBinaryReader.ReadSingle(409568)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409572), EmbeddedBinaryReader.ReadSingle(409576)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409580), EmbeddedBinaryReader.ReadSingle(409584)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409588), EmbeddedBinaryReader.ReadSingle(409592)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409596), EmbeddedBinaryReader.ReadSingle(409600)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409604), EmbeddedBinaryReader.ReadSingle(409608)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409612), EmbeddedBinaryReader.ReadSingle(409616)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409620), EmbeddedBinaryReader.ReadSingle(409624)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409628), EmbeddedBinaryReader.ReadSingle(409632)));
            _detailsTableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(409636), EmbeddedBinaryReader.ReadSingle(409640)));
            _detailsTableLayoutPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409644), EmbeddedBinaryReader.ReadInt32(409648));
            _detailsTableLayoutPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(409652);
            // 
            // _trunkHeadingLabel
            // 
            _trunkHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409656);
            _trunkHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409660), EmbeddedBinaryReader.ReadInt32(409664));
            _trunkHeadingLabel.Name = EmbeddedStringTable.ReadString(1380396);
            _trunkHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409668), EmbeddedBinaryReader.ReadInt32(409672));
            _trunkHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409676);
            _trunkHeadingLabel.Text = EmbeddedStringTable.ReadString(1380419);
            // 
            // _startTimeHeadingLabel
            // 
            _startTimeHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409680);
            _startTimeHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409684), EmbeddedBinaryReader.ReadInt32(409688));
            _startTimeHeadingLabel.Name = EmbeddedStringTable.ReadString(1380442);
            _startTimeHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409692), EmbeddedBinaryReader.ReadInt32(409696));
            _startTimeHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409700);
            _startTimeHeadingLabel.Text = EmbeddedStringTable.ReadString(1380469);
            // 
            // _startTimeLabel
            // 
            _startTimeLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409704);
            _startTimeLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409708), EmbeddedBinaryReader.ReadInt32(409712));
            _startTimeLabel.Name = EmbeddedStringTable.ReadString(1380496);
            _startTimeLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409716), EmbeddedBinaryReader.ReadInt32(409720));
            _startTimeLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409724);
            _startTimeLabel.Text = EmbeddedStringTable.ReadString(1362783);
            _startTimeLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(409728);
            // 
            // _displayedHeadingLabel
            // 
            _displayedHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409732);
            _displayedHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409736), EmbeddedBinaryReader.ReadInt32(409740));
            _displayedHeadingLabel.Name = EmbeddedStringTable.ReadString(1380533);
            _displayedHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409744), EmbeddedBinaryReader.ReadInt32(409748));
            _displayedHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409752);
            _displayedHeadingLabel.Text = EmbeddedStringTable.ReadString(1380568);
            // 
            // _connectedDisplayLabel
            // 
            _connectedDisplayLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409756);
            _connectedDisplayLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409760), EmbeddedBinaryReader.ReadInt32(409764));
            _connectedDisplayLabel.Name = EmbeddedStringTable.ReadString(1380603);
            _connectedDisplayLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409768), EmbeddedBinaryReader.ReadInt32(409772));
            _connectedDisplayLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409776);
            _connectedDisplayLabel.Text = EmbeddedStringTable.ReadString(1362783);
            _connectedDisplayLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(409780);
            // 
            // _durationHeadingLabel
            // 
            _durationHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409784);
            _durationHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409788), EmbeddedBinaryReader.ReadInt32(409792));
            _durationHeadingLabel.Name = EmbeddedStringTable.ReadString(1380648);
            _durationHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409796), EmbeddedBinaryReader.ReadInt32(409800));
            _durationHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409804);
            _durationHeadingLabel.Text = EmbeddedStringTable.ReadString(1380683);
            // 
            // _durationLabel
            // 
            _durationLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409808);
            _durationLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409812), EmbeddedBinaryReader.ReadInt32(409816));
            _durationLabel.Name = EmbeddedStringTable.ReadString(1380720);
            _durationLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409820), EmbeddedBinaryReader.ReadInt32(409824));
            _durationLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409828);
            _durationLabel.Text = EmbeddedStringTable.ReadString(1362783);
            _durationLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(409832);
            // 
            // _totalDurationHeadingLabel
            // 
            _totalDurationHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409836);
            _totalDurationHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409840), EmbeddedBinaryReader.ReadInt32(409844));
            _totalDurationHeadingLabel.Name = EmbeddedStringTable.ReadString(1380765);
            _totalDurationHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409848), EmbeddedBinaryReader.ReadInt32(409852));
            _totalDurationHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409856);
            _totalDurationHeadingLabel.Text = EmbeddedStringTable.ReadString(1380784);
            // 
            // _totalDurationLabel
            // 
            _totalDurationLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409860);
            _totalDurationLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409864), EmbeddedBinaryReader.ReadInt32(409868));
            _totalDurationLabel.Name = EmbeddedStringTable.ReadString(1380801);
            _totalDurationLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409872), EmbeddedBinaryReader.ReadInt32(409876));
            _totalDurationLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409880);
            _totalDurationLabel.Text = EmbeddedStringTable.ReadString(1362783);
            _totalDurationLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(409884);
            // 
            // _lineHeadingLabel
            // 
            _lineHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409888);
            _lineHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409892), EmbeddedBinaryReader.ReadInt32(409896));
            _lineHeadingLabel.Name = EmbeddedStringTable.ReadString(1380830);
            _lineHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409900), EmbeddedBinaryReader.ReadInt32(409904));
            _lineHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409908);
            _lineHeadingLabel.Text = EmbeddedStringTable.ReadString(1380855);
            // 
            // _lineLabel
            // 
            _lineLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409912);
            _lineLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409916), EmbeddedBinaryReader.ReadInt32(409920));
            _lineLabel.Name = EmbeddedStringTable.ReadString(1380888);
            _lineLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409924), EmbeddedBinaryReader.ReadInt32(409928));
            _lineLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409932);
            _lineLabel.Text = EmbeddedStringTable.ReadString(1362783);
            _lineLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(409936);
            // 
            // _reasonHeadingLabel
            // 
            _reasonHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409940);
            _reasonHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409944), EmbeddedBinaryReader.ReadInt32(409948));
            _reasonHeadingLabel.Name = EmbeddedStringTable.ReadString(1380923);
            _reasonHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409952), EmbeddedBinaryReader.ReadInt32(409956));
            _reasonHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409960);
            _reasonHeadingLabel.Text = EmbeddedStringTable.ReadString(1380950);
            // 
            // _answeredByHeadingLabel
            // 
            _answeredByHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409964);
            _answeredByHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409968), EmbeddedBinaryReader.ReadInt32(409972));
            _answeredByHeadingLabel.Name = EmbeddedStringTable.ReadString(1380977);
            _answeredByHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(409976), EmbeddedBinaryReader.ReadInt32(409980));
            _answeredByHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(409984);
            _answeredByHeadingLabel.Text = EmbeddedStringTable.ReadString(1381010);
            // 
            // _directionHeadingLabel
            // 
            _directionHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(409988);
            _directionHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(409992), EmbeddedBinaryReader.ReadInt32(409996));
            _directionHeadingLabel.Name = EmbeddedStringTable.ReadString(1381053);
            _directionHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410000), EmbeddedBinaryReader.ReadInt32(410004));
            _directionHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410008);
            _directionHeadingLabel.Text = EmbeddedStringTable.ReadString(1381090);
            // 
            // _dispositionHeadingLabel
            // 
            _dispositionHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410012);
            _dispositionHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410016), EmbeddedBinaryReader.ReadInt32(410020));
            _dispositionHeadingLabel.Name = EmbeddedStringTable.ReadString(1381127);
            _dispositionHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410024), EmbeddedBinaryReader.ReadInt32(410028));
            _dispositionHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410032);
            _dispositionHeadingLabel.Text = EmbeddedStringTable.ReadString(1381156);
            // 
            // _reasonLabel
            // 
            _reasonLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410036);
            _reasonLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410040), EmbeddedBinaryReader.ReadInt32(410044));
            _reasonLabel.Name = EmbeddedStringTable.ReadString(1381185);
            _reasonLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410048), EmbeddedBinaryReader.ReadInt32(410052));
            _reasonLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410056);
            _reasonLabel.Text = EmbeddedStringTable.ReadString(1362783);
            _reasonLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(410060);
            // 
            // _answeredByLabel
            // 
            _answeredByLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410064);
            _answeredByLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410068), EmbeddedBinaryReader.ReadInt32(410072));
            _answeredByLabel.Name = EmbeddedStringTable.ReadString(1381222);
            _answeredByLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410076), EmbeddedBinaryReader.ReadInt32(410080));
            _answeredByLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410084);
            _answeredByLabel.Text = EmbeddedStringTable.ReadString(1362783);
            _answeredByLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(410088);
            // 
            // _directionLabel
            // 
            _directionLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410092);
            _directionLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410096), EmbeddedBinaryReader.ReadInt32(410100));
            _directionLabel.Name = EmbeddedStringTable.ReadString(1381265);
            _directionLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410104), EmbeddedBinaryReader.ReadInt32(410108));
            _directionLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410112);
            _directionLabel.Text = EmbeddedStringTable.ReadString(1362783);
            _directionLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(410116);
            // 
            // _dispositionLabel
            // 
            _dispositionLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410120);
            _dispositionLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410124), EmbeddedBinaryReader.ReadInt32(410128));
            _dispositionLabel.Name = EmbeddedStringTable.ReadString(1381312);
            _dispositionLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410132), EmbeddedBinaryReader.ReadInt32(410136));
            _dispositionLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410140);
            _dispositionLabel.Text = EmbeddedStringTable.ReadString(1362783);
            _dispositionLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(410144);
            // 
            // _trunkLabel
            // 
            _trunkLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410148);
            _trunkLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410152), EmbeddedBinaryReader.ReadInt32(410156));
            _trunkLabel.Name = EmbeddedStringTable.ReadString(1381351);
            _trunkLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410160), EmbeddedBinaryReader.ReadInt32(410164));
            _trunkLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410168);
            _trunkLabel.Text = EmbeddedStringTable.ReadString(1362783);
            _trunkLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(410172);
            // 
            // _callHeadingLabel
            // 
            _callHeadingLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410176) != 0;
            _detailsTableLayoutPanel.SetColumnSpan(_callHeadingLabel, EmbeddedBinaryReader.ReadInt32(410180));
            _callHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410184);
            _callHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410188), EmbeddedBinaryReader.ReadInt32(410192));
            _callHeadingLabel.Name = EmbeddedStringTable.ReadString(1381384);
            _callHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410196), EmbeddedBinaryReader.ReadInt32(410200));
            _callHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410204);
            _callHeadingLabel.Text = EmbeddedStringTable.ReadString(1381433);
            // 
            // _transferHeadingLabel
            // 
            _transferHeadingLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410208) != 0;
            _detailsTableLayoutPanel.SetColumnSpan(_transferHeadingLabel, EmbeddedBinaryReader.ReadInt32(410212));
            _transferHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410216);
            _transferHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410220), EmbeddedBinaryReader.ReadInt32(410224));
            _transferHeadingLabel.Name = EmbeddedStringTable.ReadString(1381470);
            _transferHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410228), EmbeddedBinaryReader.ReadInt32(410232));
            _transferHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410236);
            _transferHeadingLabel.Text = EmbeddedStringTable.ReadString(1381521);
            // 
            // _transferDirectionHeadingLabel
            // 
            _transferDirectionHeadingLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410240) != 0;
            _transferDirectionHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410244);
            _transferDirectionHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410248), EmbeddedBinaryReader.ReadInt32(410252));
            _transferDirectionHeadingLabel.Name = EmbeddedStringTable.ReadString(1381560);
            _transferDirectionHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410256), EmbeddedBinaryReader.ReadInt32(410260));
            _transferDirectionHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410264);
            _transferDirectionHeadingLabel.Text = EmbeddedStringTable.ReadString(1381090);
            // 
            // _transferDirectionLabel
            // 
            _transferDirectionLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410268) != 0;
            _transferDirectionLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410272);
            _transferDirectionLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410276), EmbeddedBinaryReader.ReadInt32(410280));
            _transferDirectionLabel.Name = EmbeddedStringTable.ReadString(1381609);
            _transferDirectionLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410284), EmbeddedBinaryReader.ReadInt32(410288));
            _transferDirectionLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410292);
            _transferDirectionLabel.Text = EmbeddedStringTable.ReadString(1355619);
            _transferDirectionLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(410296);
            // 
            // _transferDispositionHeadingLabel
            // 
            _transferDispositionHeadingLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410300) != 0;
            _transferDispositionHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410304);
            _transferDispositionHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410308), EmbeddedBinaryReader.ReadInt32(410312));
            _transferDispositionHeadingLabel.Name = EmbeddedStringTable.ReadString(1381668);
            _transferDispositionHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410316), EmbeddedBinaryReader.ReadInt32(410320));
            _transferDispositionHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410324);
            _transferDispositionHeadingLabel.Text = EmbeddedStringTable.ReadString(1381156);
            // 
            // _transferDispositionLabel
            // 
            _transferDispositionLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410328) != 0;
            _transferDispositionLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410332);
            _transferDispositionLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410336), EmbeddedBinaryReader.ReadInt32(410340));
            _transferDispositionLabel.Name = EmbeddedStringTable.ReadString(1381709);
            _transferDispositionLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410344), EmbeddedBinaryReader.ReadInt32(410348));
            _transferDispositionLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410352);
            _transferDispositionLabel.Text = EmbeddedStringTable.ReadString(1355619);
            _transferDispositionLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(410356);
            // 
            // _transferReasonHeadingLabel
            // 
            _transferReasonHeadingLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410360) != 0;
            _transferReasonHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410364);
            _transferReasonHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410368), EmbeddedBinaryReader.ReadInt32(410372));
            _transferReasonHeadingLabel.Name = EmbeddedStringTable.ReadString(1381760);
            _transferReasonHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410376), EmbeddedBinaryReader.ReadInt32(410380));
            _transferReasonHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410384);
            _transferReasonHeadingLabel.Text = EmbeddedStringTable.ReadString(1380950);
            // 
            // _transferReasonLabel
            // 
            _transferReasonLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410388) != 0;
            _transferReasonLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410392);
            _transferReasonLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410396), EmbeddedBinaryReader.ReadInt32(410400));
            _transferReasonLabel.Name = EmbeddedStringTable.ReadString(1381799);
            _transferReasonLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410404), EmbeddedBinaryReader.ReadInt32(410408));
            _transferReasonLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410412);
            _transferReasonLabel.Text = EmbeddedStringTable.ReadString(1355619);
            _transferReasonLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(410416);
            // 
            // _transferDurationHeadingLabel
            // 
            _transferDurationHeadingLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410420) != 0;
            _transferDurationHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410424);
            _transferDurationHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410428), EmbeddedBinaryReader.ReadInt32(410432));
            _transferDurationHeadingLabel.Name = EmbeddedStringTable.ReadString(1381848);
            _transferDurationHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410436), EmbeddedBinaryReader.ReadInt32(410440));
            _transferDurationHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410444);
            _transferDurationHeadingLabel.Text = EmbeddedStringTable.ReadString(1380683);
            // 
            // _transferDurationLabel
            // 
            _transferDurationLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410448) != 0;
            _transferDurationLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410452);
            _transferDurationLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410456), EmbeddedBinaryReader.ReadInt32(410460));
            _transferDurationLabel.Name = EmbeddedStringTable.ReadString(1381895);
            _transferDurationLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410464), EmbeddedBinaryReader.ReadInt32(410468));
            _transferDurationLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410472);
            _transferDurationLabel.Text = EmbeddedStringTable.ReadString(1355619);
            _transferDurationLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(410476);
            // 
            // _transferTotalDurationHeadingLabel
            // 
            _transferTotalDurationHeadingLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410480) != 0;
            _transferTotalDurationHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410484);
            _transferTotalDurationHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410488), EmbeddedBinaryReader.ReadInt32(410492));
            _transferTotalDurationHeadingLabel.Name = EmbeddedStringTable.ReadString(1381952);
            _transferTotalDurationHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410496), EmbeddedBinaryReader.ReadInt32(410500));
            _transferTotalDurationHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410504);
            _transferTotalDurationHeadingLabel.Text = EmbeddedStringTable.ReadString(1380784);
            // 
            // _transferTotalDurationLabel
            // 
            _transferTotalDurationLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410508) != 0;
            _transferTotalDurationLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410512);
            _transferTotalDurationLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410516), EmbeddedBinaryReader.ReadInt32(410520));
            _transferTotalDurationLabel.Name = EmbeddedStringTable.ReadString(1381983);
            _transferTotalDurationLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410524), EmbeddedBinaryReader.ReadInt32(410528));
            _transferTotalDurationLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410532);
            _transferTotalDurationLabel.Text = EmbeddedStringTable.ReadString(1355619);
            _transferTotalDurationLabel.TextAlign = (ContentAlignment)EmbeddedBinaryReader.ReadInt32(410536);
            // 
            // _endingConditionHeadingLabel
            // 
            _endingConditionHeadingLabel.AutoSize = EmbeddedBinaryReader.ReadInt32(410540) != 0;
            _detailsTableLayoutPanel.SetColumnSpan(_endingConditionHeadingLabel, EmbeddedBinaryReader.ReadInt32(410544));
            _endingConditionHeadingLabel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410548);
            _endingConditionHeadingLabel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410552), EmbeddedBinaryReader.ReadInt32(410556));
            _endingConditionHeadingLabel.Name = EmbeddedStringTable.ReadString(1382024);
            _endingConditionHeadingLabel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410560), EmbeddedBinaryReader.ReadInt32(410564));
            _endingConditionHeadingLabel.TabIndex = EmbeddedBinaryReader.ReadInt32(410568);
            _endingConditionHeadingLabel.Text = EmbeddedStringTable.ReadString(1382077);
            // 
            // _footerPanel
            // 
            _footerPanel.Controls.Add(_buttonFlowLayoutPanel);
            _footerPanel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410572);
            _footerPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410576), EmbeddedBinaryReader.ReadInt32(410580));
            _footerPanel.Name = EmbeddedStringTable.ReadString(1382118);
            _footerPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410584), EmbeddedBinaryReader.ReadInt32(410588));
            _footerPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(410592);
            // 
            // _buttonFlowLayoutPanel
            // 
            _buttonFlowLayoutPanel.Controls.Add(_deleteEntryButton);
            _buttonFlowLayoutPanel.Controls.Add(_addContactButton);
            _buttonFlowLayoutPanel.Controls.Add(_closeButton);
            _buttonFlowLayoutPanel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(410596);
            _buttonFlowLayoutPanel.FlowDirection = (FlowDirection)EmbeddedBinaryReader.ReadInt32(410600);
            _buttonFlowLayoutPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(410604), EmbeddedBinaryReader.ReadInt32(410608));
            _buttonFlowLayoutPanel.Name = EmbeddedStringTable.ReadString(1311);
            _buttonFlowLayoutPanel.Padding = new Padding(EmbeddedBinaryReader.ReadInt32(410612), EmbeddedBinaryReader.ReadInt32(410616), EmbeddedBinaryReader.ReadInt32(410620), EmbeddedBinaryReader.ReadInt32(410624));
            _buttonFlowLayoutPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(410628), EmbeddedBinaryReader.ReadInt32(410632));
            _buttonFlowLayoutPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(410636);
            // 
            // _deleteEntryButton
            // 
            _deleteEntryButton.AccessibleRole = (AccessibleRole)EmbeddedBinaryReader.ReadInt32(410640);
            _deleteEntryButton.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(410644);
            _deleteEntryButton.ColorTable = (eButtonColor)EmbeddedBinaryReader.ReadInt32(410648);
            _deleteEntryButton.DialogResult = (DialogResult)EmbeddedBinaryReader.ReadInt32(410652);
            _deleteEntryButton.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(410656) != 0;
            _deleteEntryButton.Font = new Font(EmbeddedStringTable.ReadString(4214), EmbeddedBinaryReader.ReadSingle(410660), (FontStyle)EmbeddedBinaryReader.ReadInt32(410664), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(410668), (byte)EmbeddedBinaryReader.ReadInt32(410672));
            _deleteEntryButton.ImageFixedSize = new Size(EmbeddedBinaryReader.ReadInt32(410676), EmbeddedBinaryReader.ReadInt32(410680));
            _deleteEntryButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(410684), EmbeddedBinaryReader.ReadInt32(410688));
            _deleteEntryButton.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(410692), EmbeddedBinaryReader.ReadInt32(410696), EmbeddedBinaryReader.ReadInt32(410700), EmbeddedBinaryReader.ReadInt32(410704));
            _deleteEntryButton.MinimumSize = new Size(EmbeddedBinaryReader.ReadInt32(410708), EmbeddedBinaryReader.ReadInt32(410712));
            _deleteEntryButton.Name = EmbeddedStringTable.ReadString(1370097);
            _deleteEntryButton.Shape = new RoundRectangleShapeDescriptor();
            _deleteEntryButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(410716), EmbeddedBinaryReader.ReadInt32(410720));
            _deleteEntryButton.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(410724);
            _deleteEntryButton.TabIndex = EmbeddedBinaryReader.ReadInt32(410728);
            // 
            // _addContactButton
            // 
            _addContactButton.AccessibleRole = (AccessibleRole)EmbeddedBinaryReader.ReadInt32(410732);
            _addContactButton.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(410736);
            _addContactButton.ColorTable = (eButtonColor)EmbeddedBinaryReader.ReadInt32(410740);
            _addContactButton.DialogResult = (DialogResult)EmbeddedBinaryReader.ReadInt32(410744);
            _addContactButton.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(410748) != 0;
            _addContactButton.Font = new Font(EmbeddedStringTable.ReadString(4214), EmbeddedBinaryReader.ReadSingle(410752), (FontStyle)EmbeddedBinaryReader.ReadInt32(410756), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(410760), (byte)EmbeddedBinaryReader.ReadInt32(410764));
            _addContactButton.ImageFixedSize = new Size(EmbeddedBinaryReader.ReadInt32(410768), EmbeddedBinaryReader.ReadInt32(410772));
            _addContactButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(410776), EmbeddedBinaryReader.ReadInt32(410780));
            _addContactButton.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(410784), EmbeddedBinaryReader.ReadInt32(410788), EmbeddedBinaryReader.ReadInt32(410792), EmbeddedBinaryReader.ReadInt32(410796));
            _addContactButton.MinimumSize = new Size(EmbeddedBinaryReader.ReadInt32(410800), EmbeddedBinaryReader.ReadInt32(410804));
            _addContactButton.Name = EmbeddedStringTable.ReadString(1382145);
            _addContactButton.Shape = new RoundRectangleShapeDescriptor();
            _addContactButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(410808), EmbeddedBinaryReader.ReadInt32(410812));
            _addContactButton.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(410816);
            _addContactButton.TabIndex = EmbeddedBinaryReader.ReadInt32(410820);
            // 
            // _closeButton
            // 
            _closeButton.AccessibleRole = (AccessibleRole)EmbeddedBinaryReader.ReadInt32(410824);
            _closeButton.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(410828);
            _closeButton.ColorTable = (eButtonColor)EmbeddedBinaryReader.ReadInt32(410832);
            _closeButton.DialogResult = (DialogResult)EmbeddedBinaryReader.ReadInt32(410836);
            _closeButton.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(410840) != 0;
            _closeButton.Font = new Font(EmbeddedStringTable.ReadString(4214), EmbeddedBinaryReader.ReadSingle(410844), (FontStyle)EmbeddedBinaryReader.ReadInt32(410848), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(410852), (byte)EmbeddedBinaryReader.ReadInt32(410856));
            _closeButton.ImageFixedSize = new Size(EmbeddedBinaryReader.ReadInt32(410860), EmbeddedBinaryReader.ReadInt32(410864));
            _closeButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(410868), EmbeddedBinaryReader.ReadInt32(410872));
            _closeButton.Margin = new Padding(EmbeddedBinaryReader.ReadInt32(410876), EmbeddedBinaryReader.ReadInt32(410880), EmbeddedBinaryReader.ReadInt32(410884), EmbeddedBinaryReader.ReadInt32(410888));
            _closeButton.MinimumSize = new Size(EmbeddedBinaryReader.ReadInt32(410892), EmbeddedBinaryReader.ReadInt32(410896));
            _closeButton.Name = EmbeddedStringTable.ReadString(1376873);
            _closeButton.Shape = new RoundRectangleShapeDescriptor();
            _closeButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(410900), EmbeddedBinaryReader.ReadInt32(410904));
            _closeButton.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(410908);
            _closeButton.TabIndex = EmbeddedBinaryReader.ReadInt32(410912);
            // 
            // CallHistoryDetailsForm
            // 
            AcceptButton = _closeButton;
            CancelButton = _closeButton;
            AutoScaleDimensions = new SizeF(EmbeddedBinaryReader.ReadSingle(410916), EmbeddedBinaryReader.ReadSingle(410920));
            AutoScaleMode = (AutoScaleMode)EmbeddedBinaryReader.ReadInt32(410924);
            ClientSize = new Size(EmbeddedBinaryReader.ReadInt32(410928), EmbeddedBinaryReader.ReadInt32(410932));
            ControlBox = EmbeddedBinaryReader.ReadInt32(410936) != 0;
            Controls.Add(_footerPanel);
            Controls.Add(_detailsTableLayoutPanel);
            Controls.Add(_headerTableLayoutPanel);
            FormBorderStyle = (FormBorderStyle)EmbeddedBinaryReader.ReadInt32(410940);
            MaximizeBox = EmbeddedBinaryReader.ReadInt32(410944) != 0;
            Name = EmbeddedStringTable.ReadString(1382172);
            StartPosition = (FormStartPosition)EmbeddedBinaryReader.ReadInt32(410948);
            Text = EmbeddedStringTable.ReadString(1382217);
            Controls.SetChildIndex(_headerTableLayoutPanel, EmbeddedBinaryReader.ReadInt32(410952));
            Controls.SetChildIndex(_detailsTableLayoutPanel, EmbeddedBinaryReader.ReadInt32(410956));
            Controls.SetChildIndex(_footerPanel, EmbeddedBinaryReader.ReadInt32(410960));
            Controls.SetChildIndex(brandingPanel, EmbeddedBinaryReader.ReadInt32(410964));
            _headerTableLayoutPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(410968) != 0);
            ((ISupportInitialize)_contactAvatar).EndInit();
            ((ISupportInitialize)_infoBox).EndInit();
            _detailsTableLayoutPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(410972) != 0);
            _detailsTableLayoutPanel.PerformLayout();
            _footerPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(410976) != 0);
            _buttonFlowLayoutPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(410980) != 0);
            ResumeLayout(EmbeddedBinaryReader.ReadInt32(410984) != 0);
        }

        /// <summary>
        /// Event handlers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddContactButtonClick(object sender, EventArgs e)
        {
            // The form closes before AddContact is raised, so subscribers run after the dialog has
            // gone; with no subscribers the click only closes the form.
            Close();
            if (AddContact != null)
            {
                AddContact(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only raises DeleteEntry and does not call Close itself; with no subscribers a click does
        /// nothing here.
        /// </summary>
        private void DeleteEntryButtonClick(object sender, EventArgs e)
        {
            if (DeleteEntry != null)
            {
                DeleteEntry(this, EventArgs.Empty);
            }
        }
    }
}
