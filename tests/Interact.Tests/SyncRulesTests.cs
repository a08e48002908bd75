using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic.Sync;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Fensatix.Interact.Logic.Sync.StatusMappers;
using IPCInterface;
using Microsoft.Lync.Model;
using OutlookAccess;
using Xunit;

namespace Interact.Tests
{
    /// <summary>Presence rules of the sync: Fensatix presence to Lync, and an Outlook appointment's presence to Fensatix.</summary>
    [Collection("Registry")]
    public class SyncRulesTests
    {
        /// <summary>An interface whose properties answer from a table (the rest answer their type's default).</summary>
        class Answers<T> : RealProxy
        {
            readonly Dictionary<string, object> values;
            Answers(Dictionary<string, object> values) : base(typeof(T)) { this.values = values; }

            public static T With(Dictionary<string, object> values) => (T)new Answers<T>(values).GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var type = ((MethodInfo)call.MethodBase).ReturnType;
                if (!values.TryGetValue(call.MethodName.Replace("get_", ""), out var value) && type.IsValueType && type != typeof(void))
                    value = Activator.CreateInstance(type);
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        static FensatixToLyncStatusMapper Mapper(bool connected, params CustomLyncActivity[] custom) =>
            new FensatixToLyncStatusMapper(Answers<LyncClientAdapter>.With(new Dictionary<string, object>
                { ["IsConnected"] = connected, ["CustomActivities"] = custom }));

        [Fact]
        public void FensatixPresenceMapsToLyncAvailability()
        {
            var away = Mapper(false).GetLyncAvailabilityFor(new PresenceDNDPair(Presence.Away));
            Assert.Equal(ContactAvailability.Away, away.Availability);
            Assert.Equal("Away", away.Activity);

            var dnd = Mapper(false).GetLyncAvailabilityFor(new PresenceDNDPair(Presence.None, true));
            Assert.Equal(ContactAvailability.DoNotDisturb, dnd.Availability);

            Assert.Null(Mapper(false).GetLyncAvailabilityFor(new PresenceDNDPair(null, false)));
        }

        [Fact]
        public void EveryPresenceOfTheLegendHasALyncAvailability()
        {
            foreach (var mapper in new[] { Mapper(false), Mapper(true) })
                for (var presence = Presence.InOffice; presence <= Presence.Busy; presence++)
                    Assert.NotNull(mapper.GetLyncAvailabilityFor(new PresenceDNDPair(presence)));
        }

        [Fact]
        public void ALyncCustomStateOfTheSameNameWinsWhileLyncIsConnected()
        {
            var custom = new CustomLyncActivity(7, ContactAvailability.Busy, "Voicemail");

            var info = Mapper(true, custom).GetLyncAvailabilityFor(new PresenceDNDPair(Presence.VOICEMAIL));
            Assert.True(info.IsCustom);
            Assert.Equal(7, info.CustomActivityId);

            var offline = Mapper(false, custom).GetLyncAvailabilityFor(new PresenceDNDPair(Presence.VOICEMAIL));
            Assert.False(offline.IsCustom);
            Assert.Equal(ContactAvailability.DoNotDisturb, offline.Availability);
        }

        /// <summary>The presence an appointment asks for: its FensatixPresence property, else the default setting.</summary>
        static Presence? PresenceOf(string property, BelletorOutlookBusyStatus busy, bool lync = false)
        {
            var helper = new OutlookPresenceHelper(Answers<FensatixPresenceSynchronizer>.With(new Dictionary<string, object>
                { ["DefaultAppointmentPresence"] = OutlookPresenceSetting.AtHome, ["IsLync"] = lync }));
            using (var outlook = BelletorOutlookFactory.GetInstance().CreateApplication())
            using (var item = BelletorOutlookFactory.GetInstance().CreateAppointmentItemFromObject(outlook.CreateItem(BelletorOutlookItemType.Appointment)))
            {
                item.Subject = "presence rule " + Guid.NewGuid().ToString("N");
                item.BusyStatus = busy;
                if (property != null)
                    using (var properties = item.GetUserProperties())
                    using (var p = properties.Add("FensatixPresence", BelletorOutlookUserPropertyType.Text))
                        p.ValueAsString = property;
                item.Save();
                try { return helper.GetPresence(new OutlookAppt(item)); }
                finally { item.Delete(); }
            }
        }

        [Fact]
        public void AnAppointmentsPresenceComesFromItsFensatixPresenceProperty()
        {
            Assert.Equal(Presence.AtAMeeting, PresenceOf("AtAMeeting", BelletorOutlookBusyStatus.Busy));
            Assert.Equal(Presence.AtHome, PresenceOf(null, BelletorOutlookBusyStatus.Busy));
            Assert.Null(PresenceOf("unmodified", BelletorOutlookBusyStatus.Busy));
            Assert.Null(PresenceOf("no such presence", BelletorOutlookBusyStatus.Busy));
        }

        [Fact]
        public void ShowAsFollowsTheBusyStatusButLeavesBusyToLync()
        {
            Assert.Equal(Presence.OnVacation, PresenceOf("showas", BelletorOutlookBusyStatus.OutOfOffice));
            Assert.Equal(Presence.Away, PresenceOf("showas", BelletorOutlookBusyStatus.Tentative));
            Assert.Null(PresenceOf("showas", BelletorOutlookBusyStatus.Free));
            Assert.Null(PresenceOf("busy", BelletorOutlookBusyStatus.Busy, lync: true));
        }

        [Fact]
        public void TheDoNotDisturbSectionsBusySwitchIsStoredAsTheOtherSideOfTheMeetingsSwitch()
        {
            var config = new SyncConfigurationElement();
            config.SetShowMeetings(false);
            using (var section = new Fensatix.Interact.UI.SyncDnd { Config = config })
            {
                var busy = (DevComponents.DotNetBar.Controls.CheckBoxX)typeof(Fensatix.Interact.UI.SyncDnd).GetField("chkDndBusy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(section);
                Assert.True(busy.Checked);

                busy.Checked = false;
                Assert.True(config.showMeetings());
                busy.Checked = true;
                Assert.False(config.showMeetings());
            }
        }
    }
}
