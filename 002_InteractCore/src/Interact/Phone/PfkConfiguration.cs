using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using Fensatix.Analytics;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Phone
{
	/// <summary>
	/// The final configuration that incorporates the settings configured
	/// in the station proxy and any custom pfks from the actual Interact phone.
	/// </summary>
	public class PfkConfiguration : PfkAndAppearanceConfiguration
	{
		public const string AcdAppearanceToken = "ACD_APPEARANCE";
		const string CallAppearanceToken = "CALL_APPEARANCE";
		public const string LineAppearanceToken = "LINE_APPEARANCE";
		const string IntercomToken = "INTERCOM";
		public const string MonitorAppearanceToken = "MONITOR_APPEARANCE";
		
		/// <summary>
		/// NOTE: Queue PFKs are /called/ QueueAppearances by the legacy appliance, but this constant refers to logical Call Alarms
		/// in the modern config.
		/// </summary>
		public const string QueueAppearanceToken = "QUEUE_APPEARANCE";
		public const string SharedAppearanceToken = "SHARED_APPEARANCE";
		const string BluetoothToken = "BLUETOOTH";
		const string DirectedPickupToken = "DIRECTED_PARK";
		const string EmergencyAlertsToken = "EMERGENCY_ALERT";
		const string QueueAlarmToken = "ACD_QUEUE_ALARM";
		const string PhoneTapToken = "PHONETAP_APPEARANCE";

		/// <summary>
		/// The easy-access properties in this object are mapped one-to-one to the pfs in the pfk config.
		/// </summary>
		readonly LegacyStationAppearanceConfiguration legacyConfig;

		/// <summary>
		/// True if at least one pfk of type that generates an emergency alert
		/// is defined.
		/// </summary>
		bool hasEmergencyConfig;

		readonly Dictionary<string, CallAppearance> allCallAppearances;
		readonly Dictionary<string, SharedAppearance> allSharedAppearances;
		readonly Dictionary<string, LineAppearance> allLineAppearances;
		readonly Dictionary<string, Appearance> allMonitorAppearances;
		readonly Dictionary<string, RingAppearance> allQueueAppearances;
		readonly Dictionary<string, RingAppearance> allAcdAppearances;
		readonly Dictionary<string, QueueAlarm> allQueueAlarms;
		readonly Dictionary<SuperviseMode, SuperviseAppearance> allSuperviseAppearances;
		readonly HashSet<string> allContactParkExtensions;

		readonly object configSync;

		bool useServerDialPlan;

		bool readSuccess;

		public PfkConfiguration(LegacyStationAppearanceConfiguration legacyConfig, string configData, bool useServerDialPlan)
		{
			allCallAppearances = new Dictionary<string,CallAppearance>();
			allSharedAppearances = new Dictionary<string,SharedAppearance>();
			allLineAppearances = new Dictionary<string,LineAppearance>();
			allMonitorAppearances = new Dictionary<string, Appearance>();
			allQueueAppearances = new Dictionary<string, RingAppearance>();
			allAcdAppearances = new Dictionary<string, RingAppearance>();
			allQueueAlarms = new Dictionary<string, QueueAlarm>();
			allSuperviseAppearances = new Dictionary<SuperviseMode, SuperviseAppearance>();
			allContactParkExtensions = new HashSet<string>();

			configSync = new object();
			// The lock covers the first parse in the same way Update does.
			lock (configSync)
			{
				this.useServerDialPlan = useServerDialPlan;
				this.legacyConfig = legacyConfig;
				ParseConfig(configData);
			}
		}

		/// <summary>
		/// Each parse assigns a new list rather than clearing this one. A caller holding the old
		/// list keeps the previous set.
		/// </summary>
		public List<RingAppearance> Appearances { get; private set; }

		/// <summary>
		/// The appearance that is chosen when a user tries to make a call by dialing digits directly, rather
		/// than going through the select appearance screen.
		/// </summary>
		public CallAppearance DefaultAppearance { get; private set; }

		/// <summary>
		/// If the station has any line appearance pfks, this list will contain that status of the line.
		/// Otherwise, this list will be empty.
		/// </summary>
		public List<LineAppearance> LineAppearances
		{
			get
			{
				lock (configSync)
				{
					// The getters copy under the lock, so a caller can enumerate the result while
					// Update clears and refills the dictionaries.
					return new List<LineAppearance>(allLineAppearances.Values);
				}
			}
		}

		/// <summary>
		/// If the station has any queue appearance pfks, this list will contain that status of the queue.
		/// Otherwise, this list will be empty.
		/// NOTE: Queue PFKs are /called/ QueueAppearances by the legacy appliance, but this property refers to Call Alarms
		/// in the modern config.
		/// </summary>
		public List<RingAppearance> QueueAppearances
		{
			get
			{
				lock (configSync)
				{
					return new List<RingAppearance>(allQueueAppearances.Values);
				}
			}
		}

		public List<SuperviseAppearance> SuperviseAppearances
		{
			get
			{
				lock (configSync)
				{
					return new List<SuperviseAppearance>(allSuperviseAppearances.Values);
				}
			}
		}

		public BluetoothAppearance BluetoothAppearance { get; private set; }

		/// <summary>
		/// If the station has any ACD queue appearance pfks, this list will contain that status of the queue.
		/// Otherwise, this list will be empty.
		/// NOTE: Queue PFKs are /called/ QueueAppearances by the legacy appliance, so this call handles ACD_APPEARANCE,
		/// which translated to QUEUE_APPEARANCE in the modern config.
		/// </summary>
		public List<RingAppearance> AcdAppearances
		{
			get
			{
				lock (configSync)
				{
					return new List<RingAppearance>(allAcdAppearances.Values);
				}
			}
		}

		/// <summary>
		/// Intercom is sufficiently different from the initial legacy data that it gets its
		/// own sub-class of CallAppearance.
		/// </summary>
		/// <value>The intercom appearance.</value>
		public CallAppearance IntercomAppearance { get; private set; }

		/// <summary>
		/// If the station has any Call Alarm appearance PFKs that will set a BLF, this list will contain
		/// the status of these call alarms as well.
		/// NOTE: Queue PFKs are both Queues and Call Alarms in the modern config, where they are configured statically.
		/// </summary>
		public List<QueueAlarm> QueueAlarms
		{
			get
			{
				lock (configSync)
				{
					return new List<QueueAlarm>(allQueueAlarms.Values);
				}
			}
		}

		public IReadOnlyList<string> ContactParkExtensions
		{
			get
			{
				lock (configSync)
				{
					return allContactParkExtensions.ToList();
				}
			}
		}

		/// <summary>
		/// Expose the Appliance SoftwareVersion via this proxy for outside objects that don't have direct
		/// access to the station proxy.
		/// </summary>
		/// <value>The software version.</value>
		public Version SoftwareVersion
		{
			get
			{
				lock (configSync)
				{
					return legacyConfig.SoftwareVersion;
				}
			}
		}

		void ParseConfig(string configData)
		{
			Trace.Instance.TraceVerbose("Raw Pfk XML config read: " + configData);

			MemoryStream stream = new MemoryStream(CharacterEncoder.GetBytes(configData));

			DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(PfkListJson));

			try
			{
				PfkListJson list = (PfkListJson)deserializer.ReadObject(stream);

				if (list != null)
				{
					// readSuccess is set before the list is walked. An exception from ParsePfkList
					// is caught below and clears it again. A null result leaves readSuccess and
					// the collections as they were.
					readSuccess = true;
					ParsePfkList(list);
				}
			}
			catch (Exception e)
			{
				readSuccess = false;
				Trace.Instance.TraceError(e);
			}

			if (!readSuccess)
			{
				Trace.Instance.TraceError("Pfk config parse failed, either because JSON parsing didn't work or some key value was missing: " + configData);
			}
		}

		/// <summary>
		/// Part of the process of parsing a raw config file, this step processes
		/// a pfk list into appearances.
		/// </summary>
		/// <param name="pfkList">Pfk list.</param>
		void ParsePfkList(PfkListJson pfkList)
		{
			// Everything is reset before the walk, so Update replaces the previous set instead of
			// merging with it. If parsing throws partway, the collections hold only the pfks read
			// up to that point.
			Appearances = new List<RingAppearance>();
			BluetoothAppearance = null;
			IntercomAppearance = null;
			DefaultAppearance = null;

			allAcdAppearances.Clear();
			allCallAppearances.Clear();
			allLineAppearances.Clear();
			allMonitorAppearances.Clear();
			allQueueAppearances.Clear();
			allSharedAppearances.Clear();
			allQueueAlarms.Clear();
			allSuperviseAppearances.Clear();
			allContactParkExtensions.Clear();

			hasEmergencyConfig = false;

			PhoneSystemAnalytics analytics = AnalyticsFactory.CreatePhoneSystemAnalytics();

			// A missing "pfs" member deserializes to null, so Count throws here and the failure is
			// reported by ParseConfig. A pfk with a null type throws the same way at the
			// dictionary lookup below.
			analytics.LogUsedPfkCount(pfkList.PfkTypes.Count(pfk => PfkIsToBeLogged(pfk.Type)));

			// Every type is counted, including ones the switch ignores. Only types passing
			// PfkIsToBeLogged reach analytics.
			var pfkCountDict = new Dictionary<string, int>();

			foreach (PfkTypeJson type in pfkList.PfkTypes)
			{
				if (pfkCountDict.ContainsKey(type.Type))
				{
					pfkCountDict[type.Type]++;
				}
				else
				{
					pfkCountDict[type.Type] = 1;
				}

				switch (type.Type)
				{
					case AcdAppearanceToken:
						{
							RingAppearance appearance = new RingAppearance(type, useServerDialPlan) { PfkIndex = type.Index };

							// Pfks sharing an ID collapse into the first one seen. Only that
							// instance goes into Appearances and keeps its PfkIndex. Each repeat
							// raises its max allowed, so three pfks with one ID give one
							// appearance incremented twice.
							if (allAcdAppearances.ContainsKey(appearance.ID))
							{
								allAcdAppearances[appearance.ID].IncrementMaxAllowed();
							}
							else
							{
								allAcdAppearances[appearance.ID] = appearance;
								Appearances.Add(appearance);
							}
							break;
						}
					case CallAppearanceToken:
						{
							CallAppearance callAppearance = new CallAppearance(type, useServerDialPlan) { PfkIndex = type.Index };

							if (allCallAppearances.ContainsKey(callAppearance.ID))
							{
								allCallAppearances[callAppearance.ID].IncrementMaxAllowed();
							}
							else
							{
								allCallAppearances[callAppearance.ID] = callAppearance;
								Appearances.Add(callAppearance);
							}

							// The default is checked on every matching pfk, so a duplicate ID at
							// the default index still yields the first, merged instance. If no
							// call or intercom pfk has DefaultIndex, DefaultAppearance stays null.
							if (type.Index == pfkList.DefaultIndex)
							{
								DefaultAppearance = allCallAppearances[callAppearance.ID];
							}
							break;
						}
					case IntercomToken:
						{
							// Intercom is never added to Appearances or a dictionary. A later
							// INTERCOM pfk replaces an earlier one.
							IntercomAppearance = new CallAppearance(type, useServerDialPlan) { PfkIndex = type.Index };
							if (type.Index == pfkList.DefaultIndex)
							{
								DefaultAppearance = IntercomAppearance;
							}
							break;
						}
					case LineAppearanceToken:
						{
							LineAppearance line = new LineAppearance(type, useServerDialPlan) { PfkIndex = type.Index };

							// If we already have a line on this label and type, simply increment
							// the max appearances
							if (allLineAppearances.ContainsKey(line.ID))
							{
								allLineAppearances[line.ID].IncrementMaxAllowed();
							}
							else
							{
								allLineAppearances[line.ID] = line;
								Appearances.Add(line);
							}

							break;
						}
					case MonitorAppearanceToken:
						{
							RingAppearance monitor = new RingAppearance(type, useServerDialPlan) { PfkIndex = type.Index };

							// If we already have a line on this label and type, simply increment
							// the max appearances
							if (allMonitorAppearances.ContainsKey(monitor.ID))
							{
								allMonitorAppearances[monitor.ID].IncrementMaxAllowed();
							}
							else
							{
								allMonitorAppearances[monitor.ID] = monitor;
								Appearances.Add(monitor);
							}
							break;
						}
					case QueueAppearanceToken:
						{
							QueueAppearance queue = new QueueAppearance(type, useServerDialPlan) { PfkIndex = type.Index };

							// If we already have a line on this label and type, simply increment
							// the max appearances
							if (allQueueAppearances.ContainsKey(queue.ID))
							{
								allQueueAppearances[queue.ID].IncrementMaxAllowed();
							}
							else
							{
								allQueueAppearances[queue.ID] = queue;
								Appearances.Add(queue);
							}
							break;
						}
					case SharedAppearanceToken:
						{
							SharedAppearance appearance = new SharedAppearance(type, useServerDialPlan) { PfkIndex = type.Index };

							// If we already have a line on this label and type, simply increment
							// the max appearances
							if (allSharedAppearances.ContainsKey(appearance.ID))
							{
								allSharedAppearances[appearance.ID].IncrementMaxAllowed();
							}
							else
							{
								allSharedAppearances[appearance.ID] = appearance;
								Appearances.Add(appearance);
							}
							break;
						}
					case BluetoothToken:
						{
							// Every BLUETOOTH pfk is added to Appearances, while the property
							// keeps only the last one.
							BluetoothAppearance = new BluetoothAppearance(type) {PfkIndex = type.Index};
							Appearances.Add(BluetoothAppearance);
							break;
						}
					case DirectedPickupToken:
						{
							// The set drops repeated extensions, and no index is kept for them.
							allContactParkExtensions.Add(type.Extension);
							break;
						}
					case EmergencyAlertsToken:
						{
							hasEmergencyConfig = true;
							break;
						}
					case QueueAlarmToken:
						{
							// Alarms are keyed by BLFID and the first one wins. Repeats are not
							// counted, and alarms never enter Appearances.
							QueueAlarm alarm = new QueueAlarm(type);

							if (!allQueueAlarms.ContainsKey(alarm.BLFID))
							{
								allQueueAlarms[alarm.BLFID] = alarm;
							}
							break;
						}
					case PhoneTapToken:
						{
							SuperviseAppearance sup = new SuperviseAppearance(type, useServerDialPlan) { PfkIndex = type.Index };
							// A pfk whose mode is None is dropped. Only the first pfk of each mode
							// is kept.
							if (sup.Mode != SuperviseMode.None)
							{
								if (!allSuperviseAppearances.ContainsKey(sup.Mode))
								{
									allSuperviseAppearances[sup.Mode] = sup;
									Appearances.Add(sup);
								}
							}
							break;
						}
					default:
						break;
				}
			}

			// Each logged type is reported once, together with its total count from the walk
			// above.
			foreach (var pfkType in pfkCountDict.Keys)
			{
				if (PfkIsToBeLogged(pfkType))
				{
					analytics.LogPfkType(pfkType);
					analytics.LogPfkTypeCount(pfkType, pfkCountDict[pfkType]);
				}
			}
		}

		static bool PfkIsToBeLogged(string pfkType)
		{
			// Shared, intercom and phone tap pfks are left out of both the used count and the
			// per-type counts.
			return (
				pfkType != PfkConfiguration.SharedAppearanceToken &&
				pfkType != PfkConfiguration.IntercomToken &&
				pfkType != PfkConfiguration.PhoneTapToken);
		}

		/// <summary>
		/// Get all extension appearances of a certain type.
		/// </summary>
		/// <returns>The appearances of type.</returns>
		/// <param name="type">Appearance Type.</param>
		/// <remarks>This function also converts dict sets to lists for easier enumeration by the station and
		/// dependencies.</remarks>
		public List<Appearance> GetAppearancesOfType(AppearanceType type)
		{
			lock (configSync)
			{
				switch (type)
				{
					case AppearanceType.CALL:
						{
							return new List<Appearance>(allCallAppearances.Values);
						}
					case AppearanceType.SHARED:
						{
							return new List<Appearance>(allSharedAppearances.Values);
						}
					case AppearanceType.LINE:
						{
							return new List<Appearance>(allLineAppearances.Values);
						}
					case AppearanceType.MONITOR:
						{
							return new List<Appearance>(allMonitorAppearances.Values);
						}
					case AppearanceType.QUEUE:
						{
							return new List<Appearance>(allQueueAppearances.Values);
						}
					case AppearanceType.ACD:
						{
							return new List<Appearance>(allAcdAppearances.Values);
						}
					case AppearanceType.BLUETOOTH:
						{
							return BluetoothAppearance == null ? new List<Appearance>() : new List<Appearance> { BluetoothAppearance };
						}
				}

				// Reached for any AppearanceType without a case above.
				throw new InvalidEnumArgumentException($"Unknown appearance type {type}", (int)type, typeof(AppearanceType));
			}
		}

		public bool IsUserAllowed(string extension)
		{
			return legacyConfig.IsUserAllowed(extension);
		}

		public void Update(string legacyConfig, string pfkConfig)
		{
			lock (configSync)
			{
				// Both configs are updated under one lock, so the locked getters never see the new
				// legacy config paired with the old pfk collections.
				this.legacyConfig.Update(legacyConfig, pfkConfig);
				ParseConfig(pfkConfig);
			}
		}

		/// <summary>
		/// Determine whether or not the configuration has any pfk that would
		/// generate an emergency alert.
		/// </summary>
		/// <returns><c>true</c>, Pfks are configured <c>false</c> otherwise.</returns>
		public bool HasEmergencyAlertPfks()
		{
			return hasEmergencyConfig;
		}
	}

	[DataContract]
	public class PfkListJson
	{
		/// <summary>
		/// Without IsRequired a missing key gives the default, so an absent "pfDefaultIndex" reads
		/// as 0 and an absent "pfs" as null.
		/// </summary>
		[DataMember(Name = "pfDefaultIndex")]
		public int DefaultIndex { get; set; }

		[DataMember(Name = "pfs")]
		public List<PfkTypeJson> PfkTypes { get; set; }
	}
}
