/*
 * Lists the user's inbound voicemails, plays them on the default output device, and keeps the bar
 * caption, icon and summary in step with total and unread message counts. The Phone setter and
 * Initialize each call SubscribeVoicemailCount, which links the manager's count updates to the
 * phone only once both exist. Phone message updates and manager voicemail updates both lead to
 * UpdateMessageCounts and RefreshVoicemails, which rebuild the row proxies and switch between the
 * loading, empty and list views. Playback state lives in player, waveReader and
 * playingVoicemailId. A notification email kept in user configuration is edited in a hidden panel
 * opened from a link.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Utility;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using Singletons;

namespace Fensatix.Interact.UI
{
	public partial class MessagesBar : BrandedBar
	{
		/// <summary>
		/// InitialSize and the default floating size repeat these 320 by 500 values as literals, so
		/// change all of them together.
		/// </summary>
		public const int FloatingWidth = 320;

		public const int FloatingHeight = 500;

		/// <summary>
		/// GetBarIcon switches to an overflow icon once the total reaches this value. Totals from 8
		/// to 999 fall to the normal icon.
		/// </summary>
		private const int MaxIconCount = 1000;

		/// <summary>
		/// UpdateCaption uses this to join the count, the message word and the emergency caption.
		/// </summary>
		private const string SentenceSeparator = ". ";

		protected const string LineBreak = "<br/>";

		protected const string TooltipFont = "<font color=\"#385f75\">";

		protected const string EndTooltipFont = "</font>";

		private readonly ServerLoginInfo logonInfo;

		private Fensatix.Interact.Phone.Phone phone;

		private VoicemailMenuItem contextMenu;

		private ContextMenuBar contextMenuBar;

		private bool errorDisplayed;

		private LinkLabel lnkLabelUpdate;

		private Panel pnlNotification;

		private Panel pnlPassword;

		private Panel pnlSummary;

		private FlowLayoutPanel flowPanel;

		private SimpleScrollPanel scrollPanel;

		private PanelEx pnlVoicemail;

		private PanelEx pnlErrorLog;

		private PanelEx pnlErrorFooter;

		private PictureBox picErrorLog;

		private MetroUIButtonX btnNotification;

		private AutoSizingLabel lblSummary;

		private AutoSizingLabel lblUpdateError;

		private PictureBox picSummary;

		private TextBoxX txtPassword;

		private MetroUIButtonX btnUpdate;

		private MetroUIButtonX btnCancel;

		private VoicemailListPanel voicemailList;

		private TableLayoutPanel tblLoading;

		private Label lblRecentUpdates;

		private CircularProgress circularProgress;

		private Panel pnlEmpty;

		private Label lblEmpty;

		private int numMessagesUnread;

		private int numMessagesTotal;

		private bool voicemailFull;

		private VoicemailManager voicemailManager;

		private WasapiOut player;

		private WaveFileReader waveReader;

		/// <summary>
		/// Id of the voicemail now playing, or 0 when nothing plays. RefreshVoicemails marks the
		/// matching row as playing, and StopPlayback uses it to reset that row.
		/// </summary>
		private long playingVoicemailId;

		private readonly ContactMouseEvents mouseEvents;

		/// <summary>
		/// Loaded from user configuration key 3 in the constructor. OnUpdateClick replaces and
		/// saves it.
		/// </summary>
		private string notificationEmail;

		public event EventHandler ActiveMouseWheel;

		/// <summary>
		/// Both forwarding events pass handlers straight to Phone, so Phone must be set before
		/// anyone subscribes or unsubscribes.
		/// </summary>
		public event EventHandler ConfigurationUpdate
		{
			add
			{
				Phone.ConfigurationUpdate += value;
			}
			remove
			{
				Phone.ConfigurationUpdate -= value;
			}
		}

		public event ConnectionEventHandler ConnectionNotify
		{
			add
			{
				Phone.ConnectionNotify += value;
			}
			remove
			{
				Phone.ConnectionNotify -= value;
			}
		}

		public Fensatix.Interact.Phone.Phone Phone
		{
			get
			{
				return phone;
			}
			set
			{
				phone = value;
				// A null phone is stored without any wiring. A non-null one gets message updates
				// and, if the manager already exists, its count updates.
				if (value != null)
				{
					value.MessageUpdate += OnMessageUpdate;
					SubscribeVoicemailCount();
				}
			}
		}

		private void OnMessageUpdate(object sender, MessageUpdateEvent e)
		{
			// Recomputes the indicator from the update before refreshing counts. Then a download
			// is requested only if Initialize created a manager.
			NotificationIndicator = Messages.GetMyVoicemailsAndFaxes(e);
			UpdateMessageCounts();
			// Reads the field once so the null check and the call see the same manager.
			VoicemailManager manager = voicemailManager;
			if (manager == null)
			{
				return;
			}
			manager.DownloadVoicemail();
		}

		internal VoicemailMenuItem ContextMenu
		{
			get
			{
				return contextMenu;
			}
			set
			{
				contextMenu = value;
			}
		}

		internal ContextMenuBar ContextMenuBar
		{
			get
			{
				return contextMenuBar;
			}
			set
			{
				contextMenuBar = value;
			}
		}

		private bool ErrorDisplayed
		{
			get
			{
				return errorDisplayed;
			}
			set
			{
				errorDisplayed = value;
			}
		}

		protected override Size InitialSize => new Size(320, 500);

		public int NumMessagesUnread
		{
			get
			{
				return numMessagesUnread;
			}
			private set
			{
				numMessagesUnread = value;
			}
		}

		public int NumMessagesTotal
		{
			get
			{
				return numMessagesTotal;
			}
			private set
			{
				numMessagesTotal = value;
			}
		}

		public bool VoicemailFull
		{
			get
			{
				return voicemailFull;
			}
			private set
			{
				voicemailFull = value;
			}
		}

		public MessagesBar(ServerLoginInfo logonInfo)
		{
			// Zero means no voicemail is playing.
			playingVoicemailId = 0L;
			mouseEvents = new ContactMouseEvents();
			notificationEmail = ValueReader.GetUserConfigValue(Fensatix.Interact.Data.Configuration.Instance, 3);
			base.AutoSyncBarCaption = false;
			// The controls must exist before InitializeFonts and InitializeLayout set their fonts,
			// text and parents.
			InitializeComponent();
			InitializeFonts();
			InitializeLayout();
			ContextMenu = new VoicemailMenuItem();
			ContextMenu.ItemClick += OnContextMenuItemClick;
			ContextMenuBar = new ContextMenuBar();
			ContextMenuBar.Style = eDotNetBarStyle.StyleManagerControlled;
			ContextMenuBar.Items.Add(ContextMenu);
			WireEvents();
			panelDockContainer.VisibleChanged += OnPanelVisibleChanged;
			base.BarStateChanged += OnBarStateChanged;
			// Pre-fills the edit box with the saved address. A null address becomes an empty box.
			txtPassword.Text = ((!string.IsNullOrEmpty(notificationEmail)) ? notificationEmail : "");
			this.logonInfo = logonInfo;
			// The bar starts in the loading view with the spinner running, until the first refresh
			// switches views.
			ShowVoicemailList(false);
		}

		public void Initialize(BaseFramework framework, ContactInfoSource contactInfoSource)
		{
			// Queued on the UI thread, so the counts are refreshed after Initialize returns.
			BeginInvoke(new Action(RefreshCounts));
			try
			{
				ServerRecord server = ServerRecords.Instance.GetCurrentServer();
				// Without a server record the manager stays null, and every handler below checks
				// for that and does nothing.
				if (server == null)
				{
					Trace.Instance.Error("No server record is available for voicemail.");
					return;
				}
				voicemailManager = new VoicemailManager(logonInfo, server.Address, contactInfoSource, framework.Settings.VoicemailFolder);
			}
			catch (Exception ex)
			{
				Trace.Instance.Error("Unable to start voicemail: " + ex.Message + ".", ex);
				// A construction failure is logged and reported to the framework. No handlers are
				// wired in that case.
				framework.SetVoicemailError(true);
				return;
			}
			// Handlers are attached before Start so updates raised while starting are not lost.
			voicemailManager.VoicemailUpdate += OnVoicemailUpdate;
			SubscribeVoicemailCount();
			voicemailManager.Start();
			MouseEvents.MouseClick += OnVoicemailMouseClick;
		}

		private void ShowVoicemailList(bool showList)
		{
			// Each view is shown by bringing it to the front of pnlVoicemail. The spinner runs
			// only while the loading table is in front.
			if (showList)
			{
				voicemailList.BringToFront();
				circularProgress.IsRunning = false;
			}
			else
			{
				circularProgress.IsRunning = true;
				tblLoading.BringToFront();
			}
		}

		private void SubscribeVoicemailCount()
		{
			if (voicemailManager != null && phone != null)
			{
				// Requires both the manager and the phone to be set.
				voicemailManager.VoicemailCountUpdate += new VoicemailManager.VoicemailCountUpdateHandler(phone.OnVoicemailCountUpdate);
			}
		}

		private bool OnVoicemailUpdate(object sender)
		{
			UpdateMessageCounts();
			RefreshVoicemails();
			return true;
		}

		/// <summary>
		/// A new proxy is built for each voicemail on each refresh. For example, with
		/// playingVoicemailId 42 and voicemails 41 and 42, only the proxy for 42 is created as
		/// playing.
		/// </summary>
		private void RefreshVoicemails()
		{
			if (voicemailManager == null)
			{
				return;
			}
			List<InboundVoicemail> inboundVoiceMessages = voicemailManager.GetInboundVoiceMessages();
			SuspendLayout();
			List<InboundVoicemailControlProxy> list = new List<InboundVoicemailControlProxy>();
			foreach (InboundVoicemail item in inboundVoiceMessages)
			{
				bool isPlaying = playingVoicemailId == item.Id;
				InboundVoicemailControlProxy inboundVoicemailControlProxy = new InboundVoicemailControlProxy(MouseEvents, item, isPlaying);
				list.Add(inboundVoicemailControlProxy);
				inboundVoicemailControlProxy.VoicemailActionClicked += OnVoicemailActionClicked;
			}
			// An empty list shows pnlEmpty with the new-voicemail caption. Otherwise the list view
			// gets the new proxies.
			if (list.Count > 0)
			{
				SetEmptyState(false);
				voicemailList.SetVoicemails(list);
			}
			else
			{
				SetEmptyState(true);
			}
			ResumeLayout(performLayout: false);
		}

		private void SetEmptyState(bool isEmptyState)
		{
			// Control.Invoke runs the view switch on the control's UI thread and blocks the caller
			// until it completes.
			Invoke(new Action(() =>
			{
				if (isEmptyState)
				{
					lblEmpty.Text = Resources.NewVoicemailCaption;
					pnlEmpty.BringToFront();
				}
				else
				{
					ShowVoicemailList(true);
				}
			}));
		}

		private void OnVoicemailActionClicked(object sender)
		{
			if (voicemailManager == null)
			{
				return;
			}
			VergePhone vergePhone;
			// The output device comes from a VergePhone. With any other phone type, the clicked
			// row is just reset to not playing.
			if ((vergePhone = Phone as VergePhone) == null)
			{
				(sender as InboundVoicemailControlProxy)?.StopPlayback();
				return;
			}
			InboundVoicemailControlProxy inboundVoicemailControlProxy;
			if ((inboundVoicemailControlProxy = sender as InboundVoicemailControlProxy) == null)
			{
				return;
			}
			// Any current playback is stopped first. So a non-play action only ends playback, and
			// a play action replaces it.
			StopPlayback();
			if (inboundVoicemailControlProxy.Action == VoicemailControlProxy.VoicemailAction.Play)
			{
				try
				{
					FileInfo fileInfo = inboundVoicemailControlProxy.Voicemail.AudioFile;
					// Opens the stored audio file, then plays it through the phone's default
					// output device. It uses a shared-mode WASAPI client without event sync and
					// with 100 ms latency.
					waveReader = new WaveFileReader(fileInfo.FullName);
					string defaultAudioDeviceDataFlow = vergePhone.GetDefaultAudioDeviceDataFlow(WispDeviceType.Out);
					MMDevice mMDevice = AudioDeviceHelper.GetDevice(defaultAudioDeviceDataFlow);
					Trace.Instance.Info(string.Format(Resources.TraceAudioPlayVoicemailStarting, inboundVoicemailControlProxy.Voicemail.Id, defaultAudioDeviceDataFlow));
					player = new WasapiOut(mMDevice, AudioClientShareMode.Shared, false, 100);
					player.Init(waveReader);
					player.PlaybackStopped += OnPlaybackStopped;
					player.Play();
				}
				catch (Exception ex)
				{
					// If any step fails, the error is logged and the row is reset.
					// playingVoicemailId is left unchanged because it is set only after Play
					// returns.
					Trace.Instance.Error(ex);
					inboundVoicemailControlProxy.StopPlayback();
					return;
				}
				playingVoicemailId = inboundVoicemailControlProxy.Voicemail.Id;
				// New playback is routed to speakerphone through SetAudioRoute.
				SetAudioRoute(inboundVoicemailControlProxy, true);
			}
		}

		private void StopPlayback()
		{
			if (player != null)
			{
				// The handler is detached before Stop so stopping does not call back into this
				// method through OnPlaybackStopped.
				player.PlaybackStopped -= OnPlaybackStopped;
				player.Stop();
				player.Dispose();
			}
			if (waveReader != null)
			{
				waveReader.Dispose();
				waveReader = null;
			}
			if (playingVoicemailId == 0L)
			{
				return;
			}
			// The id is cleared before the row is reset. A row that a refresh has already removed
			// is simply not found.
			InboundVoicemailControlProxy inboundVoicemailControlProxy = voicemailList.FindById(playingVoicemailId);
			playingVoicemailId = 0L;
			if (inboundVoicemailControlProxy != null)
			{
				inboundVoicemailControlProxy.StopPlayback();
			}
		}

		private void OnPlaybackStopped(object sender, StoppedEventArgs e)
		{
			// Playback that ends by itself or with an error gets the same cleanup as a manual
			// stop.
			StopPlayback();
		}

		private void OnPanelVisibleChanged(object sender, EventArgs e)
		{
			// Each visibility change queues a long-running job on the persistent pool. It is given
			// IsPanelVisibleSafe, so its visibility checks run on the UI thread.
			ThreadHelper.StartLongRunningTask(Threads.GetPersistentThreadPool(), Resources.ForceVoicemailVisibleJob, new Func<bool>(IsPanelVisibleSafe), 1000);
		}

		public ContactMouseEvents MouseEvents => mouseEvents;

		/// <summary>
		/// A full voicemail box takes priority. After that, the auto-hide and normal states use
		/// separate icon sets. For example, auto-hide with 3 messages gives message_bar_3, and
		/// docked with 12 messages gives NormalIcon.
		/// </summary>
		private Icon GetBarIcon()
		{
			if (VoicemailFull)
			{
				return Resources.red_light;
			}
			if (base.State == CollapseBarStates.AutoHide)
			{
				if (NumMessagesTotal >= MaxIconCount)
				{
					return Resources.message_bar_overflow;
				}
				switch (NumMessagesTotal)
				{
				case 0:
					return Resources.message_bar_0;
				case 1:
					return Resources.message_bar_1;
				case 2:
					return Resources.message_bar_2;
				case 3:
					return Resources.message_bar_3;
				case 4:
					return Resources.message_bar_4;
				case 5:
					return Resources.message_bar_5;
				case 6:
					return Resources.message_bar_6;
				case 7:
					return Resources.message_bar_7;
				default:
					return Resources.NormalIcon;
				}
			}
			if (NumMessagesTotal >= MaxIconCount)
			{
				return Resources.normal_overflow;
			}
			switch (NumMessagesTotal)
			{
			case 0:
				return Resources.normal_0;
			case 1:
				return Resources.normal_blue_1;
			case 2:
				return Resources.normal_blue_2;
			case 3:
				return Resources.normal_blue_3;
			case 4:
				return Resources.normal_blue_4;
			case 5:
				return Resources.normal_blue_5;
			case 6:
				return Resources.normal_blue_6;
			case 7:
				return Resources.normal_blue_7;
			default:
				return Resources.NormalIcon;
			}
		}

		private void OnProgressGotFocus(object sender, EventArgs e)
		{
			// If the spinner takes focus, focus goes back to the bar.
			base.Focus();
		}

		/// <summary>
		/// Builds the controls. pnlPassword starts hidden inside pnlNotification. btnNotification
		/// is configured twice, and the later size of 137 by 25 at 15,246 wins. tblLoading puts the
		/// spinner in row 0 and the label in row 1.
		/// </summary>
		private void InitializeComponent()
		{
			pnlVoicemail = new PanelEx();
			pnlErrorFooter = new PanelEx();
			pnlErrorLog = new PanelEx();
			picErrorLog = new PictureBox();
			flowPanel = new FlowLayoutPanel();
			pnlSummary = new Panel();
			pnlNotification = new Panel();
			pnlPassword = new Panel();
			btnNotification = new MetroUIButtonX();
			lblSummary = new AutoSizingLabel();
			lblUpdateError = new AutoSizingLabel();
			picSummary = new PictureBox();
			txtPassword = new TextBoxX();
			lnkLabelUpdate = new LinkLabel();
			btnUpdate = new MetroUIButtonX();
			btnCancel = new MetroUIButtonX();
			voicemailList = new VoicemailListPanel();
			tblLoading = new TableLayoutPanel();
			lblRecentUpdates = new Label();
			circularProgress = new CircularProgress();
			circularProgress.GotFocus += OnProgressGotFocus;
			pnlEmpty = new Panel();
			lblEmpty = new Label();
			((ISupportInitialize)picErrorLog).BeginInit();
			((ISupportInitialize)this).BeginInit();
			((ISupportInitialize)picSummary).BeginInit();
			SuspendLayout();
			((Control)panelDockContainer).SuspendLayout();
			((Control)pnlVoicemail).Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			((Control)pnlVoicemail).BackColor = ThemeSupport.HoverBackgroundChrome;
			((Control)pnlVoicemail).Location = new Point(15, 32);
			((Control)pnlVoicemail).Name = "pnlVoicemail";
			((Control)pnlVoicemail).Size = new Size(289, 340);
			((Control)pnlVoicemail).TabIndex = 42;
			((Control)pnlErrorFooter).Dock = DockStyle.Bottom;
			((Control)pnlErrorFooter).BackColor = Color.Transparent;
			((Control)pnlErrorFooter).Name = "PanelEx1";
			((Control)pnlErrorFooter).Size = new Size(292, 52);
			picErrorLog.BackColor = Color.Transparent;
			picErrorLog.Dock = DockStyle.Top;
			picErrorLog.Image = (Image)SystemIcons.Warning.ToBitmap();
			picErrorLog.Location = new Point(0, 0);
			picErrorLog.Name = "_picErrorLog";
			picErrorLog.Size = new Size(27, 25);
			picErrorLog.SizeMode = PictureBoxSizeMode.CenterImage;
			picErrorLog.TabIndex = 3;
			picErrorLog.TabStop = false;
			picErrorLog.Visible = false;
			((Control)pnlErrorLog).Dock = DockStyle.Fill;
			((Control)pnlErrorLog).BackColor = Color.Transparent;
			((Control)pnlErrorLog).Name = "PanelEx3";
			((Control)pnlErrorLog).Size = new Size(400, 103);
			((Control)pnlErrorLog).Controls.Add(picErrorLog);
			((Control)pnlErrorLog).Controls.Add(pnlErrorFooter);
			lnkLabelUpdate.ActiveLinkColor = SystemColors.ActiveCaption;
			lnkLabelUpdate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lnkLabelUpdate.LinkColor = SystemColors.Highlight;
			lnkLabelUpdate.Location = new Point(0, 133);
			lnkLabelUpdate.Name = "_lnkLabelUpdate";
			lnkLabelUpdate.Size = new Size(292, 37);
			lnkLabelUpdate.TabIndex = 2;
			lnkLabelUpdate.TabStop = true;
			lnkLabelUpdate.Text = "Configure emergency alerts";
			lnkLabelUpdate.TextAlign = ContentAlignment.MiddleCenter;
			lnkLabelUpdate.VisitedLinkColor = SystemColors.HotTrack;
			lnkLabelUpdate.ForeColor = ThemeSupport.Text;
			((Control)btnNotification).AccessibleRole = AccessibleRole.Outline;
			((Control)btnNotification).Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			((ButtonX)btnNotification).ImagePosition = eImagePosition.Right;
			((Control)btnNotification).Margin = new Padding(0);
			((Control)btnNotification).Name = "ButtonX1";
			((Control)btnNotification).Size = new Size(292, 0);
			((Control)btnNotification).Location = new Point(80, 84);
			((Control)lblSummary).Anchor = AnchorStyles.Bottom;
			((Control)lblSummary).Location = new Point(15, 42);
			((Control)lblSummary).Name = "AutoSizingLabel1";
			((Control)lblSummary).Padding = new Padding(3, 2, 3, 2);
			((Control)lblSummary).Size = new Size(262, 15);
			((Control)lblSummary).TabIndex = 10;
			((Control)lblSummary).Text = "Can't communicate with the Fensatix server. Please try again later.";
			((Label)lblSummary).TextAlign = ContentAlignment.TopCenter;
			((Control)lblSummary).ForeColor = ThemeSupport.Text;
			picSummary.Location = new Point(43, 31);
			picSummary.Name = "PictureBox1";
			picSummary.Size = new Size(72, 52);
			picSummary.SizeMode = PictureBoxSizeMode.CenterImage;
			picSummary.TabIndex = 1;
			picSummary.TabStop = false;
			picSummary.Image = null;
			pnlSummary.BackColor = ThemeSupport.FensatixBlueChrome;
			pnlSummary.Name = "Panel3";
			pnlSummary.Size = new Size(292, 88);
			pnlSummary.Margin = new Padding(80, 31, 20, 16);
			pnlSummary.Controls.Add(picSummary);
			pnlSummary.Controls.Add(lblSummary);
			((Control)lblUpdateError).Anchor = AnchorStyles.Bottom;
			((Control)lblUpdateError).Location = new Point(15, 292);
			((Control)lblUpdateError).Name = "AutoSizingLabel2";
			((Control)lblUpdateError).Size = new Size(262, 15);
			((Control)lblUpdateError).TabIndex = 11;
			((Control)lblUpdateError).Text = "Unable to update voicemail";
			((Label)lblUpdateError).TextAlign = ContentAlignment.TopCenter;
			((Control)lblUpdateError).ForeColor = ThemeSupport.Text;
			((Control)txtPassword).AllowDrop = false;
			((Control)txtPassword).Anchor = AnchorStyles.Bottom;
			((Control)txtPassword).ForeColor = ThemeSupport.PasswordText;
			((Control)txtPassword).BackColor = ThemeSupport.WatermarkBackground;
			txtPassword.FocusHighlightEnabled = true;
			txtPassword.FocusHighlightColor = ThemeSupport.WatermarkBackground;
			((Control)txtPassword).Location = new Point(15, 271);
			txtPassword.WatermarkEnabled = true;
			txtPassword.WatermarkColor = ThemeSupport.WatermarkForeground;
			((Control)txtPassword).Size = new Size(143, 21);
			((TextBoxBase)txtPassword).WordWrap = true;
			txtPassword.WatermarkImageAlignment = ContentAlignment.MiddleLeft;
			txtPassword.WatermarkText = " Password";
			((TextBox)txtPassword).TextAlign = HorizontalAlignment.Center;
			((Control)txtPassword).TabStop = false;
			((TextBox)txtPassword).PasswordChar = '*';
			((Control)txtPassword).Name = "txtboxPassword";
			((Control)btnUpdate).AccessibleRole = AccessibleRole.PushButton;
			((Control)btnUpdate).Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			((ButtonX)btnUpdate).ImagePosition = eImagePosition.Left;
			((Control)btnUpdate).Name = "ButtonX2";
			((Control)btnUpdate).Size = new Size(137, 25);
			((Control)btnUpdate).Location = new Point(170, 270);
			((Control)btnUpdate).Text = "Update";
			((Control)btnUpdate).Click += OnUpdateClick;
			((Control)btnCancel).AccessibleRole = AccessibleRole.PushButton;
			((Control)btnCancel).Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			((ButtonX)btnCancel).ImagePosition = eImagePosition.Left;
			((Control)btnCancel).Name = "ButtonX3";
			((Control)btnCancel).Size = new Size(137, 25);
			((Control)btnCancel).Location = new Point(170, 246);
			((Control)btnCancel).Text = "Quit";
			((Control)btnCancel).Click += OnCancelClick;
			((Control)btnNotification).AccessibleRole = AccessibleRole.PushButton;
			((Control)btnNotification).Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			((ButtonX)btnNotification).ImagePosition = eImagePosition.Left;
			((Control)btnNotification).Name = "ButtonX1";
			((Control)btnNotification).Size = new Size(137, 25);
			((Control)btnNotification).Location = new Point(15, 246);
			pnlPassword.BackColor = ThemeSupport.HoverBackgroundChrome;
			pnlPassword.Name = "Panel4";
			pnlPassword.Size = new Size(322, 318);
			pnlPassword.Location = new Point(0, 36);
			pnlPassword.Controls.Add(lblUpdateError);
			pnlPassword.Controls.Add(txtPassword);
			pnlPassword.Controls.Add(btnUpdate);
			pnlPassword.Controls.Add(btnCancel);
			pnlPassword.Visible = false;
			pnlNotification.BackColor = ThemeSupport.HoverBackgroundChrome;
			pnlNotification.Name = "Panel8";
			pnlNotification.Size = new Size(322, 36);
			pnlNotification.Margin = new Padding(0, 0, 0, 16);
			pnlNotification.Controls.Add(pnlPassword);
			pnlNotification.Controls.Add(lnkLabelUpdate);
			pnlNotification.Controls.Add(btnNotification);
			flowPanel.AutoSize = true;
			flowPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			flowPanel.Dock = DockStyle.Top;
			flowPanel.BackColor = ThemeSupport.HoverBackgroundChrome;
			flowPanel.Name = "FlowLayoutPanel1";
			flowPanel.Controls.Add(pnlSummary);
			flowPanel.Controls.Add(pnlNotification);
			panelDockContainer.Location = new Point(0, 192);
			((Control)panelDockContainer).Name = "panelDockContainer";
			panelDockContainer.Size = new Size(384, 428);
			((PanelEx)panelDockContainer).Style.Alignment = StringAlignment.Center;
			((PanelEx)panelDockContainer).Style.GradientAngle = 90;
			((Control)panelDockContainer).TabIndex = 160;
			((PanelEx)panelDockContainer).Style.ForeColor.ColorSchemePart = eColorSchemePart.ItemText;
			((BaseItem)panelDockContainerItem).Name = "panelDockContainer";
			((BaseItem)panelDockContainerItem).Text = "panelDockContainer";
			panelDockContainerItem.MinimumSize = new Size(384, 192);
			((Control)voicemailList).Dock = DockStyle.Fill;
			tblLoading.ColumnCount = 1;
			tblLoading.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tblLoading.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
			tblLoading.Controls.Add(lblRecentUpdates, 0, 1);
			tblLoading.Controls.Add(circularProgress, 0, 0);
			tblLoading.Dock = DockStyle.Fill;
			tblLoading.RowCount = 3;
			tblLoading.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			tblLoading.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
			tblLoading.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
			lblRecentUpdates.Dock = DockStyle.Top;
			lblRecentUpdates.TextAlign = ContentAlignment.MiddleLeft;
			lblRecentUpdates.Text = "Recent Updates";
			lblRecentUpdates.Padding = new Padding(8, 0, 0, 0);
			lblRecentUpdates.ForeColor = ThemeSupport.Label;
			circularProgress.AnimationSpeed = 10;
			((BaseItemControl)circularProgress).BackgroundStyle.CornerType = eCornerType.Square;
			((Control)circularProgress).Name = "circularProgress";
			circularProgress.ProgressBarType = eCircularProgressType.Line;
			circularProgress.ProgressColor = ThemeSupport.FensatixBlue;
			((Control)circularProgress).Size = new Size(20, 20);
			((BaseItemControl)circularProgress).Style = eDotNetBarStyle.StyleManagerControlled;
			pnlEmpty.Dock = DockStyle.Fill;
			pnlEmpty.Controls.Add(lblEmpty);
			lblEmpty.Dock = DockStyle.Fill;
			lblEmpty.TextAlign = ContentAlignment.TopCenter;
			lblEmpty.Text = "Retrieving messages";
			lblEmpty.ForeColor = ThemeSupport.Label;
			base.AccessibleDescription = "Fensatix Interact Live. Version ";
			base.AccessibleName = "Fensatix Interact Live";
			base.CanCustomize = false;
			base.CanDockBottom = false;
			base.CanDockDocument = false;
			base.CanDockLeft = false;
			base.CanDockRight = false;
			base.CanDockTab = false;
			base.CanDockTop = false;
			base.CanHide = false;
			base.DockTabAlignment = eTabStripAlignment.Bottom;
			this.Font = new Font("Trebuchet MS", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Location = new Point(0, 0);
			base.Name = "MessagesBar";
			base.RoundCorners = false;
			base.SelectedDockTab = 0;
			base.Size = InitialSize;
			((ISupportInitialize)picErrorLog).EndInit();
			((ISupportInitialize)this).EndInit();
			((ISupportInitialize)picSummary).EndInit();
			((Control)panelDockContainer).ResumeLayout(performLayout: false);
			ResumeLayout(performLayout: false);
		}

		private void InitializeFonts()
		{
			panelDockContainerItem.Icon = Resources.NormalIcon;
			// Replaces the designer's label text and font with the resource string at 13 points.
			Font font = FontHelper.Instance.GetFont(FontStyle.Regular, 13f);
			lblRecentUpdates.Font = font;
			lblRecentUpdates.Text = Resources.RecentUpdates;
		}

		private void InitializeLayout()
		{
			// Updates the counts early so the caption and icon are set before the first voicemail
			// refresh.
			panelDockContainerItem.DefaultFloatingSize = new Size(320, 500);
			UpdateMessageCounts();
			((Control)btnNotification).Text = Resources.Quit;
			SuspendLayout();
			// The list, loading and empty views are stacked in pnlVoicemail so that BringToFront
			// can switch between them.
			scrollPanel = new SimpleScrollPanel();
			((Control)pnlVoicemail).Controls.Add(voicemailList);
			((Control)pnlVoicemail).Controls.Add(tblLoading);
			((Control)pnlVoicemail).Controls.Add(pnlEmpty);
			scrollPanel.InitializeContainer(flowPanel, pnlVoicemail);
			((Control)panelDockContainer).Controls.Add(pnlVoicemail);
			// Hooks mouse-enter only on controls that exist now. Rows added later are not hooked
			// by this pass.
			HookMouseEnter(panelDockContainer);
			ResumeLayout(performLayout: false);
			// The link needs notificationEmail, which the constructor has already loaded.
			UpdateNotificationLink();
		}

		private void AddLink(LinkLabel linkLabel, string linkText, string linkData)
		{
			// a link text the label does not show links from its start, as Windows does (Mono refuses a negative start)
			int start = Math.Max(0, linkLabel.Text.IndexOf(linkText));
			// If " Setup..." is missing from the label text, IndexOf gives -1. The link then
			// covers the first 9 characters.
			linkLabel.Links.Add(start, linkText.Length, linkData);
			// Removing the handler before adding it keeps one subscription however often the link
			// is rebuilt.
			linkLabel.LinkClicked -= OnLinkClicked;
			linkLabel.LinkClicked += OnLinkClicked;
		}

		private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens the email edit panel over the other notification controls.
			pnlPassword.BringToFront();
			pnlPassword.Visible = true;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
		}

		private void WireEvents()
		{
			((Control)btnNotification).Click += OnNotificationButtonClick;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			ActivateBar();
			base.OnGotFocus(e);
		}

		/// <summary>
		/// Hooks children before their parent, down the whole control tree.
		/// </summary>
		private void HookMouseEnter(Control control)
		{
			if (control.Controls != null)
			{
				foreach (Control child in control.Controls)
				{
					HookMouseEnter(child);
				}
			}
			control.MouseEnter += OnChildMouseEnter;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			HandleMouseEnter();
			base.OnMouseEnter(e);
		}

		private void OnChildMouseEnter(object sender, EventArgs e)
		{
			HandleMouseEnter();
		}

		private void HandleMouseEnter()
		{
			// The bar is activated only while docked and only when its form already holds focus.
			if (!base.Docked)
			{
				return;
			}
			Form form = FindForm();
			if (form != null && form.ContainsFocus)
			{
				ActivateBar();
			}
		}

		private void ActivateBar()
		{
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			ReleaseFocus(this, e);
		}

		/// <summary>
		/// When the mouse leaves a docked bar that holds focus, clearing the form's active control
		/// moves focus out of it.
		/// </summary>
		private void ReleaseFocus(object sender, EventArgs e)
		{
			if (base.Docked && base.ContainsFocus)
			{
				Form form = FindForm();
				if (form != null && form.ContainsFocus)
				{
					form.ActiveControl = null;
				}
			}
		}

		private void OnNotificationButtonClick(object sender, EventArgs e)
		{
			// Sends to the saved address, which may be empty if none was ever set.
			Phone.SendNotificationEmail(notificationEmail);
		}

		private void OnUpdateClick(object sender, EventArgs e)
		{
			// The address is taken from the masked password box. It is shown in the link, then
			// written to configuration key 3 and saved.
			notificationEmail = ((Control)txtPassword).Text;
			UpdateNotificationLink();
			pnlPassword.Visible = false;
			ValueWriter.SetUserConfigValue(Fensatix.Interact.Data.Configuration.Instance, 3, notificationEmail);
			Fensatix.Interact.Data.Configuration.Instance.Save();
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
			pnlPassword.Visible = false;
		}

		private void UpdateNotificationLink()
		{
			// Old links are cleared first so that repeated updates do not stack link ranges.
			lnkLabelUpdate.Links.Clear();
			string text = ((!string.IsNullOrEmpty(notificationEmail)) ? notificationEmail : Resources.SetupNotificationEmail);
			lnkLabelUpdate.Text = Resources.NotificationEmail + " " + text;
			AddLink(lnkLabelUpdate, " Setup...", " Setup...");
		}

		private void OnVoicemailMouseClick(object sender, MouseEventArgs e)
		{
			// Only a right click on a voicemail row opens the menu. The row's proxy is expected to
			// be an inbound one.
			if (voicemailManager == null)
			{
				return;
			}
			VoicemailControl voicemailControl;
			if ((voicemailControl = sender as VoicemailControl) == null)
			{
				return;
			}
			MouseButtons button = e.Button;
			if (button == MouseButtons.Right)
			{
				ContextMenu.SetVoicemail(voicemailManager, (InboundVoicemailControlProxy)voicemailControl.Proxy);
				ContextMenuBar.SetContextMenuEx(sender as Control, ContextMenu);
			}
		}

		internal void OnContextMenuItemClick(object sender, EventArgs e)
		{
			if (voicemailManager == null)
			{
				return;
			}
			BaseItem baseItem;
			if ((baseItem = sender as BaseItem) == null)
			{
				return;
			}
			InboundVoicemailControlProxy proxy = ContextMenu.SelectedProxy;
			string name = baseItem.Name;
			// Routing items go to SetAudioRoute. Read and new marks, delete and play go to the
			// manager. Dial calls the callback number only when both the proxy and its voicemail
			// are present.
			if (name == "miHandset" || name == "miSpeakerphone")
			{
				bool isSpeakerphone = baseItem.Name.Equals("miSpeakerphone");
				SetAudioRoute(proxy, isSpeakerphone);
				return;
			}
			if (name == VoicemailMenuItem.MARK_READ_BUTTON_NAME || name == VoicemailMenuItem.MARK_NEW_BUTTON_NAME)
			{
				voicemailManager.MarkVoicemail(proxy.Voicemail, name == VoicemailMenuItem.MARK_READ_BUTTON_NAME);
				return;
			}
			if (name == VoicemailMenuItem.DELETE_BUTTON_NAME)
			{
				voicemailManager.DeleteVoicemail(proxy.Voicemail);
				return;
			}
			if (name == "miPlay")
			{
				// Local playback is stopped before the manager plays, so the two never overlap.
				StopPlayback();
				voicemailManager.PlayVoicemail(proxy.Voicemail);
				return;
			}
			if (name == "miDial")
			{
				string callbackNumber;
				if (proxy == null)
				{
					callbackNumber = null;
				}
				else
				{
					InboundVoicemail inboundVoicemail = proxy.Voicemail;
					callbackNumber = ((inboundVoicemail == null) ? null : inboundVoicemail.CallbackNumber);
				}
				string text = callbackNumber;
				if (text != null)
				{
					phone.Dial(text, null);
				}
			}
		}

		/// <summary>
		/// Continues only when UseHandset equals isSpeakerphone, meaning the current route differs
		/// from the one asked for. For example, a handset voicemail with a speakerphone request is
		/// updated, while a second speakerphone request returns early.
		/// </summary>
		private void SetAudioRoute(InboundVoicemailControlProxy proxy, bool isSpeakerphone)
		{
			if (proxy.Voicemail.UseHandset != isSpeakerphone)
			{
				return;
			}
			voicemailManager.UpdateVoicemailAudio(proxy.Voicemail, isSpeakerphone);
			UpdateMessageCounts();
			RefreshVoicemails();
		}

		public void CallChange(object sender, Call call)
		{
			// Voicemail playback stops whenever a call disconnects.
			if (call.Disconnected)
			{
				StopPlayback();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !base.IsDisposed)
			{
				// The spinner animation is stopped before the spinner is hidden and disposed.
				if (circularProgress.IsRunning)
				{
					circularProgress.IsRunning = false;
				}
				circularProgress.Hide();
				circularProgress.Dispose();
				base.Dispose(disposing);
			}
		}

		private void OnBarStateChanged(object sender, BarStateChangedEventArgs e)
		{
			UpdateMessageCounts();
		}

		private void RefreshCounts()
		{
			UpdateMessageCounts();
		}

		private bool IsPanelVisible()
		{
			return panelDockContainer.Visible;
		}

		private bool IsPanelVisibleSafe()
		{
			// Reads Visible on the UI thread so that pool threads can call this.
			return this.InvokeIfRequired(new Func<bool>(IsPanelVisible));
		}

		/// <summary>
		/// For example, docked with 3 total and 1 unread gives a bar item text of "3. " plus the
		/// plural word and ". ". The summary uses TotalMessages with 3 and "s", and UnreadMessages
		/// with 1 and an empty suffix.
		/// </summary>
		private void UpdateCaption()
		{
			bool flag = NumMessagesTotal != 0;
			base.Text = string.Format(Resources.MessagesBarText, NumMessagesTotal, Resources.Messages);
			string text = ((base.Docked && NumMessagesTotal != 0) ? (NumMessagesTotal + SentenceSeparator) : "");
			string text2 = ((NumMessagesTotal == 1) ? Resources.Message : Resources.Messages);
			string text3 = (VoicemailFull ? Resources.EmergencyCaption : "");
			((BaseItem)panelDockContainerItem).Text = text + text2 + SentenceSeparator + text3;
			Icon icon = GetBarIcon();
			panelDockContainerItem.Icon = icon;
			// The summary picture copies the bar icon only when there is at least one message.
			// Otherwise it is cleared.
			picSummary.Image = (Image)(flag ? Bitmap.FromHicon(icon.Handle) : null);
			string text4 = ((NumMessagesTotal == 1) ? "" : "s");
			string text5 = string.Format(Resources.TotalMessages, NumMessagesTotal, text4);
			string text6 = ((NumMessagesUnread == 1) ? "" : "s");
			string text7 = string.Format(Resources.UnreadMessages, NumMessagesUnread, text6);
			((Control)lblSummary).Text = text5 + ": " + text7;
			((Control)GetAutoHidePanel())?.Refresh();
		}
	}
}
