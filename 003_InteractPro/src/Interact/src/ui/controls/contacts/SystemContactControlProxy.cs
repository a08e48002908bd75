using System;

using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Singletons;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public abstract class SystemContactControlProxy : ContactControlProxy
    {
        private int _controlId = ShadowContactId;

        protected SystemContactControlProxy(ContactMouseEvents mouseEvents)
            : base(mouseEvents, null, null)
        {
        }

        protected SystemContactControlProxy(ContactMouseEvents mouseEvents, string controlName)
            : base(mouseEvents, controlName, null)
        {
        }

        private Fensatix.Interact.Data.RedDot.UserStatus _contactStatus;

        /// <summary>
        /// The status of the extension's user; setting it sets the tile's state.
        /// </summary>
        protected Fensatix.Interact.Data.RedDot.UserStatus ContactStatus
        {
            get { return _contactStatus; }
            set
            {
                _contactStatus = value;
                switch (value)
                {
                    case Fensatix.Interact.Data.RedDot.UserStatus.Available:
                        State = Fensatix.Interact.Data.UserState.Idle;
                        break;
                    case Fensatix.Interact.Data.RedDot.UserStatus.Busy:
                        State = Fensatix.Interact.Data.UserState.Active;
                        break;
                    case Fensatix.Interact.Data.RedDot.UserStatus.Offline:
                        State = Fensatix.Interact.Data.UserState.Unregistered;
                        break;
                    default:
                        State = Fensatix.Interact.Data.UserState.Unknown;
                        break;
                }
            }
        }

        /// <summary>
        /// The name of the extension shown on the tile.
        /// </summary>
        protected string Name
        {
            get { return ContactLabelText; }
            set
            {
                ControlName = value;
                ContactLabelText = value;
            }
        }

        /// <summary>
        /// Shows the name and the extension's number on the tile.
        /// </summary>
        protected void setDisplayData(string name)
        {
            if (DefaultNumber == null && Extension != null)
            {
                DefaultNumber = new SystemPhoneNumberData(Extension.Extension);
            }
            Name = name;
            NumberLabelText = DisplayedNumber;
        }

        private string _displayName;
        private string _organization;

        /// <summary>
        /// The state of the calls on the tile's extension.
        /// </summary>
        protected Fensatix.Interact.UI.CallStates ExtensionCallState
        {
            get
            {
                switch (State)
                {
                    case UserState.Ringing:
                        return Fensatix.Interact.UI.CallStates.Ringing;
                    case UserState.Active:
                    case UserState.Conference:
                        return Fensatix.Interact.UI.CallStates.Active;
                    case UserState.Parked:
                    case UserState.Queued:
                        return Fensatix.Interact.UI.CallStates.Held;
                    default:
                        return Fensatix.Interact.UI.CallStates.Idle;
                }
            }
        }

        /// <summary>
        /// The number the tile stands for.
        /// </summary>
        protected string PhoneNumber { get; set; }

        /// <summary>
        /// The number the tile dials.
        /// </summary>
        protected ReadonlyContactPhoneNumberData DefaultPhone
        {
            get { return DefaultNumber; }
            set { DefaultNumber = value; }
        }

        /// <summary>
        /// True if the number line has room only for the number (not the number dialled).
        /// </summary>
        protected bool ShowNumberOnly => IsSingleLine;

        /// <summary>
        /// The order names are shown in.
        /// </summary>
        protected DisplayOrder NameOrder => DisplayOrder;

        /// <summary>
        /// The name shown on the tile; setting it shows it with the company.
        /// </summary>
        protected new string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                SetupNameLabel(_organization);
            }
        }

        /// <summary>
        /// The text of the tile's name button; setting it shows it on the tile.
        /// </summary>
        protected string ButtonText
        {
            get { return GetButtonText(); }
            set { DisplayName = value; }
        }

        /// <summary>
        /// Shows the number on the number line (the displayed number if none is given).
        /// </summary>
        protected void UpdateDisplayedNumber(string number)
        {
            NumberLabelText = number ?? DisplayedNumber;
        }

        /// <summary>
        /// Shows the name, with the company when there is one, on the name line.
        /// </summary>
        protected void SetupNameLabel(string organization)
        {
            _organization = organization;
            string name = string.IsNullOrEmpty(_displayName) ? ToolTipName : _displayName;
            ContactLabelText = string.IsNullOrEmpty(organization) ? name : name + " (" + organization + ")";
        }

        /// <summary>
        /// Sets the name the tooltip shows.
        /// </summary>
        protected void SetupToolTip(string name)
        {
            ControlName = name;
        }

        /// <summary>
        /// Sets the number the tile dials and shows it.
        /// </summary>
        protected void SetPhoneNumber(ReadonlyContactPhoneNumberData number)
        {
            DefaultNumber = number;
            PhoneNumber = number?.PhoneNumber;
            UpdateDisplayedNumber(null);
        }

        internal override bool IsReadOnlyContact => true;

        protected override string ToolTipFirstLines => string.Concat(
            EmbeddedStringTable.ReadString(1382373),
            ToolTipName,
            EmbeddedStringTable.ReadString(1382380),
            EmbeddedStringTable.ReadString(1382389),
            DisplayedNumber);

        protected virtual string ToolTipName => GetButtonText();

        protected override ContactControl GetContactControl()
        {
            SystemContactControl control = Cache.GetAvailableControl<SystemContactControl>(this, _controlId) ?? new SystemContactControl(this);
            _controlId = control.ControlId;
            return control;
        }

        public class SystemPhoneNumberData : ReadonlyContactPhoneNumberData, CommonPhoneNumberFormat
        {
            private readonly string number;

            public SystemPhoneNumberData(string number)
            {
                this.number = number;
            }

            public PhoneNumberType Type => PhoneNumberType.ATM;
            public string Label => ProductName.SHORT;
            public string PhoneNumber => number;
            public string OriginalNumber => PhoneNumber;

            public string SpeedDialDestination => string.Empty;
            public string TextType => string.Empty;

        }

    }
}

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The state of the calls on an extension, as a tile shows it.
    /// </summary>
    public enum CallStates
    {
        Idle,
        Ringing,
        Active,
        Held
    }
}
