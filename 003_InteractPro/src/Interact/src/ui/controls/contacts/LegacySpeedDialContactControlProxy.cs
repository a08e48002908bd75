/*
 * Presents a legacy speed dial as a contact tile, built either from a SpeedDial or from a legacy
 * contact that wraps one. _legacyInit stores the speed dial, sets the name and number labels, and
 * makes number plus destination the dial number. When a source contact exists, Extension reads
 * that contact's speed dial, not the stored one. ModifyFromContact re-runs the set-up from another
 * contact's speed dial and then refreshes the control.
 */
using System.Drawing;

using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Singletons;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public sealed class LegacySpeedDialContactControlProxy : SystemContactControlProxy
    {
        /// <summary>
        /// If non-null, this LegacySpeedDialProxyContact was created directly from a Contact;
        /// if null, it was created directly from a LegacySpeedDial.
        /// </summary>
        private readonly LegacyContactDatasourceImpl.LegacyContactData _sourceContact;
        /// <summary>
        /// Replaced on every _legacyInit, so it always holds the speed dial from the latest set-up.
        /// </summary>
        private SpeedDial _speedDial;

        public LegacySpeedDialContactControlProxy(ContactMouseEvents mouseEvents, SpeedDial speedDial)
            : base(mouseEvents, speedDial.DisplayName)
        {
            _legacyInit(speedDial);
        }

        public LegacySpeedDialContactControlProxy(ContactMouseEvents mouseEvents, LegacyContactDatasourceImpl.LegacyContactData contact)
            : this(mouseEvents, contact.SpeedDial)
        {
            _sourceContact = contact;
            ModifyFromContact(null);
        }

        /// <summary>
        /// Loaded once and shared by every instance.
        /// </summary>
        private static readonly Image smallGhostImage = Properties.Resources.SpeedDialGhostSmall;
        private static readonly Image largeGhostImage = Properties.Resources.SpeedDialGhostLarge;

        protected override Image SmallGhostImage => smallGhostImage;
        protected override Image LargeGhostImage => largeGhostImage;

        private SpeedDial SpeedDial
        {
            get { return _speedDial; }
            set { _speedDial = value; }
        }

        /// <summary>
        /// With a source contact this reads the contact's speed dial on each call, so it picks up
        /// later changes to that contact.
        /// </summary>
        public override SystemExt Extension => (_sourceContact != null) ? _sourceContact.SpeedDial.ToSystemExt() : SpeedDial.ToSystemExt();

        /// <summary>
        /// Every type except External counts as a speed dial.
        /// </summary>
        public override bool IsSpeedDial => SpeedDial.Type != LegacySpeedDialType.External;

        public override string LastName => Extension.DisplayName;

        public override string DisplayedNumber
        {
            get
            {
                if (IsSpeedDial)
                {
                    return Extension.Number;
                }

                // External entries show the destination too: number "12" with destination "300"
                // gives "12 (300)".
                return Extension.Number + " (" + Extension.Destination + ")";
            }
        }

        public override ReadonlyContactData Contact => _sourceContact;

        private void _legacyInit(SpeedDial speedDial)
        {
            // Must come first, because both label setters read Extension, which without a source
            // contact is derived from SpeedDial.
            SpeedDial = speedDial;
            SetContactLabelText();
            SetNumberLabelText();

            SetPhoneNumber(new PhoneNumberData(speedDial.Number, speedDial.Destination));
        }

        protected override void OnZoomLevelParametersChanged()
        {
            // The number text is reset before the base class handles the zoom change.
            SetNumberLabelText();

            base.OnZoomLevelParametersChanged();
        }

        private void SetNumberLabelText()
        {
            NumberLabelText = DisplayedNumber;
        }

        private void SetContactLabelText()
        {
            ContactLabelText = Extension.DisplayName;
        }

        public override void ModifyFromContact(ReadonlyContactData contact, bool syncUserPreferences)
        {
            SpeedDial speedDial = contact.SpeedDial;
            // Setting ButtonText sets DisplayName, which writes ContactLabelText; _legacyInit then
            // overwrites that label with the extension's display name.
            this.ButtonText = StringCache.CacheStringValue(speedDial.DisplayName);
            _legacyInit(speedDial);
            // Redraws the tile once the new speed dial data is in place.
            RefreshContactControl();
        }

        public override bool IsFavorite
        {
            get { return Extension.IsFavorite; }
            protected set { Extension.IsFavorite = value; }
        }
    }
}
