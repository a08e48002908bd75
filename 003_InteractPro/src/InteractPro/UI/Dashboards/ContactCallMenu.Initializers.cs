/*
 * Builds the items of a contact's call menu in three steps that share the item fields.
 * InitializeItems creates most items and sets their names, call-command tags and visibility.
 * InitializeTexts gives each item its display text, and InitializeClickItems gathers the top-level
 * items into clickItems. Both later steps read fields that InitializeItems fills, so it has to run
 * first: called earlier, InitializeTexts would dereference null fields and InitializeClickItems
 * would store nulls. The three supervise items hang under superviseButton as a submenu rather than
 * at the top level.
 */
namespace Singletons
{
    using System.Collections.Generic;
    using Fensatix.Interact.Phone;
    using Fensatix.Interact.UI;
    using DevComponents.DotNetBar;
    using System.Windows.Forms;


    //=================================================================================================
    partial class ContactCallMenu
    {
        //=================================================================================================
        /// <summary>
        /// Construct the menu items
        /// </summary>
        private void InitializeItems()
        {
            // Each call creates new instances, so running this again replaces the items, and a
            // clickItems list built earlier would still hold the old objects.
            this.favoriteCheckBox = new CheckBoxItem();
            this.dialButton = new ButtonItem();
            this.bargeInButton = new ButtonItem();
            this.answerButton = new ButtonItem();
            this.retrieveCallButton = new ButtonItem();
            this.whisperButton = new ButtonItem();
            this.conferenceButton = new ButtonItem();
            this.monitorButton = new ButtonItem();
            this.detailsButton = new ButtonItem();
            this.editButton = new ButtonItem();
            this.updateImageButton = new ButtonItem();
            this.deleteButton = new ButtonItem();
            this.notifyMeOnParkCheckBox = new CheckBoxItem();
            this.notifyAvailableCheckBox = new CheckBoxItem();

            // Item names come from the embedded string table by numeric key. The favorite box
            // starts ticked, while the two notify boxes keep the control's default check state.
            this.favoriteCheckBox.Name = EmbeddedStringTable.ReadString(1372235);
            this.favoriteCheckBox.CheckState = CheckState.Checked;
            this.favoriteCheckBox.Visible = true;

            this.dialButton.Name = EmbeddedStringTable.ReadString(1370959);
            // Only call-command buttons get a CallCmdIndex in Tag: dial, barge in, answer,
            // retrieve, whisper, conference, monitor and the three supervise items. Code reading
            // Tag can therefore tell these apart.
            this.dialButton.Tag = CallCmdIndex.Dial;
            this.dialButton.Visible = true;

            this.bargeInButton.Name = EmbeddedStringTable.ReadString(1370968);
            this.bargeInButton.Tag = CallCmdIndex.BargeIn;
            this.bargeInButton.Visible = true;

            this.answerButton.Name = EmbeddedStringTable.ReadString(1372332);
            this.answerButton.Tag = CallCmdIndex.Answer;
            this.answerButton.Visible = true;

            this.retrieveCallButton.Name = EmbeddedStringTable.ReadString(1370985);
            this.retrieveCallButton.Tag = CallCmdIndex.RetrieveCall;
            this.retrieveCallButton.Visible = true;

            this.whisperButton.Name = EmbeddedStringTable.ReadString(1371004);
            this.whisperButton.Tag = CallCmdIndex.Whisper;
            this.whisperButton.Visible = true;

            this.conferenceButton.Name = EmbeddedStringTable.ReadString(1373206);
            this.conferenceButton.Tag = CallCmdIndex.Conference;
            this.conferenceButton.Visible = true;

            this.monitorButton.Name = EmbeddedStringTable.ReadString(1373219);
            this.monitorButton.Tag = CallCmdIndex.Monitor;
            this.monitorButton.Visible = true;

            // Details, edit, delete and update image, like the checkboxes, leave Tag unset, so a
            // Tag check yields null for them rather than a CallCmdIndex.
            this.detailsButton.Name = EmbeddedStringTable.ReadString(1370599);
            this.detailsButton.Visible = true;

            this.editButton.Name = EmbeddedStringTable.ReadString(1372252);
            this.editButton.Visible = true;

            this.deleteButton.Name = EmbeddedStringTable.ReadString(1372261);
            this.deleteButton.Visible = true;

            this.updateImageButton.Name = EmbeddedStringTable.ReadString(1372309);
            this.updateImageButton.Visible = true;

            this.notifyMeOnParkCheckBox.Name = EmbeddedStringTable.ReadString(1372345);
            this.notifyMeOnParkCheckBox.Visible = true;

            this.notifyAvailableCheckBox.Name = EmbeddedStringTable.ReadString(1372376);
            this.notifyAvailableCheckBox.Visible = true;

            // The supervise sub-items start hidden, unlike every other item set here. The
            // Supervise submenu shows none of them unless their Visible is later set to true.
            this.superviseMonitorButton.Name = EmbeddedStringTable.ReadString(1373232);
            this.superviseMonitorButton.Tag = CallCmdIndex.SuperviseMonitor;
            this.superviseMonitorButton.Visible = false;

            this.superviseBargeButton.Name = EmbeddedStringTable.ReadString(1373261);
            this.superviseBargeButton.Tag = CallCmdIndex.SuperviseBarge;
            this.superviseBargeButton.Visible = false;

            this.superviseWhisperButton.Name = EmbeddedStringTable.ReadString(1373294);
            this.superviseWhisperButton.Tag = CallCmdIndex.SuperviseWhisper;
            this.superviseWhisperButton.Visible = false;

            this.superviseButton.Name = EmbeddedStringTable.ReadString(1372405);
            // AddRange places the three sub-items in array order, so the submenu lists monitor,
            // then barge, then whisper.
            DevComponents.DotNetBar.SubItemsCollection superviseButtonItemSubItemsCollection = this.superviseButton.SubItems;
            BaseItem[] superviseButtonItemsSubItemsArray = { this.superviseMonitorButton, this.superviseBargeButton, this.superviseWhisperButton };
            superviseButtonItemSubItemsCollection.AddRange(superviseButtonItemsSubItemsArray);

            // These settings apply to the menu object itself: it pops up as a menu with the orange
            // colour table, and its style follows the style manager.
            this.PopupType = ePopupType.Menu;
            this.ColorTable = eButtonColor.OrangeWithBackground;
            this.Style = eDotNetBarStyle.StyleManagerControlled;
        }

