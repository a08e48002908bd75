/*
 * Holds the settings a phone system sends to this client and applies them from either a line-based
 * text format or JSON. The constructor seeds defaults, parses non-empty text through Update and
 * then publishes the instance as the static Current; empty input instead gets fixed fallbacks for
 * audio channels, conferences and intercom. Both update paths run under one lock, compare
 * IsVortexCompatible before and after once initialized, and throw on a change. Text flows through
 * doUpdate into processParameter, JSON through doUpdateWithJson, and both share the physical-key
 * and ACD busy-reason helpers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using System.IO;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Fields are overwritten in place by each update, and since clear changes nothing, a setting
    /// absent from a later update keeps its earlier value.
    /// </summary>
    public class PhoneParameters
    {

        /// <summary>
        /// Names that precede the ';' in a text entry; processParameter acts only on the names its
        /// switch lists and ignores every other name.
        /// </summary>
        private const String CONST_ParamAutoAnswerAlways = "AutoAnswerAlways";
        private const String CONST_ParamAutoHold = "AutoHold";
        private const String CONST_ParamAutoOffHold = "AutoOffHold";
        private const String CONST_ParamCallDurationTimer = "CallDurationTimer";
        private const String CONST_ParamCallHistoryDepth = "CallHistoryDepth";
        private const String CONST_ParamCallerIdDisplay = "CallerIdDisplay";
        private const String CONST_ParamClockMode = "ClockMode";
        private const String CONST_ParamCountMissedLineAppCalls = "CountMissedLineAppCalls";
        private const String CONST_ParamDoNotDisturbMode = "DoNotDisturbMode";
        private const String CONST_ParamDtmfFeedback = "DtmfFeedback";
        private const String CONST_ParamE911CallerID = "E911CallerID";
        private const String CONST_ParamHoldButtonMode = "HoldButtonMode";
        private const String CONST_ParamHoldReminderMode = "HoldReminderMode";
        private const String CONST_ParamHoldReminderTimeout = "HoldReminderTimeout";
        private const String CONST_ParamIntercommAutoAnswer = "IntercommAutoAnswer";
        private const String CONST_ParamIntrusionAccept = "IntrusionAccept";
        private const String CONST_ParamKeypadDialingEnable = "KeypadDialingEnable";
        private const String CONST_ParamLcdBrightness = "LcdBrightness";
        private const String CONST_ParamLcdContrast = "LcdContrast";
        private const String CONST_ParamLcdMaxBrightness = "LcdMaxBrightness";
        private const String CONST_ParamLegacyTransfer = "LegacyTransfer";
        private const String CONST_ParamMaxAudioChannels = "MaxAudioChannels";
        private const String CONST_ParamMaxConferences = "MaxConferences";
        private const String CONST_ParamMyBrandName = "MyBrandName";
        private const String CONST_ParamMyModelName = "MyModelName";
        private const String CONST_ParamMyProductDesc = "MyProductDesc";
        private const String CONST_ParamMySerialNumberLabel = "MySerialNumberLabel";
        private const String CONST_ParamOffHookAnswer = "OffHookAnswer";
        private const String CONST_ParamOffHookRinging = "OffHookRinging";
        private const String CONST_ParamOnHookDialing = "OnHookDialing";
        private const String CONST_ParamPagingEnableMode = "PagingEnableMode";
        private const String CONST_ParamParkingOrbitPopups = "ParkingOrbitPopups";
        private const String CONST_ParamPersonalSpedDial = "PersonalSpedDial";
        private const String CONST_ParamPhoneFeatureSet = "PhoneFeatureSet";
        private const String CONST_ParamPhysicalKeys = "PhysicalKeys";
        private const String CONST_ParamQuickTransfer = "QuickTransfer";
        private const String CONST_ParamRedialMemory = "RedialMemory";
        private const String CONST_ParamRingtoneFamily = "RingtoneFamily";
        private const String CONST_ParamSideToneDisable = "SideToneDisable";
        private const String CONST_ParamSidecarsAttached = "SidecarsAttached";
        private const String CONST_ParamVisualRinging = "VisualRinging";
        private const String CONST_ParamVisualVoicemail = "VisualVoicemail";
        private const String CONST_ParamVolumeSettings = "VolumeSettings";
        private const String CONST_ParamVoicemailEnabled = "VoicemailEnabled";
        private const String CONST_ParamPcpKeepAliveTime = "PcpKeepAliveTime";
        private const String CONST_ParamACDBusyReasonStrtIdx = "AcdBusyReasonStrtIdx";
        private const String CONST_ParamACDBusyReasons = "AcdBusyReasons";
        private const String CONST_ParamCellPhoneDial = "CellPhoneDial";
        private const String CONST_ParamUseServerDialPlan = "UseServerDialPlan";
        private const String CONST_ParamBusyLampFieldFwd = "BusyLampFieldFwd";
        private const String CONST_ParamParkListFilter = "ParkListFilter";
        /// <summary>
        /// A line feed ends a text entry, except that a doubled line feed is kept inside the value
        /// (see doUpdate).
        /// </summary>
        private const char CONST_ParameterEntrySeparator = (char)10;
        /// <summary>
        /// Splits an entry into name and value at the first ';'.
        /// </summary>
        private const char CONST_ParameterValueSeparator = (char)';';
        /// <summary>
        /// Separates items inside list values such as physical keys and ACD busy reasons.
        /// </summary>
        private const char CONST_ParameterListSeparator = (char)',';
        private const String CONST_AutoAnswerOptionsNone = "0";
        private const String CONST_AutoAnswerOptionsIntercomOnly = "1";
        private const String CONST_AutoAnswerOptionsIntercomAndPaging = "2";
        private const String CONST_AutoAnswerOptionsPagingOnly = "3";
        private const String CONST_OffHookAnswerVoicemailOnly = "4";
        private const String CONST_OffHookAnswerNone = "5";
        private const String CONST_OffHookAnswerSecretary = "6";
        private const String CONST_OffHookAnswerScreeningMenu = "7";
        private const String CONST_OffHookAnswerVoicemailFirst = "8";
        private const String CONST_OnHookDialingDisabled = "9";
        private const String CONST_HoldButtonModeWhileTransfer = "10";
        private const String CONST_HoldButtonModeAlways = "11";
        private const String CONST_CallerIDAccountName = "12";
        private const String MODEL_VIBE_MESSAGE_CENTER = "VORTEX";
        private const String MODEL_VIBE_MESSAGE_CENTER_LEGACY = "WISP";
        private const String MODEL_SOFTPHONE_PROD_NUM = "93";
        private const String MODEL_SOFTPHONE = "Windows Softphone";
        private bool m_allowsIntercom;
        private int m_callHistoryDepth;
        private int m_maxAudioChannels;
        private int m_maxConferences;
        /// <summary>
        /// Null until a keep-alive time has been received in either format.
        /// </summary>
        private int? m_keepAliveTime;
        /// <summary>
        /// Null until a start index arrives; setACDBusyReasons waits for it before pushing
        /// anything.
        /// </summary>
        private int? m_acdBusyReasonIndex;
        /// <summary>
        /// Null until the constructor has parsed non-empty text; only after that do updates compare
        /// IsVortexCompatible. An instance built from empty input and later fed JSON never has this
        /// set.
        /// </summary>
        private bool? m_initialized;
        /// <summary>
        /// Starts as an empty string so IsVortexCompatible can call ToUpperInvariant before any
        /// model name arrives.
        /// </summary>
        private string m_model;
        private string m_productDescription;
        private string[] m_acdBusyReasonStrings;
        private ClockMode m_clockMode;
        private Boolean m_cellPhoneDialingEnabled;
        private Boolean m_useServerDialPlan;
        private Boolean m_busyLampFieldFwd;
        private ParkListFilterMode m_parkListFilter;
        private Boolean m_offHookRinging;
        private Boolean m_voicemailEnabled;
        private Boolean m_dtmfFeedback;
        /// <summary>
        /// Taken by Update, UpdateWithJson and clear; the property getters and setters do not take
        /// it. The lock is reentrant, so clear can lock again inside Update.
        /// </summary>
        private Object m_withMutexLock;

        /// <summary>
        /// Update runs here while Initialized is still null, so the vortex comparison is skipped
        /// for this first parse; only afterwards is the object marked initialized and made Current.
        /// </summary>
        public PhoneParameters(String parameters)
        {
            //default values for properties that may not be set (A.8.0 compatibility):
            m_callHistoryDepth = 20;
            m_model = "";
            m_withMutexLock = new Object();
            if (parameters != null && parameters != "")
            {
                this.Update(parameters);
                m_initialized = true;
                Current = this;
            }
            else
            {
                //default the audio channels/conferences when the server does not supply a ServerPhoneParameters.
                //having no parameters is interpreted as the server having less than 0.2.1, in which case the
                //audio channels and conferences are maxed to number of audio/conference channels
                this.MaxAudioChannels = 6;
                this.MaxConferences = 6;
                this.AllowsIntercom = true;
            }
        }

        /// <summary>
        /// True when the upper-cased model starts with MODEL_VIBE_MESSAGE_CENTER and the
        /// description contains MODEL_SOFTPHONE, or the model starts with the legacy prefix and the
        /// description contains MODEL_SOFTPHONE_PROD_NUM. Only Model is upper-cased; the Contains
        /// checks are case-sensitive. Because &amp;&amp; short-circuits, ProductDescription is read
        /// only after a model prefix has matched.
        /// </summary>
        public bool IsVortexCompatible
        {
            get
            {
                return (((Model.ToUpperInvariant().StartsWith(MODEL_VIBE_MESSAGE_CENTER)) &&
                    (ProductDescription.Contains(MODEL_SOFTPHONE))) ||
                    ((Model.ToUpperInvariant().StartsWith(MODEL_VIBE_MESSAGE_CENTER_LEGACY)) &&
                    (ProductDescription.Contains(MODEL_SOFTPHONE_PROD_NUM))));
            }
        }

        /// <summary>
        /// Set to true by the empty-input constructor or when physical keys include feature 17;
        /// nothing here sets it back to false.
        /// </summary>
        public bool AllowsIntercom
        {
            get { return m_allowsIntercom; }
            private set{ m_allowsIntercom = value;}
        }
        /// <summary>
        /// Stays at the constructor default of 20 when the server sends no depth.
        /// </summary>
        public int CallHistoryDepth
        {
            get { return m_callHistoryDepth; }
            private set { m_callHistoryDepth = value; }
        }
        public int MaxAudioChannels
        {
            get { return m_maxAudioChannels; }
            protected set { m_maxAudioChannels = value; }
        }

        public int MaxConferences
        {
            get { return m_maxConferences; }
            private set { m_maxConferences = value; }
        }

        /// <summary>
        /// Null means the server has not sent PcpKeepAliveTime.
        /// </summary>
        internal int? KeepAliveTime
        {
            get { return m_keepAliveTime; }
            private set { m_keepAliveTime = value; }
        }
        private int? ACDBusyReasonIndex
        {
            get { return m_acdBusyReasonIndex; }
            set { m_acdBusyReasonIndex = value; }
        }
        private bool? Initialized
        {
            get { return m_initialized; }
            set { m_initialized = value; }
        }

        private String Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        public String ProductDescription
        {
            get { return m_productDescription; }
            private set { m_productDescription = value; }
        }

        private string[] ACDBusyReasonStrings
        {
          get { return m_acdBusyReasonStrings; }
          set { m_acdBusyReasonStrings = value; }
        }

        public ClockMode ClockDisplayMode
        {
            get { return m_clockMode; }
            set { m_clockMode = value; }
        }

        public Boolean IsCellPhoneDialingEnabled
        {
            get { return m_cellPhoneDialingEnabled; }
            private set { m_cellPhoneDialingEnabled = value; }
        }

        public Boolean UseServerDialPlan
        {
            get { return m_useServerDialPlan; }
            private set { m_useServerDialPlan = value; }
        }

        public Boolean BusyLampFieldFwd
        {
            get { return m_busyLampFieldFwd; }
            private set { m_busyLampFieldFwd = value; }
        }

        /// <summary>
        /// The parameters the phone system sent last.
        /// </summary>
        public static PhoneParameters Current { get; private set; }

        public ParkListFilterMode ParkListFilter
        {
            get { return m_parkListFilter; }
            private set { m_parkListFilter = value; }
        }

        public Boolean OffHookRinging
        {
            get { return m_offHookRinging; }
            set { m_offHookRinging = value; }
        }

        public Boolean IsVoicemailEnabled
        {
            get { return m_voicemailEnabled; }
            private set { m_voicemailEnabled = value; }
        }

        public Boolean DtmfFeedbackEnabled
        {
            get { return m_dtmfFeedback; }
            private set { m_dtmfFeedback = value; }
        }

        /// <summary>
        /// Applies text-format parameters. If the object is already initialized, the vortex flag is
        /// read before and after, and a mismatch throws after the new values are stored, so the
        /// object keeps them. Exceptions from Int32.Parse or Boolean.Parse in processParameter
        /// reach the caller, with entries parsed before the bad one already applied.
        /// </summary>
        public void Update(String paramters)
        {
            lock (m_withMutexLock)
            {
                bool? wasVortexCompatible = null;
                if (Initialized == true)
                {
                    wasVortexCompatible = IsVortexCompatible;
                }
                // clear only takes the reentrant lock and changes no field, so values not named in
                // this update survive.
                this.clear();
                this.doUpdate(paramters);
                if (wasVortexCompatible != null && (bool)wasVortexCompatible != IsVortexCompatible)
                {
                    throw new Exception("Lost vortex compatible across an \"update\" -- that's unexpected!");
                }
            }
        }

        /// <summary>
        /// Same sequence as Update for JSON, but every exception raised while deserializing or
        /// applying is caught and traced inside doUpdateWithJson, so only the vortex comparison can
        /// throw from here.
        /// </summary>
        public void UpdateWithJson(String paramters)
        {
            lock (m_withMutexLock)
            {
                bool? wasVortexCompatible = null;
                if (Initialized == true)
                {
                    wasVortexCompatible = IsVortexCompatible;
                }
                this.clear();
                this.doUpdateWithJson(paramters);
                if (wasVortexCompatible != null && wasVortexCompatible != IsVortexCompatible)
                {
                    throw new Exception("Lost vortex compatible across an \"update\" -- that's unexpected!");
                }
            }
        }

        public void clear()
        {
            lock (m_withMutexLock)
            {
            }
        }

        /// <summary>
        /// Walks the text one entry at a time: the name runs up to the first ';', the value runs to
        /// the next line feed, and remaining is cut past it. Example: 'A;x\n\ny\nB;2' yields A with
        /// value 'x\n\ny' and then B with '2', because a line feed followed by another line feed is
        /// absorbed into the value. Name and value are trimmed before processParameter.
        /// </summary>
        private void doUpdate(String parameters)
        {
            //break the parameters into individual lines:
            String line, name;
            String remaining = parameters;
            while (remaining.Length > 0)
            {
                // The ';' search spans lines, so text before a line feed that has no ';' lands in
                // parameter and is handled by the else branch below.
                int separatorIndex = remaining.IndexOf(CONST_ParameterValueSeparator);
                // A ';' at index 0, or no ';' at all, stops parsing and everything after is
                // ignored.
                if (separatorIndex > 0)
                {
                    String parameter = remaining.Substring(0, separatorIndex);
                    int valueIndex = parameter.Length + 1;
                    int valueEntry = remaining.IndexOf(CONST_ParameterEntrySeparator);
                    // Taken when the line feed lies beyond the start of the value or there is
                    // none; otherwise the line feed comes before the ';' or sits right after it.
                    if (valueIndex < valueEntry || valueEntry < 0)
                    {
                        //the end of the parameter value is defined as the end of the line or the end of the string:
                        for (; valueEntry > 0 && valueEntry + 1 < remaining.Length && remaining[valueEntry + 1] == CONST_ParameterEntrySeparator; valueEntry = remaining.IndexOf(CONST_ParameterEntrySeparator, valueEntry + 2)) ;
                        // The loop above skipped every doubled line feed; valueEntry is now the
                        // first single line feed, or -1 when none follows and the value runs to
                        // the end.
                        if (valueEntry > 0)
                        {
                            name = remaining.Substring(valueIndex, valueEntry - valueIndex);
                            // Skips the value and its terminating line feed; e.g. 'A;1\nB;2'
                            // leaves 'B;2' for the next pass.
                            remaining = remaining.Substring(valueIndex + name.Length + 1);
                        }
                        else
                        {
                            name = remaining.Substring(valueIndex);
                            remaining = string.Empty;
                        }
                        this.processParameter(parameter.Trim(), name.Trim());
                    }
                    else
                    {
                        // Drops everything through the line feed: a line without ';' is discarded,
                        // and so is an entry with an empty value such as 'A;\nB;1', whose line
                        // feed sits exactly at valueIndex.
                        remaining = remaining.Substring(valueEntry + 1);
                    }
                }
                else
                {
                    //if we can't find the parameter separator, there are no more name-value pairs:
                    remaining = string.Empty;
                }
            }
        }
        /// <summary>
        /// Deserializes the JSON text into PhoneParametersJson and applies it. On failure the raw
        /// text and exception are traced and swallowed, so fields set before the failure stay set.
        /// </summary>
        private void doUpdateWithJson(String jsonParamters)
        {
            try
            {
                Trace.Instance.TraceVerbose("S->C: \n" + jsonParamters);
                var stream = new MemoryStream(CharacterEncoder.GetBytes(jsonParamters));

                var deserializer =
                    new DataContractJsonSerializer(typeof(PhoneParametersJson));
                PhoneParametersJson parameters =
                    (PhoneParametersJson)deserializer.ReadObject(stream);

                doUpdateWithJson(parameters);
            }
            catch (Exception e)
            {
                Trace.Instance.TraceError("Error deserializing ServerParameters: " + jsonParamters);
                Trace.Instance.TraceError(e);
            }
        }

        /// <summary>
        /// Applies only what the JSON supplied: nullable numbers must have a value and strings must
        /// be non-empty, so absent or null members leave current values untouched.
        /// </summary>
        private void doUpdateWithJson(PhoneParametersJson parameters)
        {
            if (parameters.CallHistoryDepth.HasValue)
            {
                CallHistoryDepth = parameters.CallHistoryDepth.Value;
            }

            if (!string.IsNullOrEmpty(parameters.ModelName))
            {
                Model = parameters.ModelName;
            }

            if (!string.IsNullOrEmpty(parameters.ProductDescription))
            {
                ProductDescription = parameters.ProductDescription;
            }

            if (parameters.ClockMode.HasValue)
            {
                ClockDisplayMode = (ClockMode) parameters.ClockMode.Value;
            }
            
            if (parameters.PcpKeepAliveTime.HasValue)
            {
                KeepAliveTime = parameters.PcpKeepAliveTime.Value;
            }

            if (parameters.MaxAudioChannels.HasValue)
            {
                MaxAudioChannels = parameters.MaxAudioChannels.Value;
            }

            if (parameters.MaxConferences.HasValue)
            {
                MaxConferences = parameters.MaxConferences.Value;
            }

            if (!string.IsNullOrEmpty(parameters.PhysicalKeys))
            {
                this.updatePhoneFeatureSetParameters(parameters.PhysicalKeys);
            }

            // Reasons are applied before the start index. setACDBusyReasons runs after each, so
            // when both arrive together the later call is the one carrying the new index.
            if (!string.IsNullOrEmpty(parameters.AcdBusyReasons))
            {
                this.updateACDBusyReasons(parameters.AcdBusyReasons);
            }
            
            if (parameters.AcdBusyReasonStrtIdx.HasValue)
            {
                ACDBusyReasonIndex = parameters.AcdBusyReasonStrtIdx.Value;
                setACDBusyReasons();
            }

            if (parameters.IsCellPhoneDialingEnabled.HasValue)
            {
                IsCellPhoneDialingEnabled = parameters.IsCellPhoneDialingEnabled.Value;
            }
            
            // These flags arrive as integers, and only 1 counts as enabled.
            if (parameters.IsVoicemailEnabled.HasValue)
            {
                IsVoicemailEnabled = (parameters.IsVoicemailEnabled.Value == 1);
            }

            if (parameters.DtmfFeedbackEnabled.HasValue)
            {
                DtmfFeedbackEnabled = (parameters.DtmfFeedbackEnabled.Value == 1);
            }


            // Call history is a JSON string nested inside the JSON; it is parsed into a list, but
            // only its count is traced and nothing is stored.
            if (!string.IsNullOrEmpty(parameters.CallHistory))
            {
                var stream = new MemoryStream(CharacterEncoder.GetBytes(parameters.CallHistory));
                var deserializer =
                    new DataContractJsonSerializer(typeof(List<CallHistoryEntryJson>));
                var history =
                    (List<CallHistoryEntryJson>)deserializer.ReadObject(stream);
                Trace.Instance.TraceVerbose("Call History count: " + history.Count);
            }
        }


        /// <summary>
        /// The value first goes through a regular-expression replacement whose pattern and
        /// replacement come from the App.Strings table, then the name selects the target.
        /// Int32.Parse throws on non-numeric text. CallHistoryDepth, PcpKeepAliveTime,
        /// MaxAudioChannels and MaxConferences skip empty values, but an empty ClockMode value
        /// makes Int32.Parse throw.
        /// </summary>
        private void processParameter(String parameterName, String parameter)
        {
            parameter = Regex.Replace(parameter, App.Strings.ReadString(127033), App.Strings.ReadString(127036));
            switch (parameterName)
            {
                case CONST_ParamCallHistoryDepth:
                    if (parameter != null && parameter.Length > 0)
                    {
                        this.CallHistoryDepth = Int32.Parse(parameter);
                    }
                    break;
                case CONST_ParamMyModelName:
                    this.Model = parameter;
                    break;
                case CONST_ParamMyProductDesc:
                    this.ProductDescription = parameter;
                    break;
                case CONST_ParamClockMode:
                    this.ClockDisplayMode = (ClockMode)Int32.Parse(parameter);
                    break;
                case CONST_ParamPcpKeepAliveTime:
                    if (parameter != null && parameter.Length > 0)
                    {
                        this.KeepAliveTime = Int32.Parse(parameter);
                    }
                    break;
                case CONST_ParamMaxAudioChannels:
                    if (parameter != null && parameter.Length > 0)
                    {
                        this.MaxAudioChannels = Int32.Parse(parameter);
                    }
                    break;
                case CONST_ParamMaxConferences:
                    if (parameter != null && parameter.Length > 0)
                    {
                        this.MaxConferences = Int32.Parse(parameter);
                    }
                    break;
                case CONST_ParamPhysicalKeys:
                    this.updatePhoneFeatureSetParameters(parameter);
                    break;
                case CONST_ParamACDBusyReasons:
                    this.updateACDBusyReasons(parameter);
                    break;
                // An empty index keeps the stored one, but the push is still attempted with
                // whatever reasons and index are stored.
                case CONST_ParamACDBusyReasonStrtIdx:
                    if (parameter.Length > 0)
                    {
                        this.ACDBusyReasonIndex = Int32.Parse(parameter);
                    }
                    this.setACDBusyReasons();
                    break;
                case CONST_ParamCellPhoneDial:
                    // Flags in this switch count as true only for the exact text '1'.
                    this.IsCellPhoneDialingEnabled = parameter == "1";
                    break;
                case CONST_ParamUseServerDialPlan:
                    this.UseServerDialPlan = parameter == "1";
                    break;
                case CONST_ParamBusyLampFieldFwd:
                    this.BusyLampFieldFwd = parameter == "1";
                    break;
                case CONST_ParamParkListFilter:
                    this.updateParkListFilter(parameter);
                    break;
                case CONST_ParamOffHookRinging:
                    this.OffHookRinging = parameter == "1";
                    break;
                case CONST_ParamVoicemailEnabled:
                    // Boolean.Parse accepts 'True' or 'False' in any case and throws on '1' or
                    // empty text.
                    IsVoicemailEnabled = Boolean.Parse(parameter);
                    break;
                case CONST_ParamDtmfFeedback:
                    this.DtmfFeedbackEnabled = parameter == "1";
                    break;
            }
        }

        /// <summary>
        /// Only '0' and '2' are recognized; any other value, including '1', is traced as
        /// unsupported and falls back to Disabled.
        /// </summary>
        private void updateParkListFilter(String parameter)
        {
            switch (parameter)
            {
                case "0":
                    // 0 = disabled
                    this.ParkListFilter = ParkListFilterMode.Disabled;
                    break;
                case "2":
                    // 2 = local filter only
                    this.ParkListFilter = ParkListFilterMode.LocalFilterOnly;
                    break;
                default:
                    Trace.Instance.TraceWarning("WARNING:  Server parameter " + parameter + " was ignored as unsupported.");
                    this.ParkListFilter = ParkListFilterMode.Disabled;
                    break;
            }
        }

        /// <summary>
        /// Splits on commas and grants intercom when any item is exactly '17'. For example,
        /// '3,17,22' sets AllowsIntercom, while ' 17' with a leading space does not match because
        /// items are not trimmed. Other codes are ignored, and the flag is never cleared here.
        /// </summary>
        private void updatePhoneFeatureSetParameters(String phoneFeatureSet)
        {
            foreach (String phoneFeature in phoneFeatureSet.Split(CONST_ParameterListSeparator))
            {
                switch (phoneFeature)
                {
                    case "17":
                        this.AllowsIntercom = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Splits the comma-separated reason text, so 'Lunch,Meeting' becomes two strings, stores
        /// them and then tries the push.
        /// </summary>
        private void updateACDBusyReasons(String acdBusyReasons)
        {
            String[] acdBusyReasonStrings = acdBusyReasons.Split(CONST_ParameterListSeparator);
            if (acdBusyReasonStrings.Length > 0)
            {
                ACDBusyReasonStrings = acdBusyReasonStrings;
                setACDBusyReasons();
            }
        }

        /// <summary>
        /// Pushes to ACDBusyReasons only when both the reason strings and the start index are
        /// stored, so whichever of the two arrives last triggers it. Values kept from earlier
        /// updates count here too.
        /// </summary>
        private void setACDBusyReasons()
        {
            if (null != ACDBusyReasonStrings)
            {
                if (ACDBusyReasonIndex != null)
                {
                    Trace.Instance.WriteLine(string.Format("Set ACD busy reason index: {0}, strings: {1}", ACDBusyReasonIndex, ACDBusyReasonStrings));
                    ACDBusyReasons.SetBusyReasons((int)ACDBusyReasonIndex, ACDBusyReasonStrings);
                }
            }
        }
     }
}
