/*
 * An exception that holds one string, set at construction and read back through ServerUid.
 */
using System;

namespace Fensatix.Interact.Data.Contacts
{
    public class CannotChangeContactImageException : System.Exception
    {
        readonly string _serverUid;

        /// <summary>
        /// Stores serverUid without checking it, so null is kept; the base exception keeps its
        /// default message.
        /// </summary>
        public CannotChangeContactImageException(string serverUid)
        {
            _serverUid = serverUid;
        }

        public string ServerUid
        {
            get
            {
                return _serverUid;
            }
        }
    }
}
