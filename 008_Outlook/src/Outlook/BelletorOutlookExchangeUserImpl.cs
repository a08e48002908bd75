/*
 * Wraps an interop Exchange user so callers reach its property accessor through the library's own
 * types and release the user through Dispose.
 */
using System;
using m = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal class BelletorOutlookExchangeUserImpl : BelletorOutlookExchangeUser
    {
        private readonly BelletorOutlook<m.ExchangeUser> _user;

        internal BelletorOutlookExchangeUserImpl(m.ExchangeUser user)
        {
            _user = new BelletorOutlook<m.ExchangeUser>(user);
        }

        public BelletorOutlookPropertyAccessor PropertyAccessor
        {
            get
            {
                m.PropertyAccessor accessor = _user.Object.PropertyAccessor;
                // Each read builds a new wrapper, and the result is null when Outlook hands back
                // no accessor.
                return accessor == null ? null : new BelletorOutlookPropertyAccessorImpl(accessor);
            }
        }

        public void Dispose()
        {
            // A COMException raised while disposing the wrapped user is swallowed, so Dispose does
            // not throw for it.
            try
            {
                _user.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException) { }
        }
    }
}
