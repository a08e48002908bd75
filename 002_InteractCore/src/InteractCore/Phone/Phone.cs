/*
 * Turns user actions such as ACD and queue login, busy reasons, mute, do-not-disturb, presence and
 * dialing into PCP commands, and routes incoming PCP events to handlers. Every command goes
 * through processCommand, which checks isCommandAllowed and records commands that expect follow-up
 * events in pendingCmds. Dialing runs DialWithLiteralRestore, then DialNumber, then DialSegment,
 * then SendDialCommand and BuildDialCommand. Along the way ResolveAppearance picks an appearance
 * from AppearanceToUse, UseIntercom and DefaultAppearance, and the external-prefix helpers rewrite
 * the number. Incoming events reach their handlers through DispatchEvent, which looks each one up
 * in the table built by initializeEventActionTable.
 */
namespace Fensatix.Interact.Phone
{
    using Fensatix.Interact.Data;
    using Fensatix.Interact.Server;
    using Fensatix.Interact.Utility;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Fensatix.Analytics;
    using App;
    using Trace = Fensatix.Utility.Trace;

    public partial class Phone
    {
        #region Methods

        /// <summary>
        /// A null mask sends a fresh default ACDLoginCommand. Otherwise the extension, pin and mask
        /// are stored in phoneState first, and the connection's shared ACDLoginCmd is loaded with
        /// the same values and sent.
        /// </summary>
        public void ACDLogin(uint? mask = null, string ext = null, string pin = null)
        {
            Trace.Instance.TraceVerbose($"ACDLogin( {mask}, {ext} )");
            ACDLoginCommand command = null;
            if (mask == null)
            {
                Trace.Instance.TraceVerbose("DefaultLogin()");
                command = new ACDLoginCommand();
            }
            else
            {
                Trace.Instance.TraceVerbose($"SpecialLogin( {mask}, {ext} )");
                // The cast cannot fail here, because this branch runs only when mask has a value.
                phoneState.SetIdentity(ext, pin, (uint)mask);
                command = Connection.ACDLoginCmd;
                command.SetLoginMask(ext, pin, (uint)mask);
            }
            processCommand(command);
        }

        /// <summary>
        /// Only stores the mask in phoneState.CallId; nothing is sent. The trace prints the mask in
        /// hex, padded to at least two digits.
        /// </summary>
        public void SetAcdMask(uint mask)
        {
            Trace.Instance.TraceVerbose($"SetAcdMask( {mask:X2} )");
            phoneState.CallId = mask;
        }

        /// <summary>
        /// The reason is recorded locally before the command is sent, so HandleBusyReasonUpdate can
        /// later compare against and resend it.
        /// </summary>
        public void SetBusyReason(int reason)
        {
            Trace.Instance.TraceVerbose($"SetBusyReason( {reason} )");
            phoneState.SetPriority(reason);
            processCommand(new BusyReasonCommand(reason));
        }

        /// <summary>
        /// When IsSelected is false, the incoming reason just becomes the stored priority. When it
        /// is true, IsSelected is recomputed from the BUSY_ACD_LOGOUT bit of the reason; a reason
        /// without that bit clears it. Then, if the stored priority is at or above BusyReasonIndex,
        /// that priority is sent again.
        /// </summary>
        public void HandleBusyReasonUpdate(int reason)
        {
            Trace.Instance.TraceVerbose($"HandleBusyReasonUpdate( {reason}, {phoneState.IsSelected} )");
            if (phoneState.IsSelected == false)
            {
                phoneState.SetPriority(reason);
            }
            else
            {
                phoneState.IsSelected = ((reason & (int)ACDBusyReasons.BUSY_ACD_LOGOUT) != 0);
                Trace.Instance.TraceVerbose($"HandleBusyReasonUpdate: userLoggedOutOfQueue is now {phoneState.IsSelected}");
                // Resending goes through SetBusyReason, which stores the same priority again and
                // issues a new BusyReasonCommand.
                if (phoneState.Priority >= ACDBusyReasons.BusyReasonIndex)
                {
                    SetBusyReason(phoneState.Priority);
                }
            }
        }

