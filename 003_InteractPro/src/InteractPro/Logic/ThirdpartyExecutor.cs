/*
 * Runs configured external commands in response to phone calls, filling call and contact details
 * into each command's text. ThirdpartyExecutor keeps the current command configuration and picks
 * the commands that apply to a new inbound or outbound call. It hands each one to its own
 * CommandExecutionContext, built through the nested Builder. A context either runs at once or
 * subscribes to the call's updates and waits until the call meets the command's conditions; it
 * then resolves macros, splits the text into application and arguments, and executes it. Each
 * context records what it ran, or the error, in its own command history, and failures are raised
 * through ExecutionFailed.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.IO;
using Fensatix.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Logic
{
    public class ThirdpartyExecutor
    {
        /// <summary>
        /// FormatNumber strips this after the external prefix and re-adds it only when the
        /// command's StripUsCountryCode setting is off.
        /// </summary>
        private const string UsCountryCode = "1";

        /// <summary>
        /// The live configuration read by every command selection; GetThirdpartyElement replaces it
        /// whenever the configuration-changed notification fires.
        /// </summary>
        private ThirdpartyConfigurationElement _thirdpartyConfigurationElement;

        private readonly PersonalContactIndex _personalContactIndex;
        private readonly SysUserContactIndex _sysUserContactIndex;
        /// <summary>
        /// The element given to the constructor; it never changes and is passed to
        /// InteractConnection to fetch the live configuration.
        /// </summary>
        private readonly ThirdpartyConfigurationElement _thirdpartyElement;

        public ThirdpartyExecutor(ThirdpartyConfigurationElement configElement, PersonalContactIndex personalContactIndex, SysUserContactIndex sysUserContactIndex)
        {
            // Must be set before GetThirdpartyElement runs, because that method reads it to load
            // _thirdpartyConfigurationElement; no command can be selected until that load has
            // happened.
            _thirdpartyElement = configElement;
            GetThirdpartyElement(this, EventArgs.Empty);
            _personalContactIndex = personalContactIndex;
            _sysUserContactIndex = sysUserContactIndex;

            // Subscribes the reload to ThirdpartyConfigurationChanged, so later configuration
            // edits reach the next call without building a new executor.
            InteractData.ThirdpartyConfigurationChanged.AddEventHandler(_thirdpartyElement, GetThirdpartyElement);
        }

        /// <summary>
        /// Static, so one value is shared by every executor and context. The getter is private, so
        /// only this class and its nested contexts read it. It is used both to detect external
        /// numbers and to strip or keep the prefix in FormatNumber.
        /// </summary>
        public static string ExternalPrefix { private get; set; }

        /// <summary>
        /// Each context forwards to this at creation time; see CreateExecutionContext.
        /// </summary>
        public event EventHandler ExecutionFailed;

        /// <summary>
        /// Raised when the commands run by <see cref="SetCall"/> are done.
        /// </summary>
        public event EventHandler CommandResultsAvailable;

        /// <summary>
        /// Runs every configured command for the call at once, whatever its conditions (to try the commands).
        /// </summary>
        public void SetCall(Call call)
        {
            // Selects commands only by non-blank text, ignoring the inbound and outbound flags and
            // every run condition.
            foreach (ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand commandConfig in _thirdpartyConfigurationElement.Commands.Where(HasCommandToExecute))
            {
                // RunNow skips the Run history record that the conditional paths add; Execute
                // still records success or the error.
                CreateExecutionContext(call, commandConfig).RunNow();
            }
            // Raised once after the loop returns, even when no command was selected.
            CommandResultsAvailable?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets the macro list.
        /// </summary>
        /// <value>
        /// The macro list.
        /// </value>
        public static IEnumerable<string> MacroList => new List<string>(CommandExecutionContext.MacroResolvers.Keys);

        private void GetThirdpartyElement(object sender, EventArgs e)
        {
            // Replaces the whole configuration, so commands selected afterwards use the new
            // settings, while contexts already waiting on a call keep their own command object.
            _thirdpartyConfigurationElement = InteractConnection.GetThirdpartyConfigElement(_thirdpartyElement);
        }

        /// <summary>
        /// Run all configured commands in the event of a new call.
        /// </summary>
        public void NewCall(Call call)
        {
            // The direction picks both the command set (ExecuteOnInbound or ExecuteOnOutbound) and
            // how each context starts.
            if (!CallUtility.IsOutgoing(call))
            {
                RunInboundCommands(call);
            }
            else
            {
                RunOutboundCommands(call);
            }
        }

        private void RunInboundCommands(Call call)
        {
            // Keeps commands with non-blank text and ExecuteOnInbound set; the conditional is
            // equivalent to joining both tests with and.
            IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> commands =
                _thirdpartyConfigurationElement.Commands.Where(
                    command => HasCommandToExecute(command)
                        ? command.ExecuteOnInbound
                        : false);

            foreach (ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand commandConfig in commands)
            {
                // Each command gets its own context, so caching and history are kept per command
                // per call.
                CreateExecutionContext(call, commandConfig).NewInboundCall();
            }
        }

        private static bool HasCommandToExecute(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand command)
        {
            // Blank or whitespace-only commands are never run on any path.
            return !string.IsNullOrWhiteSpace(command.CommandToExecute);
        }

        private void RunOutboundCommands(Call call)
        {
            IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> commands =
                _thirdpartyConfigurationElement.Commands.Where(
                    command => HasCommandToExecute(command)
                        ? command.ExecuteOnOutbound
                        : false);

            foreach (ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand commandConfig in commands)
            {
                // Outbound contexts never run immediately; they wait for call updates in OnUpdate.
                CreateExecutionContext(call, commandConfig).NewOutboundCall();
            }
        }

        protected virtual CommandExecutionContext CreateExecutionContext(Call call, ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand commandConfig)
        {
            // Each setter returns the builder, so the chain ends in Build, which copies all four
            // values into a fresh context.
            CommandExecutionContext context = new CommandExecutionContext.Builder().SetCommandConfig(commandConfig).SetCall(call)
                .SetPersonalContactIndex(_personalContactIndex).SetSystemUserContactIndex(_sysUserContactIndex).Build();
            // Adds the executor's current ExecutionFailed delegate, not the event itself. Handlers
            // subscribed to the executor after this context is created are not called for it, and
            // if none were subscribed this adds nothing.
            context.ExecutionFailed += ExecutionFailed;
            return context;
        }

        /// <summary>
        /// Contains a macro.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns> <see langword="true" /> if the given command contains a macro, otherwise <see langword="false" />. </returns>
        public static bool ContainsMacros(string command)
        {
            // True when any macro key appears as a substring of the command; for example, "notify
            // $CALLID" contains "$CALLID".
            return MacroList.Any(command.Contains);
        }

        public static bool ContainsNoMacros(string command)
        {
            return !ContainsMacros(command);
        }

        /// <summary>
        /// Holds one command for one call. It decides when the command may run, resolves macros
        /// against the call, and caches contact and user lookups so each is fetched at most once.
        /// </summary>
        public class CommandExecutionContext
        {
            /// <summary>
            /// This history belongs to this context only, so records from different commands or
            /// calls are kept apart.
            /// </summary>
            private readonly ThirdpartyCommandHistory _thirdpartyCommandHistory = new ThirdpartyCommandHistory();
            private Call _call;
            private readonly ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand _commandConfig;
            /// <summary>
            /// Cache for GetContactData; _haveGottenContactDatum marks that the lookup ran, so a
            /// null result is also kept and not fetched again.
            /// </summary>
            private PersonalContactData _contactDatum;
            private bool _haveGottenContactDatum;
            /// <summary>
            /// Same caching scheme, for the system user found by GetCachedUser.
            /// </summary>
            private User _cachedUser;
            private bool _gotCachedUser;
            /// <summary>
            /// Set by Builder.Build after construction rather than through the constructor.
            /// </summary>
            private PersonalContactIndex _personalContactIndex;
            private SysUserContactIndex _sysUserContactIndex;

            protected CommandExecutionContext(Call call, ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand commandConfig)
            {
                _call = call;
                _commandConfig = commandConfig;
            }

            /// <summary>
            /// Maps each macro token to the resolver that produces its text; RunMacroReplacement
            /// calls every resolver, and MacroList exposes the keys.
            /// </summary>
            internal static readonly Dictionary<string, MacroResolver>
                MacroResolvers = new Dictionary<string, MacroResolver>
                {
                    {"$EXTDID", GetExtDid},
                    {"$EXT4DID", GetExt4Did},
                    {"$EXTALPHA", GetExtAlpha},
                    {"$CALLID", GetCallId},
                    {"$CONTACTNAME", GetContactName}
                };

            /// <summary>
            /// Takes the context so that static resolvers can read its call, its configuration and
            /// its cached lookups.
            /// </summary>
            internal delegate string MacroResolver(CommandExecutionContext context);

            public event EventHandler ExecutionFailed;

            public void NewInboundCall()
            {
                // Commands that need an answered call, and calls whose ring appearance marks them
                // internal, are deferred to OnUpdate; the return keeps them from also running now.
                if (GetCommandConfig().OnlyIfCallIsAnswered || CallIsInternal(_call))
                {
                    _call.AddEventHandler(OnUpdate);
                    return;
                }
                // Otherwise the decision is made once, from the call as it is now; if it fails,
                // the command is not retried.
                if (ShouldRunCommand())
                {
                    _thirdpartyCommandHistory.AddRecord(CommandStatus.Run, string.Empty);
                    PerformCommand();
                }
            }

            internal void RunNow()
            {
                PerformCommand();
            }

            public void NewOutboundCall()
            {
                // Outbound calls always wait for an update, since OnUpdate is where the dialed
                // number and the answer state are checked.
                _call.AddEventHandler(OnUpdate);
            }

            private ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand GetCommandConfig()
            {
                return _commandConfig;
            }

            /// <summary>
            /// True only when all three tests pass: the contact test, the internal-call test, and
            /// the call's account id not being among the command's internal dialing patterns. For
            /// example, with OnlyIfCallerNotInContacts set and a matching contact found, the first
            /// test fails and the command does not run.
            /// </summary>
            private bool ShouldRunCommand()
            {
                if (NotifyOnlyIfCallerNotInContacts())
                {
                    if (NotIfCallerIsInternal())
                    {
                        return CallIsInternal();
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns true when the setting is off; when it is on, passes only if no personal
            /// contact matches the call.
            /// </summary>
            private bool NotifyOnlyIfCallerNotInContacts()
            {
                if (GetCommandConfig().OnlyIfCallerNotInContacts)
                {
                    return (GetContactData() == null);
                }

                return true;
            }

            /// <summary>
            /// Passes when NotForInternalCalls is off; when it is on, passes only for numbers
            /// starting with ExternalPrefix.
            /// </summary>
            private bool NotIfCallerIsInternal()
            {
                if (GetCommandConfig().NotForInternalCalls)
                {
                    return IsNotInternalCall();
                }

                return true;
            }

            private bool CallIsInternal()
            {
                // Looks up the dialing patterns for this command and checks the call's account id
                // against them, returning true when the id is not present.
                return !InteractConnection.InternalDialingPatterns(GetCommandConfig()).Contains(CallUtility.GetAccountId(_call));
            }

            private bool IsNotInternalCall()
            {
                return _call.GetDefaultNumberSafe().StartsWith(ExternalPrefix);
            }

            /// <summary>
            /// The first call fetches from the personal contact index and caches the result. Later
            /// calls, including macro resolvers, reuse it even after OnUpdate replaces _call.
            /// </summary>
            private PersonalContactData GetContactData()
            {
                if (_haveGottenContactDatum)
                {
                    return _contactDatum;
                }
                _contactDatum = InteractConnection.GetContactData(GetPersonalContactIndex(), _call);
                _haveGottenContactDatum = true;
                return _contactDatum;
            }

            /// <summary>
            /// Virtual so that subclasses can supply a different index; GetContactData reads the
            /// index through this method.
            /// </summary>
            protected virtual PersonalContactIndex GetPersonalContactIndex()
            {
                return _personalContactIndex;
            }

            /// <summary>
            /// Same once-only lookup as GetContactData, against the system user index; $EXT4DID,
            /// $EXTALPHA and $CALLID all share it.
            /// </summary>
            private User GetCachedUser()
            {
                if (_gotCachedUser)
                {
                    return _cachedUser;
                }
                _cachedUser = InteractConnection.GetUser(GetSysUserContactIndex(), _call);
                _gotCachedUser = true;
                return _cachedUser;
            }

            protected virtual SysUserContactIndex GetSysUserContactIndex()
            {
                return _sysUserContactIndex;
            }

            /// <summary>
            /// Runs on every call update until the handler is removed; each early return leaves it
            /// subscribed, so a later update can try again.
            /// </summary>
            private void OnUpdate(object sender, Call call)
            {
                // An outgoing call with no number yet cannot fill $EXTDID, so the handler keeps
                // waiting.
                if (CallUtility.IsOutgoing(call) &&
                    string.IsNullOrEmpty(call.GetDefaultNumberSafe()))
                {
                    return;
                }
                if (GetCommandConfig().OnlyIfCallIsAnswered && call.IsAnswered == false)
                {
                    return;
                }

                // Calls whose ring appearance marks them internal keep waiting.
                if (CallIsInternal(call))
                {
                    return;
                }

                // Unsubscribes before deciding, so the command is evaluated at most once per
                // context; a false result from ShouldRunCommand below is final.
                call.RemoveEventHandler(OnUpdate);

                // Keeps the latest call, so the macros read the updated number and identifiers.
                _call = call;

                if (ShouldRunCommand() == false)
                {
                    return;
                }

                // Outgoing calls are recorded as RunAnswered and inbound ones as Run, before the
                // command executes.
                _thirdpartyCommandHistory.AddRecord(
                    CallUtility.IsOutgoing(call) ? CommandStatus.RunAnswered : CommandStatus.Run,
                    string.Empty);
                PerformCommand();
            }

            /// <summary>
            /// True only when exactly one ring appearance matches the call's appearance and that
            /// appearance's Callid starts with the call's Callid; a call with no ring appearances
            /// gives false.
            /// </summary>
            private bool CallIsInternal(Call call)
            {
                if (call.Ringappearances == null)
                {
                    return false;
                }
                // Single throws InvalidOperationException when zero or several ring appearances
                // match; both cases count as not internal.
                try
                {
                    return
                        call.Ringappearances.Single(
                            ringAppearance =>
                                ringAppearance.Appearance == call.Appearance).Callid
                            .StartsWith(call.Callid);
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }

            /// <summary>
            /// Splits the resolved command into application and arguments according to CommandType,
            /// then hands both to Execute.
            /// </summary>
            private void PerformCommand()
            {
                string command = GetApplicationCommand();
                string application = ThirdpartyCommandUtility.GetApplication(GetCommandConfig().CommandType, command);
                string arguments = ThirdpartyCommandUtility.GetArguments(GetCommandConfig().CommandType, command);
                Execute(application, arguments);
            }

            private string GetApplicationCommand()
            {
                // Trimmed before macro replacement, so the comparison below is made against the
                // trimmed text.
                string application = GetCommandConfig().CommandToExecute.Trim();
                string command = RunMacroReplacement(application);
                // A changed string means at least one macro was replaced, and the macro result is
                // used as it is.
                if (command != application)
                {
                    return command;
                }
                // Without macros, the $EXTDID value is passed through ParseArguments and then
                // combined with the command text by ExecutableCommand.
                string args = ThirdpartyCommandUtility.ParseArguments(GetCommandConfig().CommandType, GetCommandConfig(), GetExtDid(this));
                command = ThirdpartyCommandUtility.ExecutableCommand(GetCommandConfig().CommandType, application, args);
                return command;
            }

            /// <summary>
            /// Every resolver is called even when its token is absent, which also triggers the
            /// contact and user lookups. A null result becomes empty text, and each value passes
            /// through ParseArguments before replacing all occurrences of its token.
            /// </summary>
            private string RunMacroReplacement(string commandToExecute)
            {
                foreach (KeyValuePair<string, MacroResolver> keyValuePair in MacroResolvers)
                {
                    string rawCommandText = keyValuePair.Value(this) ?? "";
                    rawCommandText = ThirdpartyCommandUtility.ParseArguments(GetCommandConfig().CommandType, GetCommandConfig(), rawCommandText);
                    commandToExecute = commandToExecute.Replace(keyValuePair.Key, rawCommandText);
                }
                return commandToExecute;
            }

            private bool IsStrippingExtPrefix()
            {
                return GetCommandConfig().StripExternalDialingPrefix;
            }

            private bool IsNotStrippingExtPrefix()
            {
                return !IsStrippingExtPrefix();
            }

            private bool IsStrippingCountryCode()
            {
                return GetCommandConfig().StripUsCountryCode;
            }

            private bool IsNotStrippingCountryCode()
            {
                return !IsStrippingCountryCode();
            }

            private bool CallerHasCallerIdSettings()
            {
                // Callerid is nullable; only when a value is present can ShouldPrependCallerId add
                // it.
                return GetCommandConfig().Callerid.HasValue;
            }

            private string GetCallerIdSettings()
            {
                return GetCommandConfig().Callerid.ToString();
            }

            /// <summary>
            /// Executes the specified application.
            /// </summary>
            /// <param name="application">The application.</param>
            /// <param name="arguments">The arguments.</param>
            protected virtual void Execute(string application, string arguments)
            {
                // Any exception from the utility is caught, recorded in the history with its
                // innermost message, and raised as ExecutionFailed; it never propagates to the
                // caller.
                bool succeeded = true;
                string errorMessage = string.Empty;
                Trace.Instance.WriteLine("Executing: " + application + " " + arguments);

                try
                {
                    ThirdpartyCommandUtility.Execute(GetCommandConfig().CommandType, application, arguments);
                }
                catch (Exception ex)
                {
                    succeeded = false;
                    // GetBaseException gives the innermost exception, so wrapped errors record
                    // their root message.
                    errorMessage = ex.GetBaseException().Message;
                    if (ExecutionFailed != null)
                    {
                        ExecutionFailed(this, EventArgs.Empty);
                    }
                }
                // Success and failure each add one history record; only the failure record carries
                // the message.
                if (succeeded)
                {
                    _thirdpartyCommandHistory.AddRecord(GetCommandConfig(), application, arguments);
                }
                else
                {
                    _thirdpartyCommandHistory.AddRecord(GetCommandConfig(), application, arguments, errorMessage);
                }
            }

            private static string GetExt4Did(CommandExecutionContext context)
            {
                // Trims the first non-empty text that FindDisplayId finds.
                return FindDisplayId(context).Trim();
            }

            /// <summary>
            /// Tries the proxy display name, then the cached system user, then the personal
            /// contact, and returns empty when none of them gives text.
            /// </summary>
            private static string FindDisplayId(CommandExecutionContext context)
            {
                string displayName = CallUtility.GetProxyDisplayName(context._call);
                if (!string.IsNullOrEmpty(displayName))
                {
                    return displayName;
                }
                displayName = IdFromCachedUser(context);
                if (string.IsNullOrEmpty(displayName))
                {
                    return RemoveInvalidPhoneNumberLetters(context);
                }
                return displayName;
            }

            private static string IdFromCachedUser(CommandExecutionContext context)
            {
                User cachedUser = context.GetCachedUser();
                if (cachedUser != null)
                {
                    return UserData.GetSafeProxyMessageString(cachedUser);
                }
                return string.Empty;
            }

            private static string RemoveInvalidPhoneNumberLetters(CommandExecutionContext context)
            {
                PersonalContactData cd = context.GetContactData();
                if (cd != null)
                {
                    return PersonalContactData.GetSafeProxyMessageString(cd);
                }
                return string.Empty;
            }

            private static string GetExtDid(CommandExecutionContext context)
            {
                // Takes the number from GetDefaultNumberSafe, then applies FormatNumber's prefix
                // handling.
                return FormatNumber(context, context._call.GetDefaultNumberSafe());
            }

            /// <summary>
            /// Removes ExternalPrefix and then the US country code, re-adding each one only when
            /// its strip setting is off. For example, with ExternalPrefix "9", stripping the prefix
            /// but not the country code: "912223334444" becomes "12223334444", then "2223334444"
            /// with prefix "1", giving "12223334444".
            /// </summary>
            private static string FormatNumber(CommandExecutionContext context, string number)
            {
                if (number == null)
                {
                    return string.Empty;
                }
                string prefix = "";
                if (HasPrefix(number, ExternalPrefix))
                {
                    number = RemovePrefix(number, ExternalPrefix);
                    if (context.IsNotStrippingExtPrefix())
                    {
                        prefix += ExternalPrefix;
                    }
                }
                if (HasPrefix(number, UsCountryCode))
                {
                    number = RemovePrefix(number, UsCountryCode);
                    if (context.IsNotStrippingCountryCode())
                    {
                        prefix += UsCountryCode;
                    }
                }
                // A number cut down to one digit gets the Callerid setting placed in front of it,
                // after the prefix. For example, "95" with ExternalPrefix "9" leaves "5", and with
                // Callerid set the result is that value followed by "5", with "9" in front when
                // the prefix is not being stripped.
                if (ShouldPrependCallerId(context, number))
                {
                    number = context.GetCallerIdSettings() + number;
                }
                return prefix + number;
            }

            private static bool HasPrefix(string number, string prefix)
            {
                // A null ExternalPrefix means no prefix is stripped.
                if (number == null || prefix == null)
                {
                    return false;
                }
                if (number.StartsWith(prefix))
                {
                    // The length check applies to the whole number, so a number equal to a
                    // one-character prefix, such as "1", is left unchanged.
                    return IsStrippableLength(number);
                }
                return false;
            }

            private static bool IsStrippableLength(string number)
            {
                return number.Length > 1;
            }

            private static string RemovePrefix(string number, string prefix)
            {
                return number.Substring(prefix.Length);
            }

            private static bool ShouldPrependCallerId(CommandExecutionContext context, string number)
            {
                if (number.Length == 1)
                {
                    return context.CallerHasCallerIdSettings();
                }
                return false;
            }

            private static string GetExtAlpha(CommandExecutionContext context)
            {
                // Applies the same prefix stripping to the alphanumeric caller text.
                return FormatNumber(context, GetAlphachars(context));
            }

            /// <summary>
            /// Prefers the call's remote alpha text, falls back to the cached user's alphachars,
            /// and otherwise returns empty.
            /// </summary>
            private static string GetAlphachars(CommandExecutionContext context)
            {
                string alphachars = CallUtility.GetRemoteAlpha(context._call);
                if (!string.IsNullOrEmpty(alphachars))
                {
                    return alphachars;
                }
                User user = context.GetCachedUser();
                alphachars = user == null ? string.Empty : SysUserData.GetCallerAlphachars(user);
                return alphachars;
            }

            private static string GetCallId(CommandExecutionContext context)
            {
                // Uses the remote number first, then the cached user's proxy text; the result is
                // trimmed.
                string did = CallUtility.GetRemoteNumber(context._call);
                did = !string.IsNullOrEmpty(did) ? did : IdFromCachedUser(context);
                return did.Trim();
            }

            private static string GetContactName(CommandExecutionContext context)
            {
                // Returns empty when no personal contact matches.
                PersonalContactData cd = context.GetContactData();
                if (cd != null)
                {
                    return PersonalContactData.GetContactName(cd);
                }
                return string.Empty;
            }

            /// <summary>
            /// Collects the call, the command and both indexes in any order; any value never set
            /// stays null in the built context.
            /// </summary>
            public class Builder
            {
                private ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand _commandConfig;
                private Call _call;
                private PersonalContactIndex _personalContactIndex;
                private SysUserContactIndex _sysUserContactIndex;

                public Builder SetCommandConfig(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand commandConfig)
                {
                    _commandConfig = commandConfig;
                    return this;
                }

                public Builder SetCall(Call call)
                {
                    _call = call;
                    return this;
                }

                public Builder SetPersonalContactIndex(PersonalContactIndex personalContactIndex)
                {
                    _personalContactIndex = personalContactIndex;
                    return this;
                }

                public Builder SetSystemUserContactIndex(SysUserContactIndex sysUserContactIndex)
                {
                    _sysUserContactIndex = sysUserContactIndex;
                    return this;
                }

                public CommandExecutionContext Build()
                {
                    // The protected constructor takes only the call and the command; the indexes
                    // are assigned here, through the nested class's access to private fields.
                    CommandExecutionContext context = new CommandExecutionContext(_call, _commandConfig);
                    context._personalContactIndex = _personalContactIndex;
                    context._sysUserContactIndex = _sysUserContactIndex;
                    return context;
                }
            }
        }
    }
}
