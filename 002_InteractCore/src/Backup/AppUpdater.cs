using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using Fensatix.Interact.Data;
using Fensatix.Utility;

namespace Fensatix.Interact.Updater
{
	/// <summary>
	/// How the updater finds out about a new version.
	/// </summary>
	public enum DetectionModes
	{
		/// <summary>The update URL names an XML file whose version element holds the newest version.</summary>
		WebXmlFile,
		/// <summary>The update URL is the installer itself; the validator decides whether it is newer.</summary>
		Installer
	}

	public delegate void AppEventHandler(object sender, EventArgs e);

	public delegate bool CheckForUpdateEventHandler(object sender, EventArgs e);

	/// <summary>
	/// Keeps the application up to date: polls the update URL for a newer version and downloads the installer.
	/// </summary>
	public class AppUpdater : Component, ISupportInitialize
	{
		private bool initializing;

		public AppUpdater()
		{
			Poller = new UpdatePoller(this);
			Downloader = new UpdateDownloader(this);
		}

		public AppUpdater(IContainer container) : this()
		{
			container?.Add(this);
		}

		public DetectionModes DetectionMode { get; set; }

		/// <summary>
		/// Address of the update (XML version file or installer).
		/// </summary>
		public string UpdateUrl { get; set; }

		/// <summary>
		/// Credentials of the update site, if it needs any.
		/// </summary>
		public Credentials Credentials { get; set; }

		public UpdatePoller Poller { get; private set; }

		public UpdateDownloader Downloader { get; private set; }

		/// <summary>
		/// True when this user may install updates himself, i.e. can write to the application folder.
		/// Otherwise updates are left to the administrator.
		/// </summary>
		public bool AllowUserUpdate
		{
			get
			{
				string probe = Path.Combine(ApplicationHelper.ApplicationPath, "update_" + Guid.NewGuid().ToString("N") + ".tmp");
				try
				{
					File.WriteAllText(probe, string.Empty);
					File.Delete(probe);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Starts downloading the update in the background.
		/// </summary>
		public void DownloadUpdate()
		{
			Downloader.Start();
		}

		internal WebClient CreateClient()
		{
			var client = new WebClient();
			if (Credentials != null && !string.IsNullOrEmpty(Credentials.userID))
			{
				client.Credentials = new NetworkCredential(Credentials.userID, Credentials.pw, Credentials.domain);
			}
			return client;
		}

		public void BeginInit()
		{
			initializing = true;
		}

		public void EndInit()
		{
			initializing = false;
			Poller.Restart();
		}

		internal bool Initializing
		{
			get { return initializing; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Poller.Stop();
				Downloader.Stop();
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Checks the update URL for a newer version every <see cref="PollInterval"/> seconds (0 = never).
	/// </summary>
	public class UpdatePoller
	{
		private readonly AppUpdater owner;
		private Timer timer;
		private int pollInterval;
		private int initialPollInterval;

		internal UpdatePoller(AppUpdater owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Raised when a newer version exists but this user cannot install it.
		/// </summary>
		public event EventHandler<Version> UpdateAvailableButUserUpdateNotSupported;

		/// <summary>
		/// Raised when a newer version exists and this user can install it.
		/// </summary>
		public event EventHandler<Version> UpdateAvailable;

		/// <summary>
		/// Asked at each poll whether a newer version exists (the handler knows which); without one the update URL's XML file is read.
		/// </summary>
		public event CheckForUpdateEventHandler OnCheckForUpdate;

		public int InitialPollInterval
		{
			get { return initialPollInterval; }
			set { initialPollInterval = Math.Max(0, value); Restart(); }
		}

		public int PollInterval
		{
			get { return pollInterval; }
			set { pollInterval = Math.Max(0, value); Restart(); }
		}

		internal void Restart()
		{
			Stop();
			if (owner.Initializing || pollInterval <= 0)
			{
				return;
			}
			timer = new Timer(OnPoll, null, initialPollInterval * 1000, pollInterval * 1000);
		}

		internal void Stop()
		{
			timer?.Dispose();
			timer = null;
		}

		private void OnPoll(object state)
		{
			try
			{
				var check = OnCheckForUpdate;
				Version available = check == null ? CheckForUpdate() : null;
				if (check != null ? !check(owner, EventArgs.Empty) : available == null || available <= ApplicationHelper.ApplicationVersion)
				{
					return;
				}

				var handler = owner.AllowUserUpdate ? UpdateAvailable : UpdateAvailableButUserUpdateNotSupported;
				handler?.Invoke(owner, available);
			}
			catch (Exception e)
			{
				Trace.Instance.TraceWarning("Update check failed: " + e.Message);
			}
		}

		/// <summary>
		/// Reads the newest version from the update URL's XML file.
		/// </summary>
		/// <returns>The version, or null if the URL names no version file</returns>
		public Version CheckForUpdate()
		{
			if (owner.DetectionMode != DetectionModes.WebXmlFile || string.IsNullOrEmpty(owner.UpdateUrl))
			{
				return null;
			}

			using (WebClient client = owner.CreateClient())
			{
				var doc = new XmlDocument { XmlResolver = null };
				doc.LoadXml(client.DownloadString(owner.UpdateUrl));
				XmlNode node = doc.SelectSingleNode("//version");
				Version version;
				return node != null && Version.TryParse(node.InnerText.Trim(), out version) ? version : null;
			}
		}
	}

	/// <summary>
	/// Downloads the update installer into the application data folder.
	/// </summary>
	public class UpdateDownloader
	{
		private readonly AppUpdater owner;
		private WebClient client;

		internal UpdateDownloader(AppUpdater owner)
		{
			this.owner = owner;
		}

		public event ProgressChangedEventHandler ProgressChanged;

		public event AsyncCompletedEventHandler DownloadCompleted;

		/// <summary>
		/// File the update is downloaded to.
		/// </summary>
		public string DownloadedFile { get; private set; }

		public bool IsBusy
		{
			get { return client != null && client.IsBusy; }
		}

		internal void Start()
		{
			if (IsBusy || string.IsNullOrEmpty(owner.UpdateUrl))
			{
				return;
			}

			string folder = Path.Combine(ApplicationHelper.ApplicationDataPath, "Updates");
			Directory.CreateDirectory(folder);
			string name = Path.GetFileName(new Uri(owner.UpdateUrl).LocalPath);
			DownloadedFile = Path.Combine(folder, string.IsNullOrEmpty(name) ? "InteractUpdate.msi" : name);

			client = owner.CreateClient();
			client.DownloadProgressChanged += (s, e) => ProgressChanged?.Invoke(owner, new ProgressChangedEventArgs(e.ProgressPercentage, DownloadedFile));
			client.DownloadFileCompleted += (s, e) => DownloadCompleted?.Invoke(owner, e);
			client.DownloadFileAsync(new Uri(owner.UpdateUrl), DownloadedFile);
		}

		/// <summary>
		/// Cancels a running download.
		/// </summary>
		public void Stop()
		{
			if (client == null)
			{
				return;
			}
			if (client.IsBusy)
			{
				client.CancelAsync();
			}
			client.Dispose();
			client = null;
		}
	}
}
