namespace App
{
    using System;
    using System.Collections;
    using Fensatix.Interact.Phone;

    /// <summary>
    /// The welcome the phone sends once the authentication answer was accepted: the legacy
    /// station appearance text, the PFK JSON (may be empty), the phone parameters text and
    /// the SIP user id of the logged on user.
    /// </summary>
    internal class WelcomeEvent : PCPEvent
    {
        private string legacyAppearanceConfiguration = string.Empty;
        private string pfkConfiguration = string.Empty;
        private string parameters = string.Empty;
        private string loginSipUserId = string.Empty;

        public WelcomeEvent(Hashtable properties) : base(PhoneEvent.PCPN_PAYLOAD, properties, 1)
        {
        }

        public string LegacyAppearanceConfiguration
        {
            get { return this.legacyAppearanceConfiguration; }
        }

        public string PfkConfiguration
        {
            get { return this.pfkConfiguration; }
        }

        public string Parameters
        {
            get { return this.parameters; }
        }

        public string LoginSipUserId
        {
            get { return this.loginSipUserId; }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return phoneEvent == PhoneEvent.PCPN_PAYLOAD;
        }

        protected override bool ValidData
        {
            get { return !string.IsNullOrEmpty(this.legacyAppearanceConfiguration); }
        }

        protected override void processTag(PCPTag tag)
        {
            switch (tag.Type)
            {
                case Tag.WelcomeLegacyConfig:
                    this.legacyAppearanceConfiguration = tag.String;
                    return;
                case Tag.WelcomePfkConfig:
                    this.pfkConfiguration = tag.String;
                    return;
                case Tag.WelcomeParameters:
                    this.parameters = tag.String;
                    return;
                case Tag.LoginSipUserId:
                    this.loginSipUserId = tag.String;
                    return;
            }
        }
    }
}
