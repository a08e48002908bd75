/*
 * Contact group categories: System, User and Personal are fixed at 0 to 2, and Local to Group
 * follow as 3 to 7.
 */
using Fensatix.Interact.Annotations;
using Fensatix.Interact.Data.Customization;
using Fensatix.Interact.Data.Graphics;


namespace Fensatix.Interact.Data.Contacts
{
    public enum ContactGroup
    {
        System = 0,
        User = 1,
        Personal = 2,
        Local,
        Enterprise,
        ANY,
        Shared,
        Group
    }
}
