using System.Collections.Generic;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Singletons
{
    // Static forwarders of ContactCallAvailability: its own members and those of its call target and phone.

    /// <summary>availability.Target</summary>
    internal static class StaticHolder086
    {
        public static ContactCallOperationTarget c6f729e9985d9d9ea1be576161f28a9db(ContactCallAvailability availability)
        {
            return availability.Target;
        }
    }

    /// <summary>availability.ForceOperation, whose getter is private: the command the caller forces, if any</summary>
    internal static class LicenseChecker
    {
        public static CallCmdIndex c6f729e9985d9d9ea1be576161f28a9db(ContactCallAvailability availability)
        {
            return (CallCmdIndex)NonPublicMember.Get(typeof(ContactCallAvailability), availability, "ForceOperation");
        }
    }

    /// <summary>availability.UseLegacyDragAndDrop, whose getter is private</summary>
    internal static class SingletonHolder0422
    {
        public static bool c6f729e9985d9d9ea1be576161f28a9db(ContactCallAvailability availability)
        {
            return (bool)NonPublicMember.Get(typeof(ContactCallAvailability), availability, "UseLegacyDragAndDrop");
        }
    }

    /// <summary>target.DefaultNumber</summary>
    internal static class SelfHolder046
    {
        public static ReadonlyContactPhoneNumberData cf826aee1cfcd3bc4dd484ad24f974eae(ContactCallOperationTarget target)
        {
            return target.DefaultNumber;
        }
    }

    /// <summary>target.Numbers</summary>
    internal static class ContactNumberList
    {
        public static List<string> cf826aee1cfcd3bc4dd484ad24f974eae(ContactCallOperationTarget target)
        {
            return target.Numbers;
        }
    }

    /// <summary>phone.CallAllowed(number)</summary>
    internal static class InstanceHolder1009
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(Phone phone, string number)
        {
            return phone.CallAllowed(number);
        }
    }

    /// <summary>FensatixServerImpl.Instance</summary>
    internal static class Parapet
    {
        public static Fensatix.Interact.Server.FensatixServerImpl Get()
        {
            return Fensatix.Interact.Server.FensatixServerImpl.Instance;
        }

        public static Fensatix.Interact.Server.FensatixServerImpl c6f729e9985d9d9ea1be576161f28a9db()
        {
            return Fensatix.Interact.Server.FensatixServerImpl.Instance;
        }
    }

    /// <summary>server.FeatureAllowed(feature)</summary>
    internal static class Sentinel090
    {
        public static bool Invoke(Fensatix.Interact.Server.FensatixServerImpl server, Fensatix.Interact.Server.ServerFeature feature)
        {
            return server.FeatureAllowed(feature);
        }

        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(Fensatix.Interact.Server.FensatixServerImpl server, Fensatix.Interact.Server.ServerFeature feature)
        {
            return server.FeatureAllowed(feature);
        }
    }
}
