/*
 * Fetches license information from the server, claims unclaimed or free licenses, and records the
 * ones the server confirms as valid. ObtainLicenses and ObtainLicensesForHandset each reset the
 * per-call state and send a LicenseInfoRequest. They then run CheckForDeferredActivations, which
 * sends a ClaimLicensesRequest and passes what comes back to CheckForDeferredUserLicenses; that
 * method fetches claim configuration and fills ValidLicenses and ValidSoftphoneLicense. Licenses
 * built from free pool entries are then reported through a Portal activation request. The
 * free-pool predicates read ValidLicenses, so the order of steps decides which free entries count.
 * A Terminal result from the claim, claim-configuration or activation requests sets a shared flag
 * that replaces the caller's error code at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data;
using Fensatix.Utility;
using App;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Each Obtain call rebuilds ValidLicenses, the free counts and UserHasSoftphoneLicense, so
    /// read them only after a call returns; ValidSoftphoneLicense is never reset here and can keep
    /// a value from an earlier call.
    /// </summary>
    public class ServerLicenseManager
    {
        private const string LicenseTypePrefix = "CATS/";
        /// <summary>
        /// Used as an exact type in ProcessLicenseInfoRequest and in the handset user-license
        /// search, but as a StartsWith prefix in the free-pool and ValidSoftphoneLicense checks. A
        /// type such as "WISPX" would therefore count toward the free totals but would not set
        /// UserHasSoftphoneLicense.
        /// </summary>
        private const string LicenseTypeSuffix = "WISP";
        private const string LicenseTypeXmlName = "LicenseType";
        private const string ClaimPasswordXmlName = "ClaimPassword";
        private const string ClaimIdXmlName = "ClaimId";

        public const string LicenseTypeInteractPro = "CATS/PCA";
        public const string LicenseTypeInteractSoftphone = "WISP";
        /// <summary>
        /// Set when a claim, claim-configuration or activation request returns Terminal. The Obtain
        /// methods do not clear it at their start; only Config_AuthenticationError clears it, so
        /// once set it keeps overriding the results of later calls until then.
        /// </summary>
        private bool TerminalErrorReceived;

        private ConfigurationHelper configurationHelper = ConfigurationHelper.Instance;

        /// <summary>
        /// Passed to every claim, claim-configuration and activation Invoke, while the license info
        /// request gets null. HandleRpcResult raises AuthenticationFailed only for
        /// InvokeResult.Terminal.
        /// </summary>
        private AuthenticationErrorNotifier authError = new AuthenticationErrorNotifier();

        public ServerLicenseManager()
        {
            ValidLicenses = new List<ServerLicense>();
            // This subscription lasts for the instance's lifetime, so every Terminal result
            // reported through authError reaches Config_AuthenticationError.
            authError.AuthenticationFailed += new EventHandler(Config_AuthenticationError);
        }

        public ServerLoginInfo Login { get; set; }

        public List<ServerLicense> ValidLicenses { get; set; }

        public ServerLicense ValidSoftphoneLicense { get; set; }

        internal int EnabledLicenseCount
        {
            get
            {
                // ValidLicenses holds only entries that the claim-configuration response marked
                // Valid, so this counts licenses that are both valid and enabled.
                return ValidLicenses.Count(cvli => (cvli.Enabled == true));
            }
        }

        /// <summary>
        /// Sum of quantityFreeToUser over free entries whose type starts with LicenseTypeSuffix and
        /// is not already held in ValidLicenses; for example, entries offering 2 and 1 give 3.
        /// </summary>
        public int FreeWispUserAvailable { get; private set; }

        public int FreeWispSystemAvailable { get; private set; }

        public bool UserHasSoftphoneLicense { get; private set; }

        /// <summary>
        /// Id is passed on as the MAC to the claim, activation and claim-refresh steps. Free counts
        /// and softphone claims are processed only when the deferred-activation step returns UACOk;
        /// otherwise they stay at the zero and false values set below.
        /// </summary>
        internal Results ObtainLicenses(string Id, string adminPassword)
        {
            Results results = new Results();
            Trace.Instance.TraceStart();

            //reset lists
            ValidLicenses.Clear();
            FreeWispUserAvailable = 0;
            FreeWispSystemAvailable = 0;
            UserHasSoftphoneLicense = false;

            // ValidLicenses was cleared just above, so the first claim pass treats every free type
            // as not yet held. Stale entries would make isUniqueFreeLicense hide free licenses.
            LicenseInfoRequest licenseInfoRequest = new LicenseInfoRequest();
            if (!licenseInfoRequest.Initialize(Login))
            {
                results.ErrorCode = ErrorCode.AUAMissingAuthInfo;
            }
            else
            {
                InvokeResult ret = licenseInfoRequest.Invoke(null);
                if (ret == InvokeResult.Ok)
                {
                    // The resource string is used as the type prefix both for the user licenses to
                    // claim and for the free pool entries to draw from.
                    results.ErrorCode = CheckForDeferredActivations(Id, licenseInfoRequest, adminPassword, Strings.ReadString(105904));
                    if (results.ErrorCode == ErrorCode.UACOk)
                    {
                        // Runs after claiming, so the free totals leave out types that
                        // CheckForDeferredUserLicenses has just added to ValidLicenses.
                        ProcessLicenseInfoRequest(Id, licenseInfoRequest);
                    }
                }
                else if (ret == InvokeResult.TempUnavailable)
                {
                    results.ErrorCode = ErrorCode.XSConnectionFailure;
                }
                else
                {
                    results.ErrorCode = ErrorCode.XSMiscError;
                    Trace.Instance.TraceVerbose(licenseInfoRequest.FailureMessage);
                }

                // Checked after every branch, so a Terminal result during the claim steps replaces
                // whatever code was set above, UACOk included.
                if (TerminalErrorReceived)
                {
                    results.ErrorCode = ErrorCode.XSServerTerminalError;
                }
            }
            Trace.Instance.TraceStop();
            return results;
        }

        /// <summary>
        /// Same flow as ObtainLicenses, followed by a second claim for a single softphone license
        /// tied to loggedOnHandset. When the first pass succeeds, the second pass's code becomes
        /// the result.
        /// </summary>
        internal Results ObtainLicensesForHandset(string MAC, string adminPassword, LoggedOnHandset loggedOnHandset, string handsetPassword, bool isLoggingOn)
        {
            Results results = new Results();
            Trace.Instance.TraceStart();

            //reset lists
            ValidLicenses.Clear();
            FreeWispUserAvailable = 0;
            FreeWispSystemAvailable = 0;
            UserHasSoftphoneLicense = false;

            LicenseInfoRequest licenseInfoRequest = new LicenseInfoRequest();
            if (!licenseInfoRequest.Initialize(Login))
            {
                results.ErrorCode = ErrorCode.AUAMissingAuthInfo;
                Trace.Instance.TraceError(string.Format(Strings.ReadString(105915), results.ErrorCode));
            }
            else
            {
                InvokeResult ret = licenseInfoRequest.Invoke(null);
                if (ret == InvokeResult.Ok)
                {
                    results.ErrorCode = CheckForDeferredActivations(MAC, licenseInfoRequest, adminPassword, Strings.ReadString(105904));
                    if (results.ErrorCode == ErrorCode.UACOk)
                    {
                        ProcessLicenseInfoRequest(MAC, licenseInfoRequest);
                        // Runs after ProcessLicenseInfoRequest, so the free totals and softphone
                        // claims reflect the first pass before the handset claim adds to
                        // ValidLicenses.
                        results.ErrorCode = CheckForDeferredActivations(MAC, licenseInfoRequest, adminPassword, loggedOnHandset, handsetPassword, isLoggingOn);
                        if (results.ErrorCode != ErrorCode.UACOk)
                        {
                            Trace.Instance.TraceError(string.Format(Strings.ReadString(105996), results.ErrorCode));
                        }
                    }
                    else
                    {
                        Trace.Instance.TraceError(string.Format(Strings.ReadString(106109), results.ErrorCode));
                    }
                }
                else if (ret == InvokeResult.TempUnavailable)
                {
                    results.ErrorCode = ErrorCode.XSConnectionFailure;
                }
                else
                {
                    results.ErrorCode = ErrorCode.XSMiscError;
                    Trace.Instance.TraceVerbose(licenseInfoRequest.FailureMessage);
                }

                if (TerminalErrorReceived)
                {
                    results.ErrorCode = ErrorCode.XSServerTerminalError;
                }
            }
            Trace.Instance.TraceStop();
            return results;
        }

        /// <summary>
        /// Adapts the AuthenticationErrorHandler callback into an event. Every result other than
        /// Terminal is ignored, and an event with no subscribers is skipped by the null-conditional
        /// call.
        /// </summary>
        private class AuthenticationErrorNotifier : AuthenticationErrorHandler
        {
            private EventHandler AuthenticationErrorEvent;

            public event EventHandler AuthenticationFailed { add { AuthenticationErrorEvent += value; } remove { AuthenticationErrorEvent -= value; } }

            public void HandleRpcResult(InvokeResult result)
            {
                if (result == InvokeResult.Terminal)
                {
                    AuthenticationErrorEvent?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Totals the free softphone pool and gathers the enabled user licenses whose type is
        /// exactly LicenseTypeSuffix. It then hands them, with the MAC, to
        /// Configuration.RefreshSoftphoneClaims; the call is made even when the list is empty.
        /// </summary>
        private void ProcessLicenseInfoRequest(string MAC, LicenseInfoRequest licenseInfoRequest)
        {
            //free licenses and free licenses in use
            foreach (FreeLicense freeLicense in licenseInfoRequest.FreeLicenses.FindAll(MatchFreeUserLicense(LicenseTypeSuffix)))
            {
                FreeWispUserAvailable += freeLicense.quantityFreeToUser;
                FreeWispSystemAvailable += freeLicense.quantityFreeToSystem;
            }

            //valid user licenses
            List<ServerLicense> serverUserLicenses = new List<ServerLicense>();
            foreach (ServerLicense licenseFromConfig in licenseInfoRequest.UserLicenses)
            {
                if (licenseFromConfig.Enabled)  //we'll leave off any unactivated licenses.
                {
                    // Exact equality, unlike the prefix matches elsewhere, so only a type equal to
                    // the suffix sets UserHasSoftphoneLicense.
                    if (licenseFromConfig.LicenseType.Equals(LicenseTypeSuffix))
                    {
                        UserHasSoftphoneLicense = true;

                        serverUserLicenses.Add(licenseFromConfig);
                    }
                }
            }

            Configuration.Instance.RefreshSoftphoneClaims(serverUserLicenses, MAC);
        }

        /// <summary>
        /// Claims every enabled user license whose type starts with licenseTypePrefix, plus one new
        /// license per free type with quantity available, then validates the claimed ones. ret
        /// stays UACOk unless a request fails to initialize; other claim failures only trace or set
        /// the Terminal flag.
        /// </summary>
        private ErrorCode CheckForDeferredActivations(string MAC, LicenseInfoRequest licenseInfoRequest, string adminPassword, string licenseTypePrefix)
        {
            ErrorCode ret = ErrorCode.UACOk;

            List<ServerLicense> deferredLicenses = new List<ServerLicense>();
            List<ServerLicense> validDeferredLicenses = new List<ServerLicense>();

            List<ServerLicense> needingActivation = licenseInfoRequest.UserLicenses.FindAll(MatchUserLicense(licenseTypePrefix));
            if (needingActivation.Count > 0)
            {
                foreach (ServerLicense licensesNeedingActivation in needingActivation)
                {
                    // Keeps only the first user license of each exact type, so two entries of the
                    // same type produce one claim.
                    if (deferredLicenses.Find(MatchSoftphone(licensesNeedingActivation.LicenseType)) == null)
                    {
                        deferredLicenses.Add(licensesNeedingActivation);

                        Trace.Instance.TraceVerbose(string.Format("Evaluating unclaimed license. LicenseType: {0} LicenseKey {1} Slot {2}",
                            licensesNeedingActivation.LicenseType, licensesNeedingActivation.LicenseKey, licensesNeedingActivation.LicenseSlot));
                    }
                }
            }

            Trace.Instance.TraceVerbose("Searching FreeLicenses for un-checked out licenses...");

            // MatchFreeUserLicense also drops types already present in ValidLicenses.
            foreach (FreeLicense freeLicenses in licenseInfoRequest.FreeLicenses.FindAll(MatchFreeUserLicense(licenseTypePrefix)))
            {
                Trace.Instance.TraceVerbose(string.Format("Evaluating free license. LicenseType: {0} Quantity {1}",
                     freeLicenses.licenseType, freeLicenses.quantityFreeToUser));
                if (freeLicenses.quantityFreeToUser > 0)
                {
                    string licenseType = freeLicenses.licenseType;
                    if (deferredLicenses.Find(MatchSoftphone(licenseType)) == null)
                    {
                        // A free entry becomes a new license that goes into both lists. Only these
                        // free-built licenses later drive SaveDeferredActivations.
                        ServerLicense serverLicense = new ServerLicense(licenseType, true);
                        deferredLicenses.Add(serverLicense);
                        validDeferredLicenses.Add(serverLicense);
                        Trace.Instance.TraceVerbose(string.Format("Evaluating unclaimed license: {0} LicenseKey {1} Slot {2}", serverLicense.LicenseType, serverLicense.LicenseKey, serverLicense.LicenseSlot));

                    }
                }
            }

            Trace.Instance.TraceVerbose(string.Format("Unclaimed Licenses: {0}...", deferredLicenses.Count));

            // Filtering comes after both passes, so a free-built license that is not Enabled is
            // dropped from the claim and from the list that BuildActivations searches.
            deferredLicenses = deferredLicenses.FindAll(MatchEnabledLicense());
            Trace.Instance.TraceVerbose(string.Format("Enabled Unclaimed Licenses: {0}...", deferredLicenses.Count));
            if (deferredLicenses.Count > 0)
            {
                ClaimLicensesRequest claimLicensesRequest = new ClaimLicensesRequest();
                if (!claimLicensesRequest.Initialize(Login))
                {
                    // This early return also skips SaveDeferredActivations.
                    return ErrorCode.XSMiscError;
                }

                claimLicensesRequest.Licenses = deferredLicenses;
                InvokeResult ireturn = claimLicensesRequest.Invoke(authError);
                if (ireturn == InvokeResult.Ok)
                {
                    // The server's returned list replaces the local one. An empty list, or a
                    // failed validation, only traces here and leaves ret as it is.
                    needingActivation = claimLicensesRequest.Licenses;
                    Trace.Instance.TraceVerbose(string.Format("Retuning from user licenses: {0}", needingActivation.Count));
                    if (needingActivation.Count <= 0 || !CheckForDeferredUserLicenses(ref needingActivation, ref ret))
                    {
                        Trace.Instance.TraceVerbose(Data.DebugStrings.NoLicenses);
                    }
                }
                else if (ireturn == InvokeResult.Terminal)
                {
                    TerminalErrorReceived = true;
                }
                else
                {
                    Trace.Instance.TraceVerbose(Data.DebugStrings.LicenseRequestNotValid);
                }
            }
            // Runs even when the claim failed or returned Terminal. validDeferredLicenses holds
            // only the free-built licenses, and the filtered deferredLicenses is the list their
            // activations are looked up in.
            if (validDeferredLicenses.Count > 0)
            {
                SaveDeferredActivations(MAC, validDeferredLicenses, deferredLicenses);
            }

            return ret;
        }

        /// <summary>
        /// Finds a single softphone license for the handset: an enabled one nicknamed after the
        /// handset description when a node ID exists, otherwise one from the free pool. It returns
        /// ServerNoneEnabledForUser when none is found, NoStoredCredentials for a stored claim
        /// without a password outside logon, and ClaimFailed when validation yields nothing.
        /// </summary>
        private ErrorCode CheckForDeferredActivations(string MAC, LicenseInfoRequest licenseInfoRequest, string adminPassword, LoggedOnHandset loggedOnHandset, string handsetPassword, bool isLoggingOn)
        {
            ErrorCode ret;

            List<ServerLicense> deferredLicenses = new List<ServerLicense>();

            string userExtension = null;
            if (loggedOnHandset != null)
            {
                userExtension = loggedOnHandset.Description;
            }
            string userToGetLicenseInfoFor = LicenseTypeSuffix;

            // loggedOnHandset is dereferenced here, so callers must pass a non-null handset.
            if (loggedOnHandset.NodeID != null)
            {
                Trace.Instance.TraceVerbose("CheckForDeferredUserLicenses in ServerLicenseManager for: " + userExtension + Strings.ReadString(65397));
                foreach (ServerLicense serverLicenses in licenseInfoRequest.UserLicenses)
                {
                    Trace.Instance.TraceVerbose(string.Format(" Does softphone license match my description? Enabled: [{0}] Type: [{1}] NickName: [{2}]",
                        serverLicenses.Enabled, serverLicenses.LicenseType, serverLicenses.NickName));
                    if (serverLicenses.Enabled)
                    {
                        if (serverLicenses.LicenseType.Equals(LicenseTypeSuffix))
                        {
                            if (serverLicenses.NickName.Equals(userExtension))
                            {
                                deferredLicenses.Add(serverLicenses);
                                Trace.Instance.TraceVerbose(string.Format("Evaluating user license. LicenseType {0} LicenseKey {1} Slot {2} Nickname {3}",
                                serverLicenses.LicenseType, serverLicenses.LicenseKey, serverLicenses.LicenseSlot, serverLicenses.NickName));

                                // The first match wins, so at most one user license is claimed.
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                Trace.Instance.TraceVerbose(Strings.ReadString(107060));
                foreach (FreeLicense freeLicenses in licenseInfoRequest.FreeLicenses.FindAll(MatchFreeUserLicense(userToGetLicenseInfoFor)))
                {
                    Trace.Instance.TraceVerbose(string.Format("Evaluating free license. LicenseType: {0} Quantity {1}",
                     freeLicenses.licenseType, freeLicenses.quantityFreeToUser));
                    if (freeLicenses.quantityFreeToUser > 0)
                    {
                        string licenseType = freeLicenses.licenseType;
                        if (deferredLicenses.Find(MatchSoftphone(licenseType)) == null)
                        {
                            ServerLicense serverLicense = new ServerLicense(licenseType, true);
                            deferredLicenses.Add(serverLicense);
                            Trace.Instance.TraceVerbose(string.Format("Evaluating unclaimed license: {0} LicenseKey {1} Slot {2}", serverLicense.LicenseType, serverLicense.LicenseKey, serverLicense.LicenseSlot));
                            // Stops after the first new license, so at most one free license is
                            // claimed.
                            break;
                        }
                    }
                }
            }

            if (deferredLicenses.Count == 0)
            {
                Trace.Instance.TraceError(string.Format("CheckForDeferredUserLicenses - not found user license for claim: {0}", ErrorCode.ServerNoneEnabledForUser));
                return ErrorCode.ServerNoneEnabledForUser;
            }

            ret = ErrorCode.UACOk;
            // The null-conditional chain yields a null id when the handset has no node ID, and
            // getSoftphoneClaim is still called with it.
            BLFID bLFID = loggedOnHandset?.NodeID?.ID;
            string id = bLFID?.ID.ToString();
            Claim claim = Configuration.Instance.getSoftphoneClaim(id);
            string ID = claim?.ID;
            string password = claim?.Password;

            if (!string.IsNullOrEmpty(ID))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    // Only when a stored ID and password exist, and the first candidate already
                    // carries that claim ID, is the stored password copied in and the claim
                    // configuration fetched directly.
                    if (string.Equals(deferredLicenses[0].Claim.ID, ID))
                    {
                        string safeid = safeStringForLogging(ID);
                        Trace.Instance.TraceVerbose(string.Concat("CheckForDeferredUserLicenses - ", safeid, " does already have claim."));
                        //recycle the license to do the claim
                        deferredLicenses[0].Claim.Password = password;
                        // On success deferredLicenses is replaced with the entries the server
                        // reported not Valid, so the claim below retries only those and is skipped
                        // if none remain. On failure the list is unchanged and is claimed again
                        // with ret already set to ClaimFailed.
                        if (!CheckForDeferredUserLicenses(ref deferredLicenses, ref ret))
                        {
                            Trace.Instance.TraceVerbose(Data.DebugStrings.NoLicenses);
                            ret = ErrorCode.ClaimFailed;
                        }
                    }
                }
            }

            // Checked after the reuse attempt. A stored claim whose password is null ends the call
            // here unless isLoggingOn is true.
            if (claim != null && password == null && !isLoggingOn)
            {
                Trace.Instance.TraceWarning("Extension has claim, but no password, This extension is not setup to automatically claim a license on Login.");
                return ErrorCode.NoStoredCredentials;
            }
            if (deferredLicenses.Count > 0)
            {
                ClaimLicensesRequest claimLicensesRequest = new ClaimLicensesRequest();
                if (!claimLicensesRequest.Initialize(Login))
                {
                    Trace.Instance.TraceError(string.Format("CheckForDeferredUserLicenses - not found user license for claim: {0}", ErrorCode.XSMiscError));
                    return ErrorCode.XSMiscError;
                }
                claimLicensesRequest.SetNickName(handsetPassword);
                claimLicensesRequest.Licenses = deferredLicenses;

                InvokeResult invokeResult = claimLicensesRequest.Invoke(authError);

                if (invokeResult == InvokeResult.Ok)
                {
                    List<ServerLicense> validDeferredUserLicenses = claimLicensesRequest.Licenses;
                    Trace.Instance.TraceVerbose(string.Format("Retuning from user licenses: {0}", validDeferredUserLicenses.Count));
                    // Unlike the first overload, an empty or failed result here sets ClaimFailed.
                    if (validDeferredUserLicenses.Count <= 0 || !CheckForDeferredUserLicenses(ref validDeferredUserLicenses, ref ret))
                    {
                        Trace.Instance.TraceVerbose(Data.DebugStrings.NoLicenses);
                        ret = ErrorCode.ClaimFailed;
                    }
                }
                else if (invokeResult == InvokeResult.Terminal)
                {
                    TerminalErrorReceived = true;
                }
                else
                {
                    Trace.Instance.TraceVerbose(Data.DebugStrings.LicenseRequestNotValid);
                }
            }

            Trace.Instance.TraceVerbose(string.Format("Done with CheckForDeferredUserLicenses: {0}", ret));
            return ret;
        }

        /// <summary>
        /// Appends the last min(6, length) characters of id to a fixed phrase; "abcdefgh" gives
        /// "...:cdefgh" and "abc" is shown whole. id must not be null, because id.Length is read
        /// first.
        /// </summary>
        private string safeStringForLogging(string id)
        {
            int trunc = Math.Min(6, id.Length);
            string prepend = "password is assigned, and the first 6 characters are:";
            return prepend + id.Substring(id.Length - trunc, trunc);
        }

        /// <summary>
        /// Fetches claim configuration for the given licenses and adds each returned license marked
        /// Valid to ValidLicenses. Returns true when the list was non-empty and the request
        /// returned Ok, even if no license was Valid. An empty list returns false without touching
        /// ret, and an initialization failure sets ret to XSMiscError.
        /// </summary>
        private bool CheckForDeferredUserLicenses(ref List<ServerLicense> deferredLicenses, ref ErrorCode ret)
        {
            bool success = false;
            Trace.Instance.TraceStart();

            if (deferredLicenses.Count > 0)
            {
                success = true;
                GetClaimsConfigRequest getClaimsConfigRequest = new GetClaimsConfigRequest();
                getClaimsConfigRequest.Initialize(Login);
                if (!getClaimsConfigRequest.Initialize(Login))
                {
                    ret = ErrorCode.XSMiscError;
                    return false;
                }
                getClaimsConfigRequest.Licenses = deferredLicenses;
                InvokeResult ireturn = getClaimsConfigRequest.Invoke(authError);
                if (ireturn == InvokeResult.Ok)
                {
                    List<ServerLicense> validLicenses = new List<ServerLicense>();

                    List<ServerLicense> returnedLicenses = getClaimsConfigRequest.Licenses;
                    Trace.Instance.TraceVerbose(string.Format(Strings.ReadString(107624), returnedLicenses.Count));

                    foreach (ServerLicense l in returnedLicenses)
                    {
                        if (l.Valid)
                        {
                            bool activated = false;
                            string GUID = null;
                            // GUID and Activated are carried over from the matching request entry,
                            // found by Equals. Without a match they become null and false.
                            ServerLicense previousLicense = deferredLicenses.Find(d => d.Equals(l));
                            if (previousLicense != null)
                            {
                                GUID = previousLicense.GUID;
                                activated = previousLicense.Activated;
                            }
                            l.SetGUID(GUID);
                            l.Activated = activated;
                            ValidLicenses.Add(l);
                            Trace.Instance.TraceVerbose(string.Format("Valid License: Type [{0}] Claim [{1}] ", l.LicenseType, safeStringForLogging(l.Claim.ID)));
                            // StartsWith here, so the last valid license whose type begins with
                            // the suffix becomes ValidSoftphoneLicense.
                            if (l.LicenseType.StartsWith(LicenseTypeSuffix))
                            {
                                ValidSoftphoneLicense = l;
                            }
                        }
                        else
                        {
                            // Entries that are not Valid have their claim refreshed and are
                            // collected in the local list named validLicenses. That list replaces
                            // the caller's list through ref.
                            l.RefreshClaim();
                            validLicenses.Add(l);
                            Trace.Instance.TraceVerbose(string.Format("Invalid License: Type [{0}] Claim Failed ", l.LicenseType));
                        }
                    }
                    deferredLicenses = validLicenses;
                }
                else if (ireturn == InvokeResult.Terminal)
                {
                    TerminalErrorReceived = true;
                    success = false;
                }
                else
                {
                    success = false;
                    Trace.Instance.TraceVerbose(getClaimsConfigRequest.FailureMessage);
                }
            }
            else
            {
                Trace.Instance.TraceVerbose(Data.DebugStrings.NoLicenses);
            }
            Trace.Instance.TraceStop();
            return success;
        }

        /// <summary>
        /// Sends one activation request tagged with the MAC and the application version. Only a
        /// Terminal result has an effect, setting the shared flag; other results that are not Ok
        /// are neither traced nor returned.
        /// </summary>
        private void SaveDeferredActivations(string MAC, List<ServerLicense> serverLicenses, List<ServerLicense> freeLicenses)
        {
            if (serverLicenses.Count > 0)
            {
                Portal.ActivationRequest activationRequest = new Portal.ActivationRequest();
                activationRequest.MAC = MAC;
                activationRequest.Version = ApplicationHelper.ApplicationVersion.ToString();
                activationRequest.Activations = BuildActivations(serverLicenses, freeLicenses);

                InvokeResult ret = activationRequest.Invoke(authError);
                if (ret == InvokeResult.Ok)
                {
                    return;
                }
                else if (ret == InvokeResult.Terminal)
                {
                    TerminalErrorReceived = true;
                }
            }
        }

        /// <summary>
        /// Returns one slot per server license, in order. Example: serverLicenses [A, B] with
        /// freeLicenses [A] gives [activation of A, null]. A null serverLicenses gives an empty
        /// array.
        /// </summary>
        internal Data.ToolActivation[] BuildActivations(List<ServerLicense> serverLicenses, List<ServerLicense> freeLicenses)
        {
            Data.ToolActivation[] toolActivations = null;
            if (serverLicenses != null)
            {
                toolActivations = new Data.ToolActivation[serverLicenses.Count];
                int i = 0;
                foreach (ServerLicense serverLicense in serverLicenses)
                {
                    // Takes the first entry of the same type. With no match the slot stays null,
                    // so the array may contain nulls.
                    ServerLicense license = freeLicenses.Find(f => f.LicenseType.Equals(serverLicense.LicenseType));
                    if (license != null)
                    {
                        toolActivations[i] = license.CreateToolActivation();
                    }
                    i += 1;
                }
            }
            else
            {
                toolActivations = new Data.ToolActivation[0];
            }
            return toolActivations;
        }

        private Predicate<ServerLicense> MatchSoftphone(string licensePrefix)
        {
            // Exact type equality, used to avoid adding the same type twice.
            return x => x.LicenseType.Equals(licensePrefix);
        }

        private Predicate<ServerLicense> MatchUserLicense(string licenseType)
        {
            // Prefix match, so every type that begins with the given text qualifies.
            return x => x.LicenseType.StartsWith(licenseType);
        }

        private Predicate<FreeLicense> MatchFreeUserLicense(string licenseType)
        {
            // Also excludes types already in ValidLicenses, so the result depends on when it is
            // evaluated; FindAll applies it immediately.
            return x => x.licenseType.StartsWith(licenseType) && isUniqueFreeLicense(x);
        }

        private Predicate<ServerLicense> MatchEnabledLicense()
        {
            return x => x.Enabled;
        }

        private bool isUniqueFreeLicense(ServerLicense s)
        {
            bool ret = true;
            foreach (ServerLicense sl in ValidLicenses)
            {
                if (sl.LicenseType.Equals(s.LicenseType))
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Linear scan that returns true when no validated license has exactly this type; an empty
        /// ValidLicenses gives true.
        /// </summary>
        private bool isUniqueFreeLicense(FreeLicense s)
        {
            bool ret = true;
            foreach (ServerLicense sl in ValidLicenses)
            {
                if (sl.LicenseType.Equals(s.licenseType))
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        private Predicate<ServerLicense> MatchSoftphoneLicense(ServerLicense s)
        {
            return x => x.Equals(s);
        }

        private Predicate<FreeLicense> MatchFreeSoftphoneLicense(ServerLicense s)
        {
            return x => x.licenseType.Equals(s.LicenseType);
        }

        /// <summary>
        /// Runs when the notifier sees a Terminal result and clears the flag that the callers set
        /// when Invoke returns Terminal.
        /// </summary>
        private void Config_AuthenticationError(object sender, EventArgs e)
        {
            TerminalErrorReceived = false;
        }
    }
}
