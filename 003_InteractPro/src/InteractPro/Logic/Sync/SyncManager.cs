using System;
using IPCInterface;
using Microsoft.Win32;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Logic
{
	/// <summary>
	/// What is known of the Interact Sync installation on this PC: whether Sync is installed, whether its
	/// Outlook add-in (the client adapter) is registered, and whether a newer Sync waits to be installed.
	/// The state is read once and again on <see cref="RefreshInstallState"/>.
	/// </summary>
	public static class SyncManager
	{
		private const string ClientAdapterKeyName = @"Software\Microsoft\Office\Outlook\Addins\Fensatix.PresenceSynchronization";
		private const string LoadBehaviorValueName = "LoadBehavior";

		private static readonly object stateLock = new object();
		private static bool stateRead;
		private static uint installRevision;
		private static uint latestRevision;
		private static bool clientAdapterInstalled;

		public static bool IsInstalled
		{
			get { EnsureState(); return installRevision != 0; }
		}

		public static bool IsClientAdapterInstalled
		{
			get { EnsureState(); return clientAdapterInstalled; }
		}

		/// <summary>True when the installed Sync is older than the latest one the portal delivered.</summary>
		public static bool NeedsUpgrade
		{
			get { EnsureState(); return installRevision != 0 && latestRevision > installRevision; }
		}

		/// <summary>True once the installation state was read.</summary>
		public static bool StateRead
		{
			get { lock (stateLock) { return stateRead; } }
		}

		/// <summary>Raised each time the installation state was read (again).</summary>
		public static event EventHandler InstallStateRefreshed;

		public static void RefreshInstallState()
		{
			uint revision = IPCHelper.GetSyncInstallRevision();
			uint latest = IPCHelper.GetLatestPortalUpdateSyncFeatureSetRevision();
			bool adapter = ReadClientAdapterInstalled();
			lock (stateLock)
			{
				installRevision = revision;
				latestRevision = latest;
				clientAdapterInstalled = adapter;
				stateRead = true;
			}
			Trace.Instance.TraceVerbose(string.Format("SyncManager: install revision {0}, latest {1}, client adapter {2}", revision, latest, adapter));
			InstallStateRefreshed?.Invoke(null, EventArgs.Empty);
		}

		private static void EnsureState()
		{
			if (!stateRead)
			{
				RefreshInstallState();
			}
		}

		// the add-in is registered with Outlook and set to load (LoadBehavior bit 0x1 or 0x2)
		private static bool ReadClientAdapterInstalled()
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ClientAdapterKeyName) ?? Registry.LocalMachine.OpenSubKey(ClientAdapterKeyName))
				{
					object value = key?.GetValue(LoadBehaviorValueName);
					return value is int behavior && (behavior & 0x3) != 0;
				}
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceError(ex);
				return false;
			}
		}
	}
}
