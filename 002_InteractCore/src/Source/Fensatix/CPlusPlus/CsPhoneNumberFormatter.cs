/*
 * Groups short phone strings with dashes from the right, keeping the last four digits together;
 * inputs that are too long, of four characters or fewer, or with anything but digits and '+' are
 * returned as given.
 */
namespace Fensatix.Interact.CPlusPlus
{
    using System.Linq;
    using System.Text;

    public static class CsPhoneNumberFormatter
    {
        /// <summary>
        /// Upper length limit, taken once from the length of a string in the app's string table.
        /// </summary>
        private static readonly int CONSTANT_MINIMUM_PHONE_NUMBER_LENGTH = App.Strings.ReadString( 132836 ).Length;

        internal static string Normalize( string phoneNumberString )
        {
            if( phoneNumberString.Length > CONSTANT_MINIMUM_PHONE_NUMBER_LENGTH )
            {
                return (phoneNumberString);
            }
            else if( phoneNumberString.Length <= 4 )
            {
                return (phoneNumberString);
            }
            else if( !phoneNumberString.All( ch => char.IsDigit( ch ) || ch == '+' ) )
            {
                return (phoneNumberString);
            }
            else
            {
                var stringBuilder = new StringBuilder(
                    phoneNumberString.Length + (phoneNumberString.Length / 10) );
                foreach( var ch in phoneNumberString )
                {
                    // A '+' is kept only as the first character; any later '+' is dropped.
                    if( char.IsDigit( ch ) ||
                        (ch == '+' && (stringBuilder.Length == 0)) )
                    {
                        stringBuilder.Append( ch );
                    }
                }

                // Steps left by three from four before the end: for "5551234567" dashes go in at 6
                // then 3, giving "555-123-4567".
                for( var i = stringBuilder.Length - 4; i > 0; i -= 3 )
                {
                    stringBuilder = stringBuilder.Insert( i, "-" );
                }

                return (stringBuilder.ToString());
            }
        }
    }
}