        //=================================================================================================
        /// <summary>
        /// Set the text for each menu item
        /// </summary>
        private void InitializeTexts()
        {
            // Texts come from Localize, except for the two notify checkboxes, which take their
            // captions from Message strings.
            this.dialButton.Text = Localize.Dial;
            this.bargeInButton.Text = Localize.BargeIn;
            this.superviseButton.Text = Localize.Supervise;
            this.superviseMonitorButton.Text = Localize.SuperviseMonitor;
            this.superviseBargeButton.Text = Localize.SuperviseBarge;
            this.superviseWhisperButton.Text = Localize.SuperviseWhisper;
            this.retrieveCallButton.Text = Localize.RetrieveCall;
            this.whisperButton.Text = Localize.Whisper;
            this.conferenceButton.Text = Localize.Conference;
            this.monitorButton.Text = Localize.Monitor;
            this.favoriteCheckBox.Text = Localize.Favorite;
            this.detailsButton.Text = Localize.Details;
            this.answerButton.Text = Localize.Answer;
            this.editButton.Text = Localize.Edit;
            this.updateImageButton.Text = Localize.UpdateImage;
            this.deleteButton.Text = Localize.Delete;
            this.notifyMeOnParkCheckBox.Text = Message.DisplayContactParkedCallCheckbox;
            this.notifyAvailableCheckBox.Text = Message.DisplayContactAvailableCheckbox;
        }

        //=================================================================//
        /// <summary>
        /// Collect the menu items that raise the click event
        /// </summary>
        private void InitializeClickItems()
        {
            // A fresh list is built on every call, so repeating this yields a new 15-entry list
            // instead of appending duplicates to the old one.
            this.clickItems = new List<BaseItem>();
            List<BaseItem> items = this.clickItems;
            // Only top-level items are listed. superviseButton stands in for its whole submenu,
            // and the three supervise sub-items are absent. The list follows this array order,
            // with notifyAvailableCheckBox second and notifyMeOnParkCheckBox last, unlike the
            // declaration order in InitializeItems.
            BaseItem[] menuItemArray = new BaseItem[]
                {
                    this.favoriteCheckBox,
                    this.notifyAvailableCheckBox,
                    this.dialButton,
                    this.bargeInButton,
                    this.superviseButton,
                    this.answerButton,
                    this.whisperButton,
                    this.retrieveCallButton,
                    this.conferenceButton,
                    this.monitorButton,
                    this.detailsButton,
                    this.editButton,
                    this.updateImageButton,
                    this.deleteButton,
                    this.notifyMeOnParkCheckBox
                };
            items.AddRange(menuItemArray);
        }
    }
}
