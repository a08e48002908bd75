/*
 * Turns a user's chosen availability option into the LyncAvailabilityInfo, a ContactAvailability
 * together with an activity string, used to publish that choice. A single fixed table, built when
 * the instance is created from embedded integers and strings, answers every call. Its activity
 * strings are read with the same keys that LyncToFensatixStatusMapper uses, so the two mappers
 * share activity texts.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Microsoft.Lync.Model;
using Singletons;
using System.Collections.Generic;

namespace Fensatix.Interact.Logic.Sync.StatusMappers
{
    public class UserSelectableAvailabilityToLyncAvailabilityMapper
    {
        /// <summary>
        /// Each selection maps to exactly one availability-and-activity pair.
        /// </summary>
        private readonly Dictionary<UserSelectableLyncAvailability, LyncAvailabilityInfo> __associations = new Dictionary<UserSelectableLyncAvailability, LyncAvailabilityInfo>
            {
                {
                    Selection(419872),
                    Info(419876, 105086)
                },
                {
                    Selection(419880),
                    Info(419884, 1387527)
                },
                {
                    Selection(419888),
                    Info(419892, 1389603)
                },
                {
                    Selection(419896),
                    Info(419900, 1389392)
                },
                {
                    Selection(419904),
                    Info(419908, 1389325)
                },
                {
                    Selection(419912),
                    Info(419916, 1389516)
                },
                {
                    Selection(419920),
                    Info(419924, 1389541)
                },
                {
                    Selection(419928),
                    Info(419932, 1389350)
                }
            };

        private static UserSelectableLyncAvailability Selection(int key)
        {
            return (UserSelectableLyncAvailability)EmbeddedBinaryReader.ReadInt32(key);
        }

        private static LyncAvailabilityInfo Info(int availabilityKey, int activityKey)
        {
            // The integer is cast to ContactAvailability without a range check.
            ContactAvailability availability = (ContactAvailability)EmbeddedBinaryReader.ReadInt32(availabilityKey);
            return new LyncAvailabilityInfo(availability, EmbeddedStringTable.ReadString(activityKey));
        }

        public LyncAvailabilityInfo GetLyncAvailabilityFor(UserSelectableLyncAvailability selection)
        {
            // A selection that is not among the table's keys throws KeyNotFoundException, because
            // the code calls the indexer rather than TryGetValue.
            return __associations[selection];
        }
    }
}
