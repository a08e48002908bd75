using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Fensatix.Utility;
using App;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Keyboard;

namespace Fensatix.Interact.UI
{
    public class DialPromptForm : BrandedForm
    {
        /// <summary>
        /// Initialize a promp for how to dial out when there's an active call
        /// </summary>
        public DialPromptForm()
        {
            InitializeComponent();
            InitializeControls();
            InitializeLocalization();
        }
        /// <summary>
        /// Initialize apperance of all controls
        /// </summary>
        void InitializeControls()
        {
            Font f = FontHelper.Instance.CreateFont(System.Drawing.FontStyle.Regular, ConstantTable.ReadFloat(6364));
            m_messageLabel.Font = f;
            m_okButton.Font = f;
            m_cancelButton.Font = f;
            m_dialInCallButton.Font = f;
            m_holdAndDialButton.Font = f;

            m_messageLabel.ForeColor = ThemeSupport.Text;
            m_dialInCallButton.TextColor = ThemeSupport.CheckBoxLabelText;
            m_holdAndDialButton.TextColor = ThemeSupport.CheckBoxLabelText;

            BackColor = ThemeSupport.WindowBackground;

            m_okButton.Text = UIStrings.OK;
            m_cancelButton.Text = UIStrings.Cancel;
            m_dialInCallButton.Text = UIStrings.DialPrompt_DialInCall;
            m_holdAndDialButton.Text = UIStrings.DialPrompt_HoldAndDial;

            // On dialog title
            Text = UIStrings.DialPrompt_Title;
        }
        /// <summary>
        /// Wire up events handlers
        /// </summary>
        void InitializeLocalization()
        {
            m_okButton.Click += HandleOkButtonClicked;
        }
        /// <summary>
        /// Gets or sets the dialog title.
        /// </summary>
        public sealed override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        /// <summary>
        /// Handle OK clicked.
        /// </summary>
        /// <param name="sender">object sending the event</param>
        /// <param name="e">event args</param>
        void HandleOkButtonClicked(object sender, EventArgs e)
        {
            m_response = m_dialInCallButton.Checked ? DialPromptResponse.DialInCall : DialPromptResponse.HoldAndDial;
            this.Dispose();
        }
        /// <summary>
        /// Launch the dialog and return the response
        /// </summary>
        public DialPromptResponse PromptUser(Phone.Phone phone, Form parentForm)
        {
            m_response = DialPromptResponse.Cancel;
            DialPromptInitializeForm(phone);

            ShowDialog(parentForm);

            return m_response;
        }
        /// <summary>
        /// Initialize the dialog check box visibility and states
        /// </summary>
        void DialPromptInitializeForm(Phone.Phone phone)
        {
            if (PhoneDefaultAppearanceCanHold(phone))
            {
                m_holdAndDialButton.Enabled = Interact.Settings.Instance.UseHoldAndDial;
                m_holdAndDialButton.Checked = Settings.Instance.HoldAndDial;
                m_messageLabel.Text = UIStrings.DialPrompt_Message;
            }
            else
            {
                m_holdAndDialButton.Visible = Settings.Instance.UseHoldAndDial;
                m_dialInCallButton.Visible = Settings.Instance.UseCallSetup;
                m_dialInCallButton.Checked = Settings.Instance.NewCallSetup;
                m_messageLabel.Text = UIStrings.DialPrompt_CantHoldMessage;
            }
        }

