namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Copying and comparing of contact fields
    /// </summary>
    public static class ContactDataExtensions
    {
        public static void CopyFrom(this ContactData contact, CommonContactFormat source)
        {
            contact.FirstName = source.FirstName;
            contact.LastName = source.LastName;
            contact.MiddleName = source.MiddleName;
            contact.Prefix = source.Prefix;
            contact.Suffix = source.Suffix;
            contact.Nickname = source.Nickname;
            contact.Organization = source.Organization;
            contact.IsFavorite = source.IsFavorite;
            foreach (var number in source.PhoneNumbers)
            {
                var added = contact.AddPhoneNumber(number);
                if (number.Matches(source.DefaultNumber))
                    contact.DefaultNumber = added;
            }
        }

        public static bool Matches(this CommonPhoneNumberFormat number, CommonPhoneNumberFormat other)
        {
            return other != null && number.PhoneNumber == other.PhoneNumber && number.TextType == other.TextType && number.Label == other.Label;
        }
    }

    /// <summary>
    /// Scales contact images before they are sent to the server
    /// </summary>
    internal static class ImageHelper
    {
        public static byte[] ScaleImage(byte[] imageData, int maxPixels)
        {
            if (imageData == null || imageData.Length == 0)
                return new byte[0];

            return Fensatix.Interact.Utility.ImageUtil.GetResizedImageBytes(imageData, maxPixels, maxPixels);
        }
    }
}