        private void SetPortFlag(string callId, bool isBeingStepped)
        {
            Trace.Instance.TraceVerbose($"SetCallStepping( {callId}, {isBeingStepped} )");
            phoneState.Flags[callId] = isBeingStepped;
        }

        /// <summary>
        /// Both commands carry the same port: login sends a SaidCommand and logout sends a
        /// SaidTextCommand.
        /// </summary>
        public void QueueLogin(string port, bool login)
        {
            Trace.Instance.TraceVerbose($"QueueLogin( {port}, {login} )");

            PCPCommand command = null;

            if (login)
            {
                command = new SaidCommand(port);
            }
            else
            {
                command = new SaidTextCommand(port);
            }

            processCommand(command);
        }

        /// <summary>
        /// Starts allowForLocal at true and throws away the flag's final value, so callers get only
        /// the appearance.
        /// </summary>
        protected Appearance getAppearance()
        {
            bool allowForLocal = true;
            return ResolveAppearance(ref allowForLocal);
        }

        /// <summary>
        /// There are three cases. A pending intercom request is used up whether or not it succeeds,
        /// and yields the intercom appearance only when one exists and is idle. A known
        /// AppearanceToUse yields that appearance when it can be used, or yields the default
        /// appearance while the intercom exists and is idle. An unknown key falls back to
        /// DefaultAppearance, which may be null. Wherever allowForLocal is not assigned, it keeps
        /// the caller's starting value.
        /// </summary>
        private Appearance ResolveAppearance(ref bool allowForLocal)
        {
            Appearance appearance = null;

            if (UseIntercom)
            {
                if (HasIntercom)
                {
                    if (!IntercomInUse)
                    {
                        appearance = Appearances[DialingInterface.INTERCOM_APPEARANCE_ID];
                        allowForLocal = true;
                    }
                }

                UseIntercom = false;
            }
            else if (Appearances.ContainsKey(AppearanceToUse))
            {
                if (Appearances[AppearanceToUse].CanUse)
                {
                    appearance = Appearances[AppearanceToUse];
                    // This is false only when the chosen appearance is the intercom and the
                    // intercom is idle.
                    allowForLocal =
                        AppearanceToUse != DialingInterface.INTERCOM_APPEARANCE_ID || IntercomInUse == true;
                }
                else if (HasIntercom)
                {
                    if (!IntercomInUse)
                    {
                        if (Appearances[AppearanceToUse].Equals(DefaultAppearance))
                        {
                            appearance = Appearances[AppearanceToUse];
                            allowForLocal = false;
                        }
                    }
                }
            }
            else
                appearance = DefaultAppearance;

            return appearance;
        }

        private void ResetAppearanceToDefault()
        {
            // With no default appearance the selection becomes an empty string. Listeners are
            // notified either way.
            AppearanceToUse = DefaultAppearance == null ? string.Empty : DefaultAppearance.ID;
            RaiseAppearanceUsageChanged(AppearanceToUse);
        }

        public void UseAppearance(object sender, string appearance)
        {
            // Only records the choice; ResolveAppearance reads it on the next dial that has no
            // explicit appearance.
            AppearanceToUse = appearance;
        }

        /// <summary>
        /// DialNumber sets DialLiteral to true as it works. The finally block puts back the
        /// caller's value even when dialing stops early or throws.
        /// </summary>
        private void DialWithLiteralRestore(string number, bool isRedialable, Appearance appearance = null)
        {
            var dialLiteral = this.DialLiteral;
            try
            {
                this.DialNumber(number, isRedialable, appearance);
            }
            finally
            {
                this.DialLiteral = dialLiteral;
            }
        }


