using System;

namespace Fensatix.Interact.Server.RPC.Contacts
{
   /// <summary>
   /// The contacts service failed a request for a reason the client cannot mend (unknown error);
   /// the commit is tried again later.
   /// </summary>
   public class RpcException : Exception
   {
      public RpcException()
         : base("The contacts service failed the request.")
      {
      }
   }

   /// <summary>
   /// The server refused the data of one contact (e.g. its image); the message names the contact.
   /// </summary>
   public class UnknownServerException : Exception
   {
      public UnknownServerException(string contact)
         : base(contact)
      {
      }
   }
}
