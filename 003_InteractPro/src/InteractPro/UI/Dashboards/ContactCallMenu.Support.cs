using System.Runtime.CompilerServices;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// The features the phone-system server offers this client.
    /// </summary>
    public class ServerFeatureSet
    {
        public static readonly ServerFeatureSet Instance = new ServerFeatureSet();

        /// <summary>
        /// Whether the server offers the feature.
        /// </summary>
        public bool IsFeatureAccessible(ServerFeature feature)
        {
            return FensatixServer.Instance != null && FensatixServer.Instance.FeatureAllowed(feature);
        }
    }
}

namespace Singletons
{
    /// <summary>
    /// What the contact menu reads off a tile and its contact.
    /// </summary>
    internal static class ContactCallMenuExtensions
    {
        /// <summary>
        /// The contacts the user asked to be told about when they become available.
        /// </summary>
        private static readonly ConditionalWeakTable<ReadonlyContactData, StrongBox<bool>> NotifyAvailable =
            new ConditionalWeakTable<ReadonlyContactData, StrongBox<bool>>();

        extension(ReadonlyContactPhoneNumberData number)
        {
            /// <summary>
            /// The number with its label, as the dial sub-menu shows it.
            /// </summary>
            public string DisplayText => ContactPhoneNumberFormatter.FormatNumberWithLabel(number);
        }

        extension(ContactControlProxy proxy)
        {
            /// <summary>
            /// A call ringing at the contact can be answered from here.
            /// </summary>
            public bool CanAnswer => proxy.IsRinging;

            /// <summary>
            /// The user can be told when another system user becomes available.
            /// </summary>
            public bool CanNotifyAvailable => proxy.User != null && !proxy.IsLoggedInUser && proxy.Contact != null;
        }

        extension(ReadonlyContactData contact)
        {
            /// <summary>
            /// Whether the user is told when the contact becomes available.
            /// </summary>
            public bool Available
            {
                get => NotifyAvailable.GetOrCreateValue(contact).Value;
                set => NotifyAvailable.GetOrCreateValue(contact).Value = value;
            }
        }
    }
}
