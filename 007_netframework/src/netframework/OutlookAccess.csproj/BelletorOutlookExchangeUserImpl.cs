/*
 * Wraps an Outlook Exchange user and hands out its property accessor as a Belletor wrapper,
 * returning null when Outlook supplies none.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal class BelletorOutlookExchangeUserImpl : BelletorOutlookExchangeUser, IDisposable
    {
        private readonly BelletorOutlook<Outlook.ExchangeUser> _user;

        internal BelletorOutlookExchangeUserImpl(Outlook.ExchangeUser user)
        {
            _user = new BelletorOutlook<Outlook.ExchangeUser>(user);
        }

        public BelletorOutlookPropertyAccessor PropertyAccessor
        {
            get
            {
                var accessor = _user.Object.PropertyAccessor;

                // Each read creates a new BelletorOutlookPropertyAccessorImpl, which the caller
                // owns.
                return accessor != null ? new BelletorOutlookPropertyAccessorImpl(accessor)
                                        : null;
            }
        }

        public void Dispose()
        {
            // COM errors raised while disposing the holder are ignored, so Dispose does not throw
            // them.
            try
            {
                _user.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
        }
    }
}
