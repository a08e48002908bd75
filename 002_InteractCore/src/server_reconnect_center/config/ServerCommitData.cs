using System;
using System.Collections;

using Fensatix.Interact.Data;
using Fensatix.Utility;

namespace Fensatix.Interact.Server
{
	/// <summary>
	/// Defines the valid enum configuration keys (from a given client) that
	/// comprise the current configuration data for a commit status message.
	/// </summary>
	public enum ServerConfigEnums
	{
		/// <summary>
		/// Indicates the protocol in which the current configuration file is committed. 
		/// Should be 1 for the first release.
		/// </summary>
		Proto,

		/// <summary>
		/// The password which by default grants access to the Admin Key.
		/// </summary>
		AdminKeySecret,

		/// <summary>
		/// Indicates whether active calls should shown in viewshow.
		/// </summary>
		ActiveCallsViewable,

		/// <summary>
		/// The prefix used to access the AutoAttendant application
		/// </summary>
		AutoAttendantPrefix,

		/// <summary>
		/// The prefix plan used to conform to the 'active' voicemail IMAP prefix plan.
		/// </summary>
		VoiceMailPrefixPlan,

		/// <summary>
		/// An array of all of the configured AutoAttendants
		/// </summary>
		AutoAttendants,

		/// <summary>
		/// Indicates whether someone other than an Admin should see
		/// ViewShow Call Statistics. 
		/// </summary>
		CallStatsForViewShow,

		/// <summary>
		/// Indicates whether automatic call distribution is enabled.
		/// </summary>
		AutomaticCallDistribution,

		/// <summary>
		/// Indicates to the user that this server is verbose, and thus slow to finish a request.
		/// </summary>
		ServerIsVerbose,

		/// <summary>
		/// Indicates whether connecting endpoint addresses are available to messages from the endpoint.
		/// </summary>
		ViewAddress,

		/// <summary>
		/// Indicates whether connecting endpoint addresses are available to messages from the endpoint.
		/// </summary>
		ViewConnected,

		/// <summary>
		/// Indicates whether connecting endpoint addresses are available to messages from the endpoint.
		/// </summary>
		ViewOutsideLines,

		/// <summary>
		/// The Paging Zones
		/// </summary>
		PagingZones,

		/// <summary>
		/// The prefix to use for directed park.
		/// </summary>
		DirectedParkPrefixPark,

		/// <summary>
		/// A list of Queues that have an attached supervisor handset; filtered by handset login
		/// </summary>
		CallQueueSupervisor,

		/// <summary>
		/// A list of all of the configured Call Monitors
		/// </summary>
		CallMonitors,

		/// <summary>
		/// A list of all the configured Call Queues
		/// </summary>
		CallQueues,

		/// <summary>
		/// A list of all the configured extensions
		/// </summary>
		Extensions,

		/// <summary>
		/// A list of all the configured handsets
		/// </summary>
		Handsets,

		/// <summary>
		/// A list of all the logged on handsets
		/// </summary>
		LoggedOnUserHandsets,

		/// <summary>
		/// A list of all the nodes configured for the ACD BLF
		/// </summary>
		AcdBlfNodes,

		/// <summary>
		/// A list of users currently logged on to epxander clients
		/// </summary>
		LoggedOnUser,

		/// <summary>
		/// A list of outside lines
		/// </summary>
		OutsideLines,

		/// <summary>
		/// The dialplan currently configured for the Fensatix
		/// </summary>
		Dialplan,

		/// <summary>
		/// The list of Parking Orbits to monitor for parked calls
		/// </summary>
		ParkingOrbits,

		/// <summary>
		/// The list of Parking order numbers to use when parking calls for orbits
		/// </summary>
		ParkingOrbitsNumberPlan,

		/// <summary>
		/// A list of configured user speed dials
		/// </summary>
		SpeedDials,

