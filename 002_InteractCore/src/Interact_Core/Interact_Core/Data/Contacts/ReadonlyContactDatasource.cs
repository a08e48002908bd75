/*
 * Read-only contact source exposing its contacts and the source accounts they come from.
 */
using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Read-only source of contacts
    /// </summary>
    public interface ReadonlyContactDatasource
    {
        IEnumerable<ReadonlyContactData> Contacts { get; }
        IEnumerable<ReadonlySourceAccountData> SourceAccounts { get; }
    }
}
