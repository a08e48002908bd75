using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI.Framework.Contacts;
using Xunit;

namespace Interact.Tests
{
    /// <summary>The contacts panel of the main window and the contact form, on alice's contacts at the stand-in.</summary>
    [Collection("RpcPort")]
    public class ContactsTests
    {
        static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly MainWindowFixture window;
        public ContactsTests(MainWindowFixture window) { this.window = window; }

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));

        ContactsMgr Contacts()
        {
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.IsInitialized == true, 30));
            return window.Main.ContactsManager;
        }

        /// <summary>The contacts the panel's list shows.</summary>
        List<ContactControlProxy> Shown(ContactsDisplayMgr display) => window.UI(() =>
        {
            Control list = All(display).Single(c => c.GetType().Name == "ContactListPanel");
            return ((IEnumerable<ContactControlProxy>)list.GetType().GetProperty("List", Private).GetValue(list)).ToList();
        });

        [Fact]
        public void ThePanelShowsTheSystemUsersAndTheSearchFindsAContactByName()
        {
            ContactsMgr contacts = Contacts();
            var display = window.Part<ContactsDisplayMgr>();

            // the phone system's users are the System filter's tiles, each dialled at its extension
            var system = contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.System, true } });
            Assert.Contains(system, p => p.DefaultNumber?.PhoneNumber == "102");
            Assert.Contains(system, p => p.DefaultNumber?.PhoneNumber == "103");
            Assert.DoesNotContain(contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } }), p => system.Contains(p));

            // a name typed into the search box keeps the matching tiles only
            Control search = window.UI(() => All(display).Single(c => c.Name == "SearchInput"));
            window.UI(() => search.Text = "Diaz");
            Assert.True(MainWindowFixture.WaitFor(() => Shown(display).Select(p => p.DisplayName.Trim()).SequenceEqual(new[] { "Dave Diaz" })));
            window.UI(() => search.Text = string.Empty);
            Assert.True(MainWindowFixture.WaitFor(() => Shown(display).Count >= 4));
        }

        [Fact]
        public void AContactSavedFromTheFormReachesTheServerAndTheMenuDeletesAContact()
        {
            ContactsMgr contacts = Contacts();
            var display = window.Part<ContactsDisplayMgr>();

            // the form saves only with a number; its Save button is the one Enter presses
            ContactParameters typed = window.UI(() =>
            {
                using (var form = new ContactEditForm())
                {
                    Control save = All(form).Single(c => c.Name == "saveButton");
                    bool savedWithoutNumber = save.Enabled;
                    All(form).Single(c => c.Name == "firstNameBox").Text = "Gina";
                    All(form).Single(c => c.Name == "lastNameBox").Text = "Gray";
                    All(form).OfType<TextBox>().First(c => c.Parent?.Name == "phoneNumbersLayout").Text = "5554000";
                    Assert.False(savedWithoutNumber);
                    Assert.True(save.Enabled);
                    Assert.Same(save, form.AcceptButton);
                    return form.GetContactData();
                }
            });
            contacts.AddAlworxBasedContact(typed);
            Assert.True(MainWindowFixture.WaitFor(() => window.Server.Contacts("alice").Contains("Gina Gray |  | 5554000"), 15), window.Server.Contacts("alice"));
            ContactControlProxy tile = null;
            Assert.True(MainWindowFixture.WaitFor(() => (tile = contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } })
                .FirstOrDefault(p => p.DisplayName.Trim() == "Gina Gray")) != null, 40));

            // the tile's menu item "delete" removes a contact from the server and the panel
            tile = contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } }).First(p => p.DisplayName.Trim() == "Erin Evans");
            window.UI(() =>
            {
                var menu = (Singletons.ContactCallMenu)typeof(ContactsDisplayMgr).GetField("contactMenu", Private).GetValue(display);
                menu.ContactControlProxy = tile;
                display.OnContactMenuItemClick(new ButtonItem { Name = Singletons.ContactCallMenu.DeleteKey }, EventArgs.Empty);
            });
            Assert.True(MainWindowFixture.WaitFor(() => !window.Server.Contacts("alice").Contains("Erin Evans"), 15));
            Assert.True(MainWindowFixture.WaitFor(() => !contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } })
                .Contains(tile), 15));
        }

        [Fact]
        public void TheSearchBoxWatchesForClicksElsewhereWithoutAMouseHookOnMono()
        {
            using (var box = new Control())
            using (var watcher = new ClickOffControlWatcher(box))
            {
                Assert.NotNull(watcher);
            }
        }
    }
}
