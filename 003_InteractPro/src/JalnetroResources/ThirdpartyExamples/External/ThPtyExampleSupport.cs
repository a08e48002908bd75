using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Validation;

namespace Fensatix.Interact
{
    internal static partial class Program
    {
        /// <summary>
        /// The program's connection to the phone system, whose configuration the tools read.
        /// </summary>
        public static FensatixServer Components => FensatixServerImpl.Instance;
    }
}

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The session's shared objects the sample contact of the third-party troubleshooting uses.
    /// </summary>
    internal static class ClientSession
    {
        private static readonly ContactMouseEvents mouseEvents = new ContactMouseEvents();

        /// <summary>The mouse events of the session's contact controls.</summary>
        public static ContactMouseEvents GetInstance()
        {
            return mouseEvents;
        }
    }

    /// <summary>
    /// Status texts of the third-party troubleshooting.
    /// </summary>
    internal static class CommonTools
    {
        public static StatusState GetErrorCodeStringForState(Fensatix.Interact.Validation.State state, ErrorCode code)
        {
            return ILocalization.GetString(state, code);
        }
    }

    /// <summary>
    /// The members the third-party troubleshooting uses on the message form, the sample call and its number.
    /// </summary>
    internal static class ThPtyExampleExtensions
    {
        extension(MessageForm)
        {
            /// <summary>A new message form.</summary>
            public static MessageForm GetMessageForm()
            {
                return new MessageForm();
            }
        }

        extension(MessageForm.DisplayType)
        {
            /// <summary>A notice the user closes with OK.</summary>
            public static MessageForm.DisplayType Alert => MessageForm.DisplayType.OK;
        }

        extension(MessageForm form)
        {
            /// <summary>Shows the status in the form, over the owner (or the active window).</summary>
            public DialogResult AttachedControl(MessageForm.DisplayType displayType, StatusState state, Form owner)
            {
                return form.ShowDialog(displayType, state, owner);
            }
        }

        extension(ReadonlyContactPhoneNumberData number)
        {
            /// <summary>The number as stored.</summary>
            public string ReadonlyStorageValue => number.PhoneNumber ?? string.Empty;
        }

        extension(NewInCallEvent callEvent)
        {
            public void SetExternalUser(string name)
            {
                callEvent.CallerName = name;
            }

            public void SetExternalName(string name)
            {
                callEvent.CallerName = name;
            }

            public void SetDialedNumber(string number)
            {
                callEvent.DNISNumber = number;
            }

            public void SetExternalNumber(string number)
            {
                callEvent.CallerNumber = number;
            }
        }
    }
}
