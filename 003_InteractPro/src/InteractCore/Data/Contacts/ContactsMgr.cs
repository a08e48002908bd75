/*
 * Keeps a list of contact control proxies behind one lock, so threads can add, remove, clear and
 * list them without seeing the list half-changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.Data.Contacts
{
    #region ContactsMgr

    public partial class ContactsMgr : Server.UserSource, Fensatix.Interact.Phone.ContactInfoSource, Fensatix.Interact.UI.ContactImporterExporter
    { 
        // Thread sync
        private partial class ContactControlCollection
        {
            public IReadOnlyList<UI.Framework.Contacts.ContactControlProxy> Contacts
            {
                get
                {
                    lock (syncRoot)
                    {
                        // Returns a copy made under the lock, so callers can loop over it while
                        // other threads add or remove proxies.
                        return proxies.ToList();
                    }
                }
            }

            public Func<ReadonlyContactData, UI.Framework.Contacts.ContactControlProxy> CreateProxy
            {
                get
                {
                    // The factory is read without taking the lock.
                    return createProxy;
                }
            }

            public void Add(UI.Framework.Contacts.ContactControlProxy ccp)
            {
                lock (syncRoot)
                {
                    // Adding a proxy that is already present does nothing, so each proxy is listed
                    // at most once.
                    if (!proxies.Contains(ccp)) proxies.Add(ccp);
                }
            }
            public void Remove(UI.Framework.Contacts.ContactControlProxy ccp)
            {
                lock (syncRoot)
                {
                    // Removing a proxy that is not present does nothing.
                    if (proxies.Contains(ccp)) proxies.Remove(ccp);
                }
            }
            public void Clear()
            {
                lock (syncRoot) proxies.Clear();
            }
        };
    }
#endregion ContactsMgr
}
