/*
 * Shows a modal dialog with one button per phone number. Clicking a button stores that number's
 * raw text in SelectedNumber and sets DialogResult to OK; Cancel returns Cancel. Callers pick one
 * of the three Reconfigure methods, which set the display formatter and the base height and then
 * call Configure. Configure stores the list and prefix, clears the selection and rebuilds the
 * buttons. Button labels come from either a Lync endpoint type or contact phone data, both behind
 * NumberToDial.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data.Contacts;
using Microsoft.Lync.Model;
using Feature = OutlookAccess.UI.Feature;
using Fensatix.Interact.UI.Properties;
using Fensatix.Interact.UI;
using Fensatix.Interact.Utility;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Fensatix.Utility;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public class ContactNumberToDialForm : BrandedForm
    {
        /// <summary>
        /// Base form heights copied into m_Offset. PopulateNumberLabels adds 45 per number, so
        /// three numbers give 116 + 135 = 251 or 146 + 135 = 281.
        /// </summary>
        private const int NUM_PADDING = 116;
        private const int LBL_PADDING = 146;
        private const int BTN_HEIGHT = 37;

        /// <summary>
        /// WorkPhone and OtherPhone share the business label. LyncNumberToDial.Label indexes this
        /// table directly, so an endpoint type not listed here throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ContactEndpointType, string> s_endpointTypeToLabel = new Dictionary<ContactEndpointType, string>
        {
            {ContactEndpointType.WorkPhone, UIStringResources.BusinessPhone},
            {ContactEndpointType.OtherPhone, UIStringResources.BusinessPhone},
            {ContactEndpointType.HomePhone, UIStringResources.PersonalPhone},
            {ContactEndpointType.MobilePhone, UIStringResources.MobilePhone}
        };

        public interface NumberToDial
        {
            string Number { get; }
           string Label { get; }
        }


        public class LyncNumberToDial : NumberToDial
        {
            private readonly ContactEndpointType m_Type;
            private readonly string m_LyncNumber;

            public LyncNumberToDial(ContactEndpointType type, string number)
            {
                m_Type = type;
                m_LyncNumber = number;
            }

            public string Number
            {
                get { return m_LyncNumber; }
            }

            public string Label
            {
                get { return s_endpointTypeToLabel[m_Type]; }
            }
        }

        public class ContactNumberToDial : NumberToDial
        {
            private readonly ReadonlyContactPhoneNumberData m_ContactNumber;

            public ContactNumberToDial(ReadonlyContactPhoneNumberData number)
            {
                m_ContactNumber = number;
            }

            public string Number
            {
                get { return m_ContactNumber.PhoneNumber; }
            }

            public string Label
            {
                get { return m_ContactNumber.Label; }
            }
        }

        /// <summary>
        /// Holds the unformatted Number of the clicked entry. Configure resets it to empty, and it
        /// stays empty if the dialog is cancelled.
        /// </summary>
        public string SelectedNumber
        {
            get { return m_SelectedNumber; }
            private set { m_SelectedNumber = value; }
        }

        /// <summary>
        /// Read live from the checkbox, so it reflects the user's choice only after the dialog
        /// closes.
        /// </summary>
        public bool MakeDefault
        {
            get { return makeDefaultCheckBox.Checked; }
        }

        /// <summary>
        /// Tracks only the generated number buttons, so a rebuild can remove them without touching
        /// descriptionLabel or the checkbox, which live in the same panel.
        /// </summary>
        private readonly List<Control> m_NumberLabels = new List<Control>();
        private List<NumberToDial> m_Numbers;
        private string m_ExternalPrefix;
        private readonly Font m_LabelFont;
        private int m_Offset;
        private Func<string, string> m_PhoneFormatter;
        private string m_SelectedNumber;

        private IContainer components;
        private Panel numberPanel;
        private Panel buttonPanel;
        private Label descriptionLabel;
        private CheckBoxX makeDefaultCheckBox;
        private MetroUIButtonX cancelButton;

        public ContactNumberToDialForm()
        {
            InitializeComponent();
            m_LabelFont = FontHelper.Instance.CreateFont(FontStyle.Bold, FontSize.Label);
            InitializeLocalization();
        }

        public void ReconfigureWithExternalNumbers(List<NumberToDial> numbers, string externalPrefix)
        {
            // The lambda reads the m_ExternalPrefix field when it runs, not this parameter. That
            // works because Configure assigns the field before any button text is formatted.
            m_PhoneFormatter = l => PhoneNumberUtils.FormatInternalNumberWithPossiblePrefix(l, m_ExternalPrefix);
            m_Offset = LBL_PADDING;
            Configure(numbers, externalPrefix);
            makeDefaultCheckBox.Visible = Feature.PREFERRED_NUMBER;
        }

        public void ReconfigureWithInternalNumbers(List<NumberToDial> numbers, string externalPrefix)
        {
            m_PhoneFormatter = PhoneNumberUtils.FormatStandardInternalNumber;
            m_Offset = NUM_PADDING;
            Configure(numbers, externalPrefix);
            makeDefaultCheckBox.Visible = Feature.PREFERRED_NUMBER;
        }

        private void InitializeLocalization()
        {
            Text = DialogResources.SelectPhoneNumber;
            makeDefaultCheckBox.Font = m_LabelFont;
            makeDefaultCheckBox.Text = DialogResources.PhoneNumberSelectorMakeDefault;
            cancelButton.Text = BrandedFormResources.Cancel;
        }

        /// <summary>
        /// Callers must set m_PhoneFormatter and m_Offset first, because PopulateNumberLabels uses
        /// both while building the buttons.
        /// </summary>
        private void Configure(List<NumberToDial> numbers, string externalPrefix)
        {
            m_Numbers = numbers;
            m_ExternalPrefix = externalPrefix;
            SelectedNumber = string.Empty;
            // The checkbox is reset from the saved setting on every reconfigure, discarding the
            // previous ticked state.
            makeDefaultCheckBox.Checked = Settings.Default.preferredNumberDefaultChecked;
            PopulateNumberLabels();
        }

        public void ReconfigureWithInternalNumbersAndDefault(List<NumberToDial> numbers, string externalPrefix)
        {
            m_PhoneFormatter = PhoneNumberUtils.FormatStandardInternalNumber;
            m_Offset = LBL_PADDING;
            Configure(numbers, externalPrefix);
            makeDefaultCheckBox.Visible = true;
        }
        

        private void PopulateNumberLabels()
        {
            // Removes and disposes the buttons from the previous configuration so repeated
            // reconfigures do not stack duplicates.
            m_NumberLabels.ForEach(control =>
                                     {
                                         numberPanel.Controls.Remove(control);
                                         control.Dispose();
                                     });
            m_NumberLabels.Clear();

            descriptionLabel.Text = DialogResources.SelectNumberToUse;
            descriptionLabel.Font = m_LabelFont;
            descriptionLabel.ForeColor = AColors.LightText;
            BackColor = AColors.DarkSubBorder;

            for (int index = 0; index < m_Numbers.Count; index++)
            {
                AddNumberButton(index);
            }

            // Number buttons are placed 45 pixels apart, so the form grows by 45 per entry on top
            // of the chosen base height. An empty list leaves just the base height.
            Height = m_Offset + m_Numbers.Count*45;
        }

        private void AddNumberButton(int index)
        {
            // The first button sits at y 45, below descriptionLabel at y 10, and each later one
            // steps down 45 (index 2 is at y 135).
            var btn = new MetroUIButtonX
                      {
                          AccessibleRole = AccessibleRole.PushButton,
                          Anchor = AnchorStyles.Left | AnchorStyles.Right,
                          ColorTable = eButtonColor.Office2007WithBackground,
                          Location = new Point(19, 45 + index * 45),
                          Size = new Size(402, 48),
                          Style = eDotNetBarStyle.StyleManagerControlled,
                          Text = FormatNumberText(index),
                          Font = m_LabelFont,
                      };
            // The lambda captures this call's index, so each button reports its own entry. It
            // reads m_Numbers when clicked, and setting DialogResult closes a modal dialog.
            btn.Click += (sender, e) =>
                         {
                             SelectedNumber = m_Numbers[index].Number;
                             DialogResult = DialogResult.OK;
                         };
            numberPanel.Controls.Add(btn);
            m_NumberLabels.Add(btn);
        }

        private string FormatNumberText(int index)
        {
            var n = m_Numbers[index].Number;
            var p = m_PhoneFormatter(n);
            // Logs both the raw and the formatted number so the formatter's output can be compared
            // with its input.
            Trace.Instance.Debug("Number to dial " + n + " formatted as " + p + ".");

            // The label is argument 0 and the formatted number is argument 1 in the shared format
            // string.
            return string.Format(ContactPhoneNumberFormatter.NumberWithLabelFormat, m_Numbers[index].Label, p);
        }

        /// <summary>
        /// Wraps contact phone data so it can be mixed with Lync entries in one list.
        /// </summary>
        public static NumberToDial MakeNumberToDial(ReadonlyContactPhoneNumberData number)
        {
            return new ContactNumberToDial(number);
        }

        /// <summary>
        /// Disposes only the designer container. The generated buttons are released through
        /// m_NumberLabels on rebuild.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the designer layout; InitializeLocalization then replaces the placeholder texts.
        /// The child indexes put numberPanel in front, so the bottom-docked buttonPanel takes its
        /// strip and numberPanel fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ContactNumberToDialForm));
            buttonPanel = new Panel();
            cancelButton = new MetroUIButtonX();
            numberPanel = new Panel();
            makeDefaultCheckBox = new CheckBoxX();
            descriptionLabel = new Label();
            buttonPanel.SuspendLayout();
            numberPanel.SuspendLayout();
            SuspendLayout();
            // 
            // brandingPanel
            // 
            brandingPanel.Size = new Size(440, 60);
            // 
            // buttonPanel
            // 
            buttonPanel.BackColor = AColors.DarkSubBorder;
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.Location = new Point(0, 250);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Size = new Size(440, 55);
            buttonPanel.TabIndex = 1;
            // 
            // cancelButton
            // 
            cancelButton.AccessibleRole = AccessibleRole.PushButton;
            cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cancelButton.ColorTable = eButtonColor.Office2007WithBackground;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.FocusCuesEnabled = false;
            cancelButton.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            cancelButton.ImageFixedSize = new Size(16, 16);
            cancelButton.Location = new Point(331, 12);
            cancelButton.Name = "cancelButton";
            cancelButton.Shape = new RoundRectangleShapeDescriptor();
            cancelButton.Size = new Size(90, 32);
            cancelButton.Style = eDotNetBarStyle.StyleManagerControlled;
            cancelButton.TabIndex = 0;
            cancelButton.Text = "Cancel";
            // 
            // numberPanel
            // 
            numberPanel.BackColor = Color.Transparent;
            numberPanel.Controls.Add(makeDefaultCheckBox);
            numberPanel.Controls.Add(descriptionLabel);
            numberPanel.Dock = DockStyle.Fill;
            numberPanel.Location = new Point(0, 60);
            numberPanel.Name = "numberPanel";
            numberPanel.Size = new Size(440, 190);
            numberPanel.TabIndex = 2;
            // 
            // makeDefaultCheckBox
            // 
            makeDefaultCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            makeDefaultCheckBox.AutoSize = true;
            makeDefaultCheckBox.BackgroundStyle.CornerType = eCornerType.Square;
            makeDefaultCheckBox.Location = new Point(19, 160);
            makeDefaultCheckBox.Name = "makeDefaultCheckBox";
            makeDefaultCheckBox.Size = new Size(150, 19);
            makeDefaultCheckBox.TabIndex = 1;
            makeDefaultCheckBox.Text = "Make default";
            // 
            // descriptionLabel
            // 
            descriptionLabel.AutoSize = true;
            descriptionLabel.Location = new Point(16, 10);
            descriptionLabel.Name = "descriptionLabel";
            descriptionLabel.Size = new Size(150, 17);
            descriptionLabel.TabIndex = 0;
            descriptionLabel.Text = "Select a number";
            // 
            // ContactNumberToDialForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(440, 305);
            ControlBox = false;
            Controls.Add(numberPanel);
            Controls.Add(buttonPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "ContactNumberToDialForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            TopMost = true;
            Controls.SetChildIndex(buttonPanel, 0);
            Controls.SetChildIndex(numberPanel, 0);
            Controls.SetChildIndex(brandingPanel, 2);
            buttonPanel.ResumeLayout(false);
            numberPanel.ResumeLayout(false);
            numberPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
