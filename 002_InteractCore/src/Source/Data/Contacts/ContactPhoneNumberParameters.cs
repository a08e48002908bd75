using System;
using Fensatix.Interact.Data.Contacts.Interfaces;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// A phone number object used primarily in the form submit process
    /// </summary>
    public class ContactPhoneNumberParameters : CommonPhoneNumberFormat
    {
        #region "Private Fields"

        /// <summary>
        /// phone number type
        /// </summary>
        private readonly PhoneNumberType type;

        /// <summary>
        /// phone number label
        /// </summary>
        private string label;

        /// <summary>
        /// phone number
        /// </summary>
        private string phoneNumber;
        
        /// <summary>
        /// original phone number
        /// </summary>
        private string originalNumber;
        
        /// <summary>
        /// speed dial destination
        /// </summary>
        private string speedDialDestination;

        /// <summary>
        /// text type
        /// </summary>
        private string textType;

        #endregion

        #region "Constructors"

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="type">The type of the phone number.</param>
        public ContactPhoneNumberParameters(PhoneNumberType type)
        {
            this.type = type;
            Label = ContactPhoneNumberUtils.TypeToLabelMap[type];
        }
        #endregion

        #region "Properties"

        /// <inheritdoc />
        public PhoneNumberType Type => type;

        /// <inheritdoc />
        public string Label
        {
            get => label;
            set => label = value;
        }


        /// <inheritdoc />
        public string PhoneNumber
        {
            get => phoneNumber;
            set => phoneNumber = value;
        }

        public string Number { get => PhoneNumber; set => PhoneNumber = value; }

        /// <inheritdoc />
        public String OriginalNumber
        {
            get => originalNumber;
            set => originalNumber = value;
        }

        /// <inheritdoc />
        public string SpeedDialDestination
        {
            get => speedDialDestination;
            set => speedDialDestination = value;
        }

        /// <inheritdoc />
        public string TextType
        {
            get => textType;
            set => textType = value;
        }

        public override string ToString()
        {
            return string.Format("PhNbr(Type:{0}, Lable: {1} PhoneNumber: {2}, OriginalNumber: {3})", Type, Label, PhoneNumber, OriginalNumber);
        }
        #endregion
    }
}
