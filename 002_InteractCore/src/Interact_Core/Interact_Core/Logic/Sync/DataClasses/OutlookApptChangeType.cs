using System.Diagnostics.CodeAnalysis;

namespace Fensatix.Interact.Logic.Sync.DataClasses
{
    /// <summary>
    /// Enumeration of Outlook Appointment change types.
    /// </summary>
    /// <remarks>Must <em>always</em> be in 'syncLogger'-friendly form.</remarks>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum OutlookApptChangeType
    {
        Unknown = 0,
        Added,
        Modified,
        Deleted,
        BUSY,
        FREE,
        CHANGE,
        OTHER
    }
}
