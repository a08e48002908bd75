/*
 * Keeps presence and do-not-disturb in step between the Fensatix system facade and subscribers of
 * this class's events. Changes reported by the facade (OnPresenceChanged, OnDndChanged) are
 * checked against values this class set itself and against the PC lock state, then passed on as
 * PresenceInfoChanged and PresenceChanged. Requests going the other way (the Update,
 * GoInactiveAway, GoActive and GoInACallInLync methods) pass through the SetAndCheck methods into
 * the facade. A presence set that the facade refuses is retried from a timer. Most state is
 * touched only while holding mLock, and Start must run before any facade or lock events arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using IPCInterface;

namespace Fensatix.Interact.Logic.Sync
{
	public class FensatixPresenceSynchronizerImpl : FensatixPresenceSynchronizer
	{
		/// <summary>
		/// Delay handed to the retry timer after the facade refuses a presence set.
		/// </summary>
		private const int MAX_EXPIRATION_SECONDS = 5000;
		/// <summary>
		/// Entries in mSkippableChangeSettings this old or older are purged by
		/// CheckAppointmentExpiration, so an echo that arrives later counts as a real change.
		/// </summary>
		private const double SKIPPABLE_CHANGE_EXPIRATION_SECONDS = 10;
		private readonly FensatixSystemFacade mFensatix;

		protected readonly LockedPcHandler LockHandler;

		/// <summary>
		/// Holds a DND value this class pushed to the facade while its echo is still due;
		/// OnDndChanged swallows DND events until one equals it.
		/// </summary>
		private bool? mAwayListenerWasDNDAtDisable;

		private bool mIsListening;
		/// <summary>
		/// True when the last remembered presence may be overridden by the user (see
		/// AllowsUserOverride).
		/// </summary>
		private bool mAllowUserOverride;

		private readonly Utility.ThreadingTimerWrapper mSetTimer;
		/// <summary>
		/// Reason kept with mUpcomingOutlookPresence so TimerCallBack can repeat the set with the
		/// same reason.
		/// </summary>
		private string mSetPresenceRecordReason;
		/// <summary>
		/// Raised only around the nested update in GoInactiveAway, so the locked presence does not
		/// replace the presence to restore on unlock.
		/// </summary>
		private bool mSkipRefreshOnPcUnLock;
		/// <summary>
		/// Presences this class pushed to the facade, each with its UTC time; a matching incoming
		/// change is taken as the echo of that set and consumed.
		/// </summary>
		private readonly List<Tuple<Presence, DateTime>> mSkippableChangeSettings = new List<Tuple<Presence, DateTime>>();

		private const int MAX_SIZE_TO_RESEND_ON_UNLOCK = 15;
		/// <summary>
		/// Last presence passed to CheckSetFensatixPresenceIfNotInitializing;
		/// IsOutlookExportedPresenceChanged tests override rules against it.
		/// </summary>
		private Presence mCurrentPresenceCombinedWithDND;
		private readonly object mLock = new object();
		/// <summary>
		/// Presence waiting for a timer retry; Unknown means nothing is pending.
		/// </summary>
		private Presence mUpcomingOutlookPresence = Presence.Unknown;
		/// <summary>
		/// Presence that GoActive pushes back once the PC is unlocked.
		/// </summary>
		private Presence mUpcomingOutlookPresenceToRestore;
		/// <summary>
		/// Last presence reported by or pushed to the facade; Unknown makes GetPresenceInfo read
		/// the facade instead.
		/// </summary>
		private Presence mUpcomingFensatixPresence = Presence.Unknown;

		public FensatixPresenceSynchronizerImpl(FensatixSystemFacade system)
		{
			mFensatix = system;

			LockHandler = new LockedPcHandler(system, this);
			mSetTimer = new ThreadingTimerWrapper(TimerCallBack, "PresenceSetTimer");
		}


		public event EventHandler PcLocked;
		public event EventHandler PcUnlocked;

		#region Members

		public bool InitializeFromFensatixPresence
		{
			get { return mFensatix.InitializeFromFensatixPresence; }
		}


		public bool InitializeFromFensatixDND
		{
			get { return mFensatix.InitializeFromFensatixDND; }
		}


		public bool DoNotDisturbSyncEnabled
		{
			get { return mFensatix.DoNotDisturbSyncEnabled; }
		}


		public OutlookPresenceSetting DefaultAppointmentPresence
		{
			get { return mFensatix.DefaultAppointmentPresence; }
		}


		public bool AppointmentSyncEnabled
		{
			get { return mFensatix.AppointmentSyncEnabled; }
		}


		public bool PresenceSyncEnabled
		{
			get { return mFensatix.PresenceSyncEnabled; }
		}


		#region Lock Stuff

		public bool PcIsLocked
		{
			get { return LockHandler.PcIsLocked; }
		}


		public bool PcIsExitingLocked
		{
			get { return LockHandler.PcIsExitingLocked; }
		}


		#endregion

		public bool ShouldIgnoreFree
		{
			get { return mFensatix.ShouldIgnoreFree; }
		}


		public bool ShouldIgnoreTentative
		{
			get { return mFensatix.ShouldIgnoreTentative; }
		}

		public bool IsLync
		{
			get { return mFensatix.ConnectedToLync; }
		}

		public bool IsOC
		{
			get { return LyncSyncHelper.IsCommunicatorOnly; }
		}


		// this should be protected by lock usage
		private Presence UpcomingFensatixPresence
		{
			// Reading purges expired skip entries. If the cached value was a self-set still
			// awaiting its echo and that entry has just expired, the cache is replaced by the
			// facade's current presence. Example: Busy set at t=0, no echo; a read at t=12 drops
			// the entry and returns mFensatix.Presence.
			get
			{
				var wasJustSet = ShouldBeSkippedBecauseWeJustSetIt(mUpcomingFensatixPresence);
				CheckAppointmentExpiration();
				if (wasJustSet)
				{
					if (!ShouldBeSkippedBecauseWeJustSetIt(mUpcomingFensatixPresence))
					{
						var fensatixPresence = mFensatix.Presence;
						Fensatix.Utility.Trace.Instance.Debug(
							string.Format("Appointment status changed from {0} to {1} in UpcomingFensatixPresence", mUpcomingFensatixPresence,
							              fensatixPresence));
						mUpcomingFensatixPresence = fensatixPresence;
					}
				}
				return mUpcomingFensatixPresence;
			}
			set { mUpcomingFensatixPresence = value; }
		}

		#endregion


		public event PresenceInfoChangedEventHandler PresenceInfoChanged;
		public event PresenceApptChangedEventHandler PresenceChanged;

		public void Start()
		{
			// Repeated calls do nothing while already listening.
			if (mIsListening)
				return;

			mIsListening = true;

			mFensatix.PresenceChanged += OnPresenceChanged;
			mFensatix.DoNotDisturbChanged += OnDndChanged;
			// Runs after the facade handlers are attached and before the lock handler starts
			// calling back.
			mFensatix.LockIfLocked();
			LockHandler.PcLocked += LockHandlerOnPcLocked;
			LockHandler.PcUnlocked += LockHandlerOnPcUnlocked;
			LockHandler.StartListeningCallback();
		}


		public void Stop()
		{
			if (!mIsListening)
				return;

			mIsListening = false;

			LockHandler.StopListeningCallback();
			LockHandler.PcLocked -= LockHandlerOnPcLocked;
			LockHandler.PcUnlocked -= LockHandlerOnPcUnlocked;
			// The facade is stopped before its handlers are detached.
			mFensatix.Stop();
			mFensatix.PresenceChanged -= OnPresenceChanged;
			mFensatix.DoNotDisturbChanged -= OnDndChanged;
		}

		#region Fensatix Events


		// this is event handler for the adapter
		private void OnPresenceChanged(Presence presence)
		{
			var lockTaken = false;

			try
			{
				Monitor.Enter(mLock, ref lockTaken);
				// Any change coming from the facade cancels a pending retry.
				StopTimerAndClearVariables();

				CheckAppointmentExpiration();
				var shouldSkip = ShouldBeSkippedBecauseWeJustSetIt(presence);
				if (shouldSkip)
				{
					// Removes only the first matching entry, so two identical sets need two
					// echoes; First cannot throw because the Any check just matched.
					mSkippableChangeSettings.Remove(mSkippableChangeSettings.
					                                	First(entry => entry.Item1 == presence));
					return;
				}

				UpcomingFensatixPresence = presence;
				PresenceSyncLog.Instance.FensatixPresenceReceived(presence);

				CheckSetFensatixPresenceIfNotInitializing(presence, rememberPresence: true);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(mLock);
			}
		}

		#endregion

		#region Internal Updating

		private void CheckSetFensatixPresenceIfNotInitializing(Presence presence, bool rememberPresence)
		{
			// While locked, still locked or exiting the lock and connected, an incoming presence
			// is logged and dropped without touching remembered state or raising events.
			if ((LockHandler.PcIsLocked || LockHandler.StillLocked || LockHandler.PcIsExitingLocked))
			{
				if (mFensatix.IsConnected)
				{
					PresenceSyncLog.Instance.IgnoredWhilePcLocked();
					return;
				}
			}
			// Evaluated before mAllowUserOverride and mCurrentPresenceCombinedWithDND are updated,
			// so it reflects the previous presence.
			var skipOutlookExportedPresence = IsOutlookExportedPresenceChanged();

			if (rememberPresence && !mSkipRefreshOnPcUnLock)
				mUpcomingOutlookPresenceToRestore = presence;
			if (rememberPresence)
				mAllowUserOverride = AllowsUserOverride(presence);

			mCurrentPresenceCombinedWithDND = presence;

			// DND rides along only when the two flags differ. Example: previous Busy with override
			// allowed, new Available: skip is true, mAllowUserOverride becomes false, so the pair
			// carries the facade's DND; with both false, DND is null.
			var combinedPresence = skipOutlookExportedPresence == mAllowUserOverride
			                       	? new PresenceDNDPair(presence, null)
			                       	: new PresenceDNDPair(presence, mFensatix.DoNotDisturbEnabled);

			RaisePresenceInfoChanged(combinedPresence);

			RaisePresenceChanged(presence);
		}


		/// <summary>
		/// While this returns true, SetAndCheckFensatixPresence refuses to push presences.
		/// </summary>
		private bool IsOutlookExportedPresenceChanged()
		{
			if (mAllowUserOverride)
				return AllowsUserOverride(mCurrentPresenceCombinedWithDND);

			return false;
		}


		/// <summary>
		/// Only InAMeeting, Busy and OutOfOffice can return true, each gated by its own facade
		/// setting.
		/// </summary>
		private bool AllowsUserOverride(Presence presence)
		{
			if (presence == Presence.InAMeeting)
			{
				if (mFensatix.AllowOverrideInAMeeting)
					return true;
			}
			if (presence == Presence.Busy)
			{
				if (mFensatix.AllowOverrideBusy)
					return true;
			}
			if (presence == Presence.OutOfOffice)
			{
				if (mFensatix.AllowOverrideOutOfOffice)
					return true;
			}

			return false;
		}


		private void CheckAppointmentExpiration()
		{
			var now = DateTime.UtcNow;
			// Matches are copied to a list first so removal does not alter the sequence being
			// enumerated. Example: an entry 9.9 s old stays, one 10.0 s old goes.
			var recordsFound = mSkippableChangeSettings.Where(entry => (now - entry.Item2).TotalSeconds >= SKIPPABLE_CHANGE_EXPIRATION_SECONDS).
			                   	ToList();
			if (recordsFound.Any())
				Fensatix.Utility.Trace.Instance.Debug(
					"Getting rid of " +
					string.Join("; ", recordsFound.Select(entry => String.Format("Item:{0};Time{1:F3};", entry.Item1,
					                                                               (now - entry.Item2).TotalSeconds))));

			foreach (var record in recordsFound)
				mSkippableChangeSettings.Remove(record);
		}


		private bool ShouldBeSkippedBecauseWeJustSetIt(Presence presence)
		{
			// Matches by value alone, ignoring age; callers purge expired entries first.
			return mSkippableChangeSettings.Any(entry => entry.Item1 == presence);
		}


		private void OnDndChanged(bool dnd)
		{
			// this is event handler for the adapter
			var lockTaken = false;

			try
			{
				Monitor.Enter(mLock, ref lockTaken);

				// While a pushed DND value awaits its echo, DND events are neither logged nor
				// forwarded.
				if (mAwayListenerWasDNDAtDisable != null)
				{
					HandleQueuedPresenceToBeRestored(dnd);
					return;
				}

				PresenceSyncLog.Instance.FensatixDndReceived(dnd);

				if (!mFensatix.DoNotDisturbSyncEnabled)
				{
					PresenceSyncLog.Instance.DndSyncDisabled();
					return;
				}


				// While locked, DND is forwarded only if the facade allows modifying DND when
				// locked.
				if (LockHandler.PcIsLocked)
				{
					if (!mFensatix.ModifyDndWhenLocked)
						return;
				}


				RaisePresenceInfoChanged(new PresenceDNDPair(dnd));
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(mLock);
			}
		}


		public void RaisePresenceInfoChanged(PresenceDNDPair pair)
		{
			// Copying the delegate keeps a concurrent unsubscribe from nulling it between the
			// check and the call.
			var infoChanged = PresenceInfoChanged;
			if (infoChanged == null)
				return;

			infoChanged(this, new PresenceInfoChangedEventArgs(pair));
		}


		public void RaisePresenceChanged(Presence presence)
		{
			var channged = PresenceChanged;
			if (channged == null)
				return;

			channged(this, new PresenceChangedEventArgs(presence));
		}


        private void HandleQueuedPresenceToBeRestored(bool dnd)
        {
            // A non-matching DND event leaves the marker set, so it is swallowed too.
            if (mAwayListenerWasDNDAtDisable == dnd)
                mAwayListenerWasDNDAtDisable = null;
        }


		public bool UpdateFensatixSystemWithPresenceInfo(PresenceDNDPair pair, string reason)
		{
			var lockTaken = false;

			try
			{
				Monitor.Enter(mLock, ref lockTaken);
				// Presence is evaluated into a local first so the DND setter is not
				// short-circuited by ||; the result is true if either was pushed.
				var result = SetAndCheckFensatixPresence(pair, reason);

				return SetAndCheckFensatixDnd(pair, reason) || result;
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(mLock);
			}
		}


		public bool UpdateFensatixSystemWithPresence(Presence? presence, string reason)
		{
			var lockTaken = false;

			try
			{
				Monitor.Enter(mLock, ref lockTaken);
				// Unlike the pair overload, this path does not check whether presence sync is
				// enabled.
				var keepIt = SetAndCheckFensatixPresence(presence, reason, checkForLocked: true);


				return keepIt;
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(mLock);
			}
		}


		private bool SetAndCheckFensatixPresence(PresenceDNDPair pair, string reason)
		{
			if (!mFensatix.PresenceSyncEnabled)
			{
				if (pair.Presence.HasValue)
				{
					// Logs the disabled-sync message only when the requested presence differs from
					// the facade's current one.
					if (mFensatix.Presence != pair.Presence.Value)
						PresenceSyncLog.Instance.PresenceSyncDisabled();
				}
				return false;
			}

			return SetAndCheckFensatixPresence(pair.Presence, reason, true);
		}


		private bool SetAndCheckFensatixPresence(Presence? presence, string reason, bool checkForLocked = false)
		{
			var lockTaken = false;

			try
			{
				// Re-entering mLock from a caller that already holds it works because Monitor
				// locks are reentrant.
				Monitor.Enter(mLock, ref lockTaken);

				var returnValue = false;

				// Checks run in order: no value, user override active, PC locked (only when
				// checkForLocked), otherwise set. True is returned only for the last branch, even
				// when the facade already had the value or refused it.
				if (!presence.HasValue)
					PresenceSyncLog.Instance.NoPresenceToSet();

				else if (IsOutlookExportedPresenceChanged())
				{
					PresenceSyncLog.Instance.UserOverrideActive(mFensatix.Presence);
				}
				else if (checkForLocked && LockHandler.PcIsLocked)
				{
					if (mFensatix.IsConnected)
					{
						if (presence.Value != mFensatix.LockedPresence)
							PresenceSyncLog.Instance.PresenceNotSetWhilePcLocked();
					}
				}
				else
				{
					SetFensatixPresence(presence, reason);
					returnValue = true;
				}

				return returnValue;
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(mLock);
			}
		}


		private bool SetAndCheckFensatixDnd(PresenceDNDPair pair, string reason)
		{
			if (!pair.DoNotDisturb.HasValue)
				return false;
			// With DND sync enabled and the PC locked the request is held back; the skip is logged
			// only when the facade's DND already equals the requested value.
			if (ShouldHoldDndWhileLocked())
			{
				if (DndMatches(pair))
					ReportSkippedDndChange();

				return false;
			}

			return SetAndCheckFensatixDnd(pair.DoNotDisturb, reason);
		}


		private bool ShouldHoldDndWhileLocked()
		{
			if (mFensatix.DoNotDisturbSyncEnabled)
				return LockHandler.PcIsLocked;

			return false;
		}


		private bool DndMatches(PresenceDNDPair pair)
		{
			return mFensatix.DoNotDisturbEnabled == pair.IsDoNotDisturb;
		}


		private void ReportSkippedDndChange()
		{
			// On the hold path DND sync is enabled, so from there only the locked message can be
			// written.
			if (!mFensatix.DoNotDisturbSyncEnabled)
				PresenceSyncLog.Instance.DndSyncDisabledForAppointment();

			if (LockHandler.PcIsLocked)
				PresenceSyncLog.Instance.DndNotSetWhilePcLocked();
		}


		public PresenceDNDPair GetPresenceInfo()
		{
			var lockTaken = false;

			try
			{
				Monitor.Enter(mLock, ref lockTaken);
				// DND is always read from the facade, never cached.
				var presence = UpcomingFensatixPresence != Presence.Unknown
				               	? UpcomingFensatixPresence
				               	: mFensatix.Presence;

				return new PresenceDNDPair(presence, mFensatix.DoNotDisturbEnabled);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(mLock);
			}
		}


		public void GoInactiveAway(Presence presence)
		{
			var lockTaken = false;

			try
			{
				Monitor.Enter(mLock, ref lockTaken);

				// Stored before the settings check, so GoActive restores it even when locked
				// syncing is disabled.
				mUpcomingOutlookPresenceToRestore = presence;

				if (mFensatix.ModifyPresenceWhenLocked)
				{
					if (mFensatix.DoNotDisturbSyncEnabled && mFensatix.DoNotDisturbEnabled)
						PresenceSyncLog.Instance.AwayWhileInDnd();

					mSkipRefreshOnPcUnLock = true;
					UpdateFensatixSystemWithPresenceInfo(new PresenceDNDPair(mFensatix.LockedPresence, null), "PC was locked");
					mSkipRefreshOnPcUnLock = false;
					return;
				}

				PresenceSyncLog.Instance.PcLockSyncDisabled();
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(mLock);
			}
		}


		public void GoActive(bool force)
		{
			var lockTaken = false;

			try
			{
				Monitor.Enter(mLock, ref lockTaken);
				// force bypasses the ModifyPresenceWhenLocked setting.
				if (force || mFensatix.ModifyPresenceWhenLocked)
				{
					UpdateFensatixSystemWithPresenceInfo(new PresenceDNDPair(mUpcomingOutlookPresenceToRestore, null), "PC was unlocked");
					return;
				}

				PresenceSyncLog.Instance.PcLockSyncDisabled();
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(mLock);
			}
		}


		public void GoInACallInLync()
		{
			var lockTaken = false;

			try
			{
				Monitor.Enter(mLock, ref lockTaken);
				if (mFensatix.ModifyPresenceWhenLyncIsInACall)
				{
					if (mFensatix.DoNotDisturbSyncEnabled && mFensatix.DoNotDisturbEnabled)
						PresenceSyncLog.Instance.InACallWhileInDnd();

					UpdateFensatixSystemWithPresenceInfo(new PresenceDNDPair(mFensatix.InACallPresence, null), "Call was placed in LYNC");
					return;
				}

				PresenceSyncLog.Instance.LyncCallSyncDisabled();
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(mLock);
			}
		}

		#endregion

		#region Internal Copy ClassName

		private bool SetAndCheckFensatixDnd(bool? dnd, string reason)
		{
			// Callers pass a value that has already been checked with HasValue.
			if (mFensatix.DoNotDisturbEnabled == dnd.Value)
			{
				PresenceSyncLog.Instance.DndAlreadySet(dnd.Value);
				return false;
			}

			// Marked before calling the facade so the echo is swallowed by OnDndChanged.
			mAwayListenerWasDNDAtDisable = dnd;
			PresenceSyncLog.Instance.SettingDnd(dnd.Value);
			mFensatix.SetDoNotDisturbTo(dnd.Value, reason);

			return true;
		}


		private void SetFensatixPresence(Presence? presence, string reason)
		{
			// Cancels any pending retry before a new attempt.
			StopTimerAndClearVariables();
			if (mFensatix.Presence == presence.Value)
			{
				PresenceSyncLog.Instance.PresenceAlreadySet(presence.Value);
				return;
			}

			PresenceSyncLog.Instance.SettingPresence(presence.Value);

			mUpcomingOutlookPresence = presence.Value;
			mSetPresenceRecordReason = reason;

			// On success the value is cached, recorded as skippable so its echo is ignored, and
			// raised to subscribers as if the facade had reported it; on refusal the retry timer
			// starts.
			if (mFensatix.SetPresenceTo(presence.Value, reason))
			{
				UpcomingFensatixPresence = presence.Value;
				mSkippableChangeSettings.Add(Tuple.Create(presence.Value, DateTime.UtcNow));
				CheckSetFensatixPresenceIfNotInitializing(presence.Value, rememberPresence: true);
				return;
			}

			StartTimerIfItMakesSense();
		}


		private void StopTimerAndClearVariables()
		{
			mUpcomingOutlookPresence = Presence.Unknown;
			mSetPresenceRecordReason = null;
			mSetTimer.Change(Timeout.Infinite, Timeout.Infinite);
		}


		private void StartTimerIfItMakesSense()
		{
			// Guard for the pending presence set just before; Unknown means nothing is left to
			// retry.
			if (mUpcomingOutlookPresence == Presence.Unknown)
				return;

			Fensatix.Utility.Trace.Instance.Info(string.Format("Waiting {0} before checking lock again.",
			                                    MAX_EXPIRATION_SECONDS));
			mSetTimer.Change(MAX_EXPIRATION_SECONDS, Timeout.Infinite);
		}


		private void TimerCallBack(object state)
		{
			var lockTaken = false;

			try
			{
				// Runs on the timer's thread. Each failed retry restarts the timer, so retries go
				// on until the facade accepts, a facade change clears the pending value, or the
				// value already matches.
				Monitor.Enter(mLock, ref lockTaken);

				if (mUpcomingOutlookPresence == Presence.Unknown)
					return;

				SetFensatixPresence(mUpcomingOutlookPresence, mSetPresenceRecordReason);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(mLock);
			}
		}

		#endregion

		#region Lock Events

		private void LockHandlerOnPcLocked(object sender, EventArgs eventArgs)
		{
			// Re-raises the lock handler's event with this instance as sender.
			var pcLocked = PcLocked;
			if (pcLocked == null)
				return;

			pcLocked(this, eventArgs);
		}


		private void LockHandlerOnPcUnlocked(object sender, EventArgs eventArgs)
		{
			var pcUnLocked = PcUnlocked;
			if (pcUnLocked == null)
				return;

			pcUnLocked(this, eventArgs);
		}
		#endregion
	}
}
