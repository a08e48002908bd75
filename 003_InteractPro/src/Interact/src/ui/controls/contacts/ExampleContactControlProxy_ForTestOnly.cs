/*
 * Presents one Extension as a read-only contact tile. The constructor names the tile after the
 * extension, makes the extension number its dial number, and fills the name and number labels.
 * GetContactControl hands out a cached SysExtContactControl when one is free for this proxy's
 * remembered id, or else creates one. The proxy has no contact behind it, so Contact is null and
 * ModifyFromContact does nothing.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;

using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public sealed class ExampleContactControlProxy_ForTestOnly : SystemContactControlProxy
    {
        private readonly Extension extension;

        /// <summary>
        /// Starts at the shadow id until a control is handed out, then keeps that control's id so
        /// the cache can return the same control next time.
        /// </summary>
        private int _controlId = ContactControl.ShadowContactId;

        public ExampleContactControlProxy_ForTestOnly(ContactMouseEvents mouseEvents, Extension ext)
            : base(mouseEvents, ext.ContactDisplayName)
        {
            extension = ext;
            SetPhoneNumber(new SystemPhoneNumberData(ext.Number));
            SetContactLabelText();
            NumberLabelText = DisplayedNumber;
        }

        /// <summary>
        /// Ringing follows ExtensionCallState, which is Ringing only when State is
        /// UserState.Ringing.
        /// </summary>
        public override bool IsRinging => ExtensionCallState == UI.CallStates.Ringing;
        private Extension SysExtension => extension;

        public override SystemExt Extension => SysExtension.ToSystemExt();

        public override ReadonlyContactData Contact => null;

        protected override Image SmallGhostImage => null;

        protected override Image LargeGhostImage => null;

        protected override ContactControl GetContactControl()
        {
            SysExtContactControl control = Cache.GetAvailableControl<SysExtContactControl>(this, _controlId) ?? new SysExtContactControl(this);
            _controlId = control.ControlId;
            return control;
        }

        public override void ModifyFromContact(ReadonlyContactData contact, bool syncUserPreferences)
        {
        }

        public override bool IsFavorite
        {
            get { return Extension.IsFavorite; }
            protected set { Extension.IsFavorite = value; }
        }

        private void SetContactLabelText()
        {
            // Removes every space followed by parenthesised digits, so "Reception (204)" is shown
            // as "Reception".
            ContactLabelText = Regex.Replace(Extension.ContactDisplayName, " \\([0-9]+\\)", "");
        }
    }
}