        /// <summary>
        /// Example: "[5551234,99\r123]" becomes "5551234,99\r123" after trimming, which splits into
        /// the sequences "5551234,99" and "123". "5551234" is dialed as the first part. After a
        /// 8000 ms pause, "99" is sent. Before "123" the user is asked whether to continue.
        /// Declining returns at once, which also skips the supervise-appearance reset at the end.
        /// </summary>
        private void DialNumber(string originalNumber, bool isUserDefined, Appearance appearance)
        {
            Appearance appearance2 = appearance;
            string strippedNumber = PhoneNumberUtils.PossiblyRemoveInternationalPrefix(originalNumber);
            string numberToDial = strippedNumber.Trim('[', ']');
            string[] numberSegments = numberToDial.Split('\r');

            bool isFirstSegment = true;

            foreach (string originalNumberSegment in numberSegments)
            {
                if (!isFirstSegment)
                {
                    if (!this.ShouldContinueDialing(originalNumberSegment))
                    {
                        return;
                    }
                }

                string[] segmentParts = originalNumberSegment.Split(',');
                bool isFirstPart = true;

                string previousPart = string.Empty;

                foreach (string segmentPart in segmentParts)
                {
                    if (!isFirstPart)
                    {
                        this.PauseForDigits(previousPart);
                    }

                    // The appearance is passed by ref so that one resolved while sending the first
                    // part is reused by every later part.
                    this.DialSegment(isFirstSegment, segmentPart, isUserDefined, ref appearance2);
                    
                    previousPart = segmentPart;
                    // This is cleared after the very first part, so only that part can go through
                    // SendDialCommand; every later part of every sequence is sent by SpeedDial.
                    isFirstSegment = false;
                    isFirstPart = false;
                }

                // After each sequence, AddExternalPrefix leaves numbers unchanged for the rest of
                // this dial.
                this.DialLiteral = true;
            }

            // The check uses the appearance actually used, including one filled in by
            // SendDialCommand, so dialing on a SuperviseAppearance reverts the selection to the
            // default.
            if (appearance2 is SuperviseAppearance)
            {
                this.ResetAppearanceToDefault();
            }
        }

        /// <summary>
        /// The first part starts a new dial command only while CurrentCallStateMatches is false; in
        /// that case the appearance may be filled in through ref. In every other case the part goes
        /// to SpeedDial with the appearance ID, or an empty ID when there is none.
        /// </summary>
        private void DialSegment(bool isFirstSegment, string segment, bool isUserDefined, ref Appearance appearance)
        {
            if (isFirstSegment)
            {
                if (!CurrentCallStateMatches)
                {
                    appearance = this.SendDialCommand(segment, isUserDefined, appearance);
                    return;
                }
            }
           SpeedDial(segment, appearance?.ID ?? string.Empty);
        }

        /// <summary>
        /// When the caller gave no appearance, it is looked up by the command's SAID so later parts
        /// dial on the same line. A null command only logs a warning and returns the appearance
        /// unchanged.
        /// </summary>
        private Appearance SendDialCommand(string segment, bool isUserDefined, Appearance appearance)
        {
            Appearance returnValue = appearance;

            PCPCommand command = this.BuildDialCommand(segment, isUserDefined, returnValue);
            if (command != null)
            {
                if (returnValue == null)
                {
                    if (Appearances.ContainsKey(command.SAID))
                    {
                        returnValue = Appearances[command.SAID];
                    }
                }
                processCommand(command);
            }
            else
            {
                Trace.Instance.TraceWarning(DebugStrings.NullDialingNumber);
            }

            return returnValue;
        }

        /// <summary>
        /// Any answer other than YES stops the remaining sequences.
        /// </summary>
        private bool ShouldContinueDialing(string segment)
        {
            return DialingInterface.PromptForDialNextNumberSequence(segment) == DialNext.YES;
        }

        /// <summary>
        /// Blocks the calling thread for one second per character of the previous part plus one
        /// second; for example, "99" waits 3000 ms.
        /// </summary>
        private void PauseForDigits(string previousDigits)
        {
            System.Threading.Thread.Sleep(1000 * previousDigits.Length + 1000);
        }

