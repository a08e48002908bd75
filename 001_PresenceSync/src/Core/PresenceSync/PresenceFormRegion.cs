using System;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.OL;
using OutlookAccess;
using OutlookAddins;
using IPCInterface;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookPresenceSyncAddIn
{
    /// <summary>
    /// Form region above an appointment's body that shows the Fensatix presence the appointment sets.
    /// </summary>
    public class PresenceFormRegion : ADXOlForm
    {
        private Label lblCaption;
        private Label lblPresence;
        private Outlook.ItemEvents_10_Event watchedItem;

        public PresenceFormRegion()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // a presence picked in the inspector's gallery changes the item's property: the region shows it at once
            watchedItem = (InspectorObj as Outlook.Inspector)?.CurrentItem as Outlook.ItemEvents_10_Event;
            if (watchedItem != null)
            {
                watchedItem.CustomPropertyChange += OnCustomPropertyChange;
            }
            UpdatePresence();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (watchedItem != null)
            {
                watchedItem.CustomPropertyChange -= OnCustomPropertyChange;
                watchedItem = null;
            }
            base.OnFormClosed(e);
        }

        private void OnCustomPropertyChange(string name)
        {
            if (name == PresencePropertyHelper.PresencePropertyName)
            {
                UpdatePresence();
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            UpdatePresence();
        }

        private void UpdatePresence()
        {
            try
            {
                object item = (InspectorObj as Outlook.Inspector)?.CurrentItem;
                if (item == null)
                {
                    return;
                }
                using (BelletorOutlookAppointmentItem appointment = BelletorOutlookFactory.GetInstance(OutlookAppObj).CreateAppointmentItemFromObject(item))
                {
                    OutlookPresenceSetting setting = OutlookPresenceSettings.IdToSetting(PresencePropertyHelper.GetPresenceIdForAppointment(appointment));
                    lblPresence.Text = PresenceInfoMapper.LabelForSetting(setting);
                }
            }
            catch (Exception exception)
            {
                AddInHandler.HandleExceptionNoMessageBox(exception);
            }
        }

        private void InitializeComponent()
        {
            lblCaption = new Label();
            lblPresence = new Label();
            SuspendLayout();

            // lblCaption
            lblCaption.AutoSize = true;
            lblCaption.Location = new Point(8, 8);
            lblCaption.Name = "lblCaption";
            lblCaption.Text = "Fensatix presence during this appointment:";

            // lblPresence
            lblPresence.AutoSize = true;
            lblPresence.Font = new Font(Font, FontStyle.Bold);
            lblPresence.Location = new Point(260, 8);
            lblPresence.Name = "lblPresence";

            // PresenceFormRegion
            ClientSize = new Size(480, 30);
            Controls.Add(lblCaption);
            Controls.Add(lblPresence);
            Name = "PresenceFormRegion";
            Text = "Fensatix Presence";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
