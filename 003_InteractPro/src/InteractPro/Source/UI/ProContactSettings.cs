/*
 * Runs a contacts settings panel. It styles and labels its controls, then wires the buttons to
 * handlers. Importing takes one of two routes chosen by file extension: a direct load, or a CSV
 * column-mapping dialog. Both export routines write through the same object that import uses and
 * report a count in a message form. Two handlers turn the filtered accounts into id-keyed
 * parameter dictionaries for the account provider. Activity-state changes, a numeric limit and the
 * expanded sections of two account lists are kept in step with the UI and the configuration
 * element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Validation;
using Fensatix.Utility;

using Singletons;

namespace Fensatix.Interact.UI
{
    public partial class ProContactSettings : ConfigurationPanel
    {
#region Initialization
        /// <summary>
        /// Every handler is attached here with +=, so calling this method more than once would
        /// attach each handler again and run it once per attachment on each click or value change.
        /// </summary>
        private void InitializeControls()
        {
            sourceLabel.Font = bodyFont;
            thirdLabel.Font = titleFont;
            middleLabel.Font = bodyFont;
            statusLabel.Font = titleFont;
            addAccountButton.Font = titleFont;
            importButton.Font = titleFont;
            removeButton.Font = titleFont;
            exportButton.Font = titleFont;
            refreshLabel.Font = bodyFont;
            refreshButton.Font = titleFont;
            secondLabel.Font = titleFont;
            firstLabel.Font = titleFont;
            emptyStateLabel.Font = bodyFont;
            fourthLabel.Font = titleFont;
            limitLabel.Font = titleFont;
            limitNumeric.Font = titleFont;

            sourceLabel.Text = SingletonHolder0924.Invoke();
            thirdLabel.Text = Sentinel0432.Invoke();
            middleLabel.Text = SourceTitleText.Invoke();
            // The status label starts blank; UpdateActivityState fills it from the tracker state.
            statusLabel.Text = string.Empty;
            addAccountButton.Text = InstanceHolder134.Invoke();
            importButton.Text = SingletonHolder1016.Invoke();
            exportButton.Text = UIStrings.Config_ContactsExportVcardButton;
            removeButton.Text = SelfHolder043.Invoke();
            refreshLabel.Text = RefreshCaptionText.Invoke();
            editButton.Text = InstanceHolder0825.Invoke();
            deleteButton.Text = DeleteCaptionText.Invoke();
            SingletonHolder1044.Call(secondAccountList, InstanceHolder0657.Invoke());
            SingletonHolder1044.Call(accountList, Sentinel088.Invoke());
            emptyStateLabel.Text = StaticHolder0392.Invoke();
            fourthLabel.Text = SingletonHolder0874.Invoke();
            limitLabel.Text = RepeatCaption.Invoke();

            // Subscriptions decide behaviour regardless of button names: addAccountButton opens
            // the import dialog, importButton and exportButton run the two export routines,
            // removeButton runs OnRefreshClick, and the edit and delete buttons run the two
            // account-mapping handlers.
            addAccountButton.Click += ImportContactsFromFile;
            importButton.Click += ExportContacts;
            exportButton.Click += ExportContactList;
            removeButton.Click += OnRefreshClick;
            refreshButton.Click += OnRefreshButtonClick;
            editButton.Click += MapSourceAccountsById;
            deleteButton.Click += MapSourceAccountsByName;
            limitNumeric.ValueChanged += OnNumericValueChanged;

            BackColor = StaticHolder001.Invoke();
            firstPanel.BackColor = StaticHolder001.Invoke();
            middlePanel.BackColor = StaticHolder001.Invoke();
            cardPanel.BackColor = StaticHolder001.Invoke();

            sourceLabel.ForeColor = ContactLabelColorProvider.Invoke();
            thirdLabel.ForeColor = InstanceHolder1163.Invoke();
            middleLabel.ForeColor = ContactLabelColorProvider.Invoke();
            statusLabel.ForeColor = InstanceHolder1163.Invoke();
            secondLabel.ForeColor = InstanceHolder1163.Invoke();
            refreshLabel.ForeColor = ContactLabelColorProvider.Invoke();
            firstLabel.ForeColor = InstanceHolder1163.Invoke();
            emptyStateLabel.ForeColor = InstanceHolder1163.Invoke();
            fourthLabel.ForeColor = InstanceHolder1163.Invoke();
            limitLabel.ForeColor = InstanceHolder1163.Invoke();

            limitNumeric.ForeColor = SelfHolder099.Invoke();
            limitNumeric.BackColor = InstanceHolder0602.Invoke();
        }
#endregion Initialization

#region Generic Event Handlers
        /// <summary>
        /// Writes the limit back into the configuration element on each change, casting the decimal
        /// control value to int. This also fires when SetControlsFromConfigurationElement loads a
        /// value that differs from the current one.
        /// </summary>
        private void OnNumericValueChanged(object sender, EventArgs e)
        {
            InstanceHolder0364.Call(ConfigurationElementAccessor.Invoke(this), (int)limitNumeric.Value);
        }

        private void MapSourceAccountsById(object sender, EventArgs e)
        {
            // Builds a dictionary from the filtered accounts, with an int key and parameters from
            // the primary factory, and hands it to the provider. ToDictionary throws if two
            // accounts produce the same key. An empty account list yields an empty dictionary.
            ContactSourceAccountProvider provider = accountProvider;
            List<ReadonlySourceAccountData> accounts = GetFilteredAccounts();

            StaticHolder129.Call(provider,
                accounts.ToDictionary<ReadonlySourceAccountData, int, SourceAccountParameters>(
                    DelegateCache.Instance.GetAccountIdValue,
                    DelegateCache.Instance.CreatePrimaryParameters));
        }

        private void MapSourceAccountsByName(object sender, EventArgs e)
        {
            // Same flow as MapSourceAccountsById, but it uses GetAccountIdKey and the secondary
            // parameter factory, so the two buttons differ only in key selector and parameter
            // type.
            ContactSourceAccountProvider provider = accountProvider;
            List<ReadonlySourceAccountData> accounts = GetFilteredAccounts();

            StaticHolder129.Call(provider,
                accounts.ToDictionary<ReadonlySourceAccountData, int, SourceAccountParameters>(
                    DelegateCache.Instance.GetAccountIdKey,
                    DelegateCache.Instance.CreateSecondaryParameters));
        }

        private void OnRefreshClick(object sender, EventArgs e)
        {
            HeatherMarker.Call(TreeNodeControl.Invoke(), EmbeddedStringTable.ReadString(1349337));
            QuahogMarker.Call(SingletonHolder0604.Invoke(this));
        }

        private void OnContactActivityChanged(object sender,
            ContactActivityTracker.ActivityState state)
        {
            // The handler does not touch controls itself. It passes a closure over state, together
            // with this panel, to UiDispatcher, which runs UpdateActivityState.
            UiDispatcher.Invoke(this, () => UpdateActivityState(state));
        }

        private void UpdateActivityState(ContactActivityTracker.ActivityState state)
        {
            // isChecking is true only when the state's integer value equals the stored constant.
            // The remove button is enabled only in that state.
            bool isChecking = (int)state == EmbeddedBinaryReader.ReadInt32(379140);

            removeButton.Enabled = isChecking;
            // The visibility flag and the running flag each compare the 1/0 form of isChecking
            // with their own stored value. Each one follows or inverts isChecking depending on
            // that value.
            progressIndicator.Visible = (isChecking ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(379144);
            progressIndicator.IsRunning = (isChecking ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(379148);
            statusLabel.Text = StaticHolder0432.Invoke(state);
        }
#endregion Generic Event Handlers

#region Import and Export
        private void ImportContactsFromFile(object sender, EventArgs e)
        {
            // Anything other than the expected dialog result, such as a cancel, ends the import
            // without touching the file.
            if ((int)importFileDialog.ShowDialog(this) != EmbeddedBinaryReader.ReadInt32(379152))
            {
                return;
            }

            string fileName = importFileDialog.FileName;
            try
            {
                LoadContactFile(fileName);
            }
            catch (IOException ex)
            {
                StaticHolder0932.Call(Trace.Instance, ex);
                using (MessageForm mf = StaticHolder098.Invoke())
                {
                    Kayak.Call(mf, (MessageForm.DisplayType)EmbeddedBinaryReader.ReadInt32(379156),
                        StatusStateFactory.Invoke((Validation.State)EmbeddedBinaryReader.ReadInt32(379160),
                            (ErrorCode)EmbeddedBinaryReader.ReadInt32(379164)), null);
                }
            }
        }

        private void LoadContactFile(string fileName)
        {
            var context = new ImportContext();
            context.Owner = this;
            // The extension test picks the path. A matching file loads directly; any other file
            // goes through the CSV mapping dialog. Both paths return an int count.
            context.count = fileName.EndsWith(EmbeddedStringTable.ReadString(1349368)) ?
                Marker103.Call(SingletonHolder1123.Invoke(this), fileName) :
                ShowCsvMapping(fileName);

            // A count equal to the stored sentinel stops here, so context.Run is never scheduled.
            if (context.count == EmbeddedBinaryReader.ReadInt32(379168))
            {
                return;
            }

            InstanceHolder0745.Invoke(new Action(context.Run));
        }

        private void ScheduleRefresh(int count)
        {
            // Wraps the count in a RefreshContext so its Run method can be invoked through
            // UiInvoker with this panel.
            var context = new RefreshContext();
            context.count = count;
            UiInvoker.Invoke(this, new Action(context.Run));
        }

        private void ExportContacts(object sender, EventArgs e)
        {
            // The extension and filter are reset on each call because exportFileDialog is shared
            // with ExportContactList, which sets its own values.
            exportFileDialog.DefaultExt = EmbeddedStringTable.ReadString(1349377);
            exportFileDialog.Filter = EmbeddedStringTable.ReadString(1349384);

            if ((int)exportFileDialog.ShowDialog(this) != EmbeddedBinaryReader.ReadInt32(379172))
            {
                return;
            }

            // The count returned by the export call goes straight to ShowImportResult with
            // imported left false.
            ShowImportResult(StaticHolder140.Call(SingletonHolder1123.Invoke(this),
                exportFileDialog.FileName));
        }

        /// <summary>
        /// Static, so it uses no panel state. The message form is disposed in finally even if
        /// showing it throws.
        /// </summary>
        private static void ShowImportResult(int count, bool imported = false)
        {
            MessageForm mf = StaticHolder098.Invoke();

            try
            {
                var displayType = (MessageForm.DisplayType)EmbeddedBinaryReader.ReadInt32(379176);
                StatusState status;

                // Counts at or below the stored threshold produce an error status instead of a
                // count report.
                if (count <= EmbeddedBinaryReader.ReadInt32(379180))
                {
                    status = StatusStateFactory.Invoke(
                        (Validation.State)EmbeddedBinaryReader.ReadInt32(379184),
                        (ErrorCode)EmbeddedBinaryReader.ReadInt32(379188));
                }
                else
                {
                    // With imported false, as both export handlers leave it, the success state is
                    // the stored one rather than ContactsImported. The count reaches the message
                    // through the details object.
                    var state = imported ? Validation.State.ContactsImported : (Validation.State)EmbeddedBinaryReader.ReadInt32(379192);
                    StateDetails details = SingletonHolder0133.Invoke();
                    Vessel2.Call(details, count);
                    status = Sentinel1003.Invoke(state, details);
                }

                Kayak.Call(mf, displayType, status, null);
            }
            finally
            {
                if (mf != null)
                {
                    mf.Dispose();
                }
            }
        }

        private void ExportContactList(object sender, EventArgs e)
        {
            // Uses its own extension, filter and export call, but reports through the same
            // ShowImportResult path as ExportContacts.
            exportFileDialog.DefaultExt = EmbeddedStringTable.ReadString(1349495);
            exportFileDialog.Filter = EmbeddedStringTable.ReadString(1349502);

            if ((int)exportFileDialog.ShowDialog(this) != EmbeddedBinaryReader.ReadInt32(379196))
            {
                return;
            }

            ShowImportResult(InstanceHolder0205.Call(SingletonHolder1123.Invoke(this),
                exportFileDialog.FileName));
        }

        private int ShowCsvMapping(string fileName)
        {
            var context = new CsvMappingContext();
            // The mapping built from the file is stored in the context so that
            // context.GetColumnName can later resolve column names while building the dictionary.
            context.mapping = Sentinel114.Invoke(fileName);
            CsvMappingForm cmf = Marker128.Invoke();
            SingletonHolder085.Call(cmf, context.mapping);
            InstanceHolder0084.Call(cmf, Sentinel101.Invoke(context.mapping));

            // The form is shown with FindForm() as owner. Any other result returns the stored
            // cancel value instead of loading.
            if ((int)InstanceHolder086.Call(cmf, FindForm()) != EmbeddedBinaryReader.ReadInt32(379200))
            {
                return EmbeddedBinaryReader.ReadInt32(379204);
            }

            // Selected pairs are filtered, duplicates are removed by FileFieldKeyComparer, and the
            // rest are keyed by column name. ToDictionary throws if two remaining entries resolve
            // to the same column name.
            Dictionary<string, ContactFileFieldType> fileFieldTypes = InstanceHolder1309.Call(cmf).
                Where(DelegateCache.Instance.IsMatchingFieldType).
                Distinct(new FileFieldKeyComparer()).
                ToDictionary<KeyValuePair<int, ContactFileFieldType>, string, ContactFileFieldType>(
                    context.GetColumnName, DelegateCache.Instance.GetFieldValue);

            // The file, the field-type dictionary and a further value read from the form are
            // passed to the load call, whose result becomes the import count.
            return SingletonHolder0873.Call(SingletonHolder1123.Invoke(this), fileName,
                fileFieldTypes, InstanceHolder0365.Call(cmf));
        }
#endregion Import and Export

#region Configuration
        protected override void SetControlsFromConfigurationElement()
        {
            // NumericUpDown throws ArgumentOutOfRangeException if the stored limit lies outside
            // the control's Minimum to Maximum range.
            limitNumeric.Value = InstanceHolder512.Call(ConfigurationElementAccessor.Invoke(this));
        }

        public override void SaveExpandedSections(Dictionary<string, bool> expandedSections)
        {
            // Both account lists write into one shared dictionary, secondAccountList first and
            // accountList second.
            ComboBoxModel.Call(secondAccountList, expandedSections);
            ComboBoxModel.Call(accountList, expandedSections);
        }

        public override void RestoreExpandedSections(Dictionary<string, bool> expandedSections)
        {
            // Restores both lists from the same dictionary in the same order that
            // SaveExpandedSections used.
            InstanceHolder053.Call(secondAccountList, expandedSections);
            InstanceHolder053.Call(accountList, expandedSections);
        }
#endregion Configuration
	}
}
