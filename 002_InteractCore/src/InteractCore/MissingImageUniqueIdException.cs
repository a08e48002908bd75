/*
 * Exception whose message is a resource string formatted with the image parameters' string form.
 */
using System;

namespace Fensatix.Interact.Data.Contacts
{
  public class MissingImageUniqueIdException : Exception
  {
    public MissingImageUniqueIdException(ContactImageParameters parameters)
      : base(string.Format(App.Strings.ReadString(147159), (object) parameters))
    {
    }
  }
}
