/*
 * Drives the contact settings panel: it loads account lists, decides which controls are shown or
 * enabled, and keeps an account settings form in step with its account. Methods taking an object
 * state first gather account data on the calling thread. They then hand only the control updates
 * to UiDispatcher.Invoke with this panel, either as a lambda or through a small state object such
 * as ListUpdateState or SourceAccountsUpdate. Many visibility and enable flags are not computed
 * but read as integers from EmbeddedBinaryReader at fixed offsets, and count as true when nonzero.
 * Nested helpers match accounts by a stored id, compare file field pairs by field type, and hold
 * per-account delegates and parameter builders in DelegateCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.OutlookSync;
using Singletons;

namespace Fensatix.Interact.UI
{
    public partial class ProContactSettings : ConfigurationPanel
    {
        #region Methods

        /// <summary>
        /// Reloads the three account sources in a fixed order: accounts, then source accounts, then
        /// the accounts used at start.
        /// </summary>
        private void RefreshAll()
        {
            ReloadAccounts();
            ReloadSourceAccounts();
            ReloadAccountsOnStart();
        }

        /// <summary>
        /// The state argument is ignored, and unmanaged accounts are fetched before dispatch so
        /// that only control work runs inside UiDispatcher.Invoke. An empty result sets
        /// secondAccountList's visibility from one stored flag and skips Sentinel94. Otherwise a
        /// different flag sets visibility and the accounts are passed to the list.
        /// </summary>
        private void OnPrimaryAccountsLoaded(object state)
        {
            var accounts = GetUnmanagedAccounts();
            UiDispatcher.Invoke(this, new Action(() =>
            {
                if (!accounts.Any())
                {
                    secondAccountList.Visible = EmbeddedBinaryReader.ReadInt32(425384) != 0;
                    return;
                }
                secondAccountList.Visible = EmbeddedBinaryReader.ReadInt32(425388) != 0;
                Sentinel94.Call(secondAccountList, accounts);
            }));
        }

        /// <summary>
        /// Sets secondAccountList's visibility from a stored flag and returns the same value so the
        /// caller can act on it.
        /// </summary>
        private bool UpdateSecondaryListVisibility()
        {
            bool visible = EmbeddedBinaryReader.ReadInt32(380980) != 0;
            secondAccountList.Visible = visible;
            return visible;
        }

        /// <summary>
        /// Works like OnPrimaryAccountsLoaded but for accountList, fed by GetReadonlyAccounts, with
        /// its own pair of stored flags for the empty and non-empty cases.
        /// </summary>
        private void OnSecondaryAccountsLoaded(object state)
        {
            var accounts = GetReadonlyAccounts();
            UiDispatcher.Invoke(this, new Action(() =>
            {
                if (!accounts.Any())
                {
                    accountList.Visible = EmbeddedBinaryReader.ReadInt32(425392) != 0;
                    return;
                }
                accountList.Visible = EmbeddedBinaryReader.ReadInt32(425396) != 0;
                Sentinel94.Call(accountList, accounts);
            }));
        }

        /// <summary>
        /// Sets accountList's visibility from a stored flag and returns it.
        /// </summary>
        private bool UpdatePrimaryListVisibility()
        {
            bool visible = EmbeddedBinaryReader.ReadInt32(380984) != 0;
            accountList.Visible = visible;
            return visible;
        }

        /// <summary>
        /// Builds the filtered account list before dispatch and stores it with this panel in a
        /// ListUpdateState, whose ApplyAccountList then runs through UiDispatcher.
        /// </summary>
        private void OnAccountListsRefreshed(object state)
        {
            var update = new ListUpdateState();
            update.Owner = this;
            update.Accounts = GetFilteredAccounts();
            UiDispatcher.Invoke(this, new Action(update.ApplyAccountList));
        }

        /// <summary>
        /// Header controls take their visibility and enabled state from separate stored flags,
        /// while the label text comes from SingletonHolder021.
        /// </summary>
        private void RefreshHeaderVisibility()
        {
            buttonFlow.Visible = EmbeddedBinaryReader.ReadInt32(380988) != 0;
            firstLabel.Text = SingletonHolder021.Invoke();
            SetControlsEnabled(EmbeddedBinaryReader.ReadInt32(380992) != 0);
            contactsSeparator.Visible = EmbeddedBinaryReader.ReadInt32(380996) != 0;
        }

        private void OnSourceAccountsChanged(object state)
        {
            var update = new SourceAccountsUpdate();
            update.Owner = this;
            // Each ToList materialises its query before dispatch, so ApplyAccounts on the UI side
            // sees fixed lists rather than re-running the filters; StaticHolder0062 is called once
            // per list.
            update.SelectableAccounts = StaticHolder0062.Call(accountProvider).Where(IsSelectableAccount).ToList();
            update.VisibleAccounts = StaticHolder0062.Call(accountProvider).Where(IsAccountVisible).ToList();
            UiDispatcher.Invoke(this, new Action(update.ApplyAccounts));
        }

        private void ApplyPanelVisibility()
        {
            // ContactsEnabledCheck is invoked once per control, so the six panels and separators
            // agree only if it returns the same value on every call.
            contactSettings.Visible = ContactsEnabledCheck.Invoke(this);
            firstPanel.Visible = ContactsEnabledCheck.Invoke(this);
            firstSeparator.Visible = ContactsEnabledCheck.Invoke(this);
            middleSeparator.Visible = ContactsEnabledCheck.Invoke(this);
            middlePanel.Visible = ContactsEnabledCheck.Invoke(this);
            sourcesPanel.Visible = ContactsEnabledCheck.Invoke(this);
            // Field availability and the start-up account list are refreshed after the panels are
            // shown or hidden.
            UpdateFieldAvailability();
            ReloadAccountsOnStart();
            Marker034.Call(contactSettings);
            // Copying accountProvider to a local and testing it for null lets both a missing
            // provider and a missing tracker skip the activity update.
            ContactSourceAccountProvider provider = accountProvider;
            ContactActivityTracker tracker = provider == null ? null : InstanceHolder1037.Call(provider);
            if (tracker != null)
            {
                UpdateActivityState(InstanceHolder1025.Call(InstanceHolder1037.Call(accountProvider)));
            }
        }

        #endregion

        /// <summary>
        /// Treats two pairs as equal when their field types match, ignoring the int key. For
        /// example, (1, X) and (2, X) are equal, so Distinct with this comparer keeps one pair per
        /// field type. GetHashCode uses the same Value, so equal pairs hash alike.
        /// </summary>
        private class FileFieldKeyComparer : IEqualityComparer<KeyValuePair<int, ContactFileFieldType>>
        {
            public bool Equals(KeyValuePair<int, ContactFileFieldType> a, KeyValuePair<int, ContactFileFieldType> b)
            {
                return a.Value == b.Value;
            }

            public int GetHashCode(KeyValuePair<int, ContactFileFieldType> obj)
            {
                return obj.Value.GetHashCode();
            }
        }

        /// <summary>
        /// Holds the account id to match and the owning panel. Both predicates compare the id that
        /// InstanceHolder0786 returns for an account with AccountId, so they give the same answer.
        /// </summary>
        private sealed class AccountIdFilter
        {
            public int AccountId;
            public ProContactSettings Owner;

            internal bool MatchesAccountId(ReadonlySourceAccountData account)
            {
                return InstanceHolder0786.Call(account) == AccountId;
            }

            internal bool IsSelectedAccount(ReadonlySourceAccountData account)
            {
                return InstanceHolder0786.Call(account) == AccountId;
            }
        }

        /// <summary>
        /// Pairs the settings form with the filter; the filter also carries the owning panel, which
        /// SourceStateTracker reaches through Context.Filter.Owner.
        /// </summary>
        private sealed class FormContext
        {
            public AccountSettingsForm Form;
            public AccountIdFilter Filter;
        }

        /// <summary>
        /// Remembers the flags last pushed to the form. The fields persist between calls of
        /// OnFormShown, so each branch below reassigns them only while its own field is still
        /// false.
        /// </summary>
        private sealed class SourceStateTracker
        {
            public bool primaryEnabled;
            public bool secondaryEnabled;
            public bool tertiaryEnabled;
            public bool lastAccountState;
            public FormContext Context;

            internal void OnFormShown(object sender, EventArgs e)
            {
                // The matching account is looked up before dispatch. If none matches AccountId,
                // the form is closed on the UI thread and nothing else happens.
                var firstAccount = StaticHolder0062.Call(Context.Filter.Owner.accountProvider).FirstOrDefault(Context.Filter.IsSelectedAccount);
                UiDispatcher.Invoke(Context.Filter.Owner, new Action(() =>
                {
                    if (firstAccount == null)
                    {
                        Context.Form.Close();
                        return;
                    }
                    // Because of the cast to byte, only the low byte of each value read into
                    // changed decides it.
                    bool changed = (byte)EmbeddedBinaryReader.ReadInt32(425328) != 0;
                    // Only one branch runs per call: DeviceFilter is tested first, then Marker132,
                    // otherwise the tertiary case applies; each branch sets all three flags and
                    // changed together.
                    if (DeviceFilter.Call(firstAccount))
                    {
                        if (!primaryEnabled)
                        {
                            primaryEnabled = EmbeddedBinaryReader.ReadInt32(425332) != 0;
                            changed = (byte)EmbeddedBinaryReader.ReadInt32(425336) != 0;
                            secondaryEnabled = EmbeddedBinaryReader.ReadInt32(425340) != 0;
                            tertiaryEnabled = EmbeddedBinaryReader.ReadInt32(425344) != 0;
                        }
                    }
                    else if (Marker132.Call(firstAccount))
                    {
                        if (!secondaryEnabled)
                        {
                            secondaryEnabled = EmbeddedBinaryReader.ReadInt32(425348) != 0;
                            changed = (byte)EmbeddedBinaryReader.ReadInt32(425352) != 0;
                            primaryEnabled = EmbeddedBinaryReader.ReadInt32(425356) != 0;
                            tertiaryEnabled = EmbeddedBinaryReader.ReadInt32(425360) != 0;
                        }
                    }
                    else if (!tertiaryEnabled)
                    {
                        tertiaryEnabled = EmbeddedBinaryReader.ReadInt32(425364) != 0;
                        changed = (byte)EmbeddedBinaryReader.ReadInt32(425368) != 0;
                        primaryEnabled = EmbeddedBinaryReader.ReadInt32(425372) != 0;
                        secondaryEnabled = EmbeddedBinaryReader.ReadInt32(425376) != 0;
                    }
                    // A change in SingletonHolder0545's result is recorded and can mark changed
                    // even when no branch above ran.
                    if (SingletonHolder0545.Call(firstAccount) != lastAccountState)
                    {
                        lastAccountState = SingletonHolder0545.Call(firstAccount);
                        changed = (byte)EmbeddedBinaryReader.ReadInt32(425380) != 0;
                    }
                    // The form is updated only when changed ends up true, and then all four values
                    // are pushed together.
                    if (changed)
                    {
                        PrimarySourceSetter.Call(Context.Form, primaryEnabled);
                        SecondarySourceSetter.Call(Context.Form, secondaryEnabled);
                        Mosaic.Call(Context.Form, tertiaryEnabled);
                        Sentinel0122.Call(Context.Form, lastAccountState);
                    }
                }));
            }
        }

        /// <summary>
        /// Single-predicate counterpart of AccountIdFilter, without a reference to the owning
        /// panel.
        /// </summary>
        private sealed class AccountIdFilter2
        {
            public int AccountId;

            internal bool IsMatchingAccount(ReadonlySourceAccountData account)
            {
                return InstanceHolder0786.Call(account) == AccountId;
            }
        }

        private sealed partial class ListUpdateState
        {
            /// <summary>
            /// Filled by OnAccountListsRefreshed before the update is dispatched.
            /// </summary>
            public List<ReadonlySourceAccountData> Accounts;
            public ProContactSettings Owner;
        }

        [Serializable]
        internal sealed class DelegateCache
        {
            /// <summary>
            /// The static delegate fields have the same signatures as the instance methods below,
            /// and Instance is initialised once through InstanceHolder99.
            /// </summary>
            public static Func<ReadonlySourceAccountData, bool> IsActiveAccount;
            public static Func<ReadonlySourceAccountData, int> GetAccountIdOfSource;
            public static Func<ReadonlySourceAccountData, SourceAccountParameters> GetPrimaryParameters;
            public static Func<ReadonlySourceAccountData, int> GetAccountIdOfTarget;
            public static Func<ReadonlySourceAccountData, SourceAccountParameters> GetSecondaryParameters;
            public static Func<KeyValuePair<int, ContactFileFieldType>, bool> IsFieldTypeMatch;
            public static Func<KeyValuePair<int, ContactFileFieldType>, ContactFileFieldType> GetFieldType;
            public static readonly DelegateCache Instance = InstanceHolder99.Invoke();

            internal bool IsEnabledAccount(ReadonlySourceAccountData account)
            {
                // Converts the account's InstanceHolder1308 result to 1 or 0 and compares it with
                // a stored integer. If the stored value is 1, only accounts for which that call
                // returns true pass; a stored value other than 0 or 1 lets none pass.
                return (InstanceHolder1308.Call(account) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(425416);
            }

            internal int GetAccountIdValue(ReadonlySourceAccountData account)
            {
                // GetAccountIdValue and GetAccountIdKey both return the id that InstanceHolder0786
                // gives for the account.
                return InstanceHolder0786.Call(account);
            }

            internal SourceAccountParameters CreatePrimaryParameters(ReadonlySourceAccountData account)
            {
                // Builds parameters for the account through Marker117 and sets four boolean
                // options from stored flags; CreateSecondaryParameters does the same with its own
                // offsets.
                var parameters = Marker117.Invoke(account);
                SingletonHolder0122.Call(parameters, EmbeddedBinaryReader.ReadInt32(425420) != 0);
                SingletonHolder0744.Call(parameters, EmbeddedBinaryReader.ReadInt32(425424) != 0);
                ParameterFlagSetter.Call(parameters, EmbeddedBinaryReader.ReadInt32(425428) != 0);
                StaticHolder0142.Call(parameters, EmbeddedBinaryReader.ReadInt32(425432) != 0);
                return parameters;
            }

            internal int GetAccountIdKey(ReadonlySourceAccountData account)
            {
                return InstanceHolder0786.Call(account);
            }

            internal SourceAccountParameters CreateSecondaryParameters(ReadonlySourceAccountData account)
            {
                var parameters = Marker117.Invoke(account);
                SingletonHolder0122.Call(parameters, EmbeddedBinaryReader.ReadInt32(425436) != 0);
                SingletonHolder0744.Call(parameters, EmbeddedBinaryReader.ReadInt32(425440) != 0);
                ParameterFlagSetter.Call(parameters, EmbeddedBinaryReader.ReadInt32(425444) != 0);
                StaticHolder0142.Call(parameters, EmbeddedBinaryReader.ReadInt32(425448) != 0);
                return parameters;
            }

            internal bool IsMatchingFieldType(KeyValuePair<int, ContactFileFieldType> pair)
            {
                // Keeps every pair whose field type is anything but Unused.
                return pair.Value != ContactFileFieldType.Unused;
            }

            internal ContactFileFieldType GetFieldValue(KeyValuePair<int, ContactFileFieldType> pair)
            {
                return pair.Value;
            }
        }
    }
}
