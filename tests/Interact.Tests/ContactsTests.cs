using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI.Framework.Contacts;
using Xunit;
using static Interact.Tests.MainWindowFixture;

namespace Interact.Tests
{
    /// <summary>The contacts panel of the main window and the contact form, on alice's contacts at the stand-in.</summary>
    [Collection("RpcPort")]
    public class ContactsTests
    {
        /// <summary>
        /// Private instance members only. Static lookups add BindingFlags.Static.
        /// </summary>
        static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly MainWindowFixture window;
        public ContactsTests(MainWindowFixture window) { this.window = window; }


        /// <summary>
        /// Every test that needs the manager first waits for its initialization.
        /// </summary>
        ContactsMgr Contacts()
        {
            Assert.True(MainWindowFixture.WaitFor(() => window.Main.ContactsManager?.IsInitialized == true, 30));
            return window.Main.ContactsManager;
        }

        /// <summary>The contacts the panel's list shows.</summary>
        List<ContactControlProxy> Shown(ContactsDisplayMgr display) => window.UI(() =>
        {
            // Found by type name. Single fails if the panel holds two lists.
            Control list = All(display).Single(c => c.GetType().Name == "ContactListPanel");
            // ToList takes the snapshot on the UI thread, so callers can enumerate it off that
            // thread.
            return ((IEnumerable<ContactControlProxy>)list.GetType().GetProperty("List", Private).GetValue(list)).ToList();
        });

        [Fact]
        public void TheMainWindowsColumnScrollsDownToTheContacts()
        {
            var display = window.Part<ContactsDisplayMgr>();
            // AutoScrollPosition.Y is zero or negative, so subtracting it turns the panel's
            // on-screen Bottom into its place in the whole scroll range. For example, scrolled 200
            // down, a Bottom of 900 is 1100 in the range.
            var column = window.UI(() => window.Main.Controls.OfType<FlowLayoutPanel>().Single());
            // the scroll range ends with the contacts panel, so its tiles can be brought into view
            Assert.True(window.UI(() => column.DisplayRectangle.Height >= display.Bottom - column.AutoScrollPosition.Y),
                window.UI(() => column.DisplayRectangle + " " + display.Bounds));
        }

        [Fact]
        public void TheListShowsItsOwnBarWhenItsTilesOverflowAndTheWheelOverItScrollsIt()
        {
            Contacts();
            var display = window.Part<ContactsDisplayMgr>();
            var column = window.UI(() => window.Main.Controls.OfType<FlowLayoutPanel>().Single());
            var list = window.UI(() => All(display).OfType<ScrollPanel>().Single());
            var bar = window.UI(() => All(list).OfType<VScrollBarAdv>().Single());
            // Put back in finally so later tests get the panel's own height.
            int height = window.UI(() => display.Height);
            try
            {
                // a panel too short for its tiles: the list's bar shows, whole, in its own bar panel
                window.UI(() => { display.Height = 110; column.ScrollControlIntoView(display); });
                // ScrollControlIntoView above brings the shortened panel into the column's view.
                // Containment in the parent's client rectangle fails when the bar is cut off.
                Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => bar.Visible && bar.Width > 0 && bar.Parent.ClientRectangle.Contains(bar.Bounds))),
                    window.UI(() => bar.Bounds + " in " + bar.Parent.Bounds));

