/*
 * Exception whose message is a resource string formatted with the phone number parameters' string
 * form.
 */
using System;

namespace Fensatix.Interact.Data.Contacts
{
  public class MissingPhoneNumberNumberException : Exception
  {
    public MissingPhoneNumberNumberException(CommonPhoneNumberFormat parameters)
      : base(string.Format(App.Strings.ReadString(147056), (object) parameters))
    {
    }
  }
}
