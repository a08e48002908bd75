/*
 * Builds a call-history context menu with three items, each tagged with a call command index and
 * hidden at construction. ItemClick fans one handler out to every item's Click event, so a
 * subscriber can read the sender's Tag to tell which command was chosen. ApplyEntry resets
 * visibility before each display.
 */
namespace Singletons {
    using System;
    using System.Windows.Forms;

    internal class CallHistoryContextMenu : ContextMenu {
        private MenuItem deleteItem;
        private MenuItem lookupItem;
        private MenuItem dialSeparatorItem;
        private object syncRoot = new object();

        public CallHistoryContextMenu() {
            this.InitializeComponent();
            this.ApplyTexts();
        }

        /// <summary>
        /// The handler is attached only to items present at subscription time, so items added
        /// afterwards would not raise it.
        /// </summary>
        public event System.EventHandler ItemClick {
            add {
                lock (syncRoot) {
                    var enumerator = MenuItems.GetEnumerator();
                    while (enumerator.MoveNext()) {
                        ((MenuItem)enumerator.Current).Click += value;
                    }
                }
            }
            remove {
                lock (syncRoot) {
                    var enumerator = MenuItems.GetEnumerator();
                    while (enumerator.MoveNext()) {
                        ((MenuItem)enumerator.Current).Click -= value;
                    }
                }
            }
        }

        internal void ApplyEntry(Fensatix.Interact.UI.CallHistoryEntry entry) {
            // Everything is hidden first, so any item outside the three below stays hidden.
            this.HideAllItems();
            deleteItem.Visible = true;
            lookupItem.Visible = true;
            dialSeparatorItem.Visible = true;
        }

        private void HideAllItems() {
            var enumerator = MenuItems.GetEnumerator();
            while (enumerator.MoveNext()) {
                ((MenuItem)enumerator.Current).Visible = false;
            }
        }

        private void InitializeComponent() {
            this.deleteItem = new MenuItem();
            this.lookupItem = new MenuItem();
            this.dialSeparatorItem = new MenuItem();
            MenuItems.AddRange(new MenuItem[] { deleteItem, lookupItem, dialSeparatorItem});
            deleteItem.Index = 0;
            deleteItem.Name = "cmiDelete";
            deleteItem.Tag = Fensatix.Interact.Phone.CallCmdIndex.Delete;
            deleteItem.Visible = false;
            lookupItem.Index = 1;
            lookupItem.Name = "cmiLookup";
            lookupItem.Tag = Fensatix.Interact.Phone.CallCmdIndex.Lookup;
            lookupItem.Visible = false;
            dialSeparatorItem.Index = 2;
            dialSeparatorItem.Name = "cmiDialSep";
            dialSeparatorItem.Tag = Fensatix.Interact.Phone.CallCmdIndex.DialSeparator;
            dialSeparatorItem.Visible = false;
        }
        private void ApplyTexts() {
            // The lookup item shows its own name string rather than a holder-provided text.
            deleteItem.Text = SingletonHolder0755.GetValue();
            lookupItem.Text = "cmiLookup";
            dialSeparatorItem.Text = InstanceHolder682.GetValue();
        }
    }
}