                // the mouse comes over the list: a wheel turn there scrolls the list, wherever the focus is
                window.UI(() =>
                {
                    // The cursor sits in the list's middle, because the filter goes by where the
                    // mouse is and not by focus.
                    Cursor.Position = list.PointToScreen(new Point(list.Width / 2, list.Height / 2));
                    // OnMouseEnter is protected. It is raised directly so the list knows the mouse
                    // is over it without a real mouse event.
                    typeof(Control).GetMethod("OnMouseEnter", Private).Invoke(list, new object[] { EventArgs.Empty });
                });
                // 0x020A is the Windows mouse-wheel message. Its delta sits in the high word of
                // wParam, and -120 is one notch toward the user, which scrolls down. The message
                // is aimed at the main window, not the list.
                var wheel = Message.Create(window.Main.Handle, 0x020A, (IntPtr)(-120 << 16), IntPtr.Zero);
                // True means the list's filter took the message.
                Assert.True(window.UI(() => ((IMessageFilter)list).PreFilterMessage(ref wheel)));
                // A bar value above zero means the list moved down.
                Assert.True(window.UI(() => bar.Value) > 0);
            }
            finally
            {
                window.UI(() => display.Height = height);
            }
        }

        [Fact]
        public void ThePanelShowsTheSystemUsersAndTheSearchFindsAContactByName()
        {
            ContactsMgr contacts = Contacts();
            var display = window.Part<ContactsDisplayMgr>();

            // the phone system's users are the System filter's tiles, each dialled at its extension
            var system = contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.System, true } });
            // DefaultNumber may be null, hence the null-conditional.
            Assert.Contains(system, p => p.DefaultNumber?.PhoneNumber == "102");
            Assert.Contains(system, p => p.DefaultNumber?.PhoneNumber == "103");
            // No tile belongs to both the System and the Personal filter.
            Assert.DoesNotContain(contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } }), p => system.Contains(p));

            // a name typed into the search box keeps the matching tiles only
            Control search = window.UI(() => All(display).Single(c => c.Name == "SearchInput"));
            window.UI(() => search.Text = "Diaz");
            // The filter applies asynchronously, so wait until exactly the one matching tile is
            // shown.
            Assert.True(MainWindowFixture.WaitFor(() => Shown(display).Select(p => p.DisplayName.Trim()).SequenceEqual(new[] { "Dave Diaz" })));
            window.UI(() => search.Text = string.Empty);
            // Clearing the box brings the full list back, at least four tiles.
            Assert.True(MainWindowFixture.WaitFor(() => Shown(display).Count >= 4));
        }

        [Fact]
        public void AfterAddContactTheSearchBoxShowsTheNameThePanelIsFilteredBy()
        {
            ContactsMgr contacts = Contacts();
            var display = window.Part<ContactsDisplayMgr>();
            Control search = window.UI(() => All(display).Single(c => c.Name == "SearchInput"));
            window.UI(() =>
            {
                // the form Add contact opens is filled in and saved
                EventHandler fill = null;
                // NewContact opens the form inside this UI call. The Idle handler fills it once it
                // is visible and unhooks itself first.
                fill = (s, e) =>
                {
                    var form = Application.OpenForms.OfType<ContactEditForm>().FirstOrDefault();
                    if (form == null || !form.Visible) return;
                    Application.Idle -= fill;
                    All(form).Single(c => c.Name == "firstNameBox").Text = "Nina";
                    All(form).Single(c => c.Name == "lastNameBox").Text = "Novak";
                    // The first row's number box, without which the form does not save.
                    All(form).OfType<TextBox>().First(c => c.Parent?.Name == "phoneNumbersLayout").Text = "5553300";
                    ((IButtonControl)All(form).Single(c => c.Name == "saveButton")).PerformClick();
                };
                Application.Idle += fill;
                display.NewContact(null);
            });
            // Read right after NewContact returns. Adding a contact fills the box with its name.
            Assert.Equal("Nina Novak", window.UI(() => search.Text));
            Assert.True(MainWindowFixture.WaitFor(() => Shown(display).Select(p => p.DisplayName.Trim()).SequenceEqual(new[] { "Nina Novak" }), 40));
            // the box cleared, the panel shows every contact again
            window.UI(() => search.Text = string.Empty);
            Assert.True(MainWindowFixture.WaitFor(() => Shown(display).Count >= 4));
            // Removed so later tests see alice's list without Nina. The wait confirms the server
            // dropped her.
            contacts.RemoveFensatixBasedContact(Shown(display).Single(p => p.DisplayName.Trim() == "Nina Novak").Contact);
            Assert.True(MainWindowFixture.WaitFor(() => !window.Server.Command("contacts alice").Contains("Nina Novak"), 15));
        }

        [Fact]
        public void AContactSavedFromTheFormReachesTheServerAndTheMenuDeletesAContact()
        {
            ContactsMgr contacts = Contacts();
            var display = window.Part<ContactsDisplayMgr>();

            // the form saves only with a number; its Save button is the one Enter presses
            ContactParameters typed = window.UI(() =>
            {
                // Made and disposed here, never shown. Its controls still take text and report
                // Enabled.
                using (var form = new ContactEditForm())
                {
                    Control save = All(form).Single(c => c.Name == "saveButton");
                    // Read before anything is typed. A blank form must not be saveable.
                    bool savedWithoutNumber = save.Enabled;
                    All(form).Single(c => c.Name == "firstNameBox").Text = "Gina";
                    All(form).Single(c => c.Name == "lastNameBox").Text = "Gray";
                    All(form).OfType<TextBox>().First(c => c.Parent?.Name == "phoneNumbersLayout").Text = "5554000";
                    // the E-mail heading stands over the e-mail box
                    Control email = All(form).Single(c => c.Name == "emailBox");
                    Assert.Same(All(form).Single(c => c.Name == "emailLabel").Parent, email.Parent);
                    email.Text = "gina@example.com";
                    Assert.False(savedWithoutNumber);
                    Assert.True(save.Enabled);
                    // AcceptButton is the button Enter presses.
                    Assert.Same(save, form.AcceptButton);
                    return form.GetContactData();
                }
            });
            contacts.AddAlworxBasedContact(typed);
            // The dump lists the numbers and then the e-mail, comma-joined, after the name and an
            // empty field.
            Assert.True(MainWindowFixture.WaitFor(() => window.Server.Command("contacts alice").Contains("Gina Gray |  | 5554000,gina@example.com"), 15), window.Server.Command("contacts alice"));
            ContactControlProxy tile = null;
            // The tile is assigned inside the wait, so after it the variable holds the found
            // proxy.
            Assert.True(MainWindowFixture.WaitFor(() => (tile = contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } })
                .FirstOrDefault(p => p.DisplayName.Trim() == "Gina Gray")) != null, 40));
            // the form opened again shows the e-mail in its box and the number alone in the numbers' rows
            Assert.Equal(new[] { "gina@example.com", "5554000" }, window.UI(() =>
            {
                using (var form = new ContactEditForm())
                {
                    form.PopulateFrom(tile.Contact);
                    // The e-mail box first, then every number row. The e-mail must not come back
                    // as a number row.
                    return new[] { All(form).Single(c => c.Name == "emailBox").Text }.Concat(All(form).OfType<TextBox>().Where(c => c.Parent?.Name == "phoneNumbersLayout").Select(c => c.Text)).ToArray();
                }
            }));

            // the tile's menu item "delete" removes the contact just added from the server and the panel
            window.UI(() =>
            {
                // The private menu acts on its ContactControlProxy, so that is set to the tile
                // before the click.
                var menu = (Singletons.ContactCallMenu)typeof(ContactsDisplayMgr).GetField("contactMenu", Private).GetValue(display);
                menu.ContactControlProxy = tile;
                // A bare ButtonItem is enough here. The handler is given only the item, named
                // DeleteKey.
                display.OnContactMenuItemClick(new ButtonItem { Name = Singletons.ContactCallMenu.DeleteKey }, EventArgs.Empty);
            });
            Assert.True(MainWindowFixture.WaitFor(() => !window.Server.Command("contacts alice").Contains("Gina Gray"), 15), window.Server.Command("contacts alice"));
            Assert.True(MainWindowFixture.WaitFor(() => !contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } })
                .Contains(tile), 15));
        }

        [Fact]
        public void AContactsDefaultNumberAndPictureShowOnItsTileAndTheCompactViewShowsThePicture()
        {
            ContactsMgr contacts = Contacts();
            var display = window.Part<ContactsDisplayMgr>();
            byte[] png;
            // Any valid PNG will do: a blank 24×24 bitmap, encoded to bytes.
            using (var picture = new System.Drawing.Bitmap(24, 24))
            using (var stream = new MemoryStream())
            {
                picture.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                png = stream.ToArray();
            }

            // two numbers, the second ticked as the default, and a picture
            ContactParameters typed = window.UI(() =>
            {
                using (var form = new ContactEditForm())
                {
                    All(form).Single(c => c.Name == "firstNameBox").Text = "Kim";
                    All(form).Single(c => c.Name == "lastNameBox").Text = "Kline";
                    All(form).OfType<TextBox>().First(c => c.Parent?.Name == "phoneNumbersLayout").Text = "5557000";
                    // AddRow is private. It adds the second number row.
                    typeof(ContactEditForm).GetMethod("AddRow", Private).Invoke(form, null);
                    All(form).OfType<TextBox>().Last(c => c.Parent?.Name == "phoneNumbersLayout").Text = "5557001";
                    // The last tick marks the second number, 5557001, as the default.
                    All(form).OfType<CheckBox>().Last(c => c.Parent?.Name == "phoneNumbersLayout").Checked = true;
                    return form.GetContactData();
                }
            });
            // Set on the parameters because the form is never shown to pick a picture.
            typed.Image = new ContactImageParameters { Bytes = png };
            contacts.AddAlworxBasedContact(typed);
            ContactControlProxy tile = null;
            Assert.True(MainWindowFixture.WaitFor(() => (tile = contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } })
                .FirstOrDefault(p => p.DisplayName.Trim() == "Kim Kline")) != null, 40));
            // The tile shows the default number split by a dash: 5557001 becomes "555-7001".
            Assert.Equal("555-7001", tile.NumberLabelText);
            Assert.False(tile.IsGhost);

            // the compact view lays the tiles out on one line, where the tile shows its picture
            CheckBox compact = window.UI(() => All(display).OfType<CheckBox>().Single(c => c.Name == "compactCheckBox"));
            window.UI(() => compact.Checked = true);
            // The compact view applies asynchronously.
            Assert.True(MainWindowFixture.WaitFor(() => tile.IsSingleLine, 15));
            // where a personal tile's number stands whole beside its name
            Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => All(display).OfType<ContactControl>().Where(t => t.GetType().Name == "PersonalContactControl").ToList() is var tiles
                && tiles.Count >= 2 && tiles.All(t => t.IsSingleLine && ((LabelRenderer)Get(t, "_numberLabel")).Bottom <= t.Height))));
            window.UI(() => compact.Checked = false);
            Assert.True(MainWindowFixture.WaitFor(() => !tile.IsSingleLine, 15));

            // the default number changed in the form shows on the tile
            ContactParameters edited = window.UI(() =>
            {
                using (var form = new ContactEditForm())
                {
                    form.PopulateFrom(tile.Contact);
                    All(form).OfType<TextBox>().First(c => c.Parent?.Name == "phoneNumbersLayout").Text = "5557002";
                    // The first row now holds 5557002 and is ticked as the new default.
                    All(form).OfType<CheckBox>().First(c => c.Parent?.Name == "phoneNumbersLayout").Checked = true;
                    return form.GetContactData();
                }
            });
            // ModifyContact finds the contact by its source guid. OriginalSourceGuid is preferred
            // when the contact has one.
            edited.SourceGuid = tile.Contact.OriginalSourceGuid ?? tile.Contact.SourceGuid;
            contacts.ModifyContact(edited, tile);
            // 5557002 shows as "555-7002".
            Assert.True(MainWindowFixture.WaitFor(() => tile.NumberLabelText == "555-7002", 15), tile.NumberLabelText);
            // the picture the edit left unchanged stays on the server
            Assert.True(MainWindowFixture.WaitFor(() => System.Text.RegularExpressions.Regex.IsMatch(window.Server.Command("contacts alice"), @"Kim Kline \|  \| 5557002,5557001 \| image [1-9]"), 15), window.Server.Command("contacts alice"));
            contacts.RemoveFensatixBasedContact(tile.Contact);
            Assert.True(MainWindowFixture.WaitFor(() => !window.Server.Command("contacts alice").Contains("Kim Kline"), 15));
        }

        [Fact]
        public void AContactsNumberTypesEmailAndPictureHashAreReadBackFromTheServerAsTheNextStartReadsThem()
        {
            ContactsMgr contacts = Contacts();
            // numbers typed Office, Personal/Ext (the default), Voicemail and Pager, an e-mail and a picture
            ContactParameters typed = window.UI(() =>
            {
                using (var form = new ContactEditForm())
                {
                    All(form).Single(c => c.Name == "firstNameBox").Text = "Hana";
                    All(form).Single(c => c.Name == "lastNameBox").Text = "Holt";
                    All(form).Single(c => c.Name == "emailBox").Text = "hana@holt.example";
                    // The Office row is the form's first row, and each other type gets a row added
                    // for it.
                    foreach (string type in new[] { "Office", "Personal/Ext", "Voicemail", "Pager" })
                    {
                        if (type != "Office") typeof(ContactEditForm).GetMethod("AddRow", Private).Invoke(form, null);
                        // The number ends in the type's length, telling the rows apart. Office
                        // gives 5558006, Personal/Ext 55580012, Voicemail 5558009 and Pager
                        // 5558005.
                        All(form).OfType<TextBox>().Last(c => c.Parent?.Name == "phoneNumbersLayout").Text = "555800" + type.Length;
                        // The type is chosen through the row's combo text.
                        All(form).OfType<ComboBox>().Last(c => c.Parent?.Name == "phoneNumbersLayout").Text = type;
                    }
                    // The second row, Personal/Ext, is ticked as the default, hence
                    // DefaultNumberIndex 1 below.
                    All(form).OfType<CheckBox>().Where(c => c.Parent?.Name == "phoneNumbersLayout").ElementAt(1).Checked = true;
                    return form.GetContactData();
                }
            });
            using (var picture = new Bitmap(8, 8))
            using (var stream = new MemoryStream())
            {
                picture.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                typed.Image = new ContactImageParameters { Bytes = stream.ToArray() };
            }
            contacts.AddAlworxBasedContact(typed);
            Assert.True(MainWindowFixture.WaitFor(() => window.Server.Command("contacts alice").Contains("Hana Holt"), 15), window.Server.Command("contacts alice"));

            // the contact as a client started afresh gets it: each type as written, and the picture's hash to fetch it by
            var updates = new Fensatix.Interact.Server.RPC.Contacts.EnumUpdatedContactsRequest { LastChangesetId = "" };
            // The empty changeset id above asks for every contact, as a client starting afresh
            // does.
            Assert.Equal(Fensatix.Interact.Server.InvokeResult.Success, updates.Invoke(window.Main.LoginInfo, null));
            var get = new Fensatix.Interact.Server.RPC.Contacts.GetContactsRequest { ContactUids = updates.Results.UpdatedContacts.SelectMany(a => a.ContactUids).ToArray() };
            Assert.Equal(Fensatix.Interact.Server.InvokeResult.Success, get.Invoke(window.Main.LoginInfo, null));
            var hana = get.Results.Contacts.Single(c => c.LastName == "Holt");
            // Personal/Ext comes back as Extension. The list ends with a SipAddress entry beyond
            // the four typed rows.
            Assert.Equal(new[] { PhoneNumberType.Office, PhoneNumberType.Extension, PhoneNumberType.Voicemail, PhoneNumberType.Pager, PhoneNumberType.SipAddress }, hana.PhoneNumbers.Select(n => n.Type).ToArray());
            Assert.Equal(1, hana.DefaultNumberIndex);
            Assert.False(string.IsNullOrEmpty(hana.Image.OriginalHash));

            ContactControlProxy tile = null;
            Assert.True(MainWindowFixture.WaitFor(() => (tile = contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } })
                .FirstOrDefault(p => p.DisplayName.Trim() == "Hana Holt")) != null, 40));
            contacts.RemoveFensatixBasedContact(tile.Contact);
            Assert.True(MainWindowFixture.WaitFor(() => !window.Server.Command("contacts alice").Contains("Hana Holt"), 15));
        }

        [Fact]
        public void TheContactFormOpenedOnAContactTicksItsDefaultNumber()
        {
            var contact = new ContactParameters { First = "Lea", Last = "Lund" };
            foreach (string number in new[] { "5559100", "5559101" })
                contact.AddPhoneNumber(new ContactPhoneNumberParameters(PhoneNumberType.Mobile) { PhoneNumber = number });
            // the default number as the contact keeps it: a copy of its second number
            contact.DefaultNumber = new ContactPhoneNumberParameters(PhoneNumberType.Mobile) { PhoneNumber = "5559101" };
            bool[] ticked = window.UI(() =>
            {
                using (var form = new ContactEditForm())
                {
                    // The default is a separate object, so the form has to match it to a row by
                    // its number. That gives ticks of false, true.
                    form.PopulateFrom(contact);
                    return All(form).OfType<CheckBox>().Where(c => c.Parent?.Name == "phoneNumbersLayout").Select(c => c.Checked).ToArray();
                }
            });
            Assert.Equal(new[] { false, true }, ticked);
        }

        [Fact]
        public void AContactsDetailsWindowShowsItsNumbersAboveItsButtons()
        {
            ContactControlProxy dave = Contacts().GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } }).First(p => p.DisplayName.Trim() == "Dave Diaz");
            window.UI(() =>
            {
                // Shown over the main window and disposed by the using.
                using (var details = new ContactDetailsForm(dave, null))
                {
                    details.Show(window.Main);
                    Control buttons = All(details).Single(c => c.Name == "buttonFlowLayoutPanel"), name = All(details).Single(c => c.Name == "ContactNameLabel");
                    Label number = All(details).OfType<Label>().Single(c => c.Text.Contains("5551000"));
                    // The label sits in nested panels, so its bounds are mapped into the form's
                    // client coordinates before comparing.
                    Rectangle shown = details.RectangleToClient(number.RectangleToScreen(number.ClientRectangle));
                    // A height of at least one font line means the number is not clipped.
                    Assert.True(shown.Height >= number.Font.Height && shown.Bottom <= buttons.Top, shown + " above " + buttons.Bounds);
                    // The name starts no higher than the branding panel's bottom.
                    Assert.True(details.RectangleToClient(name.RectangleToScreen(name.ClientRectangle)).Top >= All(details).Single(c => c.Name == "brandingPanel").Bottom);
                }
            });
        }

        [Fact]
        public void TheContactFormsAddNumberLinkAddsANumberRowOnAClick()
        {
            int rows = window.UI(() =>
            {
                using (var form = new ContactEditForm())
                {
                    // a click on the link's text raises its LinkClicked (the text covers the whole link)
                    var link = (ClickableLabel)All(form).Single(c => c.Name == "addPhotoLink");
                    Assert.Equal("Add number", link.Text);
                    ((EventHandler)typeof(ClickableLabel).GetField("LinkClicked", Private).GetValue(link))?.Invoke(link, EventArgs.Empty);
                    // A blank form starts with one number row. One click therefore gives 2; with
                    // no handler the event is not raised and the count stays 1.
                    return All(form).OfType<TextBox>().Count(c => c.Parent?.Name == "phoneNumbersLayout");
                }
            });
            Assert.Equal(2, rows);
        }

        [Fact]
        public void TheListLaysTheTilesOutInTheChosenSortOrder()
        {
            ContactsMgr contacts = Contacts();
            var display = window.Part<ContactsDisplayMgr>();
            // Restored at the end.
            DisplayOrder chosen = window.UI(() => display.DisplayOrder);

            // a contact whose first name sorts last and whose last name sorts first
            ContactParameters typed = window.UI(() =>
            {
                using (var form = new ContactEditForm())
                {
                    All(form).Single(c => c.Name == "firstNameBox").Text = "Zed";
                    All(form).Single(c => c.Name == "lastNameBox").Text = "Adams";
                    All(form).OfType<TextBox>().First(c => c.Parent?.Name == "phoneNumbersLayout").Text = "5558000";
                    return form.GetContactData();
                }
            });
            contacts.AddAlworxBasedContact(typed);
            ContactControlProxy tile = null;
            Assert.True(MainWindowFixture.WaitFor(() => (tile = contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } })
                .FirstOrDefault(p => p.DisplayName.Trim() == "Zed Adams")) != null, 40));
            Func<string[]> laidOut = () => window.UI(() =>
            {
                Control list = All(display).Single(c => c.GetType().Name == "ContactListPanel");
                // The ScrollPanel's private content holds the laid-out items.
                object content = typeof(ScrollPanel).GetField("content", Private).GetValue(list);
                var items = (IEnumerable<ScrollPanelItem>)content.GetType().GetField("items", Private).GetValue(content);
                // Ordered by X, then Y: columns left to right, each top to bottom, upper-cased.
                return items.OfType<ContactControlProxy>().OrderBy(p => p.Location.X).ThenBy(p => p.Location.Y).Select(p => p.DisplayName.ToUpperInvariant()).ToArray();
            });
            window.UI(() => display.DisplayOrder = DisplayOrder.SortedAlpha);
            // More than two tiles, so the order check is not trivially met. ContactUnicodeSorter
            // is the order the layout must follow.
            Assert.True(MainWindowFixture.WaitFor(() => laidOut().Length > 2 && laidOut().SequenceEqual(laidOut().OrderBy(n => n, new ContactUnicodeSorter()))), string.Join(", ", laidOut()));
            // Zed sorts after every other first name, though Adams would sort first by last name.
            Assert.Equal("ZED ADAMS", laidOut().Last().Trim());
            window.UI(() => display.DisplayOrder = chosen);
            contacts.RemoveFensatixBasedContact(tile.Contact);
            Assert.True(MainWindowFixture.WaitFor(() => !window.Server.Command("contacts alice").Contains("Zed Adams"), 15));
        }

        [Fact]
        public void ContactsImportedFromCsvAndVcardFilesReachTheServerAndTheExportedFileHoldsThem()
        {
            ContactsMgr contacts = Contacts();
            // A fresh folder per run, so files from other runs never mix in.
            string dir = Path.Combine(Path.GetTempPath(), "contacts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Ida has no e-mail, which the export check below relies on.
            File.WriteAllText(Path.Combine(dir, "people.csv"), "FirstName,LastName,Email,MobileNumber\r\nHal,Hughes,hal@example.com,5556001\r\nIda,Irwin,,5556002\r\n");
            File.WriteAllText(Path.Combine(dir, "people.vcf"), "BEGIN:VCARD\r\nVERSION:3.0\r\nN:Jones;Jack;;;\r\nFN:Jack Jones\r\nTEL;TYPE=CELL:5556003\r\nEMAIL;TYPE=INTERNET:jack@example.com\r\nEND:VCARD\r\n");
            // A page not placed in the options window, wired to the manager as its importer.
            // CreateControl gives it handles.
            var settings = window.UI(() => { var s = new ProContactSettings { ImporterExporter = contacts }; s.CreateControl(); return s; });

            // the buttons say what they do: import, export CSV, export vCard
            Assert.Equal(new[] { "Import contacts", "Export CSV", "Export vCard" },
                window.UI(() => new[] { "addAccountButton", "importButton", "exportButton" }.Select(n => All(settings).Single(c => c.Name == n).Text).ToArray()));

            // the chosen files are read, the CSV through its column mapping form; OK closes the form and the count shown
            using (new System.Threading.Timer(_ => window.UI(() =>
            {
                // Every 500 ms on the UI thread, this accepts the CSV mapping form and any message
                // form LoadContactFile opens, so the loads do not block. The timer is disposed
                // when its using ends.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is CsvMappingForm || f is MessageForm).ToList())
                {
                    // With the header row ticked, the first line maps the columns instead of being
                    // imported as a contact.
                    if (f is CsvMappingForm) ((DevComponents.DotNetBar.Controls.CheckBoxX)typeof(CsvMappingForm).GetField("hasHeaderRow", Private).GetValue(f)).Checked = true;
                    // Setting DialogResult on a modal form closes it.
                    f.DialogResult = DialogResult.OK;
                }
            }), null, 500, 500))
            {
                foreach (string file in new[] { "people.csv", "people.vcf" })
                    window.UI(() => typeof(ProContactSettings).GetMethod("LoadContactFile", Private).Invoke(settings, new object[] { Path.Combine(dir, file) }));
                Assert.True(MainWindowFixture.WaitFor(() => new[] { "Hal Hughes", "Ida Irwin", "Jack Jones" }.All(window.Server.Command("contacts alice").Contains), 15), window.Server.Command("contacts alice"));
            }
            Assert.True(MainWindowFixture.WaitFor(() => contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } })
                .Select(p => p.DisplayName.Trim()).Intersect(new[] { "Hal Hughes", "Jack Jones" }).Count() == 2, 40));

            // the exports hold the contacts
            Assert.True(contacts.ExportContactsToCsvFile(Path.Combine(dir, "out.csv")) >= 3);
            // the Email column is empty for contacts with no address, not their first number
            Assert.Contains("\"Ida\",\"Irwin\",\"\",", File.ReadAllText(Path.Combine(dir, "out.csv")));
            // and the e-mail of the CSV's Email column and of the vCard's EMAIL
            Assert.Contains("\"Hal\",\"Hughes\",\"hal@example.com\",", File.ReadAllText(Path.Combine(dir, "out.csv")));
            // At least the three imported contacts are exported, with empty quoted fields kept in
            // place.
            Assert.Contains("\"Jack\",\"Jones\",\"jack@example.com\",", File.ReadAllText(Path.Combine(dir, "out.csv")));
            Assert.True(contacts.ExportContactsToVcardFile(Path.Combine(dir, "out.vcf")) >= 3);
            Assert.Contains("Jones", File.ReadAllText(Path.Combine(dir, "out.vcf")));
            // Disposed here because it was never put in a form.
            window.UI(() => settings.Dispose());
        }

        [Fact]
        public void EachDensityOfThePanelsListSizesTheTilesFromTheDisplaySettings()
        {
            var display = window.Part<ContactsDisplayMgr>();
            var combo = window.UI(() => All(display).OfType<ComboBox>().Single(c => c.Name == "densityCombo"));
            int chosen = window.UI(() => combo.SelectedIndex);
            // The item count is read on the UI thread on each pass.
            for (int i = 0; i < window.UI(() => combo.Items.Count); i++)
            {
                window.UI(() => combo.SelectedIndex = i);
                // Each density must map to one of the default display settings' keys.
                Assert.Contains(window.UI(() => display.ZoomLevel), ContactDisplaySettingsElement.ContactDisplaySettings.DefaultParametersList.Keys);
                // a personal tile shows its number under its name, not over it
                Assert.True(MainWindowFixture.WaitFor(() => window.UI(() => All(display).OfType<ContactControl>().Where(t => t.GetType().Name == "PersonalContactControl").ToList() is var tiles
                    && tiles.Count >= 2 && tiles.All(t => t.ContactControlProxy.ZoomLevel == display.ZoomLevel && ((LabelRenderer)Get(t, "_numberLabel")).Top >= ((LabelRenderer)Get(t, "_contactLabel")).Bottom))), combo.Items[i].ToString());
            }
            // Restores the density the panel had.
            window.UI(() => combo.SelectedIndex = chosen);
        }

        [Fact]
        public void AnsweringNoToOutlookContactsKeepsTheServersContactsAndTheWorkerRunsOnWithoutOutlook()
        {
            ContactsMgr contacts = Contacts();
            ContactSourceAccountProvider provider = contacts.SourceAccountProvider;
            FieldInfo outlookField = typeof(ContactsMgr).GetField("outlookDatasource", Private);
            FieldInfo registeredField = typeof(ContactsMgr).GetField("isSyncRegistered", Private);
            // Both are put back in finally, whatever the No answer did to them.
            object outlook = outlookField.GetValue(contacts), registered = registeredField.GetValue(contacts);
            bool? chosen = provider.ShouldSyncFromOutlook;
            try
            {
                // the Outlook question answered No: the Outlook accounts go, the server account of alice's own contacts stays
                provider.ShouldSyncFromOutlook = false;
                // A fixed 5000 ms gives the worker time to act on No before the server is checked.
                System.Threading.Thread.Sleep(5000);
                Assert.Contains("account 5 Server Personal", window.Server.Command("contacts alice"));
                Assert.Contains("Dave Diaz", window.Server.Command("contacts alice"));
                // the worker's synchronization steps run on with no Outlook source
                foreach (string step in new[] { "SyncSourceAccounts", "ImportOutlookContacts" })
                    typeof(ContactsMgr).GetMethod(step, Private).Invoke(contacts, null);
                // the Contacts tab asks whether each account is one of this device's Outlook folders
                foreach (ReadonlySourceAccountData account in provider.SourceAccounts)
                    provider.IsLocallyAvailableAccount(account);
                // and a contact the server sends is weighed for the panel against the contacts database
                ReadonlyContactData dave = contacts.GetFilteredList(new Dictionary<DisplayFilterType, bool> { { DisplayFilterType.Personal, true } })
                    .First(p => p.DisplayName.Trim() == "Dave Diaz").Contact;
                // The results are not checked. Any exception from these calls fails the test,
                // which is the check that they run without Outlook.
                typeof(ContactsMgr).GetMethod("ShouldShowContact", Private).Invoke(contacts, new object[] { dave });
            }
            finally
            {
                outlookField.SetValue(contacts, outlook);
                registeredField.SetValue(contacts, registered);
                typeof(ContactsMgr).GetProperty("AllowContactsAccess", Private).SetValue(contacts, chosen);
            }
        }

        [Fact]
        public void TheSearchBarHoldsItsOptionsButtonAboveTheListAndEachTileNamesItsContactOnceBesideItsMarker()
        {
            Contacts();
            var display = window.Part<ContactsDisplayMgr>();
            // Both user and personal tiles must be shown, so the checks below cover both kinds.
            Assert.True(MainWindowFixture.WaitFor(() => Shown(display).OfType<UserContactControlProxy>().Any() && Shown(display).OfType<PersonalContactControlProxy>().Any(), 30));
            window.UI(() =>
            {
                // the "▾" button that opens the sort orders and Search By sits inside the search bar, whose box the list leaves whole
                Control bar = All(display).Single(c => c.GetType().Name == "DisplayVisibilityMenu");
                Control options = All(bar).Single(c => c.GetType().Name == "DarkMetroUIButtonX");
                Control box = All(bar).Single(c => c.GetType().Name == "SearchBox");
                // The button's right edge lies between the box's right edge and the bar's width:
                // after the box and inside the bar.
                Assert.InRange(options.Right, box.Right, bar.ClientSize.Width);
                Assert.True(box.Bottom <= bar.Height && All(box).All(c => c.Bottom <= box.Height), box.Bounds + " in " + bar.Bounds);
                Control list = All(display).Single(c => c.GetType().Name == "ContactListPanel");
                // In the panel's coordinates, the list starts at or below the box's bottom.
                Assert.True(display.PointToClient(list.PointToScreen(Point.Empty)).Y >= display.PointToClient(box.PointToScreen(new Point(0, box.Height))).Y);

                foreach (ContactControl tile in All(display).OfType<ContactControl>())
                {
                    // GetLabelRenderers is private. It gives every label the tile draws, the
                    // hidden ones included.
                    var labels = ((IEnumerable<LabelRenderer>)typeof(ContactControl).GetMethod("GetLabelRenderers", Private).Invoke(tile, null)).ToList();
                    string name = tile.ContactControlProxy.DisplayName.Trim();
                    // a user's marker stays at the tile's left, clear of the name; a personal contact's name is drawn once
                    foreach (Control marker in tile.Controls.OfType<SystemContactControl.HighlightPanel>())
                        Assert.True(marker.Right <= labels.First(l => l.Text.Trim() == name).Left, name + ": " + marker.Bounds);
                    // Exactly one visible label carries the name.
                    Assert.Single(labels, l => l.Visible && l.Text.Trim() == name);
                }
            });
        }

        [Fact]
        public void TheSearchBoxWatchesForClicksElsewhereWithoutAMouseHookOnMono()
        {
            // An unparented control is enough. Building the watcher and disposing it must not
            // throw.
            using (var box = new Control())
            using (var watcher = new ClickOffControlWatcher(box))
            {
                Assert.NotNull(watcher);
            }
        }
    }
}
