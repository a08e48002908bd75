/*
 * Builds a dashboard popup menu of call and contact actions for one contact. BindContact clears
 * the menu and re-adds items in a fixed order, each only when the ContactCallAvailability checks
 * or the contact proxy allow it. RefreshContact clears it again and re-adds only the call-control
 * items. Every click is routed to a single handler given through ItemClick, which is stored so
 * that phone number items created later can use it. GetPhoneNumber maps a clicked number item's
 * text back to the number data recorded while building the dial items.
 */
namespace Singletons
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Fensatix.Interact.Data.Contacts;
    using Fensatix.Interact.Phone;
    using Fensatix.Interact.Server;
    using Fensatix.Interact.UI.Framework.Contacts;
    using Fensatix.Utility;
    using DevComponents.DotNetBar;

    //====================================================
    /// <summary>
    /// This class provides a main popup menu loaded with the available options for calling a person.
    /// Context menu for Dashboards.
    /// </summary>
    //====================================================
    internal partial class ContactCallMenu : ButtonItem
    {
        #region Public Interface

        internal const string FavoriteKey = "favorite";
        internal const string DetailsKey = "details";
        internal const string EditKey = "edit";
        internal const string UpdateImageKey = "updateImage";
        internal const string NotifyAvailableKey = "notifyAvailable";
        internal const string NotifyMeOnParkKey = "notifyMeOnPark";
        internal const string DeleteKey = "delete";
        internal const string DialKey = "dial";
        internal const string AnswerKey = "answer";
        internal const string DialFromSelectionKey = "dialFromSelection";
        internal const string SuperviseKey = "Supervise";
        internal const string SuperviseBargeKey = "SuperviseBarge";
        internal const string SuperviseWhisperKey = "SuperviseWhisper";
        internal const string SuperviseMonitorKey = "SuperviseMonitor";
        internal const string BargeInKey = "bargeInButton";

        internal ContactControlProxy ContactControlProxy { get; set; }

        /// <summary>
        /// An event to signal a menu item has been clicked.
        /// </summary>
        public event System.EventHandler ItemClick
        {
            // Subscribes the handler to every collected item and to each of its sub items. It also
            // keeps the handler so that items built later in AddDialItems and
            // CreatePhoneNumberItem can be wired to it.
            add
            {
                lock (itemClickLock)
                {
                    this.itemClickHandler = value;
                    this.clickItems.ForEach(item =>
                    {
                        item.Click += value;
                        if (item.SubItems.Count > 0)
                        {
                            foreach (BaseItem subItem in item.SubItems)
                            {
                                subItem.Click += value;
                            }
                        }
                    });
                }
            }

            // Detaches the handler from the same collected items and their sub items that the add
            // accessor wired.
            remove
            {
                lock (itemClickLock)
                {
                    this.itemClickHandler = value;
                    this.clickItems.ForEach(item =>
                    {
                        item.Click -= value;
                        if (item.SubItems.Count > 0)
                        {
                            foreach (BaseItem subItem in item.SubItems)
                            {
                                subItem.Click -= value;
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// The order of the Add calls below is the order the items appear in the menu. Init runs
        /// first so that binding again replaces the previous contact's items rather than appending
        /// to them.
        /// </summary>
        internal void BindContact(ContactCallAvailability availability)
        {
            ContactControlProxy = availability.Target as ContactControlProxy;
            Init();
            AddFavoriteItem();
            AddNotifyAvailableItem(ContactControlProxy);
            if (availability.CanCallContact())
            {
                AddDialItems(ContactControlProxy);
            }

            // Barge-in is offered only when the phone is not under supervision and the contact
            // allows barge-in.
            if (!availability.IsPhoneSupervisedCheck())
            {
                if (availability.CanBargeIn())
                {
                    this.SubItems.Add(bargeInButton);
                }
            }

            // Each supervise mode's visibility is set before the parent item is considered. The
            // parent is added only when at least one mode is visible, so a supervise entry with no
            // options never appears.
            this.superviseMonitorButton.Visible = availability.CanSuperviseInMode(SuperviseMode.Monitor);
            this.superviseBargeButton.Visible = availability.CanSuperviseInMode(SuperviseMode.Barge);
            this.superviseWhisperButton.Visible = availability.CanSuperviseInMode(SuperviseMode.Whisper);
            if (this.superviseMonitorButton.Visible || this.superviseBargeButton.Visible || this.superviseWhisperButton.Visible)
            {
                this.SubItems.Add(this.superviseButton);
            }

            this.AddCallControlItems(availability);
            this.AddAnswerItem(ContactControlProxy);
            this.SubItems.Add(this.detailsButton);
            this.AddEditItems(ContactControlProxy);
            this.AddUpdateImageItem(ContactControlProxy);
            this.AddNotifyMeOnParkItem(ContactControlProxy);
        }

        /// <summary>
        /// After a refresh the menu holds only retrieve, whisper, conference and monitor items. The
        /// favorite, dial, details and edit items from BindContact are cleared and not re-added.
        /// </summary>
        internal void RefreshContact(ContactCallAvailability availability)
        {
            ContactControlProxy = availability.Target as ContactControlProxy;
            Init();
            this.AddCallControlItems(availability);
        }

        /// <summary>
        /// Looks up the phone number shown by a dial menu item.
        /// </summary>
        /// <param name="text">The text of the menu item</param>
        public ReadonlyContactPhoneNumberData GetPhoneNumber(string text)
        {
            ReadonlyContactPhoneNumberData phoneNumber;
            // Lookups succeed only for texts recorded by AddDialItems, which records them only
            // when the contact has more than one dialable number. Any other text logs a warning
            // and returns null.
            if (phoneNumbersByText.TryGetValue(text, out phoneNumber))
            {
                return phoneNumber;
            }

            Trace.Instance.Warning(EmbeddedStringTable.ReadString(1373109) + text);
            return null;
        }

        /// <summary>
        /// Add the dial item, with a sub item for each number when the contact has more than one
        /// </summary>
        /// <param name="ConPro"></param>
        private void AddDialItems(ContactControlProxy ConPro)
        {
            // Clearing both the sub items and the lookup keeps a rebind from carrying over the
            // previous contact's numbers.
            this.dialButton.SubItems.Clear();
            this.phoneNumbersByText.Clear();
            // The handler is removed before it is added again. Repeated binds therefore leave
            // exactly one subscription on the reused dial button instead of stacking duplicates.
            this.dialButton.Click -= this.itemClickHandler;
            this.SubItems.Add(this.dialButton);
            this.dialButton.Name = EmbeddedStringTable.ReadString(1370959);
            this.dialButton.Click += this.itemClickHandler;

            ReadonlyContactData contact = ConPro.Contact;
            // the numbers to dial (the e-mail address kept with them is not one)
            List<ReadonlyContactPhoneNumberData> numbers = contact.PhoneNumbers.Where(number => number.Type != PhoneNumberType.SipAddress).ToList();
            // Entries of type SipAddress are excluded. With zero or one remaining number, the dial
            // button itself stays clickable and has no sub items.
            if (numbers.Count <= 1)
            {
                return;
            }

            // With several numbers the dial button becomes a submenu. Its own click handler is
            // detached, so only the per-number sub items raise ItemClick.
            this.dialButton.Name = EmbeddedStringTable.ReadString(1372274);
            this.dialButton.Click -= this.itemClickHandler;
            // The default number is listed first. It is taken from contact.DefaultNumber directly,
            // not from the filtered list.
            if (contact.DefaultNumber != null)
            {
                ButtonItem defaultNumberItem = CreatePhoneNumberItem(contact.DefaultNumber);
                this.dialButton.SubItems.Add(defaultNumberItem);
                // When two items share a display text, the first one added wins the lookup and
                // later ones are not recorded.
                if (!this.phoneNumbersByText.ContainsKey(defaultNumberItem.Text))
                {
                    this.phoneNumbersByText.Add(defaultNumberItem.Text, contact.DefaultNumber);
                }
            }

            // This skips entries whose PhoneNumber equals the default's. For example, with numbers
            // A (default), B and C, the sub items are A, B, C. With no default, the comparison is
            // against null, so every entry with a non-null PhoneNumber is kept.
            IEnumerable<ReadonlyContactPhoneNumberData> otherNumbers = numbers.Where(number =>
            {
                ReadonlyContactPhoneNumberData defaultNumber = contact.DefaultNumber;
                return number.PhoneNumber != (defaultNumber == null ? null : defaultNumber.PhoneNumber);
            });
            foreach (ReadonlyContactPhoneNumberData phoneNumber in otherNumbers)
            {
                ButtonItem numberItem = CreatePhoneNumberItem(phoneNumber);
                this.dialButton.SubItems.Add(numberItem);
                if (!this.phoneNumbersByText.ContainsKey(numberItem.Text))
                {
                    this.phoneNumbersByText.Add(numberItem.Text, phoneNumber);
                }
            }
        }

        /// <summary>
        /// The Dial tag lets the shared handler tell a number item apart. The item is wired to the
        /// handler stored when ItemClick was last subscribed, so it raises nothing if none was
        /// given before binding.
        /// </summary>
        private ButtonItem CreatePhoneNumberItem(ReadonlyContactPhoneNumberData phoneNumber)
        {
            ButtonItem numberItem = new ButtonItem();
            numberItem.Text = phoneNumber.DisplayText;
            numberItem.Tag = CallCmdIndex.Dial;
            numberItem.Name = EmbeddedStringTable.ReadString(1372274);
            numberItem.Visible = true;
            numberItem.Click += this.itemClickHandler;
            return numberItem;
        }

        private void AddFavoriteItem()
        {
            this.SubItems.Add(this.favoriteCheckBox);
            // The check state is refreshed on every bind because the same checkbox object is
            // reused across contacts.
            this.favoriteCheckBox.Checked = ContactControlProxy.IsFavorite;
        }

        private void AddCallControlItems(ContactCallAvailability availability)
        {
            if (availability.CanRetrieveCall())
            {
                this.SubItems.Add(this.retrieveCallButton);
            }

            if (availability.CanWhisper())
            {
                this.SubItems.Add(this.whisperButton);
            }

            if (availability.CanConference())
            {
                this.SubItems.Add(this.conferenceButton);
            }

            if (availability.CanMonitor())
            {
                this.SubItems.Add(this.monitorButton);
            }
        }

        /// <summary>
        /// Add the answer item when the contact can be answered
        /// </summary>
        /// <param name="ConPro"></param>
        private void AddAnswerItem(ContactControlProxy ConPro)
        {
            if (ConPro.CanAnswer)
            {
                SubItems.Add(answerButton);
            }
        }

        /// <summary>
        /// Edit and delete are offered only when the proxy reports a contact.
        /// </summary>
        private void AddEditItems(ContactControlProxy ConPro)
        {
            if (!ConPro.IsContact())
            {
                return;
            }

            this.SubItems.Add(editButton);
            this.SubItems.Add(deleteButton);
        }

        /// <summary>
        /// The image item requires both a personal contact and server support for the contact image
        /// feature.
        /// </summary>
        private void AddUpdateImageItem(ContactControlProxy ConPro)
        {
            if (!ConPro.IsPersonal())
            {
                return;
            }

            if (!ServerFeatureSet.Instance.IsFeatureAccessible(ServerFeature.ContactImage))
            {
                return;
            }
            this.SubItems.Add(updateImageButton);
        }

        private void AddNotifyAvailableItem(ContactControlProxy ConPro)
        {
            if (ConPro == null)
            {
                return;
            }

            if (!ConPro.CanNotifyAvailable)
            {
                return;
            }
            // The checkbox is enabled and its check state set from the contact's Available flag
            // before it is added.
            this.notifyAvailableCheckBox.Enabled = true;

            var contactData = ContactControlProxy.Contact;
            this.notifyAvailableCheckBox.Checked = contactData.Available;

            this.SubItems.Add(this.notifyAvailableCheckBox);
        }
        /// <summary>
        /// Clear the menu items
        /// </summary>
        private void Init()
        {
            // Only the menu membership is cleared. The item objects in the fields survive and are
            // re-added by later binds.
            SubItems.Clear();
        }

        #endregion Public Interface

        #region Constructors
        /// <summary>
        /// InitializeClickItems runs last because it collects items that InitializeItems has just
        /// created.
        /// </summary>
        public ContactCallMenu()
        {
            // create the menu items and set their names and commands
            this.InitializeItems();
            // set the text of each menu item
            this.InitializeTexts();
            // collect the menu items that raise the click event
            this.InitializeClickItems();
        }
        #endregion Constructors

        #region Data Members
        private ButtonItem retrieveCallButton;
        private ButtonItem whisperButton;
        private ButtonItem conferenceButton;
        private ButtonItem monitorButton;
        private ButtonItem dialButton;
        private ButtonItem bargeInButton;
        private ButtonItem answerButton;
        private CheckBoxItem favoriteCheckBox;
        private ButtonItem detailsButton;
        /// <summary>
        /// Items that the ItemClick accessors subscribe and unsubscribe, together with their sub
        /// items.
        /// </summary>
        private List<BaseItem> clickItems;
        private ButtonItem editButton;
        private ButtonItem deleteButton;
        private ButtonItem updateImageButton;
        private CheckBoxItem notifyMeOnParkCheckBox;
        private CheckBoxItem notifyAvailableCheckBox;
        /// <summary>
        /// The most recent handler passed to the event accessors. It is used for dial and number
        /// items wired after subscription.
        /// </summary>
        private EventHandler itemClickHandler;
        private ButtonItem superviseButton = new ButtonItem();
        private ButtonItem superviseMonitorButton = new ButtonItem();
        private ButtonItem superviseBargeButton = new ButtonItem();
        private ButtonItem superviseWhisperButton = new ButtonItem();
        /// <summary>
        /// Maps a number item's display text to its number data. It is rebuilt on each AddDialItems
        /// call.
        /// </summary>
        private Dictionary<string, ReadonlyContactPhoneNumberData> phoneNumbersByText = new Dictionary<string, ReadonlyContactPhoneNumberData>();

        /// <summary>
        /// Serialises the event accessors so that subscribing and unsubscribing do not interleave
        /// across the item list.
        /// </summary>
        private object itemClickLock = new object();
        #endregion Data Members
    }
}
