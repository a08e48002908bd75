using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Xunit;
using static Interact.Tests.MainWindowFixture;

namespace Interact.Tests
{
    /// <summary>The source accounts of the options window's Contacts tab, on alice's accounts at the stand-in.</summary>
    [Collection("RpcPort")]
    public class ContactAccountsTests
    {
        /// <summary>
        /// Private instance members only. The static helpers looked up below add
        /// BindingFlags.Static themselves.
        /// </summary>
        static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly MainWindowFixture window;
        /// <summary>
        /// Tests in one xUnit collection never run in parallel. They share this fixture's main
        /// window and server, which is why tests here put back what they change.
        /// </summary>
        public ContactAccountsTests(MainWindowFixture window) { this.window = window; }


        [Fact]
        public void AnAccountsSettingsOpenFromItsListAndTheirChangeReachesTheAccount()
        {
            // The accounts arrive asynchronously after login. The message is alice's contact dump,
            // taken once the wait has ended, so a failure shows what the server held.
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.SourceAccountProvider?.SourceAccounts.Any() == true, 30), window.Server.Command("contacts alice"));
            ContactSourceAccountProvider provider = window.Main.ContactsManager.SourceAccountProvider;
            ReadonlySourceAccountData account = provider.SourceAccounts.First();
            // Kept so the flag can be flipped whichever way it starts, and set back at the end.
            bool images = account.ImagesShared;

            // Controls are touched only inside window.UI. ConfigForm is looked up as a property
            // first and as a field when there is no such property.
            string seen = window.UI(() =>
            {
                // the options window's own Contacts tab, which the main window gave the contacts' accounts
                var options = (Control)typeof(Main).GetProperty("ConfigForm", Private | BindingFlags.Public)?.GetValue(window.Main)
                    ?? (Control)typeof(Main).GetField("ConfigForm", Private | BindingFlags.Public).GetValue(window.Main);
                // Single fails if the options window holds no Contacts page or more than one.
                ProContactSettings settings = All(options).OfType<ProContactSettings>().Single();
                {
                    var list = (AccountListControl)typeof(ProContactSettings).GetField("accountList", Private).GetValue(settings);
                    // A field-like event keeps its handlers in a private field of the same name.
                    // Invoking that delegate raises the event as the list itself would.
                    var edit = (MulticastDelegate)typeof(AccountListControl).GetField("EditClicked", Private).GetValue(list);
                    string title = null;
                    // the settings form opens over the tab; the user turns "display images" over and presses OK
                    EventHandler pick = null;
                    // Idle runs the handler from inside the settings form's message loop. Title is
                    // read after DynamicInvoke returns, so the form has to be filled and closed
                    // within that call.
                    pick = (s, e) =>
                    {
                        var form = Application.OpenForms.OfType<AccountSettingsForm>().FirstOrDefault();
                        // Idle also fires before the form exists or shows. Those passes are
                        // skipped and the handler stays hooked.
                        if (form == null || !form.Visible) return;
                        // Unhooked before acting, so idle passes raised while OK closes the form
                        // do not run it again.
                        Application.Idle -= pick;
                        title = All(form).Single(c => c.Name == "labelSource").Text;
                        // Negating the value read before opening makes the change observable from
                        // either starting state.
                        form.DisplayImages = !images;
                        ((IButtonControl)All(form).Single(c => c.Name == "buttonOk")).PerformClick();
                    };
                    Application.Idle += pick;
                    // The account's id is the argument the list passes with the event.
                    edit.DynamicInvoke(list, account.Id);
                    return title;
                }
            });

