/*
 * Turns a shutdown condition into three read-only values: the ShutdownReason itself, a debug
 * message and an Interact.Data.ErrorCode. Both constructors end in
 * PopulateContents(ShutdownReason). The int constructor first converts a numeric phone code into a
 * reason. Every enum value is read from Lookup.ConstantTable.GetValue with a fixed key, so each
 * switch branch only picks which key to read. The private setters are written only during
 * construction, so an instance does not change after it is built.
 */
using System.Linq;

namespace Fensatix.Interact.Phone
{
    public class PhoneErrorCode
    {
        /// <summary>
        /// These fields back the three properties below. PopulateContents assigns all three
        /// together, so an instance always holds one matching set of reason, string and code.
        /// </summary>
        private string errorString;
        private Interact.Data.ErrorCode errorCode;
        private ShutdownReason reason;

        /// <summary>
        /// Stores the given reason as it is, then derives the string and the error code from it.
        /// </summary>
        public PhoneErrorCode(ShutdownReason reason)
        {
            PopulateContents(reason);
        }

        /// <summary>
        /// Converts the phone code into a reason before anything is stored. PopulateContents(int)
        /// decides which codes are recognized.
        /// </summary>
        public PhoneErrorCode(int phoneCode)
        {
            PopulateContents(phoneCode);
        }

        public string ErrorString
        { 
            get 
            {
                return errorString;
            } 
            private set
            {
                errorString = value;
            }
        }

        public Interact.Data.ErrorCode ErrorCode
        { 
            get 
            {
                return errorCode;
            } 
            private set
            {
                errorCode = value;
            }
        }

        public ShutdownReason Reason
        { 
            get 
            {
                return reason;
            } 
            private set
            {
                reason = value;
            }
        }

        private void PopulateContents(int phoneCode)
        {
			// The fallback is read first so that a phone code with no case below still ends up
			// with a defined reason. That includes 4, 5, 10 and any negative number.
			ShutdownReason faultReason = (ShutdownReason)Lookup.ConstantTable.GetValue(38837);

			// Codes 0 to 3 and 6 to 9 each read their own table key, and 4 and 5 have no case. For
			// example, phoneCode 7 reads key 38861, while phoneCode 4 keeps the value already read
			// from key 38837.
			switch (phoneCode)
			{
                case 0:
					faultReason = (ShutdownReason)Lookup.ConstantTable.GetValue(38841);
					break;

				case 1:
					faultReason = (ShutdownReason)Lookup.ConstantTable.GetValue(38845);
					break;

				case 2:
					faultReason = (ShutdownReason)Lookup.ConstantTable.GetValue(38849);
					break;

				case 3:
					faultReason = (ShutdownReason)Lookup.ConstantTable.GetValue(38853);
					break;

				case 6:
					faultReason = (ShutdownReason)Lookup.ConstantTable.GetValue(38857);
					break;

				case 7:
					faultReason = (ShutdownReason)Lookup.ConstantTable.GetValue(38861);
					break;

				case 8:
					faultReason = (ShutdownReason)Lookup.ConstantTable.GetValue(38865);
					break;

				case 9:
					faultReason = (ShutdownReason)Lookup.ConstantTable.GetValue(38869);
					break;
			}
			
            // Passes the chosen reason to the other overload, so the string and the error code are
            // derived the same way as with the ShutdownReason constructor.
            PopulateContents(faultReason);
        }

        private void PopulateContents(ShutdownReason reason)
        {
			// Both derived values depend only on the argument, not on the fields, so these three
			// assignments can be reordered without changing the result.
			Reason = reason;
            ErrorString = ErrorToString(reason);
            ErrorCode = ErrorToErrorCode(reason);
        }

        private Interact.Data.ErrorCode ErrorToErrorCode(ShutdownReason reason)
        {
            // This default is kept when the reason matches none of the cases below. That can
            // happen if the reason came from a table value that equals no named member.
            Interact.Data.ErrorCode errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38873);

			// Each named reason reads its own key from the constant table, so the resulting code
			// is whatever the table holds for that key. Example: SocketClosed reads key 38929.
			switch (reason)
			{
				case ShutdownReason.NoError:
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38877);
					break;

				case ShutdownReason.PhoneClassChanged:
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38881);
					break;

				case ShutdownReason.AuthenicationFailure:
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38885);
					break;

				case ShutdownReason.InternalPhoneError:
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38889);
					break;

				case ShutdownReason.ResourceError:
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38893);
					break;

				case ShutdownReason.InvalidCommand:
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38897);
					break;

				case ShutdownReason.CommandNotAuthorized:
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38901);
					break;

				case ShutdownReason.MaxConnectionsExceeded:
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38905);
					break;

				case ShutdownReason.CommandNotImplemented:
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38909);
					break;

				case ShutdownReason.Aborted                :
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38913);
					break;

				case ShutdownReason.BadData                :
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38917);
					break;

				case ShutdownReason.Invalid                :
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38921);
					break;

				case ShutdownReason.NetworkFailure                :
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38925);
					break;

				case ShutdownReason.SocketClosed                :
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38929);
					break;

				case ShutdownReason.RebootRequest                :
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38933);
					break;

				case ShutdownReason.Unknown:
					errorCode = (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38937);
					break;
			}

			return errorCode;
        }

        /// <summary>
        /// Ignores the error argument and returns the value at key 38941 for any input, including
        /// null.
        /// </summary>
        private Interact.Data.ErrorCode ErrorToErrorCode(string error)
        {
            return (Interact.Data.ErrorCode)Lookup.ConstantTable.GetValue(38941);
        }

        private string ErrorToString(ShutdownReason reason)
        {
            // Most reasons leave this empty. Only Aborted, BadData, Invalid, NetworkFailure,
            // SocketClosed and Unknown assign a DebugStrings message. NoError, RebootRequest and
            // the command and authentication reasons do not.
            string error = string.Empty;

            switch (reason)
            {
                case ShutdownReason.NoError:
                    break;

                case ShutdownReason.AuthenicationFailure:
                    break;

                case ShutdownReason.PhoneClassChanged:
                    break;

                case ShutdownReason.InternalPhoneError:
                    break;

                case ShutdownReason.ResourceError:
                    break;

                case ShutdownReason.InvalidCommand:
                    break;

                case ShutdownReason.CommandNotAuthorized:
                    break;

                case ShutdownReason.MaxConnectionsExceeded:
                    break;

                case ShutdownReason.CommandNotImplemented:
                    break;

                case ShutdownReason.Aborted                :
                    error = Interact.Data.DebugStrings.Shuttingdown_Aborted;
                    break;

                case ShutdownReason.BadData                :
                    error = Interact.Data.DebugStrings.Shuttingdown_BadData;
                    break;

                case ShutdownReason.Invalid                :
                    error = Interact.Data.DebugStrings.Shuttingdown_Invalid;
                    break;

                case ShutdownReason.NetworkFailure                :
                    error = Interact.Data.DebugStrings.Shuttingdown_NetworkFailure;
                    break;

                case ShutdownReason.SocketClosed                :
                    error = Interact.Data.DebugStrings.Shuttingdown_SocketClosed;
                    break;

                case ShutdownReason.RebootRequest                :
                    break;

                case ShutdownReason.Unknown:
                    error = Interact.Data.DebugStrings.Shuttingdown_Unknown;
                    break;
            }

            // Reasons without a message, and values matching no case, return string.Empty.
            return error;
        }
    }
}
