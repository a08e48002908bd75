/*
 * Shows a non-foreign account listing, choosing whether the from-device label and share button
 * appear and filling in an availability panel. Both controls compare the account's shareability,
 * or a flag alone, against integers read through EmbeddedBinaryReader. Each visibility update
 * triggers an availability refresh. The refresh resets the panel on the UI, loads the text on
 * WorkQueue, then writes it back through UiDispatcher. Outlook status changes run the same
 * refresh.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Fensatix.Interact.Validation;
using DevComponents.DotNetBar;
using System.ComponentModel;
using Singletons;

namespace Fensatix.Interact.UI
{
    public class LocalAccountListingControl: ForeignAccountListingControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public LocalAccountListingControl():base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The account this listing shows.
        /// </summary>
        private Fensatix.Interact.Data.Contacts.ReadonlySourceAccountData SelectedSoftphoneItem => Account;

        /// <summary>
        /// This listing always reports itself as not foreign.
        /// </summary>
        public override bool IsForeign
        {
            get 
            {
                return false; 
            }
        }

        protected override void UpdateFromDeviceItemVisibility()
        {
            // Computed once and shared by both visibility checks below.
            Boolean isCallShareable = AccessFilters.IsCallFromShareable(SelectedSoftphoneItem);

            // For accounts matching IsLocalAccountListingControl, shareability becomes 1 or 0 and
            // must equal the stored integer. For example, shareable gives 1, so the label shows
            // only if the value read is 1. Otherwise any nonzero stored value shows it.
            lblFromDevice.Visible = (AccessFilters.IsLocalAccountListingControl(SelectedSoftphoneItem)
                ? (isCallShareable ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(912)
                : EmbeddedBinaryReader.ReadInt32(916) != 0);

            btnShareFrom.Visible = (AccessFilters.IsLocalAccountListingControl(SelectedSoftphoneItem) 
                ? (isCallShareable ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(920) 
                : EmbeddedBinaryReader.ReadInt32(924) != 0);

            RefreshAvailabilityInfo();
        }

        /// <summary>
        /// The reset goes through UiInvoker before the background load is queued.
        /// </summary>
        private void RefreshAvailabilityInfo()
        {
            UiInvoker.Invoke(this, new Action(ResetAvailabilityInfo));
            WorkQueue.Enqueue(new WaitCallback(LoadAvailabilityInfo), EmbeddedStringTable.ReadString(1120));
        }

        private void LoadAvailabilityInfo(object state)
        {
            // The text is fetched on the WorkQueue thread, and the controls are updated only
            // inside the UiDispatcher call, since WinForms controls belong to their UI thread.
            string availabilityText = AvailabilityTextProvider.GetText(this);
            UiDispatcher.Invoke(this, new Action(() => {
                // Emptiness becomes 1 or 0 and is compared with the stored integer to decide
                // visibility.
                panelAvailabilityInfo.Visible = (string.IsNullOrEmpty(availabilityText) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(425324);
                lblAvailabilityInfo.Text = availabilityText;
            }));
        }

        protected override void OnOutlookStatusChanged(object sender, EventArgs e)
        {
            // Routes the refresh through UiDispatcher, whichever thread raised the event.
            UiDispatcher.Invoke(this, new Action(RefreshAvailabilityInfo));
        }

        private void ResetAvailabilityInfo()
        {
            panelAvailabilityInfo.Visible = EmbeddedBinaryReader.ReadInt32(932) != 0;
            lblAvailabilityInfo.Text = Marker011.GetValue();
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
