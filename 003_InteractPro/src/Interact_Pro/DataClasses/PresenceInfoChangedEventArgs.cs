/*
 * Carries one value from an event raiser to its handlers, either a PresenceDNDPair or a
 * Fensatix.Interact.Data.Presence. Each class sets its value once in the constructor through a
 * private setter, so handlers can read it but not replace it.
 */
using System;

using Fensatix.Interact.Logic.Sync.DataClasses;


namespace Fensatix.Interact.Logic.Sync
{
    public class PresenceInfoChangedEventArgs : EventArgs
    {

        PresenceDNDPair _presenceInfo;

        /// <summary>
        /// No null check is made, so a null pair is stored and passed on to handlers as given.
        /// </summary>
        public PresenceInfoChangedEventArgs(PresenceDNDPair presenceInfo)
        {
            this.PresenceInfo = presenceInfo;
        }

        public PresenceDNDPair PresenceInfo
        {
            get
            {
                return _presenceInfo;
            }
            // The setter is private, so every handler of the same raised event sees the value
            // given to the constructor.
            private set
            {
                _presenceInfo = value;
            }
        }
    }


    public class PresenceChangedEventArgs : EventArgs
    {
        Fensatix.Interact.Data.Presence _presence;

        /// <summary>
        /// As with the pair, a null presence is accepted and exposed unchanged.
        /// </summary>
        public PresenceChangedEventArgs(Fensatix.Interact.Data.Presence presence)
        {
            this.Presence = presence;
        }

        public Fensatix.Interact.Data.Presence Presence
        {
            get
            {
                return _presence;
            }
            private set
            {
                _presence = value;
            }
        }

    }

}
