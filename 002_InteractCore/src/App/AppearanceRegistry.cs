/*
 * Parses a text block of typed appearance entries and files each resulting appearance object both
 * in a per-type dictionary keyed by its ID and in one combined list. ParseAppearances splits the
 * text into entries, reads each entry's type and comma-separated arguments, and hands them to
 * AddAppearance, which picks the matching Add method. All the Add methods build the object with
 * the same option flag given to the constructor. The dictionaries and the list persist across
 * calls, so parsing again adds to what is already held.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Fensatix.Interact.Phone;

namespace App
{
  internal class AppearanceRegistry
  {
    private const string AppearanceSeparator = ";\n";
    private const char KeyValueSeparator = '=';
    private const char ArgumentSeparator = ',';
    private const string CallAppearanceType = "call_appearance";
    private const string LineAppearanceType = "line_appearance";
    private const string SharedAppearanceType = "shared_appearance";
    private const string MonitorAppearanceType = "monitor_appearance";
    private const string QueueAppearanceType = "queue_appearance";
    private const string AcdAppearanceType = "acd_appearance";


    /// <summary>
    /// Passed unchanged to every appearance constructor.
    /// </summary>
    private readonly bool _appearanceOption;
    private readonly Dictionary<string, CallAppearance>    _callAppearances = new Dictionary<string, CallAppearance>();
    private readonly Dictionary<string, SharedAppearance>  _sharedAppearances = new Dictionary<string, SharedAppearance>();
    private readonly Dictionary<string, LineAppearance>    _lineAppearances = new Dictionary<string, LineAppearance>();
    private readonly Dictionary<string, Appearance>        _monitorAppearances = new Dictionary<string, Appearance>();
    private readonly Dictionary<string, RingAppearance>    _queueAppearances = new Dictionary<string, RingAppearance>();
    private readonly Dictionary<string, RingAppearance>    _acdAppearances = new Dictionary<string, RingAppearance>();
    /// <summary>
    /// Keeps every stored appearance of every type in the order the entries were parsed.
    /// </summary>
    private readonly List<RingAppearance> _allAppearances = new List<RingAppearance>();

    public AppearanceRegistry( bool appearanceOption )
    {
      this._appearanceOption = appearanceOption;
    }

    /// <summary>
    /// Each property returns the live collection, so callers that change it change the registry's
    /// contents.
    /// </summary>
    public Dictionary<string, CallAppearance> CallAppearances
    {
      get { return _callAppearances; }
    }

    public Dictionary<string, SharedAppearance> SharedAppearances
    {
      get { return _sharedAppearances; }
    }

    public Dictionary<string, LineAppearance> LineAppearances
    {
      get { return _lineAppearances; }
    }

    public Dictionary<string, Appearance> MonitorAppearances
    {
      get { return _monitorAppearances; }
    }

    public Dictionary<string, RingAppearance> QueueAppearances
    {
      get { return _queueAppearances; }
    }

    public Dictionary<string, RingAppearance> AcdAppearances
    {
      get { return _acdAppearances; }
    }

    public List<RingAppearance> AllAppearances
    {
      get { return _allAppearances; }
    }

    public void ParseAppearances( string data )
    {
      // Each appearance is separated by ';\n' - semicolon-newline.
      // Other than that the lines will be appearance_type=command_args

      string[] s = data.Split( new string[] { ";\n" }, System.StringSplitOptions.RemoveEmptyEntries );
      // Entries are split on ";\n" only, and empty entries are dropped, so a trailing separator
      // adds no entry.
      for ( int i = 0; i < s.Length; i += 1 )
      {
        string[] parts = s[ i ].Split( new Char [] {'='} );
        // An entry with no '=' gives one part and is skipped without error.
        if ( parts.Length >= 2 )
        {
          string appearanceType = parts[ 0 ].Trim().ToLower();
          // Joining with an empty string drops any further '=' signs, so "x=a=b" yields the data
          // "ab".
          string appearanceData = String.Join( String.Empty, parts.Skip( 1 ) );
          // An entry with nothing after '=' still yields one argument, the empty string.
          string[] appearance = appearanceData.Split( new Char[] { ',' } );

          AddAppearance( appearanceType, appearance );
        }
      }
    }

    private void AddAppearance( string appearanceType, string[] args )
    {
      // The type was trimmed and lower-cased, so "Call_Appearance" also matches. Unknown types
      // fall to default and are ignored.
      switch ( appearanceType )
      {
        case "call_appearance":
          AddCallAppearance( args );
          break;
        case "shared_appearance":
          AddSharedAppearance( args );
          break;
        case "line_appearance":
          AddLineAppearance( args );
          break;
        case "monitor_appearance":
          AddMonitorAppearance( args );
          break;
        case "queue_appearance":
          AddQueueAppearance( args );
          break;
        case "acd_appearance":
          AddAcdAppearance( args );
          break;
        default:
          return;
      }
    }

    private void AddCallAppearance( string[] args )
    {
      CallAppearance call_appearance = new CallAppearance( args, _appearanceOption );
      // Call appearances whose display name is "register" are left out of both the dictionary and
      // the combined list.
      if ( call_appearance.DisplayName == "register" )
      {
        return;
      }
      // Dictionary.Add throws on a duplicate ID, and because the list add comes after it, the
      // rejected appearance is not added to the list either. This holds for every Add method here,
      // including a second parse of the same IDs.
      CallAppearances.Add( call_appearance.ID, call_appearance );
      AllAppearances.Add( call_appearance );
    }

    private void AddSharedAppearance( string[] args )
    {
      SharedAppearance shared_appearance = new SharedAppearance( args, _appearanceOption );
      SharedAppearances.Add( shared_appearance.ID, shared_appearance );
      AllAppearances.Add( shared_appearance );
    }

    private void AddLineAppearance( string[] args )
    {
      LineAppearance line_appearance = new LineAppearance( args, _appearanceOption );
      LineAppearances.Add( line_appearance.ID, line_appearance );
      AllAppearances.Add( line_appearance );
    }
    private void AddMonitorAppearance( string[] args )
    {
      // Monitor, queue and ACD entries all build RingAppearance objects; only the target
      // dictionary differs.
      RingAppearance ra = new RingAppearance( args, _appearanceOption );
      MonitorAppearances.Add( ra.ID, ra );
      AllAppearances.Add( ra );
    }
    private void AddQueueAppearance( string[] args )
    {
      RingAppearance ra = new RingAppearance( args, _appearanceOption );
      QueueAppearances.Add( ra.ID, ra );
      AllAppearances.Add( ra );
    }

    private void AddAcdAppearance( string[] args )
    {
      RingAppearance ra = new RingAppearance( args, _appearanceOption );
      AcdAppearances.Add( ra.ID, ra );
      AllAppearances.Add( ra );
    }
  }
}
