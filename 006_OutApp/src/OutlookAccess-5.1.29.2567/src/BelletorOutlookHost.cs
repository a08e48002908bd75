/*
 * Defines a connection-failure exception and an account-mismatch subtype. Callers can catch the
 * base type and branch on IsAccountMismatch.
 */
using System;
using A;
using OutlookAccess;

namespace OutlookAccess
{
    public class OutlookConnectionFailureException : Exception
    {
        public OutlookConnectionFailureException() : base("Failed to open outlook - connection failed")
        {}

        public virtual bool IsAccountMismatch { get { return false; } }
    }

    public class AccountMismatchException : OutlookConnectionFailureException
    {
        public AccountMismatchException() { }

        public override bool IsAccountMismatch { get { return true; } }
    }

}
