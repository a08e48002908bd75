/*
 * Builds a call-history context menu from DotNetBar button items. The constructor creates a fixed
 * set of sub-items and sets their texts. Before each display, one of the two Show methods hides
 * every top-level item and then shows only those that suit the entry and the phone or call. Call
 * commands are tagged with a CallCmdIndex value, history commands with the string constants, and
 * SubItemClick attaches one handler to the items themselves.
 */
using System;
using DevComponents.DotNetBar;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI;
namespace Singletons
{
	internal partial class CallHistoryMenu : ButtonItem
	{
		public const string CreateContactCommand = "createContact";
		public const string DeleteEntryCommand = "deleteEntry";
		public const string DeleteAllCommand = "deleteAll";
		public const string DetailsCommand = "details";
		private ButtonItem transferItem;
		private ButtonItem dropItem;
		private ButtonItem holdItem;
		private ButtonItem audioModeMenu = new ButtonItem();
		private ButtonItem callItem;
		private ButtonItem answerItem;
		private ButtonItem createContactItem;
		private ButtonItem deleteEntryItem;
		private ButtonItem deleteAllItem;
		private ButtonItem detailsItem;
		private ButtonItem muteItem = new ButtonItem();
		private ButtonItem speakItem = new ButtonItem();
		private ButtonItem speakAlsoItem = new ButtonItem();
		private object syncRoot = new object();
		/// <summary>
		/// The handler is stored on the items, not in a field, so only items that exist when it is
		/// added receive it: the top level and one level below, such as the audio-mode entries.
		/// </summary>
		public event EventHandler SubItemClick
		{
			add
			{
				var obj = syncRoot;
				bool lockTaken = false;
				try
				{
					System.Threading.Monitor.Enter(obj, ref lockTaken);
					foreach (ButtonItem buttonItem in SubItems)
					{
						buttonItem.Click += value;
						foreach (ButtonItem buttonItem2 in buttonItem.SubItems)
						{
							buttonItem2.Click += value;
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
						System.Threading.Monitor.Exit(obj);
					}
				}
			}
			remove
			{
				var obj = syncRoot;
				bool lockTaken = false;
				try
				{
					System.Threading.Monitor.Enter(obj, ref lockTaken);
					foreach (ButtonItem buttonItem in SubItems)
					{
						buttonItem.Click -= value;
						foreach (ButtonItem buttonItem2 in buttonItem.SubItems)
						{
							buttonItem2.Click -= value;
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
						System.Threading.Monitor.Exit(obj);
					}
				}
			}
		}
		public CallHistoryMenu()
		{
			InitializeComponent();
			ApplyTexts();
		}

		/// <summary>
		/// Because of the short-circuit, entry.Call.Number is read only when option is true, and
		/// the Call item is offered only for a non-empty number.
		/// </summary>
		internal void ShowForEntryAndPhone(CallHistoryEntry entry, Phone phone, bool option)
		{
			HideAllItems();
			ShowPhoneItems(StaticHolder0382.Invoke(phone), phone, InstanceHolder0455.Invoke(entry), option && !string.IsNullOrEmpty(entry.Call.Number));
		}
		/// <summary>
		/// Only transfer, drop and hold can appear here, and only for a non-null call, so a null
		/// call leaves the menu with nothing visible.
		/// </summary>
		internal void ShowForEntryAndCall(CallHistoryEntry entry, Call call)
		{
			HideAllItems();
			ShowCallItems(call, InstanceHolder0455.Invoke(entry));
		}
		/// <summary>
		/// Only top-level items are hidden, so the audio-mode children keep their own visibility.
		/// </summary>
		private void HideAllItems()
		{
			foreach (ButtonItem buttonItem in SubItems)
			{
				buttonItem.Visible = false;
			}
		}
		/// <summary>
		/// The phone must be non-null because CanDeleteCallHistory is read. Answer appears only for
		/// a ringing call, and the audio menu only when a call exists.
		/// </summary>
		private void ShowPhoneItems(Call call, Phone phone, bool canHold, bool canDial)
		{
			ShowCallItems(call, canHold);
			callItem.Visible = canDial;
			answerItem.Visible = call != null && call.IsRinging;
			audioModeMenu.Visible = call != null;
			createContactItem.Visible = true;
			deleteEntryItem.Visible = phone.CanDeleteCallHistory;
			deleteAllItem.Visible = phone.CanDeleteCallHistory;
			detailsItem.Visible = true;
		}
		private void ShowCallItems(Call call, bool canHold)
		{
			if (call != null)
			{
				transferItem.Visible = true;
				dropItem.Visible = true;
				holdItem.Visible = canHold;
			}
		}
		/// <summary>
		/// The order of the SubItems.Add calls sets the display order. The Visible values set to
		/// true here are overridden by HideAllItems before each display.
		/// </summary>
		private void InitializeComponent()
		{
			callItem = new ButtonItem();
			answerItem = new ButtonItem();
			transferItem = new ButtonItem();
			dropItem = new ButtonItem();
			holdItem = new ButtonItem();
			createContactItem = new ButtonItem();
			deleteEntryItem = new ButtonItem();
			deleteAllItem = new ButtonItem();
			detailsItem = new ButtonItem();
			SubItems.Add(holdItem);
			SubItems.Add(dropItem);
			SubItems.Add(transferItem);
			SubItems.Add(answerItem);
			SubItems.Add(audioModeMenu);
			SubItems.Add(callItem);
			SubItems.Add(createContactItem);
			SubItems.Add(deleteEntryItem);
			SubItems.Add(deleteAllItem);
			SubItems.Add(detailsItem);
			callItem.Name = "cmdCall";
			callItem.Tag = CallCmdIndex.Initiate;
			callItem.Visible = true;
			answerItem.Name = "cmdAnswer";
			answerItem.Tag = CallCmdIndex.Answer;
			answerItem.Visible = true;
			transferItem.Name = "cmdTransfer";
			transferItem.Tag = CallCmdIndex.Transfer;
			transferItem.Visible = true;
			dropItem.Name = "cmdDrop";
			dropItem.Tag = CallCmdIndex.Drop;
			dropItem.Visible = true;
			holdItem.Name = "cmdHold";
			holdItem.Tag = CallCmdIndex.Hold;
			holdItem.Visible = true;
			createContactItem.Name = "createContact";
			createContactItem.Tag = "createContact";
			createContactItem.Visible = true;
			deleteEntryItem.Name = "deleteEntry";
			deleteEntryItem.Tag = "deleteEntry";
			deleteEntryItem.Visible = true;
			deleteAllItem.Name = "deleteAll";
			deleteAllItem.Tag = "deleteAll";
			deleteAllItem.Visible = true;
			detailsItem.Name = "details";
			detailsItem.Tag = "details";
			detailsItem.Visible = true;
			muteItem.Name = "cmdMute";
			muteItem.Tag = CallCmdIndex.Mute;
			muteItem.Visible = true;
			speakItem.Name = "cmdSpeak";
			speakItem.Tag = CallCmdIndex.Speak;
			speakItem.Visible = true;
			speakAlsoItem.Name = "cmdSpeakAlso";
			speakAlsoItem.Tag = CallCmdIndex.SpeakAlso;
			speakAlsoItem.Visible = true;
			audioModeMenu.Name = "mnuAudioMode";
			audioModeMenu.SubItems.AddRange(new BaseItem[]
			{
				muteItem,
				speakItem,
				speakAlsoItem
			});
			ColorTable = eButtonColor.OfficeMobile2014;
		}
		/// <summary>
		/// This must run after InitializeComponent, which creates most of these items.
		/// </summary>
		private void ApplyTexts()
		{
			callItem.Text = StaticHolder1302.GetText();
			answerItem.Text = SingletonHolder0783.GetText();
			transferItem.Text = Kiosk.GetText();
			dropItem.Text = SingletonHolder1102.GetText();
			holdItem.Text = InstanceHolder088.GetText();
			createContactItem.Text = DialText.GetText();
			deleteEntryItem.Text = InstanceHolder0014.GetText();
			deleteAllItem.Text = Raft.GetText();
			detailsItem.Text = InstanceHolder0227.GetText();
			audioModeMenu.Text = SingletonHolder1205.GetText();
			muteItem.Text = InstanceHolder0187.GetText();
			speakItem.Text = Sentinel071.GetText();
			speakAlsoItem.Text = InstanceHolder1364.GetText();
		}
	}
}
