/*
 * Decides which call operations a contact target offers, given the local phone and an optional
 * call from the line window. The constructor settles once whether the target's phone number
 * belongs to the local phone, and the Can* checks branch on that flag, on the phone's state and on
 * the line-window call. Many branches return a value read from EmbeddedBinaryReader at a fixed
 * offset rather than a literal. CanPerformCommand is the dispatcher: it applies shared gates, then
 * routes a command to one of the specific checks.
 */
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Singletons
{
    internal class ContactCallAvailability
    {
        /// <summary>
        /// Static, so one cached answer is shared by every instance. It stays null until
        /// lyncSupportedInCurrentRelease first queries the server feature.
        /// </summary>
        private static bool? lyncEnabled;

        private readonly ContactCallOperationTarget mTarget;
        private readonly Phone mPhone;
        private readonly bool mLocalPhone;
        private bool mUseLegacyDragAndDrop;
        /// <summary>
        /// The starting value comes from the embedded reader. Outside code can only overwrite it
        /// through the write-only setter of ForceOperation.
        /// </summary>
        private CallCmdIndex mForceOperation = (CallCmdIndex)EmbeddedBinaryReader.ReadInt32(412308);
        private readonly Call mLineWindowCall;

        public ContactCallAvailability(ContactCallOperationTarget pTarget, Phone pLocalPhone, Call pLineWindowCall)
        {
            mTarget = pTarget;
            this.mPhone = pLocalPhone;
            mLineWindowCall = pLineWindowCall;
            Phone phone = mPhone;
            ReadonlyContactPhoneNumberData contactPhoneNumberData = SelfHolder046.cf826aee1cfcd3bc4dd484ad24f974eae(StaticHolder086.c6f729e9985d9d9ea1be576161f28a9db(this));
            // Passes null when the target has no phone number data. The same InstanceHolder1009
            // call is later run once per target number in isAnyOfMyCallsActiveAndHasAnyOnHold.
            mLocalPhone = InstanceHolder1009.cf826aee1cfcd3bc4dd484ad24f974eae(phone, contactPhoneNumberData == null ? null : SingletonHolder0864.cf826aee1cfcd3bc4dd484ad24f974eae(contactPhoneNumberData));
        }

        public ContactCallOperationTarget Target
        {
            get { return mTarget; }
        }

        public CallCmdIndex ForceOperation
        {
            private get { return mForceOperation; }
            set { mForceOperation = value; }
        }

        /// <summary>
        /// UseLegacyDragAndDrop and ShowFeatureTargetButtons write the same field, with
        /// ShowFeatureTargetButtons storing the inverse, so whichever setter runs last decides the
        /// stored value.
        /// </summary>
        public bool UseLegacyDragAndDrop
        {
            private get { return mUseLegacyDragAndDrop; }
            set { mUseLegacyDragAndDrop = value; }
        }

        // Feature targets (whisper, conference, monitor, swap) show unless the legacy drag and drop is used.
        public bool ShowFeatureTargetButtons
        {
            set { mUseLegacyDragAndDrop = !value; }
        }

        /// <summary>
        /// The `??` with an assignment queries the server feature only while the cache is null and
        /// stores the answer. GetValueOrDefault then turns a still-null result into false.
        /// </summary>
        private bool lyncSupportedInCurrentRelease
        {
            get
            {
                return
                    (lyncEnabled ?? (lyncEnabled = Sentinel090.cf826aee1cfcd3bc4dd484ad24f974eae(Parapet.c6f729e9985d9d9ea1be576161f28a9db(), (ServerFeature)EmbeddedBinaryReader.ReadInt32(412128))))
                    .GetValueOrDefault();
            }
        }

        /// <summary>
        /// The order of the checks matters: a target that is not the local phone is settled first.
        /// A supervised phone then defers entirely to CanBargeIn before the general phone check is
        /// reached.
        /// </summary>
        public bool CanCallContact()
        {
            if (!mLocalPhone)
                return EmbeddedBinaryReader.ReadInt32(412132) != 0;
            if (IsPhoneSupervisedCheck())
                return CanBargeIn();
            // Turns the phone check into 0 or 1 and compares it with the stored value, so the
            // stored value picks which phone state allows the call.
            if (!Sentinel1072.cf826aee1cfcd3bc4dd484ad24f974eae(StaticHolder086.c6f729e9985d9d9ea1be576161f28a9db(this)))
                return (SingletonHolder007.cf826aee1cfcd3bc4dd484ad24f974eae(mPhone) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(412136);
            return EmbeddedBinaryReader.ReadInt32(412140) != 0;
        }

        /// <summary>
        /// For a local phone, the barge-in answer comes from Dolphin on the target only when
        /// Sentinel17 accepts the phone. Otherwise a stored value is returned.
        /// </summary>
        public bool CanBargeIn()
        {
            if (!mLocalPhone)
                return EmbeddedBinaryReader.ReadInt32(412144) != 0;
            if (Sentinel17.cf826aee1cfcd3bc4dd484ad24f974eae(mPhone))
                return Dolphin.cf826aee1cfcd3bc4dd484ad24f974eae(StaticHolder086.c6f729e9985d9d9ea1be576161f28a9db(this));
            return EmbeddedBinaryReader.ReadInt32(412148) != 0;
        }

        public bool IsPhoneSupervisedCheck()
        {
            return InstanceHolder0362.cf826aee1cfcd3bc4dd484ad24f974eae(mPhone);
        }

        /// <summary>
        /// Retrieving needs a line-window call, and the licence result must equal one of two stored
        /// values. Only when both hold does the supervision check decide.
        /// </summary>
        public bool CanRetrieveCall()
        {
            if (mLineWindowCall == null)
                return EmbeddedBinaryReader.ReadInt32(412152) != 0;
            // LicenseChecker is evaluated up to twice, once per comparison. Any value other than
            // the two stored ones ends in the fixed result below.
            if ((int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412156)
                && (int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412160))
            {
                return EmbeddedBinaryReader.ReadInt32(412164) != 0;
            }
            return supervisionIsActiveOrIsTargettingSameAsSuperviseAndMonitorable();
        }

        /// <summary>
        /// A target that is not the local phone skips the call comparison and returns a stored
        /// value. CanRetrieveCall and CanWhisper both end here.
        /// </summary>
        private bool supervisionIsActiveOrIsTargettingSameAsSuperviseAndMonitorable()
        {
            if (mLocalPhone)
            {
                return StaticHolder105.cf826aee1cfcd3bc4dd484ad24f974eae(StaticHolder086.c6f729e9985d9d9ea1be576161f28a9db(this), mLineWindowCall);
            }
            return EmbeddedBinaryReader.ReadInt32(412168) != 0;
        }

        /// <summary>
        /// Follows the same gate order as CanRetrieveCall, with an extra SingletonHolder0422 check
        /// on the instance before the null-call test.
        /// </summary>
        public bool CanWhisper()
        {
            if (SingletonHolder0422.c6f729e9985d9d9ea1be576161f28a9db(this))
                return EmbeddedBinaryReader.ReadInt32(412172) != 0;
            if (mLineWindowCall == null)
                return EmbeddedBinaryReader.ReadInt32(412176) != 0;
            if ((int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412180)
                && (int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412184))
            {
                return EmbeddedBinaryReader.ReadInt32(412188) != 0;
            }
            return supervisionIsActiveOrIsTargettingSameAsSuperviseAndMonitorable();
        }

        /// <summary>
        /// Passes the same gates as CanWhisper, but the last step asks InstanceHolder0692 about the
        /// target instead of comparing against the line-window call.
        /// </summary>
        public bool CanConference()
        {
            if (SingletonHolder0422.c6f729e9985d9d9ea1be576161f28a9db(this))
                return EmbeddedBinaryReader.ReadInt32(412192) != 0;
            if (mLineWindowCall == null)
                return EmbeddedBinaryReader.ReadInt32(412196) != 0;
            if ((int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412200)
                && (int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412204))
            {
                return EmbeddedBinaryReader.ReadInt32(412208) != 0;
            }
            return InstanceHolder0692.cf826aee1cfcd3bc4dd484ad24f974eae(StaticHolder086.c6f729e9985d9d9ea1be576161f28a9db(this));
        }

        /// <summary>
        /// Also requires the cached server feature to be on. A false or unknown feature state
        /// returns the stored value before the line-window call is looked at.
        /// </summary>
        public bool CanMonitor()
        {
            if (SingletonHolder0422.c6f729e9985d9d9ea1be576161f28a9db(this) || !lyncSupportedInCurrentRelease)
                return EmbeddedBinaryReader.ReadInt32(412212) != 0;
            if (mLineWindowCall == null)
                return EmbeddedBinaryReader.ReadInt32(412216) != 0;
            if ((int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412220)
                && (int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412224))
            {
                return EmbeddedBinaryReader.ReadInt32(412228) != 0;
            }
            return SingletonHolder0284.cf826aee1cfcd3bc4dd484ad24f974eae(StaticHolder086.c6f729e9985d9d9ea1be576161f28a9db(this));
        }

        /// <summary>
        /// The first match returns at once, so the comparisons run in a fixed order. One command is
        /// answered before any phone state is checked. Every other command must first pass the
        /// active/hold gate.
        /// </summary>
        public bool CanPerformCommand(CallCmdIndex pCommand)
        {
            if ((int)pCommand == EmbeddedBinaryReader.ReadInt32(412232))
                return EmbeddedBinaryReader.ReadInt32(412236) != 0;
            if (!isAnyOfMyCallsActiveAndHasAnyOnHold())
                return EmbeddedBinaryReader.ReadInt32(412240) != 0;
            // Commands at or below the stored threshold map to barge-in, retrieve, or the plain
            // call check. Commands above it are tested for whisper, conference and monitor, and
            // any other value falls back to CanCallContact.
            if ((int)pCommand <= EmbeddedBinaryReader.ReadInt32(412244))
            {
                if ((int)pCommand == EmbeddedBinaryReader.ReadInt32(412248))
                    return CanBargeIn();
                if ((int)pCommand == EmbeddedBinaryReader.ReadInt32(412252))
                    return CanRetrieveCall();
                return CanCallContact();
            }
            if ((int)pCommand == EmbeddedBinaryReader.ReadInt32(412256))
                return CanWhisper();
            if ((int)pCommand == EmbeddedBinaryReader.ReadInt32(412260))
                return CanConference();
            if ((int)pCommand == EmbeddedBinaryReader.ReadInt32(412264))
                return CanMonitor();
            return CanCallContact();
        }

        internal bool CanSuperviseInMode(SuperviseMode pSuperviseMode)
        {
            return SingletonHolder125.cf826aee1cfcd3bc4dd484ad24f974eae(mPhone, pSuperviseMode);
        }

        /// <summary>
        /// Two phone status values short-circuit to a stored result. Otherwise the result is true
        /// if any of the target's numbers passes the per-number phone check, and an empty number
        /// list yields false.
        /// </summary>
        private bool isAnyOfMyCallsActiveAndHasAnyOnHold()
        {
            if ((int)StatusBarModel.cf826aee1cfcd3bc4dd484ad24f974eae(mPhone) == EmbeddedBinaryReader.ReadInt32(412268)
                || (int)StatusBarModel.cf826aee1cfcd3bc4dd484ad24f974eae(mPhone) == EmbeddedBinaryReader.ReadInt32(412272))
                return EmbeddedBinaryReader.ReadInt32(412276) != 0;
            return ((IEnumerable<string>)ContactNumberList.cf826aee1cfcd3bc4dd484ad24f974eae(StaticHolder086.c6f729e9985d9d9ea1be576161f28a9db(this)))
                .Any(pPhoneNumber => InstanceHolder1009.cf826aee1cfcd3bc4dd484ad24f974eae(mPhone, pPhoneNumber));
        }

        /// <summary>
        /// Only the licence gate applies here; neither the line-window call nor the
        /// SingletonHolder0422 guard is checked.
        /// </summary>
        public bool CanRecordCall()
        {
            if ((int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412280)
                && (int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412284))
            {
                return EmbeddedBinaryReader.ReadInt32(412288) != 0;
            }
            return InstanceHolder1027.cf826aee1cfcd3bc4dd484ad24f974eae(StaticHolder086.c6f729e9985d9d9ea1be576161f28a9db(this));
        }

        /// <summary>
        /// Combines the SingletonHolder0422 and server-feature gate from CanMonitor with the
        /// licence gate, but does not require a line-window call.
        /// </summary>
        public bool CanSwapCalls()
        {
            if (SingletonHolder0422.c6f729e9985d9d9ea1be576161f28a9db(this) || !lyncSupportedInCurrentRelease)
                return EmbeddedBinaryReader.ReadInt32(412292) != 0;
            if ((int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412296)
                && (int)LicenseChecker.c6f729e9985d9d9ea1be576161f28a9db(this) != EmbeddedBinaryReader.ReadInt32(412300))
            {
                return EmbeddedBinaryReader.ReadInt32(412304) != 0;
            }
            return CanCallAllowed.cf826aee1cfcd3bc4dd484ad24f974eae(StaticHolder086.c6f729e9985d9d9ea1be576161f28a9db(this));
        }
    }
}