		/// <summary>
		/// A list of configured hot desking handsets
		/// </summary>
		HDHandsets,
		// names other callers use (keys of their own in the configuration block)
		FensatixServerConfig_LoggedOnHandsetList, ParkExtensionPrefix, USERS, HANDSETS, ServerObjectQueryHDConfig, Languages,
		// the area code the server configures for dialling rules
		ConfigurationArea,
		// ;-list of the ServerFeature names the server offers
		Features,
		// the prefix the server routes outside calls with
		RoutingPrefix,
		/// <summary>
		/// Users has the same value as USERS, so the two compare equal and GetObjects maps either
		/// one to LoggedOnUser. For a shared value, .NET does not fix which name Enum.ToString
		/// returns.
		/// </summary>
		Users = USERS,
	}

	/// <summary>
	/// Extends hashtable for my beautiful Interact Server
	/// </summary>
	public partial class ServerConfigData : Hashtable
	{
		/// <summary>
		/// Used to split within lines of ex* output
		/// </summary>
		private readonly char splitChar = '|';

		/// <summary>
		/// Used to split within lines of ex* output
		/// </summary>
		private readonly char[] splitBuff1 = { '|' };

		/// <summary>
		/// Used to split lines from ex* output
		/// </summary>
		private readonly char[] splitBuff2 = { ';' };

		/// <summary>
		/// Used to handle lines from ex* output that begin with a semicolon
		/// </summary>
		private readonly char[] trimBuff = { '|', '\r', '\n', '\t' };

		/// <summary>
		/// A token array to split the config lines from the network with (a list's later entries come on "\r\n-" lines)
		/// </summary>
		private readonly string[] crlfsplit = new string[] { "\r\n-", "\r\n" };

		/// <summary>
		/// The value these config entries must be less than to be valid
		/// </summary>
		protected readonly int CRLFIncrement;

		/// <summary>
		/// The ex* python script output rows for each configuration value 
		/// have a carriage-return line feed (\r\n) appended to them. This is
		/// the length of the crlf string.
		/// </summary>
		protected const string CRLF = "\r\n";

		/// <summary>
		/// The minimum length for an extension shorthand to be in the
		/// Interact Speed Dial configuration that the python script
		/// outputs
		/// </summary>
		protected const int MinSpeedDialLen = 3;

		/// <summary>
		/// The key to specify AdminKeySecret in the 'hash'
		/// </summary>
		private const string s_AdminKeySecret = "AdminKeySecret";

		/// <summary>
		/// The hash key for the adminkeysecret config item
		/// </summary>
		private readonly string m_AdminKeySecret;

		/// <summary>
		/// The hash key for the activecallsviewable config item
		/// </summary>
		private readonly string m_ActiveCallsViewable;

		/// <summary>
		/// The hash key for the callstatsforviewshow config item
		/// </summary>
		private readonly string m_CallStatsForViewShow;

		/// <summary>
		/// The hash key for the automaticcalldistribution config item
		/// </summary>
		private readonly string m_AutomaticCallDistribution;

		/// <summary>
		/// The hash key for the viewconnected config item
		/// </summary>
		private readonly string m_ViewConnected;

		/// <summary>
		/// The hash key for the voicemailprefixplan config item
		/// </summary>
		private readonly string m_VoiceMailPrefixPlan;

		/// <summary>
		/// The string to use to prefix the directed call park
		/// </summary>
		private const string c_sstrDEFAULT_DIRECTED_CALL_PARK_PREFIX = "0";

		/// <summary>
		/// the hash key for the DICPP config item
		/// </summary>
		private readonly string m_DirectedParkPrefixPark;

		/// <summary>
		/// Initializes a new instance of the <see cref="ServerConfigData"/> class.
		/// </summary>
		public ServerConfigData()
		{
			// Always 2, the length of "\r\n".
			CRLFIncrement = CRLF.Length;
			// The hash keys are the enum member names because GetConfigData looks them up through
			// key.ToString(). Renaming a member changes which key it reads.
			m_AdminKeySecret = ServerConfigEnums.AdminKeySecret.ToString();
			m_AutomaticCallDistribution = ServerConfigEnums.AutomaticCallDistribution.ToString();
			m_ActiveCallsViewable = ServerConfigEnums.ActiveCallsViewable.ToString();
			m_CallStatsForViewShow = ServerConfigEnums.CallStatsForViewShow.ToString();
			m_VoiceMailPrefixPlan = ServerConfigEnums.VoiceMailPrefixPlan.ToString();
			m_ViewConnected = ServerConfigEnums.ViewConnected.ToString();
			m_DirectedParkPrefixPark = ServerConfigEnums.DirectedParkPrefixPark.ToString();
			// Starts false. Nothing in the parse shown here sets it.
			Valid = false;
		}