        /// <summary>
        /// Returns null when no appearance is found, or when the number is empty and the appearance
        /// needs no seize. An empty number on a seize appearance returns a bare
        /// PfkAppearanceCommand2. allowForLocal starts false here, so the default-appearance
        /// fallback leaves intercom off.
        /// </summary>
        private PCPNestedCommand BuildDialCommand(string number, bool isRedialable, Appearance appearance = null)
        {
            PCPNestedCommand nc = null;

            bool allowForLocal = false;
            if (appearance == null)
            {
                appearance = this.ResolveAppearance(ref allowForLocal);
            }

            if (appearance != null)
            {
                if (!string.IsNullOrEmpty(number))
                {
                    if (appearance.RequiresSeize == true)
                    {
                        nc = new PfkAppearanceCommand2(appearance);
                    }
                    else
                    {
                        // A server dial plan gets the raw number. A speed-dial appearance gets an
                        // empty number, because the number travels in the chained DialCommand2
                        // instead. Anything else gets the number after the external-prefix rules.
                        DialCommand sdc = new DialCommand(
                            appearance.UseServerDialPlan ? number : appearance.RequiresSpeedDial
                                ? string.Empty
                                : this.AddExternalPrefix(number), null)
                        {
                            Intercom = allowForLocal,
                            UseServerDialPlan = appearance.UseServerDialPlan
                        };

                        if (appearance.RequiresPfkIndex)
                        {
                            sdc.PfkIndex = appearance.PfkIndex;
                        }

                        sdc.IsRedialable = isRedialable;
                        sdc.ContactUid = this.ContactDialUid;
                        nc = sdc;
                    }

                    // The chained command gets the prefix-stripped number. This also applies when
                    // the outer command is a PfkAppearanceCommand2 for a seize appearance.
                    if (appearance.RequiresSpeedDial == true)
                    {
                        nc.NextCommand = new DialCommand2()
                        {
                            Number = this.StripExternalPrefix(number),
                            SAID = appearance.ID
                        };
                    }
                    // SendDialCommand reads this SAID to map the command back to its appearance.
                    nc.SAID = appearance.ID;

                    Trace.Instance.TraceVerbose(string.Format(DebugStrings.DialingNumber, allowForLocal, number));
                }
                else if (appearance.RequiresSeize == true)
                {
                    nc = new PfkAppearanceCommand2(appearance);
                }
            }

            return nc;
        }

        /// <summary>
        /// The prefix is removed only when the number is at least two characters longer than it.
        /// With a prefix of "9", "95551234" becomes "5551234", while "95" stays as it is. The
        /// length-11 check uses the original number: "95551234567" becomes "5551234567" and then
        /// "15551234567".
        /// </summary>
        private string StripExternalPrefix(string number)
        {
            string result = number;
            
            if (number.StartsWith(this.ExternalPrefix) && number.Length != this.ExternalPrefix.Length)
            {
                if (number.Length != this.ExternalPrefix.Length + 1)
                {
                    result = number.Substring(this.ExternalPrefix.Length);
                }
            }
            
            if (number.Length == 11)
            {
                result = '1' + result;
            }

            return result;
        }

        /// <summary>
        /// Leaves the number unchanged when DialLiteral is set. Numbers of 7 or 11 characters are
        /// prefixed. Other lengths are prefixed only when longer than 10 characters and not already
        /// starting with the prefix plus '1' or the prefix plus the international prefix. A number
        /// that starts with the international prefix is never prefixed. With a prefix of "9",
        /// "5551234" becomes "95551234", while "12345" is left alone.
        /// </summary>
        private string AddExternalPrefix(string number)
        {
            if (this.DialLiteral)
            {
                return number;
            }
            
            string result = number;
            int length = number.Length;
            bool addPrefix;

            if (length == 11)
            {
                addPrefix = true;
            }
            else if (length == 7)
            {
                addPrefix = true;
            }
            else
            {
                addPrefix = false;

                if (!number.StartsWith(DebugStrings.InternationalPrefix))
                {
                    string longDistancePrefix = this.ExternalPrefix + '1';
                    string internationalPrefix = this.ExternalPrefix + DebugStrings.InternationalPrefix;

                    addPrefix = !number.StartsWith(longDistancePrefix) && !number.StartsWith(internationalPrefix) && length > 10;
                }
            }

            if (addPrefix && !number.StartsWith(DebugStrings.InternationalPrefix))
            {
                result = this.ExternalPrefix + number;
            }

            return result;
        }

        public void setMute(bool muted)
        {
            MuteCommand cmd = new MuteCommand(muted);
            processCommand(cmd);
        }

        public void setDND(bool dnd)
        {
            SetStationCmd cmd = new SetStationCmd(dnd);
            processCommand(cmd);
        }

