using Fensatix.Interact.Phone;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// What a call entry reads about the phone its call is on: how to show the call, the phone's settings,
    /// its other calls, its audio and the call it has in hand.
    /// </summary>
    public class CallEntryFramework
    {
        private readonly Call call;

        public CallEntryFramework(Call call)
        {
            this.call = call;
            Appearance = new CallAppearance();
            ConfigurationSettings = new CallConfigurationSettings(this);
            CallManager = new CallCounter(this);
            Speaker = new CallSpeaker();
            Control = new CallControl(this);
            CurrentSkin = new CallSkin(this);
        }

        public CallAppearance Appearance { get; private set; }
        public CallConfigurationSettings ConfigurationSettings { get; private set; }
        public CallCounter CallManager { get; private set; }
        public CallSpeaker Speaker { get; private set; }
        public CallControl Control { get; private set; }
        public CallSkin CurrentSkin { get; private set; }

        private Phone.Phone Phone
        {
            get { return call == null ? null : call.Phone; }
        }

        /// <summary>
        /// How a call entry's control shows its call.
        /// </summary>
        public class CallAppearance
        {
            /// <summary>Shows the line the call is on and the caller's picture.</summary>
            public void setImageIndicator(CallEntryControl control, Call call)
            {
                control.ShowAppearance(string.IsNullOrEmpty(call.AppearanceName) ? call.Appearance : call.AppearanceName, call.Image);
            }

            /// <summary>Takes the control back to its plain colours.</summary>
            public void restore(CallEntryControl control, Call call)
            {
                control.RestoreAppearance();
            }

            /// <summary>Shows a call that is set up but not connected yet.</summary>
            public void setLoadedState(CallEntryControl control, Call call)
            {
                control.ShowLoadedState();
            }
        }

        public class CallConfigurationSettings
        {
            public CallConfigurationSettings(CallEntryFramework framework)
            {
                UserConfigurationSettings = new UserSettings(framework);
            }

            public UserSettings UserConfigurationSettings { get; private set; }

            public class UserSettings
            {
                private readonly CallEntryFramework framework;

                public UserSettings(CallEntryFramework framework)
                {
                    this.framework = framework;
                }

                /// <summary>
                /// The phone is a line-mode phone: a call is put aside by flashing the line, not held.
                /// </summary>
                public bool HomeFlash
                {
                    get { return framework.Phone != null && framework.Phone.PhoneType == PhoneType.PHONE_TYPE_LINEMODE; }
                }

                /// <summary>
                /// Public and private hold may be picked on the hold button.
                /// </summary>
                public bool HoldAvailable
                {
                    get { return framework.Phone != null && !HomeFlash; }
                }
            }
        }

        public class CallCounter
        {
            private readonly CallEntryFramework framework;

            public CallCounter(CallEntryFramework framework)
            {
                this.framework = framework;
            }

            /// <summary>Number of calls the phone has up (ringing, connected or held: not yet ended).</summary>
            public int getSrCallCount()
            {
                return framework.Phone == null ? 0 : framework.Phone.EndableCallCount;
            }
        }

        public class CallSpeaker
        {
            /// <summary>The call has its own audio both ways (not ringing, not ended).</summary>
            public bool FullDuplex(Call call)
            {
                return call != null && call.HasAudioChannel;
            }
        }

        public class CallControl
        {
            private readonly CallEntryFramework framework;

            public CallControl(CallEntryFramework framework)
            {
                this.framework = framework;
            }

            /// <summary>The call when it is the one the phone has in hand (its current call), else null.</summary>
            public Call getControl(Call call)
            {
                Phone.Phone phone = framework.Phone;
                return phone != null && call != null && ReferenceEquals(phone.ActiveCall, call) ? call : null;
            }
        }

        public class CallSkin
        {
            private readonly CallEntryFramework framework;

            public CallSkin(CallEntryFramework framework)
            {
                this.framework = framework;
            }

            /// <summary>
            /// Another party may be brought into a call (barge): the phone has a conference place left.
            /// </summary>
            public bool FileTransferAvailable
            {
                get { return framework.Phone != null && framework.Phone.MaxAdditionalConferenceParticipants > 0; }
            }
        }
    }
}
