/*
 * Wraps an imported phone number as read-only contact data, keeping both the raw text and a
 * normalized form; the type comes from the caller or, when a custom label is given, from a table
 * value.
 */
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Utility;

namespace App
{
  internal class PhoneNumberAdapter : ReadonlyContactPhoneNumberData, CommonPhoneNumberFormat
  {
    internal PhoneNumberAdapter(string number, PhoneNumberType type)
      : base()
    {
      this.type = type;
      // Normalizing in the constructor means PhoneNumber is computed once, while OriginalNumber
      // keeps the untouched input.
      this.phoneNumber = PhoneNumberUtils.NormalizeImportedNumber(number);
      this.originalNumber = number;
    }

    internal PhoneNumberAdapter(string number, string label)
      : base()
    {
      // A custom label takes its type from the constant table instead of from the caller.
      this.type = (PhoneNumberType)ConstantTable.cb29d21a881d9e75717082368373e96b1(49052);
      this.label = label;
      this.phoneNumber = PhoneNumberUtils.NormalizeImportedNumber(number);
      this.originalNumber = number;
    }

    public PhoneNumberType Type
    {
      get
      {
        return type;
      }
    }

    public string Label
    {
      get
      {
        // When Type differs from this table value, the label comes from the shared type map;
        // otherwise the stored label is returned, which the type-based constructor leaves null.
        if((int)this.Type != ConstantTable.cb29d21a881d9e75717082368373e96b1(49048))
          return ContactPhoneNumberUtils.TypeToLabelMap[this.Type];
        return this.label;
      }
    }

    public string PhoneNumber
    {
      get
      {
        return phoneNumber;
      }
    }

    public string OriginalNumber
    {
      get
      {
        return originalNumber;
      }
    }

    public string SpeedDialDestination
    {
      get
      {
        return string.Empty;
      }
    }

    public string TextType
    {
      get
      {
        return string.Empty;
      }
    }

    private readonly PhoneNumberType type;

    private readonly string phoneNumber;

    private readonly string originalNumber;

    private readonly string label;
  }
}
