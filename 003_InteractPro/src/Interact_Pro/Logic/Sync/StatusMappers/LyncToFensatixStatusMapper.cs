/*
 * Turns a Lync availability and activity, plus an optional custom activity text, into a
 * PresenceDNDPair (a presence value and a do-not-disturb flag). GetFensatixPresenceFor tries three
 * tables in a fixed order: first the exact availability-and-activity pair, then the custom
 * activity text alone, then the availability alone. All three tables are filled once per instance
 * by field initializers. Their keys and values are read from EmbeddedStringTable and
 * EmbeddedBinaryReader through static helpers, so the mapping data lives in embedded resources
 * rather than in code.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Microsoft.Lync.Model;
using Singletons;
using System.Collections.Generic;

namespace Fensatix.Interact.Logic.Sync.StatusMappers
{
    public class LyncToFensatixStatusMapper
    {
        /// <summary>
        /// The body is empty because every table is built by the field initializers, and those run
        /// before this constructor body.
        /// </summary>
        public LyncToFensatixStatusMapper()
        {
        }

        /// <summary>
        /// A two-level table: the outer key is a ContactAvailability and the inner key is an
        /// activity string. The same activity text can appear under several availabilities with
        /// different pairs, so a text's result depends on the availability it comes with. Some
        /// entries hold a pair that is null on both sides instead of a mapped value.
        /// </summary>
        private readonly Dictionary<ContactAvailability, Dictionary<string, PresenceDNDPair>> __associations =
            new Dictionary<ContactAvailability, Dictionary<string, PresenceDNDPair>>
            {
                {
                    Availability(419620),
                    new Dictionary<string, PresenceDNDPair>
                    {
                        {
                            Text(105086),
                            Pair(419624, 419628)
                        }
                    }
                },
                {
                    Availability(419632),
                    new Dictionary<string, PresenceDNDPair>
                    {
                        {
                            Text(1389392),
                            Pair(419636, 419640)
                        },
                        {
                            Text(1389516),
                            Pair(419644, 419648)
                        },
                        {
                            Text(1389350),
                            Pair(419652, 419656)
                        },
                        {
                            Text(1389541),
                            Pair(419660, 419664)
                        }
                    }
                },
                {
                    Availability(419668),
                    new Dictionary<string, PresenceDNDPair>
                    {
                        {
                            Text(1389572),
                            Pair(419672, 419676)
                        },
                        {
                            Text(1389325),
                            new PresenceDNDPair(Flag(419680))
                        }
                    }
                },
                {
                    Availability(419684),
                    new Dictionary<string, PresenceDNDPair>
                    {
                        {
                            Text(1389603),
                            Pair(419688, 419692)
                        }
                    }
                },
                {
                    Availability(419696),
                    new Dictionary<string, PresenceDNDPair>
                    {
                        {
                            Text(1389626),
                            new PresenceDNDPair(null, null)
                        }
                    }
                },
                {
                    Availability(419700),
                    new Dictionary<string, PresenceDNDPair>
                    {
                        {
                            Text(1387527),
                            Pair(419704, 419708)
                        },
                        {
                            Text(105086),
                            Pair(419712, 419716)
                        },
                        {
                            Text(1389516),
                            Pair(419720, 419724)
                        },
                        {
                            Text(1389375),
                            Pair(419728, 419732)
                        },
                        {
                            Text(1389626),
                            new PresenceDNDPair(null, null)
                        }
                    }
                }
            };

        /// <summary>
        /// Keyed only by custom activity text and consulted only after the
        /// availability-and-activity lookup misses. A few of these texts are also activity keys in
        /// __associations, so a text reaches this table only when that first route fails.
        /// </summary>
        private readonly Dictionary<string, PresenceDNDPair> __additionalStatusAssociations =
            new Dictionary<string, PresenceDNDPair>
            {
                {
                    Text(1389401),
                    Pair(419736, 419740)
                },
                {
                    Text(1389420),
                    Pair(419744, 419748)
                },
                {
                    Text(1389445),
                    Pair(419752, 419756)
                },
                {
                    Text(1389468),
                    Pair(419760, 419764)
                },
                {
                    Text(1389501),
                    Pair(419768, 419772)
                },
                {
                    Text(1387527),
                    Pair(419776, 419780)
                },
                {
                    Text(1389392),
                    Pair(419784, 419788)
                }
            };

        /// <summary>
        /// The last resort, keyed by availability alone; several entries map to a pair that is null
        /// on both sides. Any availability missing from this table makes the final lookup in
        /// GetFensatixPresenceFor throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<ContactAvailability, PresenceDNDPair> __baseAvailabilityAssociations =
            new Dictionary<ContactAvailability, PresenceDNDPair>
            {
                {
                    Availability(419792),
                    Pair(419796, 419800)
                },
                {
                    Availability(419804),
                    new PresenceDNDPair(null, null)
                },
                {
                    Availability(419808),
                    Pair(419812, 419816)
                },
                {
                    Availability(419820),
                    Pair(419824, 419828)
                },
                {
                    Availability(419832),
                    new PresenceDNDPair(null, null)
                },
                {
                    Availability(419836),
                    Pair(419840, 419844)
                },
                {
                    Availability(419848),
                    new PresenceDNDPair(null, null)
                },
                {
                    Availability(419852),
                    new PresenceDNDPair(null, null)
                },
                {
                    Availability(419856),
                    new PresenceDNDPair(null, null)
                },
                {
                    Availability(419860),
                    Pair(419864, 419868)
                }
            };

        /// <summary>
        /// These helpers are static because C# field initializers cannot call instance members;
        /// each one reads a stored value by its integer key.
        /// </summary>
        private static string Text(int key)
        {
            return EmbeddedStringTable.ReadString(key);
        }

        private static ContactAvailability Availability(int key)
        {
            // The enum cast does not check the range, so any stored integer becomes a
            // ContactAvailability even if no named member matches it.
            return (ContactAvailability)EmbeddedBinaryReader.ReadInt32(key);
        }

        private static bool Flag(int key)
        {
            // Any nonzero stored value counts as true: for example 1 gives true, -1 gives true,
            // and 0 gives false.
            return EmbeddedBinaryReader.ReadInt32(key) != 0;
        }

        private static PresenceDNDPair Pair(int presenceKey, int dndKey)
        {
            // Values built here always have both presence and DND set; the null-on-both-sides
            // pairs come only from direct constructor calls in the tables.
            Presence? presence = (Presence)EmbeddedBinaryReader.ReadInt32(presenceKey);
            bool? dnd = Flag(dndKey);
            return new PresenceDNDPair(presence, dnd);
        }

        /// <summary>
        /// Returns the entry stored in one of the tables, not a copy made per call, and logs a
        /// debug line when it falls through to the second or third step.
        /// </summary>
        public PresenceDNDPair GetFensatixPresenceFor(LyncAvailabilityInfo pair, string customActivity)
        {
            if (__associations.ContainsKey(pair.Availability))
            {
                // The inner dictionaries use the default string comparer, so the activity must
                // match exactly, including its letter case.
                if (__associations[pair.Availability].ContainsKey(pair.Activity))
                {
                    return __associations[pair.Availability][pair.Activity];
                }
            }

            // Reached when the availability is unknown or its inner map lacks the activity. For
            // example, if the availability matches but the activity does not and customActivity is
            // empty, control skips this block and goes straight to the base table.
            if (!string.IsNullOrEmpty(customActivity))
            {
                if (__additionalStatusAssociations.ContainsKey(customActivity))
                {
                    (new Logger()).Debug(LogHelper.Caller(), "Trying custom activity '" + customActivity + "'");
                    return __additionalStatusAssociations[customActivity];
                }
            }

            (new Logger()).Debug(LogHelper.Caller(), "Custom activity not found. Returning CA base availability.");
            // Also reached when customActivity is set but missing from the additional table; the
            // log line is written in both cases.
            return __baseAvailabilityAssociations[pair.Availability];
        }
    }
}
