using System;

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
