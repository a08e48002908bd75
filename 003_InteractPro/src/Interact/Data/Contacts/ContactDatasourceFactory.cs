using Fensatix.Interact.Data.Outlook;
using InteractDB.DataAccess.Contacts;
using Fensatix.Interact.UI;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Provides a way to add a new data source of contacts
    /// </summary>
    public interface ContactDatasourceFactory
    {
        LegacyContactDatasource CreateLegacyDatasource();
        OutlookContactDatasource CreateOutlookDatasource(ContactsConfigElement config);
        DatabaseContactDatasource CreateDatabaseDatasource(ServerContactCapabilities capabilities);
        ServerContactDatasource CreateServerDatasource();
    }
}