        /// <summary>
        /// The result starts as a connection failure, so if the request callback never runs, false
        /// is returned. Only INVOKE_SUCCEEDED yields true, and a response counts as successful only
        /// when HasError is false.
        /// </summary>
        public bool SetPresence(int presenceIndex)
        {
            var apiParameter = new AMDSSetUserPresence()
            {
                UserName = this.User.Name.Uid,
                Presence = presenceIndex
            };

            var result = InvokeResult.SERVER_CONNECTION_FAIL;

            this.fensatixServer.DoRequestWithErrorHandling(
                eh => result = apiParameter.SendWithErrorHandling(tm => tm.HasError == false, eh));

            return result == InvokeResult.INVOKE_SUCCEEDED;
        }

        public virtual void RequestState()
        {
            BasicCommand cmd = new BasicCommand();
            processCommand(cmd);
        }

        public virtual void requestCallHistory()
        {
            Trace.Instance.TraceVerbose("requestCallHistory()");
            CallHistoryCommand cmd = new CallHistoryCommand();
            processCommand(cmd);
        }

        /// <summary>
        /// Commands rejected by isCommandAllowed are dropped without any trace. Commands that
        /// expect follow-up events are registered under their UniqueID before being sent.
        /// </summary>
        protected void processCommand(PCPCommand command)
        {
            if (this.isCommandAllowed(command))
            {
                if (command.EventProcessingRequired)
                {
                    pendingCmds[command.UniqueID] = command;
                }
                SendPcpCommand(command);
            }
        }

        /// <summary>
        /// Keys are exact runtime types, and four conference event types share a single handler.
        /// Overrides replace the whole table.
        /// </summary>
        protected virtual void initializeEventActionTable()
        {
            eventActions = new Dictionary<Type, Func<PCPEvent, bool>>()
            {
                { typeof(NewInCallEvent), this.HandleNewInCall },
                { typeof(NewOutCallEvent), this.newOutboundCall },
                { typeof(CallEndedEvent), this.callEnded },
                { typeof(CallErrorEvent), this.HandleCallError },
                { typeof(CallerIDEvent), this.HandleCallerId },
                { typeof(CallStatusEvent), this.stateUpdate },
                { typeof(CallHistoryEvent), this.HandleCallHistoryClear },
                { typeof(NewInCallEvent2), this.HandleCallEvent },
                { typeof(MessageUpdateEvent), this.HandleMessageUpdate },
                { typeof(TimeSyncEvent), this.HandleTimeUpdate },
                { typeof(PhoneStateEvent), this.HandlePhoneState },
                { typeof(WelcomeEvent), this.HandlePhoneConfiguration },
                { typeof(ConferenceUpdateEvent), this.conferenceHandler },
                { typeof(ConferenceCreatedEvent), this.conferenceHandler },
                { typeof(App.ConferenceEvent), this.conferenceHandler },
                { typeof(ConferenceSetupEvent), this.conferenceHandler },
                { typeof(QueueAgentLoginChangedEvent), this.OnQueueAgentLoginChangedEventReceived },
                { typeof(BlfPfUpdate), this.OnBlfPfUpdateEvent },
                { typeof(QueueAlarmUpdate ), this.OnQueueAlarmUpdateEvent},
                { typeof(EmergencyAlertEvent), this.HandleEmergencyAlert },
                { typeof(ReminderEvent), this.HandleReminder }
            };
        }

        /// <summary>
        /// The cast holds because DispatchEvent calls this only for the EmergencyAlertEvent key.
        /// </summary>
        private bool HandleEmergencyAlert(PCPEvent pcpEvent)
        {
            AlertControl.SetAlertInfo(((EmergencyAlertEvent)pcpEvent).AlertInfo);
            return true;
        }

        private bool HandleReminder(PCPEvent pcpEvent)
        {
            OnReminderEventReceived((ReminderEvent)pcpEvent);
            return true;
        }
        /// <summary>
        /// Lookup uses the exact runtime type, so a subclass of a mapped event is not matched.
        /// Handlers run one at a time under eventLock2, and the handler's return value is passed
        /// back. An unmapped type is logged and then raises ArgumentException.
        /// </summary>
        private bool DispatchEvent(object sender, PCPEvent pcpEvent)
        {
            bool returnValue = false;
            Type eventType = pcpEvent.GetType();
            if (eventActions.ContainsKey(eventType))
            {
                lock (this.eventLock2)
                {
                    returnValue = eventActions[eventType](pcpEvent);
                }
            }
            else
            {
                Trace.Instance.TraceError(string.Format(DebugStrings.UnknownEventReceived, eventType));
                throw new ArgumentException(DebugStrings.UnknownEvent);
            }

            return returnValue;
        }

