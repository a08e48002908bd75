using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data.Outlook;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// The system's users, as the third-party tools look callers up in them.
    /// </summary>
    public abstract class SysUserContactIndex
    {
        /// <summary>
        /// The users of the phone system.
        /// </summary>
        public IEnumerable<User> Contacts
        {
            get { return GetContacts() ?? Enumerable.Empty<User>(); }
        }

        protected abstract IEnumerable<User> GetContacts();

        /// <summary>
        /// True if the phone system allows the feature for this user.
        /// </summary>
        public bool IsFeatureAvailable(Fensatix.Interact.Server.ServerFeature feature)
        {
            return Fensatix.Interact.Server.FensatixServerImpl.Instance.FeatureAllowed(feature);
        }
    }

    /// <summary>
    /// The user's personal (Outlook) contacts, as the third-party tools look callers up in them.
    /// </summary>
    public class PersonalContactIndex
    {
        private readonly OutlookContactDatasourceImpl datasource;

        public PersonalContactIndex(OutlookContactDatasourceImpl datasource)
        {
            this.datasource = datasource;
        }

        /// <summary>
        /// The personal contacts.
        /// </summary>
        public IEnumerable<PersonalContactData> Contacts
        {
            get { return GetContacts() ?? Enumerable.Empty<PersonalContactData>(); }
        }

        protected virtual IEnumerable<PersonalContactData> GetContacts()
        {
            return datasource == null ? Enumerable.Empty<PersonalContactData>() : datasource.PersonalContacts;
        }
    }
}
