using Fensatix.Interact.UI.Framework.Contacts;

namespace Singletons
{
    partial class ContactCallMenu
    {
        /// <summary>
        /// Adds the "notify me when a call is parked for this contact" check item for a contact
        /// that calls can be parked for, checked when the notification is on.
        /// </summary>
        private void AddNotifyMeOnParkItem(ContactControlProxy ConPro)
        {
            if (ConPro == null || !ConPro.Parkable)
            {
                return;
            }

            this.notifyMeOnParkCheckBox.Enabled = true;
            this.notifyMeOnParkCheckBox.Checked = ConPro.NotifyOnPark;
            this.SubItems.Add(this.notifyMeOnParkCheckBox);
        }
    }
}