        /// <summary>
        /// A non-welcome event returns true and does nothing. The first welcome builds
        /// Configuration, and later ones update it. An invalid configuration sets
        /// WelcomeFailureCode and returns false. A valid configuration with a disallowed user
        /// notifies USER_NOT_AUTHORIZED but still returns true. An allowed user gets parameters
        /// created or updated, and the result comes from configureAppearances.
        /// </summary>
        private bool HandlePhoneConfiguration(PCPEvent pcpEvent)
        {
            bool returnValue = true;

            WelcomeEvent welcomeEvent = pcpEvent as WelcomeEvent;

            if (welcomeEvent != null)
            {
                if (!String.IsNullOrEmpty(welcomeEvent.LegacyAppearanceConfiguration))
                {
                    if (Configuration == null)
                    {
                        Configuration = new LegacyStationAppearanceConfiguration(
                            welcomeEvent.LegacyAppearanceConfiguration,
                            Parameters?.UseServerDialPlan ?? new PhoneParameters(welcomeEvent.Parameters).UseServerDialPlan);
                    }
                    else
                    {
                        Configuration.Update(welcomeEvent.LegacyAppearanceConfiguration, welcomeEvent.PfkConfiguration);
                    }

                    returnValue = Configuration.Valid;

                    if (returnValue)
                    {
                        // With no user, the empty extension is what gets checked.
                        if (Configuration.IsUserAllowed(User != null ? User.Extension : string.Empty))
                        {
                            if (Parameters == null)
                            {
                                Parameters = new PhoneParameters(welcomeEvent.Parameters);
                            }
                            else
                            {
                                try
                                {
                                    Parameters.Update(welcomeEvent.Parameters);
                                }
                                catch (Exception ex)
                                {
                                    Trace.Instance.TraceError(ex);
                                    PhoneShutdownEventArgs eventArgs = new PhoneShutdownEventArgs(new PhoneErrorCode(ShutdownReason.Shutdown_Reason_Unexpected));
                                    // After the shutdown request, execution still goes on to
                                    // configureAppearances.
                                    this.Shutdown(eventArgs);
                                }
                            }

                            returnValue = this.configureAppearances();
                        }
                        else if (this.connectionHandler != null)
                        {
                            this.connectionHandler(this, new ConnectEventArgs(NotifyLevel.USER_NOT_AUTHORIZED));
                        }
                    }
                    else
                    {
                        Connection.WelcomeFailureCode = AuthReason.AuthFailed_Other;
                    }
                }

                // Even when the event has no legacy configuration, this blocks the dispatching
                // thread until WaitingForEventHandlers is signaled, and only then raises the
                // contact-info change.
                WaitingForEventHandlers.WaitOne();
                this.RaiseContactInfoChanged();
            }

            return returnValue;
        }

        /// <summary>
        /// Both Configuration and Parameters are dereferenced, so they must be set before this is
        /// called.
        /// </summary>
        private void LogPhoneAnalytics()
        {
            var log = AnalyticsFactory.CreatePhoneSystemAnalytics();
            log.LogServerVersion(this.Configuration.SoftwareVersion.ToString());
            log.LogPhoneModel(this.Parameters.ProductDescription);
            LogBluetoothAnalytics();
        }

        private void LogBluetoothAnalytics()
        {
            // The Bluetooth connection is logged only when that appearance exists and is both
            // visible and enabled.
            if (this.BluetoothAppearance != null && this.BluetoothAppearance.Visible &&
                this.BluetoothAppearance.Enabled)
            {
                AnalyticsFactory.CreatePhoneSystemAnalytics().LogBluetoothConnected(this.BluetoothAppearance.DisplayName);
            }
        }
        #endregion //Methods
    }
}
