/*
 * Translates a presence and do-not-disturb pair into the Lync availability and activity text to
 * publish. GetLyncAvailabilityFor checks the do-not-disturb flag first, then the presence. For a
 * presence it first asks GetCurrentCustomLyncActivity, which turns the presence into a display
 * name and looks that name up among the connected client's custom activities. Only when that finds
 * nothing does it fall back to a fixed presence-to-availability table. The client adapter is the
 * only per-instance state; both tables are static and shared by every instance.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Lync.Model;
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Logic.Sync.DataClasses;


namespace Fensatix.Interact.Logic.Sync.StatusMappers
{
    public class FensatixToLyncStatusMapper
    {
        /// <summary>
        /// Returned, as the same instance each time, whenever the pair's do-not-disturb flag is
        /// true, whatever its presence.
        /// </summary>
        private static readonly LyncAvailabilityInfo DoNotDisturb = new LyncAvailabilityInfo(ContactAvailability.DoNotDisturb, "In a call");

        /// <summary>
        /// Read only in GetCurrentCustomLyncActivity, for its connection state and its custom
        /// activities.
        /// </summary>
        private readonly LyncClientAdapter _client;

        /// <summary>
        /// Fallback used when no custom activity matches. Several presences share an availability
        /// and differ only in text; for example, DND, DND_OVERRIDE and VOICEMAIL all become
        /// DoNotDisturb. A presence not listed here makes GetLyncAvailabilityFor return null.
        /// </summary>
        private static readonly Dictionary<Presence, LyncAvailabilityInfo> _presence2Availability = new Dictionary<Presence, LyncAvailabilityInfo>
            {
                {
                    Presence.Away,
                    new LyncAvailabilityInfo(
                        ContactAvailability.Away, 
                        "Away")
                    },
                {
                    Presence.DND,
                    new LyncAvailabilityInfo(
                        ContactAvailability.DoNotDisturb, 
                        Constants.InteractName)
                    },
                {
                    Presence.DND_OVERRIDE,
                    new LyncAvailabilityInfo(
                        ContactAvailability.DoNotDisturb, 
                        "Override")
                    },
                {
                    Presence.None,
                    new LyncAvailabilityInfo(
                        ContactAvailability.Free, 
                        "RingMe")
                    },
                {
                    Presence.NONE_OVERRIDE,
                    new LyncAvailabilityInfo(
                        ContactAvailability.Free,
                        "Override")
                    },
                {
                    Presence.TELEWORKER,
                    new LyncAvailabilityInfo(
                        ContactAvailability.Free, 
                        "RingMe")
                    },
                {
                    Presence.VOICEMAIL,
                    new LyncAvailabilityInfo(
                        ContactAvailability.DoNotDisturb, 
                        "Voicemail")
                    },
                {
                    Presence.AtAMeeting,
                    new LyncAvailabilityInfo(
                        ContactAvailability.Busy,
                        "In a meeting")
                    },
                {
                    Presence.OnVacation,
                    new LyncAvailabilityInfo(
                        ContactAvailability.Away,
                        "On Vacation")
                    },
                {
                    Presence.OnBusinessTrip,
                    new LyncAvailabilityInfo(
                        ContactAvailability.Away,
                        "On Business Trip")
                    },
                {
                    Presence.AtHome,
                    new LyncAvailabilityInfo(
                        ContactAvailability.Away,
                        "Off work")
                    },
                {
                    Presence.Busy,
                    new LyncAvailabilityInfo(
                        ContactAvailability.Busy,
                        "Busy")
                    }
    };

        /// <summary>
        /// Names compared with the Activity of the client's custom activities. DND and Busy both
        /// map to "Busy", so those two presences select the same custom activity when one exists. A
        /// presence missing here skips the custom lookup.
        /// </summary>
        private static readonly Dictionary<Presence, string> _presence2Win7Presence = new Dictionary<Presence, string>
                                        {
                                            {
                                                Presence.Away, "Away"
                                            },
                                            {
                                                Presence.DND, "Busy"
                                            },
                                            {
                                                Presence.DND_OVERRIDE, "Do Not Disturb"
                                            },
                                            {
                                                Presence.None, "Available"
                                            },
                                            {
                                                Presence.NONE_OVERRIDE, "Be Right Back"
                                            },
                                            {
                                                Presence.TELEWORKER, "RingMe"
                                            },
                                            {
                                                Presence.VOICEMAIL, "Voicemail"
                                            },
                                            {
                                                Presence.AtAMeeting, "At A Meeting"
                                            },
                                            {
                                                Presence.OnVacation, "On Vacation"
                                            },
                                            {
                                                Presence.OnBusinessTrip, "On Business Trip"
                                            },
                                            {
                                                Presence.AtHome, "At Home"
                                            },
                                            {
                                                Presence.Busy, "Busy"
                                            }
                                        };

        public FensatixToLyncStatusMapper(LyncClientAdapter lyncClient)
        {
            this._client = lyncClient;
        }

        /// <summary>
        /// Example: DoNotDisturb false and Presence.AtAMeeting, on a connected client with a custom
        /// activity whose Activity is "At A Meeting", returns that activity's availability and Id.
        /// Without such an activity it returns Busy with "In a meeting".
        /// </summary>
        public LyncAvailabilityInfo GetLyncAvailabilityFor(PresenceDNDPair pair)
        {
            // A null or false flag falls through to presence mapping; only true short-circuits.
            if (pair.DoNotDisturb != null)
            {
                if (pair.DoNotDisturb.Value)
                {
                    return DoNotDisturb;
                }
            }

            // Reached only when do-not-disturb is not set, and a missing presence then gives null
            // rather than a default.
            if (pair.Presence == null)
            {
                return null;
            }

            var customActivity = GetCurrentCustomLyncActivity(pair.Presence.Value);
            if (customActivity != null)
            {
                // The custom activity's Id goes where the tables put display text, and a new
                // instance is built on each call.
                return new LyncAvailabilityInfo(customActivity.Availability, customActivity.Id);
            }

            LyncAvailabilityInfo availability;
            // Table entries are returned as shared instances.
            return _presence2Availability.TryGetValue(pair.Presence.Value, out availability)
                ? availability
                : null;
        }

        /// <summary>
        /// Returns null, so the caller falls back to the table, in four cases: the client is
        /// disconnected, the presence has no display name, the client reports no custom activities,
        /// or none of them matches.
        /// </summary>
        private CustomLyncActivity GetCurrentCustomLyncActivity(Presence p)
        {
            if (!this._client.IsConnected)
            {
                return null;
            }

            string state;
            if (!_presence2Win7Presence.TryGetValue(p, out state))
            {
                return null;
            }

            var activities = this._client.CustomActivities;
            // The match is an exact, case-sensitive string comparison. If several activities share
            // the name, the first in list order wins.
            return activities?.FirstOrDefault(a => a.Activity == state);
        }
    }
}