        /// <summary>
        /// Evaluate the default appearance's ability to Hold. Trace a bunch of stuff if it CAN'T put a call on hold.
        /// </summary>
        static bool PhoneDefaultAppearanceCanHold(Phone.Phone phone)
        {
            string defaultAppID = phone.DefaultAppearance.ID;
            Phone.Appearance appearance;
            if (phone.Appearances.TryGetValue(defaultAppID, out appearance))
            {
                return appearance.CanUse;
            }
            Trace.Instance.TraceWarning("Did not find Default appearance with ID '" + defaultAppID + 
                "' in loaded appearances. Can the current appearance be placed on Hold?");
            foreach (KeyValuePair<string, Phone.Appearance> kv in phone.Appearances)
            {
                Trace.Instance.TraceInformation(kv.Key + "' that can hold? " + kv.Value.DisplayName);
            }
            return false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialPromptForm));
            this.m_okButton = new MetroUIButtonX();
            this.m_contentPanel = new System.Windows.Forms.Panel();
            this.m_holdAndDialButton = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_dialInCallButton = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_messageLabel = new DevComponents.DotNetBar.LabelX();
            this.m_buttonPanel = new System.Windows.Forms.Panel();
            this.m_cancelButton = new MetroUIButtonX();
            this.m_contentPanel.SuspendLayout();
            this.m_buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // brandingPanel
            // 
            this.brandingPanel.Size = new System.Drawing.Size(ConstantTable.ReadInt(6408), ConstantTable.ReadInt(6412));
            // 
            // m_okButton
            // 
            this.m_okButton.AccessibleRole = (System.Windows.Forms.AccessibleRole)ConstantTable.ReadInt(6416);
            this.m_okButton.Anchor = (System.Windows.Forms.AnchorStyles)ConstantTable.ReadInt(6420);
            this.m_okButton.ColorTable = (DevComponents.DotNetBar.eButtonColor)ConstantTable.ReadInt(6424);
            this.m_okButton.FocusCuesEnabled = ConstantTable.ReadInt(6428) != 0;
            this.m_okButton.Font = new System.Drawing.Font(Strings.ReadString(6921), ConstantTable.ReadFloat(6432), (System.Drawing.FontStyle)ConstantTable.ReadInt(6436), (System.Drawing.GraphicsUnit)ConstantTable.ReadInt(6440), (byte)ConstantTable.ReadInt(6444));
            this.m_okButton.ImageFixedSize = new System.Drawing.Size(ConstantTable.ReadInt(6448), ConstantTable.ReadInt(6452));
            this.m_okButton.Location = new System.Drawing.Point(ConstantTable.ReadInt(6456), ConstantTable.ReadInt(6460));
            this.m_okButton.Name = Strings.ReadString(7313);
            this.m_okButton.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.m_okButton.Size = new System.Drawing.Size(ConstantTable.ReadInt(6464), ConstantTable.ReadInt(6468));
            ((DevComponents.DotNetBar.PopupItemControl)this.m_okButton).Style = (DevComponents.DotNetBar.eDotNetBarStyle)ConstantTable.ReadInt(6472);
            this.m_okButton.TabIndex = ConstantTable.ReadInt(6476);
            this.m_okButton.Text = Strings.ReadString(12314);
            // 
            // m_contentPanel
            // 
            this.m_contentPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_contentPanel.Controls.Add(this.m_holdAndDialButton);
            this.m_contentPanel.Controls.Add(this.m_dialInCallButton);
            this.m_contentPanel.Controls.Add(this.m_messageLabel);
            this.m_contentPanel.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt(6480);
            this.m_contentPanel.ForeColor = System.Drawing.Color.White;
            this.m_contentPanel.Location = new System.Drawing.Point(ConstantTable.ReadInt(6484), ConstantTable.ReadInt(6488));
            this.m_contentPanel.Name = Strings.ReadString(12319);
            this.m_contentPanel.Size = new System.Drawing.Size(ConstantTable.ReadInt(6492), ConstantTable.ReadInt(6496));
            this.m_contentPanel.TabIndex = ConstantTable.ReadInt(6500);
            // 
            // m_holdAndDialButton
            // 
            this.m_holdAndDialButton.AutoSize = ConstantTable.ReadInt(6504) != 0;
            ((DevComponents.DotNetBar.BaseItemControl)this.m_holdAndDialButton).BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)ConstantTable.ReadInt(6508);
            this.m_holdAndDialButton.CheckBoxStyle = (DevComponents.DotNetBar.eCheckBoxStyle)ConstantTable.ReadInt(6512);
            ((DevComponents.DotNetBar.BaseItemControl)this.m_holdAndDialButton).FocusCuesEnabled = ConstantTable.ReadInt(6516) != 0;
            this.m_holdAndDialButton.ForeColor = System.Drawing.Color.Black;
            this.m_holdAndDialButton.Location = new System.Drawing.Point(ConstantTable.ReadInt(6520), ConstantTable.ReadInt(6524));
            this.m_holdAndDialButton.Name = Strings.ReadString(12344);
            this.m_holdAndDialButton.Size = new System.Drawing.Size(ConstantTable.ReadInt(6528), ConstantTable.ReadInt(6532));
            this.m_holdAndDialButton.TabIndex = ConstantTable.ReadInt(6536);
            this.m_holdAndDialButton.Text = Strings.ReadString(12363);
            // 
            // m_dialInCallButton
            // 
            this.m_dialInCallButton.AutoSize = ConstantTable.ReadInt(6540) != 0;
            ((DevComponents.DotNetBar.BaseItemControl)this.m_dialInCallButton).BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)ConstantTable.ReadInt(6544);
            this.m_dialInCallButton.CheckBoxStyle = (DevComponents.DotNetBar.eCheckBoxStyle)ConstantTable.ReadInt(6548);
            ((DevComponents.DotNetBar.BaseItemControl)this.m_dialInCallButton).FocusCuesEnabled = ConstantTable.ReadInt(6552) != 0;
            this.m_dialInCallButton.ForeColor = System.Drawing.Color.Silver;
            this.m_dialInCallButton.Location = new System.Drawing.Point(ConstantTable.ReadInt(6556), ConstantTable.ReadInt(6560));
            this.m_dialInCallButton.Name = Strings.ReadString(12372);
            this.m_dialInCallButton.Size = new System.Drawing.Size(ConstantTable.ReadInt(6564), ConstantTable.ReadInt(6568));
            this.m_dialInCallButton.TabIndex = ConstantTable.ReadInt(6572);
            this.m_dialInCallButton.Text = Strings.ReadString(12391);
            // 
            // m_messageLabel
            // 
            this.m_messageLabel.Anchor = (System.Windows.Forms.AnchorStyles)ConstantTable.ReadInt(6576);
            ((DevComponents.DotNetBar.BaseItemControl)this.m_messageLabel).BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)ConstantTable.ReadInt(6580);
            this.m_messageLabel.ForeColor = System.Drawing.Color.Silver;
            this.m_messageLabel.Location = new System.Drawing.Point(ConstantTable.ReadInt(6584), ConstantTable.ReadInt(6588));
            this.m_messageLabel.Name = Strings.ReadString(12400);
            this.m_messageLabel.Size = new System.Drawing.Size(ConstantTable.ReadInt(6592), ConstantTable.ReadInt(6596));
            this.m_messageLabel.TabIndex = ConstantTable.ReadInt(6600);
            this.m_messageLabel.Text = Strings.ReadString(12421);
            this.m_messageLabel.WordWrap = ConstantTable.ReadInt(6604) != 0;
            // 
            // m_buttonPanel
            // 
            this.m_buttonPanel.BackColor = ThemeSupport.ControlsPanel;
            this.m_buttonPanel.Controls.Add(this.m_okButton);
            this.m_buttonPanel.Controls.Add(this.m_cancelButton);
            this.m_buttonPanel.Dock = (System.Windows.Forms.DockStyle)ConstantTable.ReadInt(6608);
            this.m_buttonPanel.Location = new System.Drawing.Point(ConstantTable.ReadInt(6612), ConstantTable.ReadInt(6616));
            this.m_buttonPanel.Name = Strings.ReadString(6986);
            this.m_buttonPanel.Size = new System.Drawing.Size(ConstantTable.ReadInt(6620), ConstantTable.ReadInt(6624));
            this.m_buttonPanel.TabIndex = ConstantTable.ReadInt(6628);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.AccessibleRole = (System.Windows.Forms.AccessibleRole)ConstantTable.ReadInt(6632);
            this.m_cancelButton.Anchor = (System.Windows.Forms.AnchorStyles)ConstantTable.ReadInt(6636);
            this.m_cancelButton.ColorTable = (DevComponents.DotNetBar.eButtonColor)ConstantTable.ReadInt(6640);
            this.m_cancelButton.DialogResult = (System.Windows.Forms.DialogResult)ConstantTable.ReadInt(6644);
            this.m_cancelButton.FocusCuesEnabled = ConstantTable.ReadInt(6648) != 0;
            this.m_cancelButton.Font = new System.Drawing.Font(Strings.ReadString(6921), ConstantTable.ReadFloat(6652), (System.Drawing.FontStyle)ConstantTable.ReadInt(6656), (System.Drawing.GraphicsUnit)ConstantTable.ReadInt(6660), (byte)ConstantTable.ReadInt(6664));
            this.m_cancelButton.ImageFixedSize = new System.Drawing.Size(ConstantTable.ReadInt(6668), ConstantTable.ReadInt(6672));
            this.m_cancelButton.Location = new System.Drawing.Point(ConstantTable.ReadInt(6676), ConstantTable.ReadInt(6680));
            this.m_cancelButton.Name = Strings.ReadString(7324);
            this.m_cancelButton.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.m_cancelButton.Size = new System.Drawing.Size(ConstantTable.ReadInt(6684), ConstantTable.ReadInt(6688));
            ((DevComponents.DotNetBar.PopupItemControl)this.m_cancelButton).Style = (DevComponents.DotNetBar.eDotNetBarStyle)ConstantTable.ReadInt(6692);
            this.m_cancelButton.TabIndex = ConstantTable.ReadInt(6696);
            this.m_cancelButton.Text = Strings.ReadString(12434);
            // 
            // DialPromptForm
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(ConstantTable.ReadFloat(6700), ConstantTable.ReadFloat(6704));
            this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)ConstantTable.ReadInt(6708);
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(ConstantTable.ReadInt(6712), ConstantTable.ReadInt(6716));
            this.ControlBox = ConstantTable.ReadInt(6720) != 0;
            this.Controls.Add(this.m_buttonPanel);
            this.Controls.Add(this.m_contentPanel);
            this.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)ConstantTable.ReadInt(6724);
            this.Icon = (System.Drawing.Icon)resources.GetObject(Strings.ReadString(12447));
            this.MaximizeBox = ConstantTable.ReadInt(6728) != 0;
            this.Name = Strings.ReadString(12468);
            this.ShowIcon = ConstantTable.ReadInt(6732) != 0;
            this.StartPosition = (System.Windows.Forms.FormStartPosition)ConstantTable.ReadInt(6736);
            this.TopMost = ConstantTable.ReadInt(6740) != 0;
            this.Controls.SetChildIndex(this.m_contentPanel, ConstantTable.ReadInt(6744));
            this.Controls.SetChildIndex(this.m_buttonPanel, ConstantTable.ReadInt(6748));
            this.Controls.SetChildIndex(this.brandingPanel, ConstantTable.ReadInt(6752));
            this.m_contentPanel.ResumeLayout(ConstantTable.ReadInt(6756) != 0);
            this.m_contentPanel.PerformLayout();
            this.m_buttonPanel.ResumeLayout(ConstantTable.ReadInt(6760) != 0);
            this.ResumeLayout(ConstantTable.ReadInt(6764) != 0);
        }

        /// <summary>
        /// What the user wants to do
        /// </summary>
        public enum DialPromptResponse
        {
            /// <summary>
            /// Put the current call on hold, don't use the new appearance feature.
            /// </summary>
            HoldAndDial,
            /// <summary>
            /// Put the current call on hold, and use the new appearance feature.
            /// </summary>
            DialInCall,
            /// <summary>
            /// User has decided not to complete the call.
            /// </summary>
            Cancel,
        };
        DialPromptResponse m_response;

        System.ComponentModel.IContainer components = null;
        System.Windows.Forms.Panel m_contentPanel;
        System.Windows.Forms.Panel m_buttonPanel;
        MetroUIButtonX m_okButton;
        DevComponents.DotNetBar.Controls.CheckBoxX m_holdAndDialButton;
        DevComponents.DotNetBar.Controls.CheckBoxX m_dialInCallButton;
        DevComponents.DotNetBar.LabelX m_messageLabel;
        MetroUIButtonX m_cancelButton;
    }
}
