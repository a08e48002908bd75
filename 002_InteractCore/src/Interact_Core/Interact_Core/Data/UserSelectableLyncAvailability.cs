/*
 * User-selectable availability codes: BasedOnFensatixPresence is 0 and the rest count up by
 * declaration order.
 */
using Fensatix.Interact.Logic;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// User selectable presence, should match interact_api.go
    /// </summary>
    public enum UserSelectableLyncAvailability
    {
        BasedOnFensatixPresence = 0,
        Available,
        InACall,
        Busy,
        DoNotDisturb,
        BeRightBack,
        Away,
        InAMeeting,
        InAConferenceCall,
        Custom1,
        Custom2,
        Custom3,
        Custom4,
        /// <summary>
        /// These continue from 13 (Offline) to 18 (SoftPhoneRinging); inserting a member above them
        /// shifts every later number.
        /// </summary>
        Offline, NoAvailabilityUpdates, CustomActivityCollapsed, CustomActivityVisible, SoftPhone, SoftPhoneRinging,
        /// <summary>
        /// Aliases: Conferencing is 8, and FirstCustomActivity is Custom1 (9), with Custom1 to
        /// Custom4 running 9 to 12.
        /// </summary>
        Conferencing = InAConferenceCall, FirstCustomActivity = Custom1,
    }
}