		/// <summary>
		/// Gets a value indicating whether the message is valid.
		/// </summary>
		///
		/// <value>The valid.</value>
		public bool Valid { get; private set; }

		#region Constructor Methods

		/// <summary>
		/// Fills the table with configuration data using the supplied string.
		/// </summary>
		/// <param name="a_sConfiguration">The configuration data as conveyed by the "Commit Status" message.</param>
		internal void ParseBlock(string a_sConfiguration)
		{
			// A block without both markers leaves the table unchanged and never calls
			// OnParseComplete.
			if (!a_sConfiguration.StartsWith(ClientConfigurationLine.ServerAck0))
			{
				return;
			}
			if (!a_sConfiguration.EndsWith(ClientConfigurationLine.ServerAckOK))
			{
				return;
			}

			// Remove the OK from the config line
			a_sConfiguration = a_sConfiguration.Substring(ClientConfigurationLine.ServerAck0.Length, a_sConfiguration.Length - ClientConfigurationLine.ServerAck0.Length - ClientConfigurationLine.ServerAckOK.Length);

			int indexOfDelim = a_sConfiguration.IndexOf(splitChar);
			if (indexOfDelim >= 0)
			{
				// The first '|' must be followed directly by '\n', and all text up to "|\n" is a
				// header that is skipped. If that '|' is the last character, the index read throws
				// IndexOutOfRangeException.
				if (a_sConfiguration[indexOfDelim + 1] != '\n')
				{
					return;
				}
				ParseLines(a_sConfiguration.Substring(indexOfDelim + 2));
			}
		}

		/// <summary>
		/// Parse the configuration buffer into individual lines and then hash the values
		/// </summary>
		/// <param name="a_sConfigurationBuffer">The configuration data as conveyed by the "Commit Status" message.</param>
		private void ParseLines(string a_sConfigurationBuffer)
		{
			string sConfig = a_sConfigurationBuffer;
			// Trimming also removes the final value's trailing CRLF, so the last value can run to
			// the end of the string.
			sConfig = sConfig.Trim(trimBuff);
			while (sConfig.Length > 0)
			{
				int indexOfDelim = sConfig.IndexOf(splitChar);
				// The key must be non-empty. A line beginning with '|', or a remainder with no '|'
				// at all, ends parsing and discards everything left.
				if (indexOfDelim > 0)
				{
					string sKey = sConfig.Substring(0, indexOfDelim);
					int indexOfValue = sKey.Length + 1;
					int indexOfEnd = sConfig.IndexOf(CRLF);
					if (indexOfEnd == -1)
					{
						indexOfEnd = sConfig.Length;
					}
					// "Key|\r\n" gives indexOfValue == indexOfEnd, so an empty value is never
					// stored and later reads as an absent key. This branch also skips a first line
					// with no '|', whose '|' was found on a later line, past its CRLF.
					if (indexOfValue < indexOfEnd)
					{
						// Sometimes the python scripts produce \r\n-\r\n sequences...strip them out too
						while ((indexOfEnd > 0) && ((indexOfEnd + CRLFIncrement) < sConfig.Length) && (sConfig[indexOfEnd + CRLFIncrement] == '-'))
						{
							indexOfEnd = sConfig.IndexOf(CRLF, indexOfEnd + CRLFIncrement);
							if (indexOfEnd == -1)
							{
								indexOfEnd = sConfig.Length;
							}
						}

						string sValue = sConfig.Substring(indexOfValue, indexOfEnd - indexOfValue);
						// A key equal to ServerAck0 is stored under the AdminKeySecret name, where
						// GetBytes(AdminKeySecret) reads it.
						if (sKey == ClientConfigurationLine.ServerAck0)
						{
							sKey = m_AdminKeySecret;
						}
						// Hashtable.Add throws ArgumentException on a key that is already present.
						// A key repeated in one block, or a second ParseBlock on the same
						// instance, stops the parse there, and OnParseComplete is not reached.
						Add(sKey, sValue);

						// The 2 skips the CRLF after the value. When the value ran to the end of
						// the buffer this reaches at least Length, which ends the loop.
						int indexOfNext = indexOfValue + sValue.Length + CRLFIncrement;
						sConfig = (indexOfNext < sConfig.Length) ? sConfig.Substring(indexOfNext) : string.Empty;
					}
					else
					{
						sConfig = sConfig.Substring(indexOfEnd + CRLFIncrement);
					}
				}
				else
				{
					sConfig = string.Empty;
				}
			}

			// Reached only when the header checks in ParseBlock passed.
			OnParseComplete();
		}
		#endregion Constructor Methods

