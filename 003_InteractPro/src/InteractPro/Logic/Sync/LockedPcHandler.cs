using System;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Utility;
using Microsoft.Win32;

namespace Fensatix.Interact.Logic.Sync
{
	/// <summary>
	/// Follows the locking and unlocking of the workstation (Windows session switch events) for the
	/// presence synchronization, which must not change the presence while the PC is locked nor in the
	/// few seconds after it is unlocked.
	/// </summary>
	public class LockedPcHandler
	{
		public static readonly TimeSpan ExitingLockedPeriod = TimeSpan.FromSeconds(5);

		private readonly FensatixSystemFacade system;
		private readonly FensatixPresenceSynchronizerImpl synchronizer;
		private readonly object syncRoot = new object();
		private bool listening;
		private bool locked;
		private bool unlockPending;
		private DateTime exitingLockedUntil = DateTime.MinValue;

		public LockedPcHandler(FensatixSystemFacade system, FensatixPresenceSynchronizerImpl synchronizer)
		{
			this.system = system;
			this.synchronizer = synchronizer;
		}

		public event EventHandler PcLocked;
		public event EventHandler PcUnlocked;

		/// <summary>Whether the workstation is locked.</summary>
		public bool PcIsLocked
		{
			get { lock (syncRoot) { return locked; } }
		}

		/// <summary>Whether the workstation was unlocked only a moment ago.</summary>
		public bool PcIsExitingLocked
		{
			get { lock (syncRoot) { return !locked && DateTime.UtcNow < exitingLockedUntil; } }
		}

		/// <summary>Whether the unlock is not yet handled by the subscribers of <see cref="PcUnlocked"/>.</summary>
		public bool StillLocked
		{
			get { lock (syncRoot) { return unlockPending; } }
		}

		public void StartListeningCallback()
		{
			if (listening)
			{
				return;
			}

			listening = true;
			SystemEvents.SessionSwitch += OnSessionSwitch;
		}

		public void StopListeningCallback()
		{
			if (!listening)
			{
				return;
			}

			listening = false;
			SystemEvents.SessionSwitch -= OnSessionSwitch;
		}

		private void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
		{
			if (e.Reason == SessionSwitchReason.SessionLock)
			{
				OnLocked();
			}
			else if (e.Reason == SessionSwitchReason.SessionUnlock)
			{
				OnUnlocked();
			}
		}

		internal void OnLocked()
		{
			lock (syncRoot)
			{
				if (locked)
				{
					return;
				}
				locked = true;
			}

			Trace.Instance.WriteLine("LockedPcHandler: the PC was locked");
			PcLocked?.Invoke(this, EventArgs.Empty);
		}

		internal void OnUnlocked()
		{
			lock (syncRoot)
			{
				if (!locked)
				{
					return;
				}
				locked = false;
				unlockPending = true;
				exitingLockedUntil = DateTime.UtcNow + ExitingLockedPeriod;
			}

			Trace.Instance.WriteLine("LockedPcHandler: the PC was unlocked");
			try
			{
				PcUnlocked?.Invoke(this, EventArgs.Empty);
			}
			finally
			{
				lock (syncRoot)
				{
					unlockPending = false;
				}
			}
		}
	}
}
