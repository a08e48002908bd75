using System;
using System.Collections.Generic;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Framework.Contacts;
using DevComponents.DotNetBar;

namespace Singletons {
    /// <summary>
    /// The set of <see cref="ButtonItem"/> instances that provide the context menu for single <see cref="InboundVoicemail"/> instances.
    /// </summary>
    internal class VoicemailMenuItem : ButtonItem {
        #region InboundVoicemail ButtonItem names
        internal const string MARK_NEW_BUTTON_NAME = "MarkNew";
        internal const string MARK_READ_BUTTON_NAME = "MarkRead";
        internal const string DELETE_BUTTON_NAME = "Delete";
        internal const string CALLBACK_BUTTON_NAME = "Callback";
        #endregion

        /// <summary>
        /// The <see cref="InboundVoicemailControlProxy"/> that is using this <see cref="ButtonItem"/>.
        /// </summary>
        internal InboundVoicemailControlProxy ControlProxy { get; set; }
        /// <summary>
        /// The <see cref="ButtonItem"/> instances.
        /// </summary>
        private readonly List<BaseItem> buttonItems;
        /// <summary>
        /// The <see cref="ButtonItem"/> instance to mark the voicemail as new.
        /// </summary>
        private readonly ButtonItem markNewButton;
        /// <summary>
        /// The <see cref="ButtonItem"/> instance to mark the voicemail as read.
        /// </summary>
        private readonly ButtonItem markReadButton;
        /// <summary>
        /// The <see cref="ButtonItem"/> instance to mark the voicemail as deleted.
        /// </summary>
        private readonly ButtonItem deleteButton;
        /// <summary>
        /// The <see cref="ButtonItem"/> instance that shows the callback details of the voicemail.
        /// </summary>
        private readonly ButtonItem clipClickToCallButton;
        /// <summary>
        /// The event handler to be invoked when an instance of the class is clicked.
        /// </summary>
        private EventHandler onItemClicked;
        /// <summary>
        /// The object use to lock the button item before assigning new events.
        /// </summary>
        private readonly object lockObject = new object();
        /// <summary>
        /// Constructor.
        /// </summary>
        public VoicemailMenuItem() {
            #region Assign button item properties
            markNewButton = new ButtonItem {
                Name = MARK_NEW_BUTTON_NAME,
                Visible = true
            };
            markReadButton = new ButtonItem {
                Name = MARK_READ_BUTTON_NAME,
                Visible = true
            };
            deleteButton = new ButtonItem {
                Name = DELETE_BUTTON_NAME,
                Visible = true
            };
            clipClickToCallButton = new ButtonItem {
                Name = "ClipClickToCall",
                Visible = true
            };
            PopupType = ePopupType.Menu;
            ColorTable = eButtonColor.OrangeWithBackground;
            Style = eDotNetBarStyle.VS2005;
            #endregion
            #region Build button item collection
            buttonItems = new List<BaseItem> { markNewButton, markReadButton, deleteButton, clipClickToCallButton };
            #endregion
            #region Assign text to button items
            clipClickToCallButton.Text = "ClipClickToCall";
            markNewButton.Text = "Mark New";
            markReadButton.Text = "Mark Read";
            deleteButton.Text = "Delete";
            #endregion
        }


        /// <summary>
        /// On Item Click event. Attaches the handler to every button item and to their sub items.
        /// </summary>
        public event EventHandler OnItemClicked {
            add {
                lock (lockObject) {
                    onItemClicked = value;
                    foreach (BaseItem bi in buttonItems) {
                        bi.Click += value;
                        if (bi.SubItems.Count <= 0) continue;
                        foreach (BaseItem subItem in bi.SubItems) {
                            subItem.Click += value;
                        }
                    }
                }
            }
            remove {
                lock (lockObject) {
                    onItemClicked = value;
                    foreach (BaseItem bi in buttonItems) {
                        bi.Click -= value;
                        if (bi.SubItems.Count <= 0) continue; 
                        foreach (BaseItem subItem in bi.SubItems) {
                            subItem.Click -= value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Assigns available button items depending upon the message state.
        /// </summary>
        /// <param name="mgr">The <see cref="VoicemailManager"/> instance this instance has been created with.</param>
        /// <param name="proxy">The <see cref="InboundVoicemailControlProxy"/> that is using this instance.</param>
        internal void UpdateButtonItem(VoicemailManager mgr, InboundVoicemailControlProxy proxy) {
            ControlProxy = proxy;
            ClearSubItems();
            var genMessage = proxy?.InboundVoicemail?.ClipInfo?.Body;
            if (genMessage != null) {
                clipClickToCallButton.Text = $@"Callback for this voicemail is: {genMessage}";
                SubItems.Add(clipClickToCallButton);
            }
            if (proxy.InboundVoicemail.IsRead) SubItems.Add(markNewButton);
            else  SubItems.Add(markReadButton);
            SubItems.Add(deleteButton);
        }

        /// <summary>
        /// Raised when one of the menu's items is clicked.
        /// </summary>
        public event EventHandler ItemClick {
            add { OnItemClicked += value; }
            remove { OnItemClicked -= value; }
        }

        /// <summary>
        /// Shows the menu for the voicemail of the proxy.
        /// </summary>
        internal void SetVoicemail(VoicemailManager mgr, InboundVoicemailControlProxy proxy) {
            UpdateButtonItem(mgr, proxy);
        }

        /// <summary>
        /// The voicemail the menu was last shown for.
        /// </summary>
        internal InboundVoicemailControlProxy SelectedProxy => ControlProxy;

        /// <summary>
        /// Removes all sub items from the menu.
        /// </summary>
        private void ClearSubItems() {
            SubItems.Clear();
        }
    }
}
