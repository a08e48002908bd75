/*
 * Exception whose message is a resource string formatted with the image parameters' string form.
 */
using System;

namespace Fensatix.Interact.Data.Contacts
{
  public class MissingImageBytesException : Exception
  {
    public MissingImageBytesException(ContactImageParameters parameters)
      : base(string.Format(App.Strings.ReadString(147254), (object) parameters))
    {
    }
  }
}
