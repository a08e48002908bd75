/*
 * Builds the contact datasources the program uses (legacy, Outlook, database and server) from one
 * server object, and carries the server's contact-park and enhanced-feature flags in a small
 * capabilities class. The factory keeps the server for its whole life and passes it into every
 * datasource it creates. The Outlook datasource is a shared instance that each call reconfigures.
 * The database datasource is locked down according to what it reports it can do. The server
 * datasource needs the RpcContext property assigned first, or it receives null.
 */
using Fensatix.Interact.Data.Domain;
using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.UI;
using InteractDB.DataAccess;
using InteractDB.Domain.Key;
using InteractDB.DataAccess.Contacts;

namespace Fensatix.Interact.Data.Contacts
{
    public class ServerContactCapabilities
    {
        private bool _SupportsContactPark = false;
        public bool SupportsContactPark
        {
            get { return _SupportsContactPark; }
            set { _SupportsContactPark = value; }
        }
        public bool HasEnhancedContactFeatures { get; set; }
    }
    /// <summary>
    /// Each Create method hands its datasource the server given to the constructor.
    /// </summary>
    public class ContactDatasourceFactoryImpl : ContactDatasourceFactory
    {
        private readonly Fensatix.Interact.Server.FensatixServer mServer;
        private RpcContext mRpcContext;

        public ContactDatasourceFactoryImpl(Fensatix.Interact.Server.FensatixServer server)
        {
            mServer = server;
        }

        /// <summary>
        /// Only the setter is public, and only CreateServerDatasource reads this value; it stays
        /// null until a caller assigns it.
        /// </summary>
        public RpcContext RpcContext { private get { return mRpcContext; } set { mRpcContext = value; } }
  
        public LegacyContactDatasource CreateLegacyDatasource()
        {
            return new LegacyContactDatasourceImpl(mServer);
        }
        public OutlookContactDatasource CreateOutlookDatasource(ContactsConfigElement config)
        {
            // Every call reconfigures the same shared instance, so the MAC, user and config from
            // the latest call apply to every holder of it.
            var ds = OutlookContactDatasourceImpl.Instance;
            ds.MAC = mServer.MAC;
            // If the server has no credentials, User is set to null instead of throwing.
            ds.User = mServer.Credentials?.User;
            ds.ContactsConfigElement = config;
            return ds;
        }

        public DatabaseContactDatasource CreateDatabaseDatasource(ServerContactCapabilities capabilities)
        {
            // Uses the server's own RpcContext, not the factory's RpcContext property.
            var ds = new DatabaseContactDatasourceImpl(mServer, mServer.RpcContext, mServer.SettingsPath, new InteractDB.Logging.LogSink(new UiCallbackLogger(Fensatix.Utility.Trace.Instance, false)));
            // A datasource that cannot hold contacts is made read-only with adding blocked and add
            // notifications turned off.
            if (!ds.supportsContacts())
            {
                ds.setAddProhibited(true);
                ds.setNotifyOnAdd(false);
                ds.setReadOnly(true);
            }
            if (!ds.supportsEdit())
            {
                ds.setEditProhibited(true);
                ds.setNotifyOnEdit(false);
                ds.setReadOnly(true);
            }
            // The contact-park checks run only when the caller's capabilities enable contact park;
            // otherwise those settings stay as the datasource set them.
            if (capabilities.SupportsContactPark)
            {
                if (!ds.supportsContactPark())
                {
                    ds.setHasContactPark(true);
                    ds.setReadOnly(true);
                }
                if (!ds.supportsEditContactPark())
                {
                    ds.setEditProhibitedContactPark(true);
                    ds.setNotifyOnEditContactPark(false);
                    ds.setReadOnly(true);
                }
            }
            return ds;
        }

        public ServerContactDatasource CreateServerDatasource()
        {
            return new ServerContactDatasourceImpl(RpcContext, mServer);
        }
    }
}
