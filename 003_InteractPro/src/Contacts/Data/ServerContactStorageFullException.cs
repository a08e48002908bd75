/*
 * An exception with no data of its own, built with the base default message.
 */
using System;

namespace Fensatix.Interact.Data.Contacts
{   
    public class ServerContactStorageFullException : System.Exception
    {
        public ServerContactStorageFullException()
        {
        }
    }
}