		#region Public Access Methods

		/// <summary>
		/// Retrieves a one dimensional array of bytes containing the administrative key secret from
		/// the configuration buffer, or null if invalid or not configured.
		/// </summary>
		///
		/// <param name="a_eKey">The key.</param>
		///
		/// <returns>The byte[]</returns>
		internal byte[] GetBytes(ServerConfigEnums a_eKey)
		{
			byte[] theObject = null;
			// Null only when the key is absent. A present value with an odd digit count gives an
			// empty array.
			string sValue = GetConfigData(a_eKey);
			if (sValue != null)
			{
				theObject = HexStringToByteArray(sValue);
			}
			return theObject;
		}

		/// <summary>
		/// Retrieves the configuration value as an integer.
		/// </summary>
		///
		/// <param name="a_eKey">The key.</param>
		///
		/// <returns>Null if no key exists, otherwise an integer.</returns>
		internal int? GetInt(ServerConfigEnums a_eKey)
		{
			int? theObject = null;

			string sValue = GetConfigData(a_eKey);
			// A whitespace-only value trims to empty and returns null. A non-numeric value throws
			// FormatException.
			if (!string.IsNullOrEmpty(sValue))
			{
				theObject = Convert.ToInt32(sValue);
			}
			return theObject;
		}

		/// <summary>
		/// Gets a Boolean.
		/// </summary>
		///
		/// <param name="a_eKey">The key.</param>
		///
		/// <returns>The Boolean value.</returns>
		internal bool GetBool(ServerConfigEnums a_eKey)
		{
			bool theObject = false;
			string sValue = GetConfigData(a_eKey);
			if (sValue != null)
			{
				// An absent key reads false. Any integer above 0 is true, and 0 or a negative
				// number is false. A non-integer, including a whitespace-only value, throws
				// FormatException.
				theObject = Convert.ToInt32(sValue) > 0;
			}
			return theObject;
		}

		/// <summary>
		/// Gets a string.
		/// </summary>
		///
		/// <param name="a_eKey">The key.</param>
		///
		/// <returns>The string value.</returns>
		internal string GetString(ServerConfigEnums a_eKey)
		{
			return GetConfigData(a_eKey);
		}

		/// <summary>
		/// Gets all of the String values delimited by ';'
		/// </summary>
		/// <returns>The string values</returns>
		/// <param name="a_eKey">The key.</param>
		internal string[] GetStringArray(ServerConfigEnums a_eKey)
		{
			string[] theStrings = null;
			string sConfig = GetConfigData(a_eKey);
			if (sConfig != null)
			{
				// Empty entries are kept, so "a;;b" gives 3 strings.
				theStrings = sConfig.Split(splitBuff2);
			}

			return theStrings;
		}

		/// <summary>
		/// Returns the config data for a given key or null
		/// </summary>
		/// <returns>Null or the string value</returns>
		/// <param name="key">Key.</param>
		private string GetConfigData(ServerConfigEnums key)
		{
			string strKey = key.ToString();
			string strValue = null;

			if (strKey != null)
			{
				if (Contains(strKey))
				{
					// Values are cast to string as ParseLines stores them. Another type added
					// through the Hashtable throws InvalidCastException. The value is trimmed on
					// every read.
					strValue = ((string)this[strKey]).Trim();
				}
			}
			return strValue;
		}

