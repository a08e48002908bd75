using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.Logic
{
    /// <summary>
    /// What the third-party commands read from a call: its direction, its appearance and the
    /// numbers and names of the other party.
    /// </summary>
    public static class CallUtility
    {
        public static bool IsOutgoing(Call call)
        {
            return call != null && call.Outbound;
        }

        /// <summary>The appearance (account) the call is on.</summary>
        public static string GetAccountId(Call call)
        {
            return call?.Appearance ?? string.Empty;
        }

        /// <summary>The number the caller dialed (the DID), when the phone system reports it.</summary>
        public static string GetProxyDisplayName(Call call)
        {
            return call?.DNISNum ?? string.Empty;
        }

        /// <summary>The caller-ID name of the other party.</summary>
        public static string GetRemoteAlpha(Call call)
        {
            return call?.CIDName ?? string.Empty;
        }

        /// <summary>The caller-ID number of the other party.</summary>
        public static string GetRemoteNumber(Call call)
        {
            return call?.CIDNum ?? string.Empty;
        }

        /// <summary>The digits of a number, to compare numbers written differently.</summary>
        internal static string Digits(string number)
        {
            return new string((number ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        /// <summary>True when both numbers are alike, or end alike in seven digits or more (the longer may carry a prefix or country code).</summary>
        internal static bool SameNumber(string first, string second)
        {
            string a = Digits(first);
            string b = Digits(second);
            if (a.Length == 0 || b.Length == 0)
            {
                return false;
            }
            return a == b || Math.Min(a.Length, b.Length) >= 7 && (a.Length >= b.Length ? a.EndsWith(b) : b.EndsWith(a));
        }
    }

    /// <summary>
    /// A call as it rings on one appearance of the phone.
    /// </summary>
    public class CallRingAppearance
    {
        public CallRingAppearance(string appearance, string callid)
        {
            Appearance = appearance;
            Callid = callid;
        }

        public string Appearance { get; }

        public string Callid { get; }
    }

    /// <summary>
    /// The call members the third-party commands use.
    /// </summary>
    public static class ThirdpartyCallExtensions
    {
        extension(Call call)
        {
            /// <summary>The other party's number, never null.</summary>
            public string GetDefaultNumberSafe()
            {
                return call.CIDNum ?? string.Empty;
            }

            public void AddEventHandler(CallUpdateHandler handler)
            {
                call.CallUpdate += handler;
            }

            public void RemoveEventHandler(CallUpdateHandler handler)
            {
                call.CallUpdate -= handler;
            }

            public bool IsAnswered => call.WasAnswered;

            public string Callid => call.CallId ?? string.Empty;

            /// <summary>
            /// The calls ringing on the appearances of the call's phone; null when the call has no phone.
            /// </summary>
            public IEnumerable<CallRingAppearance> Ringappearances
            {
                get
                {
                    if (call.Phone == null)
                    {
                        return null;
                    }
                    return call.Phone.Calls.Values.Where(c => c.IsRinging)
                        .Select(c => new CallRingAppearance(c.Appearance, c.CallId ?? string.Empty)).ToList();
                }
            }
        }
    }

    /// <summary>
    /// Where the third-party commands find their configuration, the appearances a command
    /// skips and the contact or user of a call.
    /// </summary>
    public static class InteractConnection
    {
        /// <summary>The configuration the commands run from.</summary>
        public static ThirdpartyConfigurationElement GetThirdpartyConfigElement(ThirdpartyConfigurationElement element)
        {
            return element;
        }

        /// <summary>The appearances the command must not run for.</summary>
        public static ICollection<string> InternalDialingPatterns(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand command)
        {
            return command.AppearanceExclusions ?? new HashSet<string>();
        }

        /// <summary>The personal contact one of whose numbers is the caller's, or null.</summary>
        public static PersonalContactData GetContactData(PersonalContactIndex index, Call call)
        {
            if (index == null || call == null)
            {
                return null;
            }
            string number = call.GetDefaultNumberSafe();
            return index.Contacts.FirstOrDefault(contact => contact.PhoneNumbers != null
                && contact.PhoneNumbers.Any(phone => CallUtility.SameNumber(phone.PhoneNumber, number)));
        }

        /// <summary>The system user whose extension is the caller's number, or null.</summary>
        public static User GetUser(SysUserContactIndex index, Call call)
        {
            if (index == null || call == null)
            {
                return null;
            }
            string number = CallUtility.Digits(call.GetDefaultNumberSafe());
            if (number.Length == 0)
            {
                return null;
            }
            return index.Contacts.FirstOrDefault(user => CallUtility.Digits(user.Extension) == number);
        }
    }

    /// <summary>
    /// Third-party data changes, for listeners that follow a configuration element.
    /// </summary>
    public static class InteractData
    {
        public static readonly ConfigurationChange ThirdpartyConfigurationChanged = new ConfigurationChange();

        public class ConfigurationChange
        {
            /// <summary>Calls the handler whenever changes of the element are applied.</summary>
            public void AddEventHandler(ConfigurationElement element, EventHandler handler)
            {
                if (element != null)
                {
                    element.ChangesApplied += handler;
                }
            }

            public void RemoveEventHandler(ConfigurationElement element, EventHandler handler)
            {
                if (element != null)
                {
                    element.ChangesApplied -= handler;
                }
            }
        }
    }

    /// <summary>What the commands show of a system user.</summary>
    public static class UserData
    {
        /// <summary>The user's extension, without characters a command line could misread.</summary>
        public static string GetSafeProxyMessageString(User user)
        {
            return user == null ? string.Empty : CallUtility.Digits(user.Extension);
        }
    }

    /// <summary>What the commands show of a system user's name.</summary>
    public static class SysUserData
    {
        /// <summary>The user's name as caller-ID letters.</summary>
        public static string GetCallerAlphachars(User user)
        {
            return user?.Name?.DisplayName ?? string.Empty;
        }
    }
}
