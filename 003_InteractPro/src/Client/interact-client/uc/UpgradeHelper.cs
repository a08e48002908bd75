using System;
using System.Windows.Forms;
using Fensatix.Interact.Logic.Sync;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Asks the user to upgrade Sync and runs the installer when they agree.
    /// </summary>
    internal static class UpgradeHelper
    {
        /// <summary>Shows the upgrade form over parentForm; callback runs once the choice is done</summary>
        public static void ShowUpgradeForm(Form parentForm, Action callback)
        {
            UpgradeSyncForm.UpgradeResponse response;
            using (var form = new UpgradeSyncForm())
            {
                response = form.PromptUser(parentForm);
            }

            if (response != null && response.UpgradeNow)
                SyncInstaller.DoInstall(parentForm, callback);
            else
                callback?.Invoke();
        }
    }
}