            Assert.Equal(account.SourceName, seen);
            // The provider learns of the change asynchronously, so wait until this account's
            // ImagesShared has turned over.
            Assert.True(MainWindowFixture.WaitFor(() => provider.SourceAccounts.First(a => a.Id == account.Id).ImagesShared == !images));
            // the changed account is sent to the server: its storage class holds visible (1), shared (2) and images (4)
            int storage = (account.VisibleLocally ? 1 : 0) | (account.SharedGlobally ? 2 : 0) | (images ? 0 : 4);
            // The images bit follows the new value, the negation of the old one. For example,
            // visible, not shared and images off before gives 1 | 0 | 4 = 5.
            Assert.True(MainWindowFixture.WaitFor(() => window.Server.Command("contacts alice").Contains("account " + account.Id + " ") &&
                window.Server.Command("contacts alice").Contains(" storage=" + storage), 15), window.Server.Command("contacts alice"));
            // Sets ImagesShared back so later tests see alice's account as it was.
            provider.UpdateSourceAccountOptions(new Dictionary<int, SourceAccountParameters> { { account.Id, new SourceAccountParameters(account) { ImagesShared = images } } });
        }

        [Fact]
        public void TheOptionsContactsTabShowsImportExportAndTheAccountsAndScrollsDownToThem()
        {
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.IsInitialized == true, 30));
            // The main window's own options form, reached through its private member.
            var options = window.UI(() => (ConfigForm)Get(window.Main, "ConfigForm"));
            try
            {
                window.UI(() =>
                {
                    // Shown so layout runs and Visible reports the real state.
                    options.Show();
                    // panelTabItems maps each tab to its page. The Contacts tab is picked by its
                    // page's type, not by its title.
                    var panels = (Dictionary<DevComponents.DotNetBar.SuperTabItem, IConfigurationPanel>)Get(options, "panelTabItems");
                    ((DevComponents.DotNetBar.SuperTabControl)Get(options, "superTabControl1")).SelectedTab = panels.First(p => p.Value is ProContactSettings).Key;
                });
                ProContactSettings settings = window.UI(() => All(options).OfType<ProContactSettings>().Single());
                string[] shown = { "addAccountButton", "importButton", "exportButton", "sourcesPanel" };
                // Control.Visible is true only when every parent is visible too, so this also
                // proves the Contacts tab is the selected one.
                Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => shown.All(n => All(settings).Single(c => c.Name == n).Visible))));
                // The bar is found by the page's name followed by "VScroll".
                window.UI(() =>
                {
                    // the page is taller than its window: a scroll bar stands at the window's right edge, in front of it
                    Control view = settings.Parent, bar = All(options).Single(c => c.Name == settings.Name + "VScroll");
                    // A page no taller than its view needs no bar, and the placement check below
                    // would then prove nothing.
                    Assert.True(settings.Height > view.Height);
                    // A lower child index is nearer the front of the z-order. The bar must
                    // therefore come before the view to be drawn over its right edge.
                    Assert.True(bar.Visible && bar.Right == view.Right && bar.Parent.Controls.GetChildIndex(bar) < bar.Parent.Controls.GetChildIndex(view), bar.Bounds.ToString());
                });
            }
            finally
            {
                // Hidden in finally so later tests find the options window hidden even after a
                // failed assert.
                window.UI(() => options.Hide());
            }
        }

        [Fact]
        public void AnAccountsEntryInTheListIsTallEnoughForItsNameAndLinks()
        {
            window.UI(() =>
            {
                // A fixed width of 600 gives the entry's layout a definite width to place its name
                // and links in. The using disposes it.
                using (var entry = new ForeignAccountListingControl { Width = 600 })
                {
                    // the entry ends where its bottom panel starts, below its name, details and links
                    Control name = All(entry).Single(c => c.Name == "titleLabel"), share = All(entry).Single(c => c.Name == "btnShareFrom");
                    // Zero heights would meet the bottom check trivially, so both must be
                    // positive.
                    Assert.True(name.Height > 0 && share.Height > 0 && entry.Height >= share.Bottom, name.Bounds + " " + share.Bounds + " in " + entry.Bounds);
                }
            });
        }

        [Fact]
        public void AfterYesToOutlookContactsTheOutlookFolderIsListedOnceOnTheContactsTabUnderItsOneServerAccountWhichKeepsItsSettings()
        {
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.IsInitialized == true, 30));
            ContactsMgr contacts = window.Main.ContactsManager;
            // The user's answer to the Outlook question, put back in finally.
            PropertyInfo allow = typeof(ContactsMgr).GetProperty("AllowContactsAccess", Private);
            object chosen = allow.GetValue(contacts);
            // A real item in the local Outlook through COM interop, so Outlook must be installed.
            // It is deleted in finally.
            var item = (Microsoft.Office.Interop.Outlook.ContactItem)new Microsoft.Office.Interop.Outlook.ApplicationClass()
                .CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olContactItem);
            item.FirstName = "Olivia";
            item.LastName = "Outlook";
            item.BusinessTelephoneNumber = "5557000";
            // Saved before syncing is switched on, so the first read of the folder already finds
            // it.
            item.Save();
            try
            {
                // the Outlook question answered Yes, as the main window answers it
                contacts.SourceAccountProvider.ShouldSyncFromOutlook = true;
                var options = window.UI(() => (ConfigForm)Get(window.Main, "ConfigForm"));
                ProContactSettings settings = window.UI(() => All(options).OfType<ProContactSettings>().Single());
                // IsSelectableAccount tells whether an account is listed under this device, and
                // IsAccountVisible whether it is listed under other devices.
                MethodInfo listed = typeof(ProContactSettings).GetMethod("IsSelectableAccount", Private), elsewhere = typeof(ProContactSettings).GetMethod("IsAccountVisible", Private);
                // the folder's entry carries its server account's id and is listed under this device only
                Assert.True(MainWindowFixture.WaitFor(() => contacts.SourceAccountProvider.SourceAccounts.Any(a => a.SourceName == "Personal Folders - Contacts"
                    && a.Id > 0 && (bool)listed.Invoke(settings, new object[] { a }) && !(bool)elsewhere.Invoke(settings, new object[] { a })), 30), window.Server.Command("contacts alice"));
                // its server account is made with the folder's own options: visible here (1), the sharing undecided (8)
                Assert.Contains(window.Server.Command("contacts alice").Split('\n'), l => l.Contains(" Personal Folders - Contacts ") && l.EndsWith("storage=9"));
                // its settings saved from the tab (visible, shared, images: storage 7) stay on the server through the syncs that follow
                ReadonlySourceAccountData folder = contacts.SourceAccountProvider.SourceAccounts.Single(a => a.SourceName == "Personal Folders - Contacts");
                // SharingDecisionMade clears the undecided bit 8, so the saved storage is 1 | 2 |
                // 4 = 7. Counting exactly one such line fails both on a duplicate account and on a
                // line still at 9.
                contacts.SourceAccountProvider.UpdateSourceAccountOptions(new Dictionary<int, SourceAccountParameters> { { folder.Id,
                    new SourceAccountParameters(folder) { VisibleLocally = true, SharedGlobally = true, ImagesShared = true, SharingDecisionMade = true } } });
                // and the syncs have made no second account for it
                Assert.True(MainWindowFixture.WaitFor(() => window.Server.Command("contacts alice").Split('\n').Count(l => l.Contains(" Personal Folders - Contacts ") && l.EndsWith("storage=7")) == 1, 15),
                    string.Join("\n", window.Server.Command("contacts alice").Split('\n').Where(l => l.StartsWith("account"))));
            }
            finally
            {
                // The answer goes back first and the Outlook item is then deleted, so Olivia does
                // not linger for later tests.
                allow.SetValue(contacts, chosen);
                item.Delete();
            }
        }

        [Fact]
        public void AContactRenamedInItsOutlookFolderIsRenamedOnItsTileAtTheNextRead()
        {
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.IsInitialized == true, 30));
            ContactsMgr contacts = window.Main.ContactsManager;
            ContactSourceAccountProvider provider = contacts.SourceAccountProvider;
            PropertyInfo allow = typeof(ContactsMgr).GetProperty("AllowContactsAccess", Private);
            object chosen = allow.GetValue(contacts);
            // the worker's read of Outlook; Forget of the Outlook folder with its contacts
            Action read = () => typeof(ContactsMgr).GetMethod("DoSyncContactsFromOutlook", Private).Invoke(contacts, null);
            // Forgetting is asynchronous. The lambda returns false if the folder is still listed
            // when the wait runs out.
            Func<bool> forget = () => { provider.RemoveAccounts(provider.SourceAccounts.Where(a => a.SourceName == "Personal Folders - Contacts").ToList());
                return MainWindowFixture.WaitFor(() => !provider.SourceAccounts.Any(a => a.SourceName == "Personal Folders - Contacts"), 15); };
            // Only the Personal filter. The first tile named "Peter …" is the contact under test,
            // or null when there is none.
            Func<string> tile = () => contacts.GetFilteredList(new Dictionary<Fensatix.Interact.Data.DisplayFilterType, bool> { { Fensatix.Interact.Data.DisplayFilterType.Personal, true } })
                .Select(p => p.DisplayName.Trim()).FirstOrDefault(n => n.StartsWith("Peter "));
            var item = (Microsoft.Office.Interop.Outlook.ContactItem)new Microsoft.Office.Interop.Outlook.ApplicationClass()
                .CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olContactItem);
            item.FirstName = "Peter";
            item.LastName = "Plannerman";
            item.BusinessTelephoneNumber = "5557002";
            item.Save();
            try
            {
                // Yes to the Outlook question on a folder not yet shared
                Assert.True(forget());
                allow.SetValue(contacts, null);
                provider.ShouldSyncFromOutlook = true;
                // Called directly, so the read happens now and not on the worker's schedule.
                read();
                Assert.True(MainWindowFixture.WaitFor(() => tile() == "Peter Plannerman", 30), tile());
                // Same Outlook item saved again. The next read sees a changed contact it already
                // knows and must rename its tile.
                item.LastName = "Nordmann";
                item.Save();
                read();
                Assert.True(MainWindowFixture.WaitFor(() => tile() == "Peter Nordmann", 15), tile());
            }
            finally
            {
                // Item and folder both go, then the answer is restored. The check after finally
                // wants no Peter tile left.
                item.Delete();
                forget();
                allow.SetValue(contacts, chosen);
            }
            // Outside finally, so it runs only when the body passed. It shows that forgetting the
            // folder took its tiles away.
            Assert.True(MainWindowFixture.WaitFor(() => tile() == null, 15), tile());
        }

        [Fact]
        public void AContactRemovedFromTheSharedGroupTakesTheTileMadeForItInThePersonalGroupAndNoOtherTile()
        {
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.IsInitialized == true, 30));
            ContactsMgr contacts = window.Main.ContactsManager;
            // The manager's live tile collection. Its Contacts, Creator, Add and Remove are
            // reached by reflection.
            object tiles = typeof(ContactsMgr).GetField("userProxies", Private).GetValue(contacts);
            Func<IEnumerable<ContactControlProxy>> shown = () => (IEnumerable<ContactControlProxy>)tiles.GetType().GetProperty("Contacts").GetValue(tiles);
            // Built with null arguments and used only to make accounts and contacts. It is
            // disposed in finally.
            var datasource = new ServerContactDatasourceImpl(null, null);
            try
            {
                // the folder's contacts, once in the Personal group (their tiles made there) and now in the Shared group
                var folder = new SimpleSourceAccountData(new SourceAccountParameters(ContactGroup.Personal) { SourceName = "Personal Folders - Contacts" });
                var shared = (ServerSourceAccountData)datasource.AddSourceAccount(new SourceAccountParameters(ContactGroup.Shared) { ServerAccountId = 6, SourceName = "Personal Folders - Contacts", SharedGlobally = true });
                var creator = (Func<ReadonlyContactData, ContactControlProxy>)tiles.GetType().GetProperty("Creator").GetValue(tiles);
                // Two tiles made from the Personal folder's contacts and added to the live
                // collection. They differ only in last name and SourceGuid.
                var made = new[] { "tia-1", "tia-2" }.Select(guid => creator(folder.AddContact(new ContactParameters { FirstName = "Tia", LastName = guid, SourceGuid = guid }))).ToList();
                made.ForEach(tile => tiles.GetType().GetMethod("Add").Invoke(tiles, new object[] { tile }));
                // A new contact object from the Shared account, with the same names and guid as
                // the first tile's contact. Only that first tile may go, and the second, sharing
                // the first name "Tia", must stay.
                typeof(ContactsMgr).GetMethod("RemoveContactControl", Private).Invoke(contacts, new object[] { shared.AddContact(new ContactParameters { FirstName = "Tia", LastName = "tia-1", SourceGuid = "tia-1" }) });
                Assert.DoesNotContain(made[0], shown());
                Assert.Contains(made[1], shown());
                // Takes out the second tile the test added, leaving the panel as found. The first
                // has already gone.
                tiles.GetType().GetMethod("Remove").Invoke(tiles, new object[] { made[1] });
            }
            finally
            {
                datasource.Dispose();
            }
        }

        [Fact]
        public void WhileOutlookIsReadAPhoneSystemContactIsStillShownAsTheDatabaseHoldsIt()
        {
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.IsInitialized == true, 30));
            ContactsMgr contacts = window.Main.ContactsManager;
            // Set to true, it stands for an Outlook read in progress. It is restored in finally.
            FieldInfo registered = typeof(ContactsMgr).GetField("isSyncRegistered", Private);
            object was = registered.GetValue(contacts);
            ReadonlyContactData dave = contacts.GetFilteredList(new Dictionary<Fensatix.Interact.Data.DisplayFilterType, bool> { { Fensatix.Interact.Data.DisplayFilterType.Personal, true } })
                .First(p => p.DisplayName.Trim().StartsWith("Dave ")).Contact;
            try
            {
                // Outlook read: Dave's edit binds his contact again, which no Outlook folder holds
                registered.SetValue(contacts, true);
                Assert.True((bool)typeof(ContactsMgr).GetMethod("ShouldShowContact", Private).Invoke(contacts, new object[] { dave }));
            }
            finally
            {
                registered.SetValue(contacts, was);
            }
        }

        [Fact]
        public void ThePhoneSystemsOwnAccountIsInNeitherListOfTheTabAndItsContactsStayEditable()
        {
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.IsInitialized == true, 30));
            ContactsMgr contacts = window.Main.ContactsManager;
            ProContactSettings settings = window.UI(() => All((ConfigForm)Get(window.Main, "ConfigForm")).OfType<ProContactSettings>().Single());
            // Id 5 is the account the server lists as "account 5 Server Personal". Single fails if
            // it is missing.
            ReadonlySourceAccountData server = contacts.SourceAccountProvider.SourceAccounts.Single(a => a.Id == 5);
            // listed neither under this device nor under other devices, so nothing offers to forget it
            foreach (string list in new[] { "IsSelectableAccount", "IsAccountVisible" })
                Assert.False((bool)typeof(ProContactSettings).GetMethod(list, Private).Invoke(settings, new object[] { server }), list);
            // while its contacts keep their Edit and Delete items
            Assert.True(contacts.GetFilteredList(new Dictionary<Fensatix.Interact.Data.DisplayFilterType, bool> { { Fensatix.Interact.Data.DisplayFilterType.Personal, true } })
                .First(p => p.DisplayName.Trim() == "Dave Diaz").IsContact());
        }

        [Fact]
        public void AnOutlookContactTheSharedFolderAccountGotIsFoundUnchangedByTheNextSync()
        {
            var datasource = new ServerContactDatasourceImpl(null, null);
            try
            {
                // A shared account with a server id, as the folder has once it is on the server.
                var folder = (ServerSourceAccountData)datasource.AddSourceAccount(new SourceAccountParameters(ContactGroup.Shared)
                    { ServerAccountId = 6, SourceName = "Personal Folders - Contacts", SharedGlobally = true });
                // the folder as Outlook reads it, with a contact whose voicemail is on
                var outlook = new SimpleSourceAccountData(folder);
                // VoiceMailEnabled is set so the next sync's comparison covers that field too. A
                // field lost on the way in would show as a change on the next sync.
                outlook.AddContact(new ContactParameters { FirstName = "Olga", SourceGuid = "olga", VoiceMailEnabled = true });
                var synchronizer = new ContactDatasourceSynchronizer();
                // The first sync adds Olga and nothing else. A second sync against the same
                // unchanged source must yield no change at all.
                Assert.Single(synchronizer.Sync(folder, outlook).AddedContacts);
                // a sync with no change in Outlook has nothing to send
                Assert.False(synchronizer.Sync(folder, outlook).Any());
            }
            finally
            {
                datasource.Dispose();
            }
        }

        [Fact]
        public void AContactTheSharedFolderAccountDropsBeforeItWasEverSentLeavesNoDeletionForTheServer()
        {
            var datasource = new ServerContactDatasourceImpl(null, null);
            try
            {
                var folder = (ServerSourceAccountData)datasource.AddSourceAccount(new SourceAccountParameters(ContactGroup.Shared)
                    { ServerAccountId = 6, SourceName = "Personal Folders - Contacts", SharedGlobally = true });
                // the Outlook sync makes the contact again and drops the old one, which the server never got
                folder.RemoveContact(folder.AddContact(new ContactParameters { FirstName = "Olga", SourceGuid = "olga" }));
                // RemovedContacts holds the deletions to send. A contact added and dropped before
                // any send must leave nothing in it.
                Assert.Empty(folder.RemovedContacts);
            }
            finally
            {
                datasource.Dispose();
            }
        }

        [Fact]
        public void AnOutlookContactsFolderIsAddedToTheServerAsASharedAccountKeepingItsContactGroup()
        {
            // the account Outlook's contacts folder gives, as the contacts manager builds it for the server
            var folder = new SimpleSourceAccountData(new SourceAccountParameters(ContactGroup.Personal) { SourceName = "Personal Folders - Contacts" });
            // Static and private, so it needs its own binding flags rather than Private.
            var parameters = (SourceAccountParameters)typeof(ContactsMgr).GetMethod("BuildAccountParameters", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { folder });
            // the server datasource refuses any account that is not shared
            Assert.False((bool)typeof(ServerContactDatasourceImpl).GetMethod("IsSourceAccountLimitReached", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { parameters }));
            // A false limit check means the server datasource takes these parameters as shared.
            // The group still stays Personal.
            Assert.Equal(ContactGroup.Personal, parameters.ContactGroup);
        }

        [Fact]
        public void AtStartUpTheServersSharedAccountOfTheOutlookFolderIsReadSoTheFolderFindsItAgain()
        {
            var datasource = new ServerContactDatasourceImpl(null, null);
            try
            {
                // the server's accounts at start-up: the folder's account shared (visible, shared, images) as this client sent it
                var shared = new Fensatix.Interact.Server.RPC.Contacts.JSONSourceAccount { Id = 6, Source = "Personal Folders - Contacts", Group = "Localized Shared", StorageClass = 7 };
                // The private step that takes the server's account list, fed directly here with no
                // server call.
                typeof(ServerContactDatasourceImpl).GetMethod("ApplySourceAccounts", Private)
                    .Invoke(datasource, new object[] { new Fensatix.Interact.Server.RPC.Contacts.JSONSourceAccounts(new[] { shared }, "14") });
                SourceAccountData account = Assert.Single(datasource.SourceAccounts);
                // One tuple compares all four fields and shows them all when it fails. "Localized
                // Shared" with storage 7 must come back as the Shared group, shared globally.
                Assert.Equal((6, "Personal Folders - Contacts", ContactGroup.Shared, true), (account.Id, account.SourceName, account.Group, account.SharedGlobally));
            }
            finally
            {
                datasource.Dispose();
            }
        }
    }
}
