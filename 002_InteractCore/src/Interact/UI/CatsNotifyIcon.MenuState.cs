namespace Fensatix.Interact.UI
{
    public partial class CatsNotifyIcon
    {
        /// <summary>
        /// Enables the menu items that make sense for what the icon notifies about: while starting or
        /// updating only About and Exit can be used; once logged on every item can, and the alerts item
        /// is shown only when alerts are enabled.
        /// </summary>
        private void SetMenuState(CATSNotifyTypes type, bool alertsEnabled)
        {
            bool loggedOn = type == CATSNotifyTypes.Lite || type == CATSNotifyTypes.PCA;

            lock (m_ActivityMenuLock)
            {
                foreach (var option in menuOptions)
                {
                    switch (option.Key)
                    {
                        case CATSOperation.About:
                        case CATSOperation.Exit:
                            option.Value.Enabled = true;
                            break;
                        case CATSOperation.Show:
                        case CATSOperation.Hide:
                            option.Value.Enabled = type == CATSNotifyTypes.Lite;
                            break;
                        default:
                            option.Value.Enabled = loggedOn;
                            break;
                    }
                }

                menuOptions[CATSOperation.Alerts].Visible = alertsEnabled;
                menuOptions[CATSOperation.UpdateVersion].Enabled = type != CATSNotifyTypes.Update && loggedOn;
            }
        }

        /// <summary>
        /// Enables the update menu item when a newer version is available.
        /// </summary>
        internal void SetUpdateEnabled(bool updateAvailable)
        {
            lock (m_ActivityMenuLock)
            {
                menuOptions[CATSOperation.UpdateVersion].Enabled = updateAvailable && NotifyType != CATSNotifyTypes.Startup;
            }
        }

        /// <summary>
        /// Offers "Show" while a call is active and its window is hidden, and "Hide" while that window is shown.
        /// </summary>
        private void UpdateView()
        {
            lock (m_ActivityMenuLock)
            {
                ShouldShowActiveCallsMenuItem = ActiveCallInProgress && !ActiveCallVisible;
                menuOptions[CATSOperation.Show].Enabled = ShouldShowActiveCallsMenuItem;
                menuOptions[CATSOperation.Hide].Enabled = ActiveCallVisible;
            }
        }
    }
}