		/// <summary>
		/// Gets the value for a requested with the given key. The server will always
		/// return a text if you request the config value from it's key. If however you
		/// request a key that the server doesn't know about, the server will specify
		/// 'INVKEY'. You are expected to know the format of the key before requesting
		/// it. The format of some keys are listed below. This function will parse the
		/// returned values into arrays of objects that can be cast into their
		/// appropriate type.
		/// 
		/// Key Strings
		/// dialplan = DialType, PrefixPlan, DigitCount, Prefix
		/// </summary>
		/// <param name="key">Key.</param>
		internal object[] GetObjects(ServerConfigEnums key)
		{
			// the names other callers use for the lists parsed below
			ServerConfigEnums listKey = key == ServerConfigEnums.USERS ? ServerConfigEnums.LoggedOnUser
				: key == ServerConfigEnums.ServerObjectQueryHDConfig ? ServerConfigEnums.HDHandsets
				: key == ServerConfigEnums.HANDSETS || key == ServerConfigEnums.FensatixServerConfig_LoggedOnHandsetList ? ServerConfigEnums.LoggedOnUserHandsets : key;
			// The alias keys reuse the list parsers and drop null slots. Those slots come from
			// skipped rows, and from the always-empty second slot of LoggedOnUser, so USERS yields
			// one User.
			if (listKey != key)
				return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(GetObjects(listKey) ?? new object[0], o => o != null));

			string[] peSplit = null;
			object[] ret = null;

