/*
 * Provides an expandable settings section for editing one third-party program rule, held as a
 * command object. The constructor stores that object, and the first OnLoad applies the theme and
 * wires events exactly once. Name, command and execution-time edits are written straight into the
 * stored object, which is then passed out through DataChanged. The reorder, copy and delete
 * buttons only raise events carrying the rule's ProcessOrder and leave the list changes to the
 * subscriber. A hover timer on the bottom panel shows a button's tooltip after the system hover
 * time, but only for a disabled button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static Fensatix.Interact.Data.ThirdpartyConfigurationElement;
using DevComponents.DotNetBar;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.UI
{
    public partial class ThPtyRule : ExpandableSettingsSection
    {
        /// <summary>
        /// The one command object this section edits; every handler below changes it in place
        /// rather than replacing it.
        /// </summary>
        private readonly ThirdpartyConfigurationCommand thirdPartyConfigCommand;
        private readonly PfkAndAppearanceConfiguration phoneConfig;
        private ButtonX btnMoveDown;
        /// <summary>
        /// Hover zone in panelBottom client coordinates; pointer moves inside it do not restart the
        /// hover timer.
        /// </summary>
        private Rectangle moveDownLabelRectangle;
        /// <summary>
        /// One DotNetBar tooltip per button registered by AddTooltip, looked up by HideToolTip and
        /// ShowTooltipIfMouseOver.
        /// </summary>
        private readonly Dictionary<ButtonX, DevComponents.DotNetBar.ToolTip> toolTips = new Dictionary<ButtonX, DevComponents.DotNetBar.ToolTip>();
        private readonly System.Windows.Forms.Timer ttipMoveDown = new System.Windows.Forms.Timer();

        /// <summary>
        /// Appends the command's Id, so each rule instance gets its own section id.
        /// </summary>
        protected override string SectionId { get { return "ThPtyRule" + thirdPartyConfigCommand.Id; } }

        public delegate void DataChangedHandler(ThirdpartyConfigurationCommand config);
        public event DataChangedHandler DataChanged;

        /// <summary>
        /// Subscribers receive the rule's ProcessOrder and decide themselves how to reorder, copy
        /// or delete.
        /// </summary>
        public delegate void QueueChangedHandler(Int32 queuePosition);
        public event QueueChangedHandler MoveUp;
        public event QueueChangedHandler MoveDown;
        public event QueueChangedHandler MoveToTop;
        public event QueueChangedHandler MoveToBottom;
        public event QueueChangedHandler Copy;
        public event QueueChangedHandler Delete;

        public ThPtyRule(ThirdpartyConfigurationCommand config, PfkAndAppearanceConfiguration phoneConfig)
        {
            thirdPartyConfigCommand = config;
            this.phoneConfig = phoneConfig;
            InitializeComponent();

        }

        private bool initialized;
        /// <summary>
        /// The flag stops a later OnLoad from subscribing the handlers twice and from calling
        /// toolTips.Add again, which would throw on the duplicate key.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (initialized)
                return;

            initialized = true;

            ApplyTheme();
            ApplyEvents();
            // Called by hand because the LocationChanged subscription in ApplyEvents does not fire
            // for the panel's current position.
            panelExecute_LocationChanged(panelExecute, EventArgs.Empty);
        }

        /// <summary>
        /// Programmatic assignments to txbName.Text, as in SetControlsFromConfigurationElement,
        /// also land here once events are wired and raise DataChanged.
        /// </summary>
        private void tbCommandName_TextChanged(object sender, EventArgs e)
        {
            thirdPartyConfigCommand.CommandName = txbName.Text;
            this.Text = txbName.Text;

            if (DataChanged != null)
                DataChanged(thirdPartyConfigCommand);
        }

        private void btndnTop_Click(object sender, EventArgs e)
        {
            if (this.MoveToTop == null)
                return;

            // Passes the position rather than the object, so the subscriber must map it back to
            // its list.
            this.MoveToTop(thirdPartyConfigCommand.ProcessOrder);
        }

        private void btndnUp_Click(object sender, EventArgs e)
        {
            if (this.MoveUp == null)
                return;

            this.MoveUp(thirdPartyConfigCommand.ProcessOrder);
        }

        private void btndnBottom_Click(object sender, EventArgs e)
        {
            if (this.MoveToBottom == null)
                return;

            this.MoveToBottom(thirdPartyConfigCommand.ProcessOrder);
        }

        private void btndnDown_Click(object sender, EventArgs e)
        {
            if (this.MoveDown == null)
                return;

            this.MoveDown(thirdPartyConfigCommand.ProcessOrder);
        }

        private void btndnCopy_Click(object sender, EventArgs e)
        {
            if (this.Copy == null)
                return;

            this.Copy(thirdPartyConfigCommand.ProcessOrder);
        }

        private void btndnDelete_Click(object sender, EventArgs e)
        {
            if (this.Delete == null)
                return;

            this.Delete(thirdPartyConfigCommand.ProcessOrder);
        }

        private void panelExecute_LocationChanged(object sender, EventArgs e)
        {
            // The height is the sum of the three Top offsets, so it tracks wherever panelExecute
            // ends up.
            FullHeight = panelContent.Top + panelMain.Top + panelExecute.Top;
        }

        public ThirdpartyConfigurationCommand GetCommandConfig()
        {
            return thirdPartyConfigCommand;
        }

        /// <summary>
        /// Returns the same live instance as GetCommandConfig, so callers see later edits.
        /// </summary>
        public ThirdpartyConfigurationCommand LastXmlCommand => thirdPartyConfigCommand;

        /// <summary>
        /// numberOfCommands sets the valid range of positions, 0 to numberOfCommands - 1. For
        /// example, with 3 commands, position 0 disables Up and Top, and position 2 disables Down
        /// and Bottom. With one command, all four are disabled.
        /// </summary>
        public void SetControlsFromConfigurationElement(ThirdpartyConfigurationCommand commandConfig, Int32 numberOfCommands)
        {
            thPtyCommand.SetControlsFromConfigurationElement(commandConfig);
            thPtyExecutionTime1.SetControlsFromConfigurationElement(commandConfig, phoneConfig);

            txbName.Text = commandConfig.CommandName;
            Text = commandConfig.CommandName;

            btndnUp.Enabled = commandConfig.ProcessOrder > 0;
            btndnDown.Enabled = commandConfig.ProcessOrder < (numberOfCommands - 1);
            btndnTop.Enabled = commandConfig.ProcessOrder > 0;
            btndnBottom.Enabled = commandConfig.ProcessOrder < (numberOfCommands - 1);

            // The summary is built from the stored field, not from the commandConfig argument.
            ShowExecutionState();
        }

        /// <summary>
        /// Builds a sentence from the active flags, with OrThere placed before every flag after the
        /// first. For example, inbound plus answered gives When + inbound text + OrThere + answered
        /// text + c. With no flags set, it gives just When + c.
        /// </summary>
        private void ShowExecutionState()
        {
            string result = Strings.When;
            var first = true;

            if(thirdPartyConfigCommand.ExecuteOnInbound)
            {
                result += Strings.ADLBThirdPartyProgramsInboundCalls;
                first = false;
            }

            if(thirdPartyConfigCommand.ExecuteOnOutbound)
            {
                result += (first ? string.Empty : Strings.OrThere) + Strings.ADLBThirdPartyProgramsOutboundCalls;
                first = false;
            }

            if(thirdPartyConfigCommand.OnlyIfCallIsAnswered)
            {
                result += (first ? string.Empty : Strings.OrThere) + Strings.ADLBThirdPartyProgramsOnlyWhenAnswered;
                first = false;
            }

            if(thirdPartyConfigCommand.OnlyIfCallerNotInContacts)
            {
                result += (first ? string.Empty : Strings.OrThere) + Strings.ADLBThirdPartyProgramsOnlyWhenNumberNotInContacts;
                first = false;
            }

            if(thirdPartyConfigCommand.NotForInternalCalls)
            {
                // No first = false is needed here because no later flag follows.
                result += (first ? string.Empty : Strings.OrThere) + Strings.ADLBThirdPartyProgramsExceptInternalCalls;
            }

            lblHowExecute.Text = result + Strings.c;
        } 

        /// <summary>
        /// The child sections are saved into the same dictionary, so nested expand states survive
        /// together with this one.
        /// </summary>
        public override void SaveExpandedSectionState(Dictionary<string, bool> expandableSections)
        {
            base.SaveExpandedSectionState(expandableSections);
            thPtyCommand.SaveExpandedSectionState(expandableSections);
            thPtyExecutionTime1.SaveExpandedSectionState(expandableSections);
        }

        public override void RestoreExpandedSectionState(Dictionary<string, bool> expandedSections)
        {
            base.RestoreExpandedSectionState(expandedSections);
            thPtyCommand.RestoreExpandedSectionState(expandedSections);
            thPtyExecutionTime1.RestoreExpandedSectionState(expandedSections);
        }

        #region Appearance

        /// <summary>
        /// Static, so every rule instance shares the same bitmaps.
        /// </summary>
        private static readonly Bitmap _btndnDeleteDefaultBitmap = Resources.Trash22Trad;
        private static readonly Bitmap _btndnMoveUpDefaultBitmap = Resources.ThirdPartyProgs_MoveUp;
        private static readonly Bitmap _btndnMoveDownDefaultBitmap = Resources.ThirdPartyProgs_MoveDown;
        private static readonly Bitmap _btndnMoveFirstDefaultBitmap = Resources.ThirdPartyProgs_MoveFirst;
        private static readonly Bitmap _btndnMoveLastDefaultBitmap = Resources.ThirdPartyProgs_MoveLast;
        private static readonly Bitmap _btndnCopyDefaultBitmap = Resources.ThirdPartyProgs_Copy;

        /// <summary>
        /// Runs before ApplyEvents. The button positions captured by AddTooltip are those in effect
        /// at this point.
        /// </summary>
        private void ApplyTheme()
        {
            thPtyCommand.Text = Strings.ADLBThirdPartyProgramsCommand;
            thPtyExecutionTime1.Text = Strings.ADLBThirdPartyProgramsExecutionTime;
            lblName.Text = Strings.ADLBThirdPartyProgramsName;

            AddTooltip(btndnUp, Strings.ADLBThirdPartyProgramsMoveUp);
            AddTooltip(btndnDown, Strings.ADLBThirdPartyProgramsMoveDown);
            AddTooltip(btndnCopy, Strings.ADLBThirdPartyProgramsCopy);
            AddTooltip(btndnBottom, Strings.ADLBThirdPartyProgramsMoveToBottom);
            AddTooltip(btndnTop, Strings.ADLBThirdPartyProgramsMoveToTop);
            AddTooltip(btndnDelete, Strings.ADLBThirdPartyProgramsDelete);

            // A single font instance is shared by all three controls.
            var font = FontHelper.Instance.GetFont(FontStyle.Regular, 8);

            txbName.Font = font;
            lblName.Font = font;
            lblHowExecute.Font = font;

            lblName.ForeColor = ThemeColors.LabelForeColor;
            txbName.BackColor = ThemeColors.TextBoxBackColor;
            txbName.ForeColor = ThemeColors.TextBoxForeColor;
            txbName.Border.BorderColor = ThemeColors.TextBoxBorderColor;
            lblSectionName.ForeColor = ThemeColors.LabelForeColor;
            lblHowExecute.ForeColor = ThemeColors.LabelForeColor;

            panelTop.BackColor = ThemeColors.PanelBackColor;
            panelBottom.BackColor = ThemeColors.PanelBackColor;
            BackColor = ThemeColors.PanelBackColor;

            btndnCopy.Image = _btndnCopyDefaultBitmap;
            btndnDelete.Image = _btndnDeleteDefaultBitmap;
            btndnDown.Image = _btndnMoveDownDefaultBitmap;
            btndnBottom.Image = _btndnMoveLastDefaultBitmap;
            btndnTop.Image = _btndnMoveFirstDefaultBitmap;
            btndnUp.Image = _btndnMoveUpDefaultBitmap;
        }

        private void ApplyEvents()
        {
            panelExecute.LocationChanged += new EventHandler(panelExecute_LocationChanged);

            thPtyCommand.CommandChanged += new ThPtyRule.DataChangedHandler(thPtyCommand_DataChanged);

            thPtyExecutionTime1.InboundChanged += new ThPtyExecutionTime.CheckboxChangedEventHandler(thPtyExecutionTime1_ExecuteOnInboundChanged);
            thPtyExecutionTime1.OutboundChanged += new ThPtyExecutionTime.CheckboxChangedEventHandler(thPtyExecutionTime1_ExecuteOnOutboundChanged);
            thPtyExecutionTime1.OnlyIfAnsweredChanged += new ThPtyExecutionTime.CheckboxChangedEventHandler(thPtyExecutionTime1_OnlyIfCallIsAnsweredChanged);
            thPtyExecutionTime1.OnlyIfNotInContactListChanged += new ThPtyExecutionTime.CheckboxChangedEventHandler(thPtyExecutionTime1_OnlyIfCallerNotInContactsChanged);
            thPtyExecutionTime1.NoInternalChanged += new ThPtyExecutionTime.CheckboxChangedEventHandler(thPtyExecutionTime1_NotForInternalCallsChanged);
            thPtyExecutionTime1.AppearanceExclusionsChanged += new ThPtyExecutionTime.AppearanceExclusionsChangedEventHandler(thPtyExecutionTime1_AppearanceExclusionsChanged);

            btndnUp.Click += btndnUp_Click;
            btndnDown.Click += btndnDown_Click;
            btndnTop.Click += btndnTop_Click;
            btndnBottom.Click += btndnBottom_Click;
            btndnCopy.Click += btndnCopy_Click;
            btndnDelete.Click += btndnDelete_Click;

            txbName.TextChanged += tbCommandName_TextChanged;
            panelBottom.MouseMove += new MouseEventHandler(panelBottom_MouseMove);
            panelBottom.MouseLeave += new EventHandler(panelBottom_MouseLeave);
            ttipMoveDown.Tick += new EventHandler(ttipMoveDown_Tick);
        }

        /// <summary>
        /// The reference rectangle is fixed in screen coordinates when this runs and is not updated
        /// if the section later moves. Each button may be registered only once, because
        /// Dictionary.Add throws on a repeat.
        /// </summary>
        private void AddTooltip(ButtonX button, string buttonText)
        {
            var tooltip = new DevComponents.DotNetBar.ToolTip
                {
                    Text = string.Format(Strings.ClickTooltip, buttonText),
                    Style = StyleManager.GetEffectiveStyle(),
                    ReferenceRectangle = new System.Drawing.Rectangle(button.Parent.PointToScreen(button.Bounds.Location), button.Bounds.Size),
                    Visible = true
                };
            toolTips.Add(button, tooltip);
            button.Tooltip = buttonText;
        }

        /// <summary>
        /// Copies only the command-related fields. Name, order, execution flags and exclusions on
        /// the stored object stay untouched.
        /// </summary>
        private void thPtyCommand_DataChanged(ThirdpartyConfigurationCommand config)
        {
            thirdPartyConfigCommand.CommandToExecute = config.CommandToExecute;
            thirdPartyConfigCommand.CommandType = config.CommandType;
            thirdPartyConfigCommand.EscapeQuotes = config.EscapeQuotes;
            thirdPartyConfigCommand.StripExternalDialingPrefix = config.StripExternalDialingPrefix;
            thirdPartyConfigCommand.StripUsCountryCode = config.StripUsCountryCode;
            thirdPartyConfigCommand.MaxMessageLength = config.MaxMessageLength;

            thirdPartyConfigCommand.HomeAreaCode = config.HomeAreaCode;

            CommandDataChanged();
        }

        private void CommandDataChanged()
        {
            if (DataChanged == null) 
                return;

            DataChanged(thirdPartyConfigCommand);
        }

        #region Execution times

        private void thPtyExecutionTime1_ExecuteOnInboundChanged(bool value)
        {
            thirdPartyConfigCommand.ExecuteOnInbound = value;
            ShowExecutionState();
            CommandDataChanged();
        }

        private void thPtyExecutionTime1_ExecuteOnOutboundChanged(bool value)
        {
            thirdPartyConfigCommand.ExecuteOnOutbound = value;
            ShowExecutionState();
            CommandDataChanged();
        }

        private void thPtyExecutionTime1_OnlyIfCallIsAnsweredChanged(bool value)
        {
            thirdPartyConfigCommand.OnlyIfCallIsAnswered = value;
            ShowExecutionState();
            CommandDataChanged();
        }

        private void thPtyExecutionTime1_OnlyIfCallerNotInContactsChanged(bool value)
        {
            thirdPartyConfigCommand.OnlyIfCallerNotInContacts = value;
            ShowExecutionState();
            CommandDataChanged();
        }

        private void thPtyExecutionTime1_NotForInternalCallsChanged(bool value)
        {
            thirdPartyConfigCommand.NotForInternalCalls = value;
            ShowExecutionState();
            CommandDataChanged();
        }

        /// <summary>
        /// No ShowExecutionState call here, because the summary sentence does not mention
        /// exclusions.
        /// </summary>
        private void thPtyExecutionTime1_AppearanceExclusionsChanged(HashSet<string> value)
        {
            thirdPartyConfigCommand.AppearanceExclusions = value;
            CommandDataChanged();
        }
        #endregion

        /// <summary>
        /// ShowToolTip runs first, so the timer restarts before the tracked button is compared.
        /// </summary>
        private void panelBottom_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ShowToolTip(e.Location);

            // GetChildAtPoint uses panel client coordinates, which match e.Location because sender
            // is panelBottom. The result is null over empty space.
            ButtonX button = ((Control)sender).GetChildAtPoint(e.Location) as ButtonX;
            // Moving within the same button keeps its tooltip as it is.
            if (button == btnMoveDown)
                return;

            // Hides the previous button's tooltip before switching tracking to the new button,
            // which may be null.
            HideToolTip();

            btnMoveDown = button;
        }

        /// <summary>
        /// Restarts the timer only once the pointer has left the current hover zone, so small
        /// movements do not reset the delay.
        /// </summary>
        private void ShowToolTip(System.Drawing.Point e)
        {
            if (moveDownLabelRectangle.Contains(e) == true)
                return;

            ttipMoveDown.Stop();
            UpdateMoveDownLabelRectangle(e);

            // The interval is re-read on each start, so a changed system hover time takes effect
            // on the next hover.
            ttipMoveDown.Interval = SystemInformation.MouseHoverTime;
            ttipMoveDown.Start();
        }

        /// <summary>
        /// Places the zone at the pointer, offset left by a seventh of the hover width and up by a
        /// sixth of its height. For example, a 14x12 hover size at (50, 30) gives a rectangle at
        /// (48, 28) sized 14x12.
        /// </summary>
        private void UpdateMoveDownLabelRectangle(System.Drawing.Point e)
        {
            var moveDownSize = SystemInformation.MouseHoverSize;
            var moveDownSizeX = moveDownSize.Width / 7;
            var moveDownSizeY = moveDownSize.Height / 6;

            moveDownLabelRectangle = new System.Drawing.Rectangle(e.X - moveDownSizeX, e.Y - moveDownSizeY,
              moveDownSize.Width, moveDownSize.Height);
        }

        private void panelBottom_MouseLeave(object sender, EventArgs e)
        {
            ttipMoveDown.Stop();
            HideToolTip();
            // Clearing the tracked button means a later move starts with no tooltip to hide.
            btnMoveDown = null;
        }

        private void HideToolTip()
        {
            if (btnMoveDown == null)
                return;

            // The indexer throws if the tracked button was never registered through AddTooltip.
            var toolTip = toolTips[btnMoveDown];
            toolTip.Hide();
            toolTip.Visible = false;
        }

        private void ttipMoveDown_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot in effect: it stops here and only ShowToolTip starts it again.
            ttipMoveDown.Stop();
            ShowTooltipIfMouseOver();
        }

        private void ShowTooltipIfMouseOver()
        {
            // Returns when no button is tracked or the tracked button is enabled, so the popup
            // appears only over disabled buttons.
            if ((btnMoveDown == null) || btnMoveDown.Enabled)
                return;

            var tipDown = toolTips[btnMoveDown];
            // Skips a tooltip already showing, so repeated ticks do not re-show it.
            if (tipDown.Visible)
                return;

            tipDown.ShowToolTip();
            tipDown.Visible = true;
        }

        #endregion
    }
}
