/*
 * Builds a phone's appearance configuration from a text block sent by a server and exposes the
 * result as typed appearance collections. Update clears the parsed state under a lock. ParseConfig
 * then splits the text into name/value lines and hands each pair to ReadConfigString. That method
 * fills the two call limits, the software version and the station's own call appearance, or fills
 * the per-type appearance dictionaries through AddAppearances and an AppearanceRegistry. The
 * configuration counts as valid only when both limits, the station appearance and a software
 * version above 1.889 were read; otherwise everything is cleared again.
 */
namespace Fensatix.Interact.Phone
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;

    using Fensatix.Utility;

    using App;

    /// <summary>
    /// Holds one parsed configuration at a time, which Update replaces wholesale; _objectLock is
    /// taken by Update, Clear, Valid and DefaultAppearance, while the collection getters and
    /// IsUserAllowed read fields without it.
    /// </summary>
    public class LegacyStationAppearanceConfiguration : PfkAndAppearanceConfiguration
    {
        #region Constants and Fields

        /// <summary>
        /// Ends each name/value line in the server text; ParseConfig searches for it to cut out
        /// each value.
        /// </summary>
        private const char LineFeedChar = '\n';

        /// <summary>
        /// Key whose numeric value ReadConfigString parses into _myCallLimit.
        /// </summary>
        private const string LimitName = "ActiveCallsLimit";

        /// <summary>
        /// Key whose numeric value ReadConfigString parses into _activeLimit.
        /// </summary>
        private const string VersionName = "ConfigFileVersion";

        private const string CurrentPhoneDescriptionName = "CurrentPhoneDescription";

        private const string SoftwareVersionName = "SoftwareVersion";

        /// <summary>
        /// Key whose value is the whole appearance list handed to AppearanceRegistry.
        /// </summary>
        private const string AppearanceListName = "StationAppearances";

        /// <summary>
        /// Splits the CurrentPhoneDescription value into the field array given to the
        /// CallAppearance constructor.
        /// </summary>
        private const char FieldDelimiter = ',';

        /// <summary>
        /// The _software version use white space.
        /// </summary>
        private readonly Version _softwareVersionUseWhiteSpace = new Version("1.889");

        /// <summary>
        /// The _call appearances.
        /// </summary>
        private Dictionary<string, CallAppearance> _callAppearances = new Dictionary<string, CallAppearance>();

        /// <summary>
        /// The _shared appearances.
        /// </summary>
        private Dictionary<string, SharedAppearance> _sharedAppearances = new Dictionary<string, SharedAppearance>();

        /// <summary>
        /// The _line appearances.
        /// </summary>
        private Dictionary<string, LineAppearance> _lineAppearances = new Dictionary<string, LineAppearance>();

        /// <summary>
        /// The _monitor appearances.
        /// </summary>
        private Dictionary<string, Appearance> _monitorAppearances = new Dictionary<string, Appearance>();

        /// <summary>
        /// The _queue appearances.
        /// </summary>
        private Dictionary<string, RingAppearance> _queueAppearances = new Dictionary<string, RingAppearance>();

        /// <summary>
        /// The _acd appearances.
        /// </summary>
        private Dictionary<string, RingAppearance> _acdAppearances = new Dictionary<string, RingAppearance>();

        /// <summary>
        /// The _object lock.
        /// </summary>
        private readonly object _objectLock = new object();

        /// <summary>
        /// The _active limit.
        /// </summary>
        private int? _activeLimit;

        /// <summary>
        /// The _my call limit.
        /// </summary>
        private int? _myCallLimit;

        /// <summary>
        /// The _valid.
        /// </summary>
        private bool _valid;

        /// <summary>
        /// The _ringing appearance.
        /// </summary>
        private CallAppearance _ringingAppearance;

        /// <summary>
        /// The appearances.
        /// </summary>
        private List<RingAppearance> _appearances = new List<RingAppearance>();

        /// <summary>
        /// The _use server dial plan.
        /// </summary>
        private bool _useServerDialPlan;

        /// <summary>
        /// Nothing in this class adds to this list, so ContactParkExtensions returns it empty.
        /// </summary>
        private readonly IReadOnlyList<string> _contactParkExtensions = new List<string>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Sets the dial-plan flag before parsing because ReadConfigString passes it to
        /// CallAppearance and AppearanceRegistry during Update; reversing the two lines would build
        /// appearances with the flag still false.
        /// </summary>
        public LegacyStationAppearanceConfiguration(string config, bool useServerDialPlan) : this()
        {
            this._useServerDialPlan = useServerDialPlan;

            this.Update(config, null);
        }

        /// <summary>
        /// Leaves the object empty and invalid, with DefaultAppearance null and the dial-plan flag
        /// false, until Update is called.
        /// </summary>
        public LegacyStationAppearanceConfiguration()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Starts as Version() (0.0), which is below the 1.889 threshold, so text without a
        /// SoftwareVersion line never validates.
        /// </summary>
        public Version SoftwareVersion { get; private set; } = new Version();

        public List<RingAppearance> Appearances
        {
            get
            {
                // Returns the live list, not a copy: Clear empties this same instance in place,
                // while AddAppearances swaps in a new list, so a reference taken earlier may be
                // emptied or go stale.
                return this._appearances;
            }

            private set
            {
                this._appearances = value;
            }
        }

        /// <summary>
        /// Gets current SIP sub line configuration.
        /// </summary>
        public List<LineAppearance> LineAppearances => new List<LineAppearance>(this._lineAppearances.Values);

        /// <summary>
        /// Gets current queue configuration.
        /// </summary>
        public List<RingAppearance> QueueAppearances => new List<RingAppearance>(this._queueAppearances.Values);

        public BluetoothAppearance BluetoothAppearance
        {
            get
            {
                // No Bluetooth appearance is built from this configuration format.
                return null;
            }
        }

        /// <summary>
        /// Like the other typed getters, returns a fresh copy of the dictionary values, so callers
        /// may change the list without touching stored state.
        /// </summary>
        public List<RingAppearance> AcdAppearances => new List<RingAppearance>(this._acdAppearances.Values);

        /// <summary>
        /// Gets all the queue alarm appearences
        /// </summary>
        public List<QueueAlarm> QueueAlarms
        {
            get
            {
                // A new empty list on each call; queue alarms are not read from this format.
                var alarmAppr = new List<QueueAlarm>();

                return alarmAppr;
            }
        }

        public List<SuperviseAppearance> SuperviseAppearances
        {
            get
            {
                // A new empty list on each call; supervise appearances are not read from this
                // format.
                var superviseAppr = new List<SuperviseAppearance>();

                return superviseAppr;
            }
        }

        /// <summary>
        /// Gets current intercome configuration.
        /// </summary>
        public CallAppearance IntercomAppearance => this.DefaultAppearance;

        #endregion

        /// <summary>
        /// Gets list of allowed contact park extensions configuration.
        /// </summary>
        public IReadOnlyList<string> ContactParkExtensions { get { return this._contactParkExtensions; } }

        /// <summary>
        /// Gets a value indicating whether is valid flag.
        /// </summary>
        public bool Valid
        {
            get
            {
                // Taken so a reader cannot see _valid mid-update, when ParseConfig has set it true
                // but has not yet run the final checks.
                lock (this._objectLock)
                {
                    return this._valid;
                }
            }
        }

        /// <summary>
        /// Gets current station configuration.
        /// </summary>
        public CallAppearance DefaultAppearance
        {
            get
            {
                lock (this._objectLock)
                {
                    return this._ringingAppearance;
                }
            }
        }

        /// <summary>
        /// Update configuration from server.
        /// </summary>
        /// <param name="configData">configuration from server.</param>
        /// <param name="unused">line config from server--not used.</param>
        public void Update(string configData, string unused)
        {
            // The lock spans the clear, the parse and the second clear, so readers that take it
            // see either the old or the finished new state.
            lock (this._objectLock)
            {
                // Starting from empty means keys missing from the new text keep no values from the
                // previous configuration.
                this.Clear();

                Trace.Instance.TraceVerbose(configData);
                // A failed parse wipes partly read values so an invalid configuration exposes no
                // appearances; an exception from int.Parse or Version instead leaves the method
                // with whatever was read so far in place.
                if (!this.ParseConfig(configData))
                {
                    this.Clear();
                }
            }
        }

        /// <summary>
        /// Clear the configurations.
        /// </summary>
        private void Clear()
        {
            // Nesting inside Update's lock is fine because a thread may re-enter a Monitor lock it
            // already holds.
            lock (this._objectLock)
            {
                this._activeLimit = null;
                this._myCallLimit = null;

                this._ringingAppearance = null;

                this.SoftwareVersion = new Version();

                this._callAppearances.Clear();
                this._lineAppearances.Clear();
                this._monitorAppearances.Clear();
                this._queueAppearances.Clear();
                this._acdAppearances.Clear();
                this._sharedAppearances.Clear();

                // Clears the list object in place rather than replacing it, so lists previously
                // returned by Appearances are emptied too.
                this._appearances.Clear();

                this._valid = false;
            }
        }

        /// <summary>
        /// Determines whether a particular user extension is in allowed users list per query.
        /// </summary>
        /// <param name="extension">
        /// The extension.
        /// </param>
        /// <returns>
        /// The is user allowed.
        /// </returns>
        public bool IsUserAllowed(string extension)
        {
            // Matches the station's own number, and an empty string also counts as allowed; the
            // field is read directly, so a configuration with CurrentPhoneDescription must have
            // been parsed first.
            return (extension == this._ringingAppearance.Number) || extension == string.Empty;
        }

        /// <summary>
        /// Gets the list of appearances of the specified type
        /// </summary>
        /// <param name="type">The type of appearances to retrieve</param>
        /// <returns>List of appearances of the specified type, empty list of none exist</returns>
        public List<Appearance> GetAppearancesOfType(AppearanceType type)
        {
            // Each case copies one dictionary's values into a new list, so a type with no entries
            // yields an empty list; any other enum value throws InvalidEnumArgumentException.
            switch (type)
            {
                case AppearanceType.Call:
                    return new List<Appearance>(this._callAppearances.Values);

                case AppearanceType.Shared:
                    return new List<Appearance>(this._sharedAppearances.Values);

                case AppearanceType.Line:
                    return new List<Appearance>(this._lineAppearances.Values);

                case AppearanceType.Monitor:
                    return new List<Appearance>(this._monitorAppearances.Values);

                case AppearanceType.Queue:
                    return new List<Appearance>(this._queueAppearances.Values);

                case AppearanceType.Acd:
                    return new List<Appearance>(this._acdAppearances.Values);

                default:
                    throw new InvalidEnumArgumentException("type", (int)type, typeof(AppearanceType));
            }
        }

        public bool HasEmergencyAlertPfks()
        {
            return false;
        }

        /// <summary>
        /// Parse current configuration from server.
        /// </summary>
        /// <param name="input">configuration from server.</param>
        /// <returns>The parse config.</returns>
        private bool ParseConfig(string input)
        {
            // Consumes the text from the front one line at a time; each pass takes the name up to
            // the first space and the value up to the next line feed.
            var data = input;

            // Starts true so the final check depends only on which values were read.
            this._valid = true;

            // Stops when one or no character remains, so a single trailing character is ignored.
            while (data.Length > 1)
            {
                var index = data.IndexOf(' ');

                // A space at position 0, or no space at all, ends parsing and drops the rest of
                // the text.
                if (index > 0)
                {
                    var config = data.Substring(0, index);

                    var valuePlusOffset = config.Length + 1;

                    var end = data.IndexOf(LineFeedChar);

                    // The first space must come before the line feed; if the line feed comes
                    // first, that line is skipped whole, and with no line feed at all the rest of
                    // the text is one value.
                    if (valuePlusOffset < end || end < 0)
                    {
                        // A line feed followed by a single quote is taken as inside a quoted
                        // value. The search moves on to a later line feed, starting five
                        // characters past the current one, until a line feed is found that is not
                        // followed by a quote.
                        while (end > 0 && end + 1 < data.Length && data[end + 1] == '\'')
                        {
                            end = data.IndexOf(LineFeedChar, end + 5);
                        }

                        string value;

                        // With no line feed left, the value runs to the end of the text and the
                        // loop finishes.
                        if (end > 0)
                        {
                            value = data.Substring(valuePlusOffset, end - valuePlusOffset);
                            // Drops the name, the space, the value and the line feed itself.
                            data = data.Substring(valuePlusOffset + value.Length + 1);
                        }
                        else
                        {
                            value = data.Substring(valuePlusOffset);
                            data = string.Empty;
                        }

                        this.ReadConfigString(config.Trim(), value.Trim());
                    }
                    else
                    {
                        data = data.Substring(end + 1);
                    }
                }
                else
                {
                    data = string.Empty;
                }
            }

            this._valid = this._valid && this._activeLimit.HasValue && this._myCallLimit.HasValue && this.SoftwareVersion > this._softwareVersionUseWhiteSpace && this._ringingAppearance != null;

            return this._valid;
        }

        /// <summary>
        /// Read configuration string from server.
        /// </summary>
        /// <param name="name">the config name.</param>
        /// <param name="valueString">the value.</param>
        private void ReadConfigString(string name, string valueString)
        {
            // Strips one leading and one trailing single quote, so 'abc' becomes abc while inner
            // quotes stay.
            var value = Regex.Replace(valueString, "^'|'$", string.Empty);

            // Unknown names fall through with no effect, and a repeated name overwrites what an
            // earlier line set.
            switch (name)
            {
                case VersionName:
                    {
                        // An empty value leaves the limit null, which later fails validation; a
                        // non-numeric one makes int.Parse throw FormatException.
                        if (value.Length > 0)
                        {
                            this._activeLimit = int.Parse(value);

                            return;
                        }

                        break;
                    }

                case LimitName:
                    {
                        if (value.Length > 0)
                        {
                            this._myCallLimit = int.Parse(value);

                            return;
                        }

                        break;
                    }

                case CurrentPhoneDescriptionName:
                    {
                        // An empty value still yields a one-element array holding an empty string.
                        var fields = value.Split(FieldDelimiter);

                        this._ringingAppearance = new CallAppearance(fields, this._useServerDialPlan);

                        return;
                    }

                case SoftwareVersionName:
                    {
                        // ConvertToVersion returns an empty string when the value has fewer than
                        // three dots, and Version throws ArgumentException on an empty string.
                        this.SoftwareVersion = new Version(ConvertToVersion(value));

                        return;
                    }

                case AppearanceListName:
                    {
                        // Replaces, rather than merges with, the collections from any earlier
                        // appearance list in the same text.
                        this.AddAppearances(value);

                        return;
                    }
            }
        }

        /// <summary>
        /// The convert to version.
        /// </summary>
        /// <param name="stationAppearanceList">
        /// The station appearance list.
        /// </param>
        /// <returns>
        /// The convert to version.
        /// </returns>
        private string ConvertToVersion(string stationAppearanceList)
        {
            // Keeps the first three dot-separated parts plus the run of digits after the third
            // dot, dropping any trailing suffix.
            var apr = string.Empty;

            var newLineIndex = 0;
            var matchFound = true;

            // Each pass moves just past the next dot; after three passes the index points at the
            // start of the fourth part.
            for (var i = 0; i < 3; ++i)
            {
                newLineIndex = stationAppearanceList.IndexOf('.', newLineIndex);

                if (newLineIndex < 0)
                {
                    matchFound = false;

                    break;
                }

                newLineIndex += 1;
            }

            if (matchFound)
            {
                var substr = stationAppearanceList.Substring(newLineIndex);
                var numstr = new string(substr.TakeWhile(c => char.IsDigit(c)).ToArray());
                apr = stationAppearanceList.Substring(0, newLineIndex) + numstr;
            }

            return apr;
        }

        /// <summary>
        /// Add a configuration from server.
        /// </summary>
        /// <param name="data">
        /// The appearance data.
        /// </param>
        private void AddAppearances(string data)
        {
            // A fresh registry parses the whole list, and its results are copied into new
            // collections so this object shares no dictionary with the registry.
            var parser = new AppearanceRegistry(this._useServerDialPlan);

            parser.ParseAppearances(data);

            this._callAppearances = new Dictionary<string, CallAppearance>(parser.CallAppearances);

            this._sharedAppearances = new Dictionary<string, SharedAppearance>(parser.SharedAppearances);

            this._lineAppearances = new Dictionary<string, LineAppearance>(parser.LineAppearances);

            this._monitorAppearances = new Dictionary<string, Appearance>(parser.MonitorAppearances);

            this._queueAppearances = new Dictionary<string, RingAppearance>(parser.QueueAppearances);

            this._acdAppearances = new Dictionary<string, RingAppearance>(parser.AcdAppearances);

            // Assigning a new list here means a list returned by Appearances before this call no
            // longer reflects later updates.
            this.Appearances = new List<RingAppearance>(parser.AllAppearances);
        }
    }
}