			string entry = GetConfigData(key);
			if (entry != null)
			{
				switch (key)
				{
					// These keys return null even when present. Read them through GetString,
					// GetBool or GetInt.
					case ServerConfigEnums.Proto:
					case ServerConfigEnums.ActiveCallsViewable:
					case ServerConfigEnums.VoiceMailPrefixPlan:
					case ServerConfigEnums.AutomaticCallDistribution:
					case ServerConfigEnums.ViewAddress:
					case ServerConfigEnums.ViewConnected:
					case ServerConfigEnums.DirectedParkPrefixPark:
						break;

					// This returns the string[] itself as object[]. Storing a non-string into the
					// result throws ArrayTypeMismatchException.
					case ServerConfigEnums.CallQueueSupervisor:
						ret = entry.Split(splitBuff2);
						break;

					case ServerConfigEnums.Dialplan:
						if (entry.Length > 0)
						{
							ret = PDialplan(entry);
						}
						break;

					case ServerConfigEnums.AutoAttendants:
						// Split with None keeps empty rows. Each parser indexes fixed fields, so a
						// row with too few '|' fields throws IndexOutOfRangeException unless that
						// parser checks the count.
						peSplit = entry.Split(crlfsplit, StringSplitOptions.None);
						if (peSplit.Length != 0)
						{
							ret = PAutoAttendants(peSplit);
						}
						break;

					case ServerConfigEnums.CallMonitors:
						peSplit = entry.Split(crlfsplit, StringSplitOptions.None);
						if (peSplit.Length != 0)
						{
							ret = PCallMonitors(peSplit);
						}
						break;
						
					case ServerConfigEnums.CallQueues:
						peSplit = entry.Split(crlfsplit, StringSplitOptions.None);
						if (peSplit.Length != 0)
						{
							ret = PCallQueues(peSplit);
						}
						break;

					case ServerConfigEnums.Extensions:
						peSplit = entry.Split(crlfsplit, StringSplitOptions.None);
						if (peSplit.Length != 0)
						{
							ret = PExtensions(peSplit);
						}
						break;

					case ServerConfigEnums.HDHandsets:
						peSplit = entry.Split(crlfsplit, StringSplitOptions.None);
						if (peSplit.Length != 0)
						{
							ret = PHotDeskingHandsets(peSplit);
						}
						break;

					case ServerConfigEnums.Handsets:
						peSplit = entry.Split(crlfsplit, StringSplitOptions.None);
						if (peSplit.Length != 0)
						{
							ret = PHandsets(peSplit);
						}
						break;

					case ServerConfigEnums.LoggedOnUserHandsets:
						peSplit = entry.Split(crlfsplit, StringSplitOptions.None);
						if (peSplit.Length != 0)
						{
							ret = PLoggedOnHandsets(peSplit);
						}
						break;

					case ServerConfigEnums.AcdBlfNodes:
						// Same array covariance as CallQueueSupervisor: the result is a string[]
						// of rows.
						ret = entry.Split(crlfsplit, StringSplitOptions.None);
						break;

					case ServerConfigEnums.LoggedOnUser:
						// The value must be "name|extension", and a value without '|' throws
						// IndexOutOfRangeException. Only slot 0 is filled.
						peSplit = entry.Split(splitBuff1, StringSplitOptions.None);
						ret = new object[2];
						User nulUser = new User(peSplit[0])
							{
								Extension = peSplit[1]
							};
						ret[0] = nulUser;

						break;

					case ServerConfigEnums.OutsideLines:
						peSplit = entry.Split(crlfsplit, StringSplitOptions.None);
						if (peSplit.Length != 0)
						{
							ret = POutsideLines(peSplit);
						}

						break;

					case ServerConfigEnums.PagingZones:
						peSplit = entry.Split(crlfsplit, StringSplitOptions.None);
						if (peSplit.Length != 0)
						{
							ret = PagingZones(peSplit);
						}
						break;

					case ServerConfigEnums.ParkingOrbits:
						peSplit = entry.Split(splitBuff1);
						if (peSplit.Length != 0)
						{
							// Orbits and their number plan are stored under two keys and paired by
							// position. Either key yields the same list.
							string numberPlan = GetConfigData(ServerConfigEnums.ParkingOrbitsNumberPlan);
							string[] orbitNodes = (numberPlan != null) ? numberPlan.Split(splitBuff1) : new string[0];
							ret = POrbits(peSplit, orbitNodes);
						}
						break;

					case ServerConfigEnums.ParkingOrbitsNumberPlan:
						peSplit = entry.Split(splitBuff1);
						if (peSplit.Length != 0)
						{
							string orbitList = GetConfigData(ServerConfigEnums.ParkingOrbits);
							string[] theOrbits = (orbitList != null) ? orbitList.Split(splitBuff1) : new string[0];
							ret = POrbits(theOrbits, peSplit);
						}
						break;

					case ServerConfigEnums.SpeedDials:
						if (!string.IsNullOrEmpty(entry))
						{
							peSplit = entry.Split(crlfsplit, StringSplitOptions.None);
							if (peSplit.Length != 0)
							{
								ret = PSpeedDials(peSplit);
							}
						}
						break;

					default:
						break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Splits the dialplan entry on the ';' delimiter
		/// </summary>
		/// <returns>The objects comprising the dialplan</returns>
		/// <param name="entry">The dialplan configuration value</param>
		private object[] PDialplan(string entry)
		{
			int i = 0;
			// Copied into a real object[], so callers can store any object in the result, unlike
			// the string[] returned for CallQueueSupervisor. "a;b" gives 2 entries.
			string[] peSplit = entry.Split(splitBuff2);
			object[] ret = new object[peSplit.Length];

			foreach (string s in peSplit)
			{
				ret[i++] = s;
			}

			return ret;
		}

		/// <summary>
		/// Splits the AA parameters based on symmetry provided in the crlfsplit member
		/// </summary>
		/// <returns>The objects comprising an AA config server</returns>
		/// <param name="peSplit">The configuration lines split by symmetry set in the crlfsplit member</param>
		private object[] PAutoAttendants(string[] peSplit)
		{
			string[] sub;
			var retV = new object[peSplit.Length];
			int i = 0;
			foreach (string s in peSplit)
			{
				sub = s.Split(splitBuff1);
				// Each row needs at least 2 fields, and extra fields are ignored.
				retV[i++] = new AutoAttendant(sub[0].Trim(), sub[1].Trim());
			}

			return retV;
		}

		/// <summary>
		/// Splits the CallMonitors based on symmetry provided in the crlfsplit member
		/// </summary>
		/// <returns>The objects comprising an array of call monitors</returns>
		/// <param name="peSplit">The configuration lines split by symmetry set in the crlfsplit member</param>
		private object[] PCallMonitors(string[] peSplit)
		{
			string[] sub;
			var retV = new object[peSplit.Length];
			int i = 0;
			foreach (string s in peSplit)
			{
				sub = s.Split(splitBuff1);
				var n = new BLFNode(sub[0].Trim());
				// Needs 3 fields. Only the first is trimmed.
				retV[i++] = new CallMonitor(n, sub[1], sub[2]);
			}

			return retV;
		}

		/// <summary>
		/// Splits the call queues based on symmetry provided in the crlfsplit member
		/// </summary>
		/// <returns>The objects comprising an array of call queues</returns>
		/// <param name="peSplit">The configuration lines split by symmetry set in the crlfsplit member</param>
		private object[] PCallQueues(string[] peSplit)
		{
			string[] sub;
			var retV = new object[peSplit.Length];
			int i = 0;
			foreach (string s in peSplit)
			{
				sub = s.Split(splitBuff1);
				var n = new Extension(sub[0].Trim());
				// Needs 4 fields.
				retV[i++] = new CallQueue(n, sub[1], sub[2], sub[3]);
			}

			return retV;
		}

		/// <summary>
		/// Splits the extensions based on symmetry provided in the crlfsplit member
		/// </summary>
		/// <returns>The objects comprising an array of extensions</returns>
		/// <param name="peSplit">The configuration lines split by symmetry set in the crlfsplit member</param>
		private object[] PExtensions(string[] peSplit)
		{
			string[] sub;
			var retV = new object[peSplit.Length];
			int i = 0;
			foreach (string s in peSplit)
			{
				sub = s.Split(splitBuff1);
				// Needs 3 fields. Only leading whitespace is removed from the first.
				retV[i++] = new Extension(sub[0].TrimStart(), sub[1], sub[2], 0);
			}

			return retV;
		}

		/// <summary>
		/// Splits the handsets based on symmetry provided in the crlfsplit member
		/// </summary>
		/// <returns>The objects comprising an array of handsets</returns>
		/// <param name="peSplit">The configuration lines split by symmetry set in the crlfsplit member</param>
		private object[] PHandsets(string[] peSplit)
		{
			string[] sub;
			var retV = new object[peSplit.Length];
			int i = 0;
			foreach (string s in peSplit)
			{
				sub = s.Split(splitBuff1);
				var n = new BLFID(sub[0].Trim());
				// Needs 5 fields.
				retV[i++] = new Handset(n, sub[1], sub[2], sub[3], sub[4]);
			}

			return retV;
		}

		/// <summary>
		/// Splits the Hot Desking Handsets based on symmetry provided in the crlfsplit member
		/// </summary>
		/// <returns>The objects comprising an array of hot desking handsets</returns>
		/// <param name="peSplit">The configuration lines split by symmetry set in the crlfsplit member</param>
		private object[] PHotDeskingHandsets(string[] peSplit)
		{
			string[] sub;
			var retV = new object[peSplit.Length];
			int i = 0;
			foreach (string s in peSplit)
			{
				// Empty rows are skipped without advancing i, which leaves null slots at the end
				// of the array.
				if (!s.Equals(string.Empty))
				{
					sub = s.Split(splitBuff1);
					var n = new BLFID(sub[0].Trim());
					retV[i++] = new HDHandset(n, sub[1]);
				}
			}

			return retV;
		}

		/// <summary>
		/// Splits the logged on Hot Desking Handsets based on symmetry provided in the crlfsplit member
		/// </summary>
		/// <returns>The objects comprising an array of logged on hot desking handsets</returns>
		/// <param name="peSplit">The configuration lines split by symmetry set in the crlfsplit member</param>
		private object[] PLoggedOnHandsets(string[] peSplit)
		{
			string[] sub;
			var retV = new object[peSplit.Length];
			int i = 0;
			foreach (string s in peSplit)
			{
				sub = s.Split(splitBuff1);
				// Rows without exactly 5 fields become null in place, so positions still match the
				// input rows.
				retV[i++] = (sub.Length == 5) ? new LoggedOnHandset(new BLFNode(sub[0].Trim()), sub[1], sub[2], sub[3], sub[4]) : null;
			}
			return retV;
		}

		/// <summary>
		/// Splits the Outside Lines based on symmetry provided in the crlfsplit member
		/// </summary>
		/// <returns>The objects comprising an array of outside lines</returns>
		/// <param name="peSplit">The configuration lines split by symmetry set in the crlfsplit member</param>
		private object[] POutsideLines(string[] peSplit)
		{
			string[] sub;
			var retV = new object[peSplit.Length];
			int i = 0;
			foreach (string s in peSplit)
			{
				sub = s.Split(splitBuff1);
				// Short rows are traced and skipped, leaving null slots at the end. Fields are not
				// trimmed.
				if (sub.Length >= 3)
				{
					retV[i++] = new OutsideLineData(sub[0], sub[1], sub[2]);
				}
				else
				{
					Trace.Instance.TraceVerbose("Unable to register connected phone line:");
				}
			}

			return retV;
		}

		/// <summary>
		/// Extracts the paging zones based upon responses from the Fensatix meta language
		/// description
		/// </summary>
		/// <param name="a_Lines">the server response</param>
		/// <returns>the list of valid paging zones</returns>
		private object[] PagingZones(string[] a_Lines)
		{
			string[] solution;
			var pagingZones = new object[a_Lines.Length];
			int index = 0;
			int zoneNumber = 0;
			foreach (string line in a_Lines)
			{
				solution = line.Split(splitBuff1);
				// Zones are numbered by row position from 0. Every row needs 2 fields.
				pagingZones[index++] = new PagingZone(solution[0], solution[1], zoneNumber++);
			}

			return pagingZones;
		}

		/// <summary>
		/// Extracts the speed dials based upon responses from the Fensatix server
		/// </summary>
		/// <param name="a_Lines">the server response</param>
		/// <returns>the list of valid speed dials</returns>
		private object[] PSpeedDials(string[] a_Lines)
		{
			string[] solution;
			var speedDials = new object[a_Lines.Length];
			int index = 0;

			foreach (string line in a_Lines)
			{
				solution = line.Split(splitBuff1);
				// Rows with fewer than 3 fields are dropped silently, leaving null slots at the
				// end.
				if (solution.Length >= 3)
				{
					speedDials[index++] = new SpeedDial(solution[0], solution[1], solution[2]);
				}
			}

			return speedDials;
		}

		/// <summary>
		/// Retrieves the parking orbits described by the server response
		/// </summary>
		/// <param name="a_Lines">the server response</param>
		/// <param name="a_orbitNodes">the route the orbits should have</param>
		/// <returns>the orbits configured</returns>
		private object[] POrbits(string[] a_Lines, string[] a_orbitNodes)
		{
			object[] theOrbits = null;
			// Null when there are no orbits or the two lists differ in length, because pairing is
			// by index. Orbit names are trimmed, node values are not.
			if (0 != a_Lines.Length && a_Lines.Length == a_orbitNodes.Length)
			{
				theOrbits = new object[a_Lines.Length];
				for (int index = 0; index < a_Lines.Length; index++)
				{
					var node = new BLFNode(a_Lines[index].Trim());
					theOrbits[index] = new ParkingOrbit(node, a_orbitNodes[index]);
				}
			}

			return theOrbits;
		}

		/// <summary>
		/// Hexes the string to byte array.
		/// </summary>
		/// <param name="a_sData">A data.</param>
		/// <returns>The System.Byte[]</returns>
		private byte[] HexStringToByteArray(string a_sData)
		{
			// The "0x" prefix is optional. For example, "0x0A1B" and "0A1B" both give { 0x0A, 0x1B
			// }.
			if (a_sData.StartsWith("0x"))
			{
				a_sData = a_sData.Substring(2);
			}
			int pairs = a_sData.Length;
			byte[] theBytes;
			// An odd digit count gives an empty array, not null. A non-hex pair throws
			// FormatException.
			if (pairs % 2 == 0)
			{
				theBytes = new byte[pairs / 2];
				for (int i = 0; i < pairs; i += 2)
				{
					theBytes[i / 2] = System.Convert.ToByte(a_sData.Substring(i, 2), 16);
				}
			}
			else
			{
				theBytes = new byte[0];
			}

			return theBytes;
		}

		#endregion Public Access Methods
	}
}
